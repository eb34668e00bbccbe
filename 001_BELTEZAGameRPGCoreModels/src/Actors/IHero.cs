using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Actors;

/// <summary>
/// An interface for an object that represents a playable RPG Hero.
/// </summary>
public partial interface IHero : IActor, IStatisticsContainer, ITagsContainer
{
    /// <summary>
    /// Gets or sets the character model.
    /// </summary>
    CharacterModel BattlerModel { get; set; }

    /// <summary>
    /// The reference character for this hero.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    Character CharacterReference { get; }

    /// <summary>
    /// The reference index for the character.
    /// </summary>
    int CharacterReferenceIndex { get; set; }

    /// <summary>
    /// Gets the character classes equipped to the hero.
    /// </summary>
    IReadOnlyList<Class> Classes { get; }

    /// <summary>
    /// Gets or sets the character's equipment.
    /// </summary>
    IReadOnlyList<EquipmentLink> Equipment { get; set; }

    /// <summary>
    /// Gets the item types the character can equip.
    /// </summary>
    IReadOnlyList<int> ItemTypes { get; }

    /// <summary>
    /// Gets or sets the hero's name.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the character model.
    /// </summary>
    CharacterModel PortraitModel { get; set; }

    /// <summary>
    /// Gets the scale of the model used for Battler rendering purposes.
    /// </summary>
    Vector3D Scale { get; set; }

    /// <summary>
    /// Gets or sets the hero's skill set.
    /// </summary>
    IReadOnlyList<SkillSlot> Skills { get; set; }

    /// <summary>
    /// Gets the skill types the character can use.
    /// </summary>
    IReadOnlyList<int> SkillTypes { get; }

    /// <summary>
    /// Initializes the hero from a character with its starting values.
    /// </summary>
    /// <param name="character">The character that acts as a template.</param>
    /// <param name="isFromState">Designates if the initialization was done from a save state.</param>
    void Initialize(Character character, bool isFromState = false);

    /// <summary>
    /// Converts self to a saved state.
    /// </summary>
    HeroState ToState();

    /// <summary>
    /// Updates the individual models with the underlying character.
    /// </summary>
    void UpdateCharacterModels();

    /// <summary>
    /// Accumulates the number of steps traveled and checks for encounters.
    /// </summary>
    /// <param name="movement">The speed of movement.</param>
    void UpdateSteps(float movement);

    /// <summary>
    /// Gets a templated dictionary containing the names of the properties that can be constructed from a template for a given type.
    /// </summary>
    /// <returns>A templated dictionary containing the names of the properties that can be constructed from a template for a given type.</returns>
    public static Dictionary<Type, List<string>> GetTemplatedProperties()
    {
        // Has the same entries as IBattler.GetTemplatedProperties. Keep the two in step if either
        // one changes.
        return new Dictionary<Type, List<string>>
        {
            { typeof(string), new List<string> {
                nameof(Statistics),
                nameof(Tags)
            } },
            { typeof(int), new List<string> {
                nameof(Statistics),
                nameof(Tags)
            } },
        };
    }
}
