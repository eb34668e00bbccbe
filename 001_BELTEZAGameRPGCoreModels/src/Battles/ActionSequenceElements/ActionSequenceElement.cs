/*
 * Base types for action-sequence steps: an observable, serialized definition carrying blocking,
 * start time and a display name, and a runtime instance that the definition builds for one action
 * through Generate. The base instance does nothing on Update, Render or Dispose and reports itself
 * finished unless a subclass overrides IsFinished.
 */
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements
{
    public abstract class ActionSequenceElement : Observable
    {
        private bool blocking;
        private string name;
        private TimeSpan startingTime;

        public bool Blocking { get => blocking; set => UpdateProperty(ref blocking, value); }
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Name { get => name; set => UpdateProperty(ref name, value, nameof(Summary)); }
        public TimeSpan StartingTime { get => startingTime; set => UpdateProperty(ref startingTime, value, nameof(Summary)); }
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Summary => $"[{(int)StartingTime.TotalSeconds:00}:{StartingTime.Milliseconds:000}] {Name}";

        public abstract ActionSequenceElementInstance Generate(IBattleAction action);
    }

    public abstract class ActionSequenceElementInstance : IDisposable
    {
        /// <summary>
        /// Blocking and start time are copied at creation, so editing the element later does not
        /// change instances that already exist.
        /// </summary>
        protected ActionSequenceElementInstance(ActionSequenceElement element, IBattleAction action)
        {
            this.Action = action;
            this.IsBlocking = element.Blocking;
            this.StartingTime = element.StartingTime;
        }

        public IBattleAction Action { get; }
        public bool IsBlocking { get; }
        public bool IsInDesignMode { get; set; }
        public TimeSpan StartingTime { get; }
        public virtual bool IsFinished => true;

        public virtual void Dispose()
        {

        }

        public virtual void Render()
        {

        }

        public virtual void Update(TimeSpan interval, TimeSpan total)
        {

        }
    }
}
