using BELTEZA.Game.Shared.Extensions;
using System;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Margin raises ValueChanged once per edit; the multi-side Set methods suppress the per-side
    /// events and raise a single event at the end.
    /// </summary>
    public class Margin : Observable, IEquatable<Margin>
    {
        /// <summary>
        /// Zero is a shared, mutable instance, so calling Set on it changes what every user of Zero
        /// sees.
        /// </summary>
        public static readonly Margin Zero = new Margin();

        private int bottom;

        private int left;

        private int right;

        private int top;

        /// <summary>
        /// Occurs when any of the individual values are updated.
        /// </summary>
        public event EventHandler ValueChanged;

        public int Bottom
        {
            get => bottom;
            set
            {
                // SuppressEvents blocks only ValueChanged; PropertyChanged from UpdateProperty
                // still fires for each side that changes.
                if (this.UpdateProperty(ref bottom, value) && !SuppressEvents)
                {
                    this.ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public int Left
        {
            get => left;
            set
            {
                if (this.UpdateProperty(ref left, value) && !SuppressEvents)
                {
                    this.ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public int Right
        {
            get => right;
            set
            {
                if (this.UpdateProperty(ref right, value) && !SuppressEvents)
                {
                    this.ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public int Top
        {
            get => top;
            set
            {
                if (this.UpdateProperty(ref top, value) && !SuppressEvents)
                {
                    this.ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public Margin()
            : this(0)
        {
            
        }

        /// <summary>
        /// This auto-property initializer runs before any constructor body, so it is already false
        /// when the constructors call Set.
        /// </summary>
        private bool SuppressEvents { get; set; } = false;

        public Margin(int thickness)
        {
            Set(thickness);
        }
        
        public Margin(int left, int top, int right, int bottom)
        {
            // This constructor assigns each side in turn without suppression, so ValueChanged can
            // fire up to four times, once for each side that differs from zero.
            Left = left;
            Bottom = bottom;
            Right = right;
            Top = top;
        }

        public Margin(int horizontal, int vertical)
        {
            Set(horizontal, vertical);
        }

        public void Set(int thickness)
        {
            SuppressEvents = true;

            Right = Top = thickness;
            Bottom = Left = thickness;

            SuppressEvents = false;

            // ValueChanged is raised even if no side changed, so listeners always see exactly one
            // event per Set call.
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Set(int horizontal, int vertical)
        {
            SuppressEvents = true;

            Left = Right = horizontal;
            Bottom = Top = vertical;

            SuppressEvents = false;

            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the <see cref="Right"/>, <see cref="Left"/>, <see cref="Bottom"/>, and <see cref="Top"/> properties to the values of the specified margin.
        /// </summary>
        /// <param name="margin">The margin to get the values from.</param>
        public void Set(Margin margin)
        {
            SuppressEvents = true;

            Left = margin.Left;
            Right = margin.Right;
            Bottom = margin.Bottom;
            Top = margin.Top;
            
            SuppressEvents = false;

            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The Tag member of Margin is never written out.
        /// </summary>
        public override bool ShouldSerializeTag() => false;

        #region Interfaces

        /// <summary>
        /// Determines whether the current <see cref="Margin"/> instance is equal to another <see cref="Margin"/> instance.
        /// </summary>
        /// <param name="other">The <see cref="Margin"/> instance to compare against.</param>
        /// <returns>True if the current <see cref="Margin"/> instance is equal to the specified <see cref="Margin"/> instance; otherwise, false.</returns>
        public bool Equals(Margin other)
        {
            // Equality compares only the four sides, so two different instances with equal sides
            // are equal.
            return other is not null &&
                Bottom == other.Bottom &&
                Left == other.Left &&
                Right == other.Right &&
                Top == other.Top;
        }

        #endregion
    }
}
