/*
 * Shows either a numbered icon or a texture inside the control's bounds. With StretchToDimensions
 * the content fills the margin-inset rectangle; otherwise it keeps its natural size and is aligned
 * horizontally and vertically. The templated value, evaluated against Context on every Update and
 * on context change, decides between the two. A result that parses as an integer becomes Icon, and
 * anything else becomes the image source. Layout property changes, margin edits and the image
 * finishing loading all arrive as PropertyChanged notifications, which recompute the cached
 * rectangle that Render draws into.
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

public class PictureControl : ContextualControl, IPictureControl, IControl, IUniqueID, IDisposable, IContextualControl, ICoreInterface
{
    private Rectangle2D actualArea = Rectangle2D.Zero;
    private Color colorMask = Color.White;
    private Alignment horizontalAlignment = Alignment.Start;
    private float hueShift = 0f;
    private int? icon;

    private Alignment verticalAlignment = Alignment.Start;

    public override Rectangle2D ActualArea => actualArea;

    protected int ActualX { get; private set; }
    protected int ActualY { get; private set; }
    protected int ActualWidth { get; private set; }
    protected int ActualHeight { get; private set; }
    public Color ColorMask { get => colorMask; set => UpdateProperty(ref colorMask, value); }
    /// <summary>
    /// Fixed per instance and used only for the design-mode fill when neither an icon nor an image
    /// is present.
    /// </summary>
    private Color DesignColor { get; } = NextDesignerColor();
    public Alignment HorizontalAlignment { get => horizontalAlignment; set => UpdateProperty(ref horizontalAlignment, value); }
    public float HueShift { get => hueShift; set => UpdateProperty(ref hueShift, value); }
    public TextureResource Image { get; } = new TextureResource();
    /// <summary>
    /// Setting a non-negative value that differs from the current one clears Image.Source. Null or
    /// negative values leave the image alone.
    /// </summary>
    public int? Icon { get => icon; set { if (UpdateProperty(ref icon, value) && icon.HasValue && icon.Value >= 0) { Image.Source = null; } } }
    public bool StretchToDimensions { get => stretchToDimensions; set => UpdateProperty(ref stretchToDimensions, value); }
    private bool stretchToDimensions;
    public Alignment VerticalAlignment { get => verticalAlignment; set => UpdateProperty(ref verticalAlignment, value); }

    public PictureControl()
    {
        PropertyChanged += OnPropertyChanged;
        // Image size is known only after loading, so both events are relayed as notifications
        // named Image and Margin, which OnPropertyChanged turns into a layout recalculation.
        Image.ValueLoaded += OnImageValueLoaded;
        Margin.ValueChanged += OnMarginChanged;
    }

    public override void Dispose()
    {
        base.Dispose();

        PropertyChanged -= OnPropertyChanged;
        Image.ValueLoaded -= OnImageValueLoaded;
        Margin.ValueChanged -= OnMarginChanged;
        Image?.Dispose();
    }

    public override void Refresh()
    {
    }

    public override void Render(IControlEffect effect = null)
    {
        if (!IsVisible) return;

        // A non-negative Icon takes precedence over a loaded image. The design-mode fill appears
        // only when neither is present and a template is set. DrawIcon receives no hue shift.
        if (Icon.HasValue && Icon.Value >= 0)
        {
            GameAgent.Graphics.DrawIcon(Icon.Value, new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight), effect != null ? effect.ColorMask.Multiply(1, 1, 1, effect.Opacity * Opacity) : ColorMask.Multiply(1, 1, 1, Opacity));
        }
        else if (Image.Value != null)
        {
            GameAgent.Graphics.Draw(Image, new Rectangle2D(0, 0, Image.Width, Image.Height), new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight), effect != null ? effect.ColorMask.Multiply(1, 1, 1, effect.Opacity * Opacity) : ColorMask.Multiply(1, 1, 1, Opacity), HueShift);
        }
        else if (IsInDesignMode && !string.IsNullOrEmpty(TemplatedValue))
        {
            GameAgent.Graphics.Fill(new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight), DesignColor);
        }
    }

    /// <summary>
    /// Re-evaluates the template every frame, so bound values that change without a context switch
    /// are still picked up.
    /// </summary>
    public override void Update(TimeSpan interval, TimeSpan total) => OnContextChanged();

    protected override void OnContextChanged()
    {
        if (!string.IsNullOrEmpty(TemplatedValue))
        {
            if (Context != null)
            {
                Func<string> textCallback = ControlExtensions.GetTextCallback(Context, TemplatedValue.Trim(), Container);
                if (textCallback != null)
                {
                    var result = textCallback();

                    // A result of "12" sets Icon to 12, which clears the image source through the
                    // setter. A non-numeric result sets Icon to null and loads that text as the
                    // image source.
                    if (int.TryParse(result, out int id))
                    {
                        Icon = id;
                    }
                    else
                    {
                        Icon = null;
                        Image.Source = result;
                    }

                    // Called directly because Icon is not among the properties that
                    // OnPropertyChanged reacts to.
                    RecalculatePositionAndSize();
                }
            }
            else
            {
                // -1 means no icon, but being negative it does not clear the image through the
                // setter, so the source is nulled explicitly.
                this.Icon = -1;
                Image.Source = null;
            }
        }
    }

    protected virtual void RecalculatePositionAndSize()
    {
        // Stretching fills the inset rectangle regardless of the content's own size.
        if (StretchToDimensions)
        {
            ActualX = X + Margin.Left;
            ActualY = Y + Margin.Top;
            ActualWidth = Width - (Margin.Left + Margin.Right);
            ActualHeight = Height - (Margin.Top + Margin.Bottom);
        }
        else
        {
            // With neither an image nor an icon there is no natural size, so the previous Actual
            // values and actualArea are kept.
            if (Image?.Value == null && !(Icon.HasValue && Icon.Value >= 0)) return;

            if (Icon.HasValue && Icon.Value >= 0)
            {
                ActualWidth = ActualHeight = GameAgent.Graphics.IconDimension;
            }
            else
            {
                ActualWidth = Image.Width;
                ActualHeight = Image.Height;
            }

            // Alignment applies only when the content is narrower than Width; otherwise it is
            // pinned at X. With X=10, Width=100, Margin Left 5 and Right 5, and ActualWidth 40:
            // Start gives 15, Middle gives 10+(90-40)/2=35, and End gives 10+(100-5-40)=65.
            // Division is integer, so odd gaps round down.
            if (ActualWidth < Width)
            {
                switch (HorizontalAlignment)
                {
                    case Alignment.Start:
                        ActualX = X + Margin.Left;
                        break;
                    case Alignment.Middle:
                        ActualX = X + (Width - (Margin.Left + Margin.Right) - ActualWidth) / 2;
                        break;
                    case Alignment.End:
                        ActualX = X + (Width - Margin.Right - ActualWidth);
                        break;
                }
            }
            else
            {
                ActualX = X;
            }

            // The same rules apply vertically, using Top and Bottom margins against Height.
            if (ActualHeight < Height)
            {
                switch (VerticalAlignment)
                {
                    case Alignment.Start:
                        ActualY = Y + Margin.Top;
                        break;
                    case Alignment.Middle:
                        ActualY = Y + (Height - (Margin.Top + Margin.Bottom) - ActualHeight) / 2;
                        break;
                    case Alignment.End:
                        ActualY = Y + (Height - Margin.Bottom - ActualHeight);
                        break;
                }
            }
            else
            {
                ActualY = Y;
            }
        }

        actualArea = new Rectangle2D(ActualX, ActualY, ActualWidth, ActualHeight);
    }
    private void OnImageValueLoaded(object sender, EventArgs e) => RaisePropertyChanged(nameof(Image));

    private void OnMarginChanged(object sender, EventArgs e) => RaisePropertyChanged(nameof(Margin));

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Icon is absent from this list, which is why OnContextChanged recalculates explicitly.
        if (e.PropertyName == nameof(HorizontalAlignment) || e.PropertyName == nameof(VerticalAlignment) || e.PropertyName == nameof(Image) || e.PropertyName == nameof(Margin) || e.PropertyName == nameof(StretchToDimensions) || e.PropertyName == nameof(X) || e.PropertyName == nameof(Y) || e.PropertyName == nameof(Width) || e.PropertyName == nameof(Height))
        {
            RecalculatePositionAndSize();
        }
    }
}
