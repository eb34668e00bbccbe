using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// Defines a hero object
    /// </summary>
    public class HeroState : ActorState
    {
        /// <summary>
        /// Gets or sets the battler model
        /// </summary>
        public CharacterModel BattlerModel { get; set; }

        /// <summary>
        /// Gets or sets the models associated with the character
        /// </summary>
        public List<HeroClassState> Classes { get; set; } = new List<HeroClassState>();

        /// <summary>
        /// Gets or sets the unique identifier this character is following
        /// </summary>
        public Guid Following { get; set; }

        /// <summary>
        /// Gets or sets the general growth multiple
        /// </summary>
        public int Growth { get; set; }

        /// <summary>
        /// Gets or sets the equipment
        /// </summary>
        public List<HeroEquipmentState> Equipment { get; set; } = new List<HeroEquipmentState>();

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the portrait model
        /// </summary>
        public CharacterModel PortraitModel { get; set; }

        /// <summary>
        /// Gets or sets the general rank
        /// </summary>
        public int Rank { get; set; }

        /// <summary>
        /// Gets or sets the reference index
        /// </summary>
        public int ReferenceIndex { get; set; }

        /// <summary>
        /// Gets or sets the skills for the character
        /// </summary>
        public List<HeroSkillState> Skills { get; set; } = new List<HeroSkillState>();

        /// <summary>
        /// Gets or sets the battle status effects
        /// </summary>
        public List<StatusEffectStatisticsProvider> StatusEffects { get; set; } = new List<StatusEffectStatisticsProvider>();

        /// <summary>
        /// Gets or sets the store values for script storage
        /// </summary>
        public Dictionary<string, int> StoreValues { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// Gets or sets the tags for the statistics
        /// </summary>
        public Tags Tags { get; set; } = new Tags();

        /// <summary>
        /// Gets or sets the permanent game values
        /// </summary>
        public PermanentStatisticsProvider Values { get; set; }

        /// <summary>
        /// Loads the hero state as a hero object
        /// </summary>
        public virtual IHero Load()
        {
            // Create a new hero
            IHero hero = GameAgent.Composer.CreateNew<IHero>();

            // Initialize the hero
            hero.Initialize(RPGAgent.Database.Characters.GetValueAtIndexOrDefault(ReferenceIndex), false);

            // Apply myself
            hero.Statistics.Growth = Growth;
            // Growth and rank are set before LoadData, so anything LoadData applies to the
            // statistics sees the saved growth and rank rather than the defaults that came with
            // the character.
            hero.Statistics.Rank = Rank;
            LoadData(hero);

            // Update the values
            hero.Statistics.PermanentModifiers = Values ?? new PermanentStatisticsProvider();

            // Go through the classes in myself
            for (int x = 0; x < Classes.Count; x++)
            {
                // Tracks whether a saved class matched a class provider that Initialize already
                // placed on the hero; only unmatched classes get a new provider below.
                bool updated = false;

                // Go through each statistic provider
                for (int y = 0; y < hero.Statistics.ClassModifiers.Count; y++)
                {
                    // Only the first provider with a matching index gets the saved rank and
                    // growth; the break means a second provider with the same index is left
                    // untouched.
                    if (hero.Statistics.ClassModifiers[y].Index == Classes[x].ReferenceIndex)
                    {
                        // Update the values
                        hero.Statistics.ClassModifiers[y].Rank = Classes[x].Rank;
                        // Rank is written before growth, the same order used for a new provider
                        // below.
                        hero.Statistics.ClassModifiers[y].Growth = Classes[x].Growth;

                        // Exit the loop
                        updated = true;
                        // Leaving the inner loop here also keeps a saved class from being added a
                        // second time as a new provider.
                        break;
                    }
                }

                // We need to store it
                if (!updated)
                {
                    // Get the class fron the database
                    Class heroClass = RPGAgent.Database.Classes.GetValueAtIndexOrDefault(Classes[x].ReferenceIndex);

                    // Create the new provider
                    ClassStatisticsProvider provider = new ClassStatisticsProvider()
                    {
                        GrowthFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(heroClass.StatisticsTable.GrowthIndex)?.FormulaName?.ToLower(),
                        RankFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(heroClass.StatisticsTable.RankIndex)?.FormulaName?.ToLower(),
                        Index = Classes[x].ReferenceIndex
                    };
                    // Rank and growth are set only after the formula names are in the initializer,
                    // so the provider already has its formulas when these values are assigned.
                    provider.Rank = Classes[x].Rank;
                    provider.Growth = Classes[x].Growth;

                    // Store in the provider
                    hero.Statistics.Add(provider);
                }
            }

            // Update myself
            if (StoreValues != null)
            {
                // Keys the hero's current statistics do not hold are skipped, so saved values for
                // statistics no longer in the database are dropped quietly instead of being added.
                foreach (KeyValuePair<string, int> value in StoreValues)
                {
                    // Skip invalid ones
                    if (!hero.Statistics.Current.ContainsKey(value.Key)) continue;

                    // Set the value
                    hero.Statistics.SetValue(value.Key, value.Value);
                }

            }

            // Go through the equipment
            for (int x = 0; x < Equipment.Count; x++)
            {
                // Equip
                RPGAgent.InventoryManager.Load(hero, Equipment[x]);
            }

            // Go through each skill
            for (int x = 0; x < Skills.Count; x++)
            {
                // Equip
                RPGAgent.SkillManager.Load(hero, Skills[x]);
            }

            // Go through each status effect
            for (int x = 0; x < StatusEffects.Count; x++)
            {
                // Equip
                hero.Statistics.Add(StatusEffects[x]);
            }
            
            // Update
            hero.BattlerModel = BattlerModel.Duplicate();
            // Duplicate is called on the saved battler and portrait models without a null check,
            // so a save needs both models present.
            hero.PortraitModel = PortraitModel.Duplicate();
            hero.Name = Name;
            // The hero gets copies of the models and tags, so later changes to the live hero do
            // not alter this saved record.
            hero.Tags = Tags.Clone();

            // Return the hero
            return hero;
        }
    }
}
