/*
 * Root of the system settings: observable scalar settings for cooldowns, icons, save data, script
 * timing and the menu, plus one sub-database per area, inventory, each scene and skills. Every
 * sub-database is created with the object, so a freshly constructed SystemDatabase already has the
 * whole tree. The scalar properties write through UpdateProperty, while the sub-database
 * properties are plain auto-properties.
 */
using BELTEZA.Game.RPGCore.Models.Database.System.Scenes;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Database.System
{
    public class SystemDatabase : Observable
    {
        #region Properties

        private bool cooldownEndsOnRelease;
        public bool CooldownEndsOnRelease
        {
            get => this.cooldownEndsOnRelease;
            set => UpdateProperty(ref this.cooldownEndsOnRelease, value);
        }

        /// <summary>
        /// Non-zero defaults on a new instance are 125 here, 32 for IconDimension, 1000 for
        /// MaximumScriptHandlerTime and 10 for SaveStateCount.
        /// </summary>
        private int defaultCooldown = 125;
        public int DefaultCooldown
        {
            get => this.defaultCooldown;
            set => UpdateProperty(ref this.defaultCooldown, value);
        }

        private string emptySaveStateName;
        public string EmptySaveStateName
        {
            get => this.emptySaveStateName;
            set => UpdateProperty(ref this.emptySaveStateName, value);
        }

        private int iconDimension = 32;
        public int IconDimension
        {
            get => this.iconDimension;
            set => UpdateProperty(ref this.iconDimension, value);
        }

        private string icons;
        public string Icons
        {
            get => this.icons;
            set => UpdateProperty(ref this.icons, value);
        }

        private bool isSaveDataClearText = false;
        public bool IsSaveDataClearText
        {
            get => this.isSaveDataClearText;
            set => UpdateProperty(ref this.isSaveDataClearText, value);
        }

        private int maximumScriptHandlerTime = 1000;
        public int MaximumScriptHandlerTime
        {
            get => this.maximumScriptHandlerTime;
            set => UpdateProperty(ref this.maximumScriptHandlerTime, value);
        }

        private Guid menuID;
        public Guid MenuID
        {
            get => this.menuID;
            set => UpdateProperty(ref this.menuID, value);
        }

        /// <summary>
        /// Starts null, and MenuID starts at Guid.Empty; neither has a default.
        /// </summary>
        private Sound menuSoundEffect;
        public Sound MenuSoundEffect
        {
            get => this.menuSoundEffect;
            set => UpdateProperty(ref this.menuSoundEffect, value);
        }

        /// <summary>
        /// Kept whether or not UseSaveSlots is set; nothing here links the two.
        /// </summary>
        private int saveStateCount = 10;
        public int SaveStateCount
        {
            get => this.saveStateCount;
            set => UpdateProperty(ref this.saveStateCount, value);
        }

        private bool useSaveSlots = false;
        public bool UseSaveSlots
        {
            get => this.useSaveSlots;
            set => UpdateProperty(ref this.useSaveSlots, value);
        }

        #endregion Properties

        #region Sub Database Objects

        /// <summary>
        /// Get-only, so this inventory object stays the same for the instance's lifetime and can
        /// only be changed in place; the scene and skill sub-databases below can be replaced
        /// outright, and their setters bypass UpdateProperty.
        /// </summary>
        public InventoryDatabase Inventory { get; } = new();

        public SceneBattleDatabase SceneBattle { get; set; } = new();
        
        public SceneGameOverDatabase SceneGameOver { get; set; } = new();
        
        public SceneMapDatabase SceneMap { get; set; } = new();
        
        public SceneNewGameDatabase SceneNewGame { get; set; } = new();

        public SceneTitleDatabase SceneTitle { get; set; } = new();
        
        public SkillSettingsDatabase Skills { get; set; } = new();

        #endregion Sub Database Objects

        /// <summary>
        /// Returns false unconditionally, whatever the base implementation would answer, so a
        /// SystemDatabase always says no here.
        /// </summary>
        public override bool ShouldSerializeTag()
        {
            return false;
        }
    }
}
