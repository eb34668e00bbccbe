namespace BELTEZA.Game.Shared.Models.Controls
{
    using System;

    /// <summary>
    /// Provides an instance of <see cref="IControl"/> that provides basic callback functionality for rendering and updating.
    /// </summary>
    public class CallbackControl : Control, ICallbackControl
    {
        /// <summary>
        /// Gets or sets the identifier assigned to this <see cref="CallbackControl"/>.
        /// </summary>
        /// <remarks>Use this identifier to forward callbacks to this <see cref="CallbackControl"/>.</remarks>
        public string CallbackIdentifier
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the rendering callback.
        /// </summary>
        /// <value>The rendering callback.</value>
        public Action RenderCallback
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the update callback.
        /// </summary>
        /// <value>The update callback.</value>
        public Action<TimeSpan, TimeSpan> UpdateCallback
        {
            get;
            set;
        }

        /// <summary>
        /// <see cref="ICoreInterface.RenderCallback"/>
        /// </summary>
        public override void Render(IControlEffect effect = null)
        {
            // Hidden controls skip the render callback entirely, while Update below still runs the
            // update callback regardless of visibility.
            if (!IsVisible)
                return;

            //Callback
            RenderCallback?.Invoke();
        }

        /// <summary>
        /// <see cref="ICoreInterface.UpdateCallback(TimeSpan, TimeSpan)"/>
        /// </summary>
        public override void Update(TimeSpan interval, TimeSpan total) => UpdateCallback?.Invoke(interval, total);
    }
}
