/*
 * Draws a background texture over a rectangle that is inset from the control's position by its
 * margin. Changes to X, Y, Width, Height or Margin reach RecalculatePositionAndSize, either
 * through PropertyChanged or through the margin hook. That method refreshes the inset rectangle
 * that both ActualArea and Render read. The texture source comes from evaluating TemplatedValue
 * against Context whenever the context changes. Update is empty, so the source is not re-evaluated
 * each frame.
 */
using System;
using System.ComponentModel;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using BELTEZA.Game.Shared.Models.UserInterfaces;

namespace BELTEZA.Game.Shared.Models.Controls;

public class PaneControl : ContextualControl, IPaneControl, IControl, IUniqueID, IDisposable, IContextualControl, ICoreInterface
{
    /// <summary>
    /// Stays Zero until the first layout recalculation. ActualArea returns this cached rectangle
    /// rather than computing one.
    /// </summary>
    private Rectangle2D actualArea = Rectangle2D.Zero;
    private SkinStrategy backgroundImageStrategy;

    private float hueShift = 0f;
    public override Rectangle2D ActualArea => actualArea;
    protected int ActualX { get; private set; }
    protected int ActualY { get; private set; }
    protected int ActualWidth { get; private set; }
    protected int ActualHeight { get; private set; }
    public SkinStrategy BackgroundImageStrategy { get => backgroundImageStrategy; set => UpdateProperty(ref backgroundImageStrategy, value); }
    public TextureResource BackgroundImage { get; } = new TextureResource();
    public Color ColorMask { get; set; } = Color.White;
    public float HueShift { get => hueShift; set => UpdateProperty(ref hueShift, value); }

    public PaneControl()
    {
        // The handler is removed again in Dispose.
        PropertyChanged += OnPropertyChanged;
    }

    public override void Dispose()
    {
        base.Dispose();
        BackgroundImage?.Dispose();
        PropertyChanged -= OnPropertyChanged;
    }

    public override void Render(IControlEffect effect = null)
    {
        if (!IsVisible) return;
        // Nothing is drawn until the texture holds a loaded value. A supplied effect replaces
        // ColorMask, and its opacity is multiplied by this control's own, so 0.5 and 0.8 give an
        // alpha factor of 0.4.
        if (BackgroundImage.Value != null)
        {
            // Component uses DrawBorder. Any other strategy stretches the whole texture, from 0,0
            // to its width and height, into the inset rectangle.
            if (BackgroundImageStrategy == SkinStrategy.Component)
            {
                GameAgent.Graphics.DrawBorder(BackgroundImage, new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight), effect != null ? effect.ColorMask.Multiply(1, 1, 1, effect.Opacity * Opacity) : ColorMask.Multiply(1, 1, 1, Opacity), HueShift);
            }
            else
            {
                GameAgent.Graphics.Draw(BackgroundImage, new Rectangle2D(0, 0, BackgroundImage.Width, BackgroundImage.Height), new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight), effect != null ? effect.ColorMask.Multiply(1, 1, 1, effect.Opacity * Opacity) : ColorMask.Multiply(1, 1, 1, Opacity), HueShift);
            }
        }
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
    }

    protected override void OnContextChanged()
    {
        // This runs only for templated panes. A null callback leaves the current source unchanged,
        // while a null context clears it.
        if (!string.IsNullOrEmpty(TemplatedValue))
        {
            if (Context != null)
            {
                Func<string> textCallback = ControlExtensions.GetTextCallback(Context, TemplatedValue.Trim(), Container);
                if (textCallback != null)
                {
                    BackgroundImage.Source = textCallback();
                }
            }
            else
            {
                BackgroundImage.Source = null;
            }
        }
    }

    protected override void OnMarginValueChanged() => RecalculatePositionAndSize();

    protected virtual void RecalculatePositionAndSize()
    {
        // Example: X=10, Width=100, Margin Left 4 and Right 6 give ActualX 14 and ActualWidth 90.
        ActualX = X + Margin.Left;
        ActualY = Y + Margin.Top;
        ActualWidth = Width - (Margin.Left + Margin.Right);
        ActualHeight = Height - (Margin.Top + Margin.Bottom);
        actualArea = new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight);
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only these properties move the rectangle; changes to HueShift or the strategy just
        // affect the next Render.
        if (e.PropertyName == nameof(Margin) || e.PropertyName == nameof(X) || e.PropertyName == nameof(Y) || e.PropertyName == nameof(Width) || e.PropertyName == nameof(Height))
        {
            RecalculatePositionAndSize();
        }
    }
}
