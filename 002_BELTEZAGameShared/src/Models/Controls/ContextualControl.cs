namespace BELTEZA.Game.Shared.Models.Controls
{
    using System.Collections.Generic;
    using BELTEZA.Game.Shared.Models.Natives;

    /// <summary>
    /// Provides an instance of <see cref="IContextualControl"/> that provides basic behavior for the property <see cref="Context"/>.
    /// </summary>
    public abstract class ContextualControl : Control, IContextualControl
    {
        /// <summary>
        /// Gets or sets the context to be applied to this <see cref="IContextualControl"/>.
        /// </summary>
        /// <value>The context to be applied to this <see cref="IContextualControl"/>.</value>
        private object context;

        /// <summary>
        /// Used to backup filters
        /// </summary>
        private List<FilterGroup> filters;

        /// <summary>
        /// Stores the value for the property <see cref="TemplatedValue"/>.
        /// </summary>
        private string templatedValue;

        /// <summary>
        /// <inheritdoc cref="IContextualControl.Context"/>
        /// </summary>
        public object Context
        {
            get => context;
            set
            {
                // Only an actual change triggers a recompute of derived values.
                if (this.UpdateProperty(ref context, value, nameof(Context)))
                    OnContextChanged();
            }
        }

        /// <summary>
        /// Gets or sets <see cref="IContextualControl.Filters"/>.
        /// </summary>
        /// <value><see cref="IContextualControl.Filters"/>.</value>
        public IReadOnlyList<FilterGroup> Filters
        {
            get => filters;
            set
            {
                // The incoming list is copied so later changes to the caller's collection do not
                // alter these filters.
                filters = null;
                if(value != null)
                {
                    filters = new List<FilterGroup>(value);
                    // Setting null clears the filters without recomputing, while any non-null list
                    // recomputes, even one equal to the old one.
                    OnContextChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indiciating whether to link this control to the selection context.
        /// </summary>
        /// <value>True if <see cref="Context"/> will use <see cref="Container"/> selection context.</value>
        public bool IsLinkedToSelectionContext
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indiciating whether to link this control to the user interface context.
        /// </summary>
        /// <value>True if <see cref="Context"/> will use <see cref="Container"/>.</value>
        public bool IsLinkedToUserInterfaceContext
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the templated value.
        /// </summary>
        /// <remarks>This value can contain characters that may be substituted for by <see cref="TextParser"/>.</remarks>
        /// <value>The templated value.</value>
        public virtual string TemplatedValue
        {
            get => templatedValue;
            set
            {
                // Derived values such as parsed callbacks depend on the template, so a change
                // recomputes them.
                if (this.UpdateProperty(ref templatedValue, value, nameof(TemplatedValue)))
                    OnContextChanged();
            }
        }

        /// <summary>
        /// Defines behavior for when the context has changed.
        /// </summary>
        protected virtual void OnContextChanged()
        {

        }
    }
}
