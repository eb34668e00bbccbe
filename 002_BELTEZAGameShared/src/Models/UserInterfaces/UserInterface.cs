using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.UserInterfaces.Elements;
using BELTEZA.Game.Shared.Models.UserInterfaces.Transitions;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using System;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.Shared.Models.UserInterfaces
{
    /// <summary>
    /// A user interface definition: its elements and the interface kind that lays them out.
    /// Instances are loaded from it through <see cref="IUserInterface.Load"/>.
    /// </summary>
    public class UserInterface : Observable
    {
        #region Fields

        private ObservableCollection<UserInterfaceElement> elements = [];
        private BaseUserInterfaceTransition enterTransition;
        private BaseUserInterfaceTransition exitTransition;
        private Guid id = Guid.NewGuid();
        private UserInterfaceType userInterfaceType;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the elements, in drawing order.
        /// </summary>
        public ObservableCollection<UserInterfaceElement> Elements
        {
            get => elements;
            set => UpdateProperty(ref elements, value);
        }

        /// <summary>
        /// Gets or sets the transition played when an instance opens; null opens it at once.
        /// </summary>
        public BaseUserInterfaceTransition EnterTransition
        {
            get => enterTransition;
            set => UpdateProperty(ref enterTransition, value);
        }

        /// <summary>
        /// Gets or sets the transition played when an instance closes; null closes it at once.
        /// </summary>
        public BaseUserInterfaceTransition ExitTransition
        {
            get => exitTransition;
            set => UpdateProperty(ref exitTransition, value);
        }

        /// <summary>
        /// Gets or sets the unique ID the database looks the interface up by.
        /// </summary>
        public Guid ID
        {
            get => id;
            set => UpdateProperty(ref id, value);
        }

        /// <summary>
        /// Gets or sets the interface kind, which generates the controls.
        /// </summary>
        public UserInterfaceType UserInterfaceType
        {
            get => userInterfaceType;
            set => UpdateProperty(ref userInterfaceType, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generates the controls of this interface through its interface kind.
        /// </summary>
        public ICompositeControl Generate() => UserInterfaceType.Generate(this);

        #endregion
    }
}
