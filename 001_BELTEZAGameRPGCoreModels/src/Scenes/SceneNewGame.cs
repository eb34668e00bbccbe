using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Scenes
{
    /// <summary>
    /// Sets up a new game from the database's new game settings, then hands over to the map scene
    /// at the start map.
    /// </summary>
    public class SceneNewGame : BaseScene, ISceneNewGame
    {
        public override Camera Camera => RPGAgent.Party.Camera;

        public override IUserInterface GenerateLoadingScreen() => GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(RPGAgent.Database.System.SceneNewGame.LoadingScreenID).GenerateInstance();

        public override void Initialize()
        {
            base.Initialize();
            IsLoaded = true;
        }

        /// <summary>
        /// Builds the starting party, inventory, money and vehicles, then goes to the start map.
        /// </summary>
        public override void Start()
        {
            base.Start();

            var settings = RPGAgent.Database.System.SceneNewGame;
            RPGAgent.Reset();
            RPGAgent.SetupCameraDefaults();

            foreach (var item in settings.StartingInventory)
            {
                // An item entry (type 0) names an item; any other names an equipment and its rank.
                if (item.Item1 == 0)
                {
                    RPGAgent.InventoryManager.ChangeItemQuantity(item.Item2, item.Item3, false, true);
                }
                else
                {
                    RPGAgent.InventoryManager.ChangeEquipmentQuantity(item.Item2, item.Item3, item.Item4, false, true);
                }
            }

            foreach (var configuration in GetStartingParty(settings.StartingParty, settings.AddDefaultCharacter))
            {
                var hero = GameAgent.Composer.CreateNew<IHero>();
                hero.Initialize(RPGAgent.Database.Characters.GetValueAtIndexOrDefault(configuration.Character), false);

                // A configuration without a rank keeps the character's starting rank.
                if (configuration.Rank > 0)
                {
                    hero.Statistics.Rank = configuration.Rank;
                }

                RPGAgent.Party.ActiveMembers.Add(hero);

                foreach (var (slot, equipmentIndex, rank) in configuration.Equipment)
                {
                    RPGAgent.InventoryManager.ChangeEquipmentQuantity(equipmentIndex, 1, rank, false, true);
                    var equipment = RPGAgent.Party.Inventory.Slots.SelectMany(inventorySlot => inventorySlot.Items).OfType<Equipment>()
                        .LastOrDefault(piece => piece.ReferenceEquipmentIndex == equipmentIndex);

                    if (equipment != null)
                    {
                        RPGAgent.InventoryManager.Equip(hero, equipment, slot, true);
                    }
                }
            }

            RPGAgent.Party.Following = RPGAgent.Party.ActiveMembers.FirstOrDefault();
            RPGAgent.Party.Money = settings.StartingMoney;

            foreach (var vehicle in settings.StartingVehicles)
            {
                RPGAgent.Party.PersistentVehicles.Add(RPGAgent.Database.Vehicles.Items[vehicle.Vehicle].GeneratePersistedInstance(vehicle.Vehicle, settings.StartMap, vehicle.Position));
            }

            var sceneMap = GameAgent.Composer.CreateNew<ISceneMap>();
            GameAgent.SceneEngine.Push(sceneMap);
            sceneMap.Transfer(settings.StartMap, settings.StartMapPosition);
        }

        /// <summary>
        /// Gets the starting party, with the default character (the first one) put in front when
        /// the settings ask for it.
        /// </summary>
        private static List<CharacterConfiguration> GetStartingParty(List<CharacterConfiguration> startingParty, bool addDefaultCharacter)
        {
            var party = new List<CharacterConfiguration>(startingParty);

            if (addDefaultCharacter)
            {
                var defaultCharacter = party.FirstOrDefault(configuration => configuration.Character == 0) ?? new CharacterConfiguration { Character = 0 };
                party.Remove(defaultCharacter);
                party.Insert(0, defaultCharacter);
            }

            return party;
        }
    }
}
