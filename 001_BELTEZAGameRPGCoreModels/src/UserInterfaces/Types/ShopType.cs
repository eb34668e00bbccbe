using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.UserInterfaces.Types
{
    /// <summary>
    /// This class describes a shop type
    /// </summary>
    [JsonTypeRegistry(typeof(ShopType), typeof(UserInterfaceType))]
    public class ShopType : UserInterfaceType, IMenuType
    {
        #region Properties

        /// <summary>
        /// Whether the menu can be canceled
        /// </summary>
        public bool IsCancelable { get => isCancelable; set => UpdateProperty(ref isCancelable, value); }
        /// <summary>
        /// A shop can be closed by cancel input unless this is turned off.
        /// </summary>
        private bool isCancelable = true;

        /// <summary>
        /// Whether gameplay is paused
        /// </summary>
        public bool IsGameplayPaused { get => isGameplayPaused; set => UpdateProperty(ref isGameplayPaused, value); }
        /// <summary>
        /// While the shop is open, gameplay stays paused by default.
        /// </summary>
        private bool isGameplayPaused = true;

        /// <summary>
        /// Whether the scene is rendered
        /// </summary>
        public bool IsSceneRendered { get => isSceneRendered; set => UpdateProperty(ref isSceneRendered, value); }
        /// <summary>
        /// The scene keeps rendering behind the shop by default. The sort order of 4 fixes where
        /// this type is placed relative to other menu types.
        /// </summary>
        private bool isSceneRendered = true;

        /// <summary>
        /// Name
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Shop";

        /// <summary>
        /// Sort order
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => 4;
        #endregion
    }
}
