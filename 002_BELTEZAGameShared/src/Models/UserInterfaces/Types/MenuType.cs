using BELTEZA.Game.Shared.Attributes;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Types
{
    /// <summary>
    /// Menu interface kind; its flags decide whether the menu can be cancelled, pauses gameplay
    /// and keeps the scene rendered behind it.
    /// </summary>
    [JsonTypeRegistry(typeof(MenuType), typeof(UserInterfaceType))]
    public class MenuType : ContextualUserInterfaceType, IMenuType
    {
        private bool isCancelable = true;
        private bool isGameplayPaused = true;
        private bool isSceneRendered = true;


        /// <summary>
        /// Gets or sets whether cancel input closes the menu.
        /// </summary>
        public bool IsCancelable
        {
            get => isCancelable;
            set => UpdateProperty(ref isCancelable, value);
        }

        /// <summary>
        /// Gets or sets whether gameplay is paused while the menu is open.
        /// </summary>
        public bool IsGameplayPaused
        {
            get => isGameplayPaused;
            set => UpdateProperty(ref isGameplayPaused, value);
        }

        /// <summary>
        /// Gets or sets whether the scene keeps rendering behind the menu.
        /// </summary>
        public bool IsSceneRendered
        {
            get => isSceneRendered;
            set => UpdateProperty(ref isSceneRendered, value);
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name => UserInterfaceTypeConstants.Menu;

        /// <summary>
        /// Menus take the highest sort order, three.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override int SortOrder => UserInterfaceTypeConstants.MenuSortOrder;
    }
}
