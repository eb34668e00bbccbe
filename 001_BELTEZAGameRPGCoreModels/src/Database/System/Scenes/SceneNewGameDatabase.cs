using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.RPGCore.Models.Database.System.Scenes
{
    /// <summary>
    /// Defines the configuration for setting up the starting point for new games.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Observable" />
    public class SceneNewGameDatabase : BELTEZA.Game.Shared.Models.Observable
    {
        #region Fields

        /// <summary>
        /// The default character is added at the front of the party by default.
        /// </summary>
        private bool addDefaultCharacter = true;
        private Guid loadingScreenID;
        /// <summary>
        /// Each tuple holds item type ID, variable value index, amount and an optional equipment
        /// item ID, in that order; a null fourth value means no equipment item ID is given.
        /// </summary>
        private ObservableCollection<Tuple<int, int, int, int?>> startingInventory = new ObservableCollection<Tuple<int, int, int, int?>>();
        /// <summary>
        /// The start map is -1 until one is chosen, which lies outside the range of zero-based
        /// indexes.
        /// </summary>
        private int startMap = -1;
        private Vector3D startMapPosition;
        /// <summary>
        /// Starting money is zero unless set.
        /// </summary>
        private int startingMoney;
        /// <summary>
        /// Both lists start empty, so a new game begins with no configured party members or
        /// vehicles until some are added.
        /// </summary>
        private List<CharacterConfiguration> startingParty = new List<CharacterConfiguration>();
        private List<VehicleConfiguration> startingVehicles = new List<VehicleConfiguration>();

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the default character
        /// (i.e. the battle system's player character)
        /// is added to the start of the party automatically.
        /// If it is already in the starting party, it will be moved to front.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the default character is added at start; otherwise, <c>false</c>.
        /// </value>
        public bool AddDefaultCharacter
        {
            get { return addDefaultCharacter; }
            set { UpdateProperty(ref addDefaultCharacter, value); }
        }

        /// <summary>
        /// Gets or sets the loading screen to show while
        /// setting up the new game in this scene.
        /// </summary>
        /// <value>The loading screen identifier.</value>
        public Guid LoadingScreenID
        {
            get { return loadingScreenID; }
            set { UpdateProperty(ref loadingScreenID, value); }
        }

        /// <summary>
        /// Gets or sets the inventory at the start of the game.
        /// The first value represents the item type ID, second value represents variable value index,
        /// the third integer value represents the amount to start with, and the fourth integer nullable
        /// represents the item ID to use when creating an equipment item.
        /// </summary>
        /// <value>The starting inventory.</value>
        public ObservableCollection<Tuple<int, int, int, int?>> StartingInventory
        {
            get { return startingInventory; }
            set { UpdateProperty(ref startingInventory, value); }
        }

        /// <summary>
        /// Gets or sets the starting map to show when starting a new game.
        /// </summary>
        /// <value>The start map.</value>
        public int StartMap
        {
            get { return startMap; }
            set { UpdateProperty(ref startMap, value); }
        }

        /// <summary>
        /// Gets or sets the position to start at in the start map.
        /// </summary>
        /// <value>The start map position.</value>
        public Vector3D StartMapPosition
        {
            get { return startMapPosition; }
            set { UpdateProperty(ref startMapPosition, value); }
        }

        /// <summary>
        /// Gets or sets the amount of money to start at when the player starts a new game.
        /// </summary>
        /// <value>The starting money.</value>
        public int StartingMoney
        {
            get { return startingMoney; }
            set { UpdateProperty(ref startingMoney, value); }
        }

        /// <summary>
        /// Gets or sets the characters present at the start of a new game.
        /// If the first character is not the default character, it will
        /// be injected at the start of the party automatically.
        /// </summary>
        /// <value>The starting party.</value>
        public List<CharacterConfiguration> StartingParty
        {
            get { return startingParty; }
            set { UpdateProperty(ref startingParty, value); }
        }

        /// <summary>
        /// Gets or sets the vehicles present at the start of a new game.
        /// </summary>
        /// <value>The starting vehicles.</value>
        public List<VehicleConfiguration> StartingVehicles
        {
            get { return startingVehicles; }
            set { UpdateProperty(ref startingVehicles, value); }
        }
    }
}
