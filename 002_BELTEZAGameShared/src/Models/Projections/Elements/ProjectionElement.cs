/*
 * Abstract, observable definition of one projection element: how long it lives, whether its source
 * is excluded from hits, whether players can collide with it, and which modifiers shape it.
 * Subclasses give a display name and turn the definition into a runtime instance through Generate.
 */
using BELTEZA.Game.Shared.Models.Projections.Modifiers;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.Shared.Models.Projections.Elements
{
    public abstract class ProjectionElement : Observable
    {
        /// <summary>
        /// Defaults: one second of life, the source is ignored, and players are not collidable.
        /// </summary>
        private TimeSpan duration = TimeSpan.FromSeconds(1);
        private bool ignoreSource = true;
        private bool isPlayerCollidable = false;

        private ObservableCollection<ProjectionElementModifier> modifiers = [];

        public TimeSpan Duration { get => duration; set => UpdateProperty(ref duration, value); }

        public bool IgnoreSource { get => ignoreSource; set => UpdateProperty(ref ignoreSource, value); }

        public bool IsPlayerCollidable { get => isPlayerCollidable; set => UpdateProperty(ref isPlayerCollidable, value); }

        public ObservableCollection<ProjectionElementModifier> Modifiers { get => modifiers; set => UpdateProperty(ref modifiers, value); }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public abstract string Name { get; }

        /// <summary>
        /// Called once per element when a projection is instantiated; the result belongs to that
        /// ProjectionInstance.
        /// </summary>
        public abstract ProjectionElementInstance Generate(ProjectionInstance projectionInstance, ProjectionElement element);
    }
}
