using BELTEZA.Game.Shared.Agents.Parsers;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.UserInterfaces;

using System;

namespace BELTEZA.Game.Shared.Models.Controls
{
    /// <summary>
    /// Enables/provides baseline control object.
    /// </summary>
    public interface IControl : IUniqueID, IDisposable
    {
        #region Fields

        /// <summary>
        /// <para>Gets region of drawing space that item occupies when area is measured.</para>
        /// </summary>
        Rectangle2D ActualArea { get; }

        #endregion Fields

        #region Properties

        /// <summary>
        /// <para>Gets user interface that contains control.</para>
        /// </summary>
        IUserInterface Container { get; set; }

        /// <summary>
        /// Gets the height of item.
        /// </summary>
        int Height { get; set; }

        /// <summary>
        /// Gets or sets whether control is selectable and/or modifyable (at design-time).
        /// </summary>
        bool IsInDesignMode { get; set; }

        /// <summary>
        /// Gets or sets whether control is visible.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        Margin Margin { get; set; }

        /// <summary>
        /// Gets or sets the opacity, ranges from 0.0f to 1.0f.
        /// </summary>
        float Opacity { get; set; }

        /// <summary>
        /// <para>Gets text parser object.</para>
        /// </summary>
        ITextParser TextParser { get; }

        /// <summary>
        /// Gets the width of item.
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Gets the X coordinate of position.
        /// </summary>
        int X { get; set; }

        /// <summary>
        /// Gets the Y coordinate of position.
        /// </summary>
        int Y { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// <para>Searches for control instance by their identifiers within an existing hierarchy of controls specified by method receiver.</para>
        /// </summary>
        /// <param name="uniqueID">Control identifier to search for.</param>
        IControl FindControl(Guid uniqueID);

        /// <summary>
        /// <para>Invokes event booking for Load interaction.</para>
        /// <para>Invoked by user interface controller when current interface is to be removed.</para>
        /// </summary>
        void Refresh();

        /// <summary>
        /// <para>Invokes event booking for Render interaction.</para>
        /// <para>Invoked by user interface controller when control needs to be rendered to target framebuffer at composition-time (occurs per frame).</para>
        /// </summary>
        /// <param name="effect">Control effects and decorations to be applied prior to its rendering.</param>
        void Render(IControlEffect effect = default);

        /// <summary>
        /// <para>Invokes event booking for Update interaction.</para>
        /// <para>Invoked by user interface controller when control and its inherited classes should be updated during composition-time (occurs per frame).</para>
        /// </summary>
        /// <param name="interval">Elapsed time per frame.</param>
        /// <param name="total">Total elapsed time.</param>
        void Update(TimeSpan interval, TimeSpan total);

        /// <summary>
        /// <para>Invokes event booking for Update Input interaction.</para>
        /// <para>Invoked by user interface controller when control and its inherited classes should be updated during composition-time (occurs per frame).</para>
        /// </summary>
        /// <param name="interval">Elapsed time per frame.</param>
        /// <param name="total">Total elapsed time.</param>
        void UpdateInteractions(TimeSpan interval, TimeSpan total);
        #endregion Methods
    }
}
