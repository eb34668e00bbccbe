namespace BELTEZA.Game.Shared.Models.Controls
{
    using BELTEZA.Game.Shared.Agents;
    using BELTEZA.Game.Shared.Extensions;
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.UserInterfaces;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// <inheritdoc cref="ICompositeControl"/>
    /// </summary>
    public class CompositeControl : ICompositeControl
    {
        /// <summary>
        /// <inheritdoc cref="IControl.ActualArea"/>
        /// </summary>
        private Rectangle2D actualArea = Rectangle2D.Zero;

        /// <summary>
        /// Stores the actual value for the property <see cref="Controls"/>.
        /// </summary>
        private IReadOnlyList<IControl> controls;

        /// <summary>
        /// <inheritdoc cref="IControl.ActualArea"/>
        /// </summary>
        public Rectangle2D ActualArea => actualArea;

        /// <summary>
        /// <inheritdoc cref="ICompositeControl.Controls"/>
        /// </summary>
        public IReadOnlyList<IControl> Controls
        {
            get => controls;
            set
            {
                // Assigning the same list instance again does not remeasure; changes made inside a
                // list already assigned are not picked up until a different list is set.
                if (controls == value)
                    return;

                //Update
                controls = value;
                MeasureActualArea();
            }
        }

        /// <summary>
        /// <inheritdoc cref="ICoreInterface.IsSealed"/>
        /// </summary>
        public bool IsSealed => false;

        /// <summary>
        /// <inheritdoc cref="IDisposable.Dispose"/>
        /// </summary>
        public virtual void Dispose()
        {
            // Every child is disposed along with the composite, so the children must not be owned
            // elsewhere.
            Controls.ForEach(i => i.Dispose());
        }

        /// <summary>
        /// Recalculates the area occupied by this <see cref="CompositeControl"/>.
        /// </summary>
        private void MeasureActualArea()
        {
            //Define the area
            int left = int.MaxValue;
            // Starting at the opposite extremes lets the first control set every bound.
            int top = int.MaxValue;
            int right = int.MinValue;
            int bottom = int.MinValue;

            //Loop through
            for (int i = 0; i < Controls.Count; ++i)
            {
                //Update
                IControl control = Controls[i];
                left = Math.Min(left, control.ActualArea.X);
                top = Math.Min(top, control.ActualArea.Y);
                right = Math.Max(right, control.ActualArea.X + control.ActualArea.Width);
                bottom = Math.Max(bottom, control.ActualArea.Y + control.ActualArea.Height);
            }
            //Right and bottom need to have left and top correction applied
            right -= left;
            bottom -= top;

            actualArea = new Rectangle2D(left, top, right, bottom);
        }
    }
}
