using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Elements
{
    /// <summary>
    /// A visual effect applied to an element when its condition holds. The condition is either a
    /// switch index or a Sonic template expression, never both.
    /// </summary>
    public class ElementEffect : Observable
    {
        #region Fields

        private Color colorMask = Color.White;
        private bool grayscale = false;
        private bool invertConditionValue = false;
        private bool isEnabled = true;
        private float opacity = 1f;
        /// <summary>
        /// Minus one is the starting value, meaning no switch has been chosen.
        /// </summary>
        private int switchIndexCondition = -1;
        private string templateCondition;
        private bool useTemplateCondition = false;
        private bool visibility = true;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the color mask to overlay on the element's image(s)
        /// </summary>
        public Color ColorMask
        {
            get => colorMask;
            set => UpdateProperty(ref colorMask, value);
        }

        /// <summary>
        /// Gets or sets a flag specifying whether or not to enable grayscale effects
        /// </summary>
        public bool Grayscale
        {
            get => grayscale;
            set => UpdateProperty(ref grayscale, value);
        }

        /// <summary>
        /// Gets or sets a flag specifying whether or not to negate the condition
        /// </summary>
        public bool InvertConditionValue
        {
            get => invertConditionValue;
            set => UpdateProperty(ref invertConditionValue, value);
        }

        /// <summary>
        /// Gets or sets a flag specifying whether or not the effect is enabled
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set => UpdateProperty(ref isEnabled, value);
        }

        /// <summary>
        /// Gets or sets the opacity when the effect is active
        /// </summary>
        public float Opacity
        {
            get => opacity;
            set => UpdateProperty(ref opacity, value);
        }

        /// <summary>
        /// Gets or sets the switch index the conditional effect is based on
        /// </summary>
        public int SwitchIndexCondition
        {
            get => switchIndexCondition;
            set => UpdateProperty(ref switchIndexCondition, value);
        }

        /// <summary>
        /// Gets or sets the Sonic template condition the effect is bassed on
        /// </summary>
        public string TemplateCondition
        {
            get => templateCondition;
            set => UpdateProperty(ref templateCondition, value);
        }

        /// <summary>
        /// Gets or sets a flag specifying whether to use the switch-based condition (the invert of <see cref="UseTemplateCondition"/>)
        /// </summary>
        public bool UseSwitchCondition
        {
            // This is a computed view with no field of its own; setting it writes
            // UseTemplateCondition, which also raises the change notice for this property.
            get => !UseTemplateCondition;
            set => UseTemplateCondition = !value;
        }

        /// <summary>
        /// Gets or sets a flag specifying whether or not to use the template-based condition instead of the switch-based condition
        /// </summary>
        public bool UseTemplateCondition
        {
            get => useTemplateCondition;
            // This also raises the change notice for UseSwitchCondition, so bindings to either
            // flag stay in step.
            set => UpdateProperty(ref useTemplateCondition, value, new[] { nameof(UseSwitchCondition) });
        }

        /// <summary>
        /// Gets or sets a flag specifying whether or not the element is visible when the effect is active
        /// </summary>
        public bool Visibility
        {
            get => visibility;
            set => UpdateProperty(ref visibility, value);
        }

        #endregion
    }
}
