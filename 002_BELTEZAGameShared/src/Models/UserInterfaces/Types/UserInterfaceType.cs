/*
 * Base for interface types. Each type supplies a name and a sort order. By default, Generate turns
 * every element into a control at the current graphics resolution, keeping element order, inside a
 * new composite. ElementsChanged notifies listeners when OnElementsChanged is called.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.UserInterfaces.Elements;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Types
{
    public abstract class UserInterfaceType : Observable
    {
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public abstract string Name { get; }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public abstract int SortOrder { get; }

        public event EventHandler<IEnumerable<UserInterfaceElement>> ElementsChanged;

        /// <summary>
        /// MessageBoxType overrides this to put callback placeholders in place of its header and
        /// message elements.
        /// </summary>
        public virtual ICompositeControl Generate(UserInterface userInterface)
        {
            var composite = GameAgent.Composer.CreateNew<ICompositeControl>();
            var controls = new List<IControl>();

            foreach (var element in userInterface.Elements)
                controls.Add(element.Generate(GameAgent.Graphics.Resolution));

            composite.Controls = controls;

            return composite;
        }

        /// <summary>
        /// With no subscribers the null-conditional call does nothing.
        /// </summary>
        public virtual void OnElementsChanged(IEnumerable<UserInterfaceElement> elements)
        {
            ElementsChanged?.Invoke(this, elements);
        }
    }
}
