using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Annotations;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation
{
    /// <summary>
    /// Defines the complete programmatic instructions which add an <see cref="Annotation" /> to an <see cref="IActor" />.
    /// </summary>
    [JsonTypeRegistry(typeof(AddAnnotationsCommand), typeof(Command))]
    public class AddAnnotationsCommand : AnimationCommand, ISystemCommand
    {
        #region Fields

        /// <summary>
        /// Initialized to an empty list, so a new command iterates nothing instead of failing in
        /// Execute.
        /// </summary>
        private List<Annotation> annotations = new();
        private ActorReference target = new();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a collection of triggerable processed as <see cref="Annotation" />s.
        /// </summary>
        public List<Annotation> Annotations
        {
            get => annotations;
            set => UpdateProperty(ref annotations, value);
        }

        /// <summary>
        /// Gets or sets a <see cref="ActorReference" /> which indicates the actor for which the triggerables apply.
        /// </summary>
        public ActorReference Target
        {
            get => target;
            set => UpdateProperty(ref target, value);
        }

        #region Serialization Ignored

        /// <summary>
        /// Gets the path to the help topic for the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Add Annotations";

        /// <summary>
        /// Gets the plain-text name of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Add Annotations";

        /// <summary>
        /// Gets a value indicating the relative order of the object.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => AddAnnotationsCommandOrder;

        /// <summary>
        /// Gets the plain-text name representing an optional second-level organizational container used by the user interface.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string SubCategory => "Annotations";

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">Parameter passed related to the execution of the command.</param>
        public override void Execute(object? parameter)
        {
            // Target can be set to null through the property; the command then does nothing.
            if (Target is not null)
            {
                // The actor is resolved from the parameter at execution time. When it cannot be
                // resolved, nothing is added.
                var actor = Target.GetActor(parameter);
                if (actor is not null)
                {
                    // Existing annotations on the actor are neither removed nor checked for
                    // duplicates here, so each run adds one new instance per configured
                    // annotation.
                    foreach (var annotation in Annotations)
                    {
                        // The parameter is passed as a local data source, or as null when it is
                        // not one.
                        actor.Annotations.Add(annotation.GetInstance(parameter as ILocalDataSource));
                    }
                }
            }
        }

        #endregion
    }
}
