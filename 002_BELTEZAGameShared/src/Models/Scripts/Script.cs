using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.Shared.Models.Scripts
{
    /// <summary>
    /// A list of commands that a script handler runs in order, with the conditions that must hold
    /// and the interactions that trigger it.
    /// </summary>
    public class Script : Observable
    {
        #region Fields

        private IList<Command> commands = new BulkObservableCollection<Command>();
        private ObservableCollection<Condition> conditions = new ObservableCollection<Condition>();
        private ObservableCollection<Interaction> interactions = new ObservableCollection<Interaction>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the commands, run in list order.
        /// </summary>
        public IList<Command> Commands
        {
            get => commands;
            set => UpdateProperty(ref commands, value);
        }

        /// <summary>
        /// Gets or sets the conditions, all of which must be met for the script to run. An empty
        /// collection counts as met.
        /// </summary>
        public ObservableCollection<Condition> Conditions
        {
            get => conditions;
            set => UpdateProperty(ref conditions, value);
        }

        /// <summary>
        /// Gets or sets the interactions, any one of which triggers the script.
        /// </summary>
        public ObservableCollection<Interaction> Interactions
        {
            get => interactions;
            set => UpdateProperty(ref interactions, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets whether every condition is met for the parameter; a null condition counts as not
        /// met.
        /// </summary>
        /// <param name="parameter">The object the conditions are evaluated against, such as an
        /// <see cref="ILocalDataSource"/>.</param>
        public bool AreConditionsMet(object parameter)
        {
            for (var i = 0; i < Conditions.Count; i++)
            {
                if (!(Conditions[i]?.Evaluate(parameter) ?? false))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets whether any interaction is met for the parameter. A script without interactions is
        /// never triggered.
        /// </summary>
        /// <param name="parameter">The object the interactions are evaluated for.</param>
        /// <param name="isExecuting">Whether a script is currently executing.</param>
        public bool AreInteractionsMet(object parameter, bool isExecuting)
        {
            for (var i = 0; i < Interactions.Count; i++)
            {
                if (Interactions[i]?.Evaluate(isExecuting, parameter) ?? false)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
