/*
 * Wraps a composite control as a list entry and forwards Update, Refresh and Render to its child
 * controls. It also stores selection and focus callbacks and a context that this class itself
 * never invokes or reads. Rendering chooses between the caller's effect and a disabled effect,
 * depending on a predicate owned by that effect. When that choice switches the item between drawn
 * and hidden, it notifies the parent through RefreshParent.
 */
using System;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Controls;

public class SelectableItem : Control, ISelectableItem
{
    private ICompositeControl content;
    /// <summary>
    /// Holds the disabled state seen in the previous Render, so that transitions can be detected.
    /// </summary>
    private bool lastDisabledEffectActive;

    public override Rectangle2D ActualArea => Content?.ActualArea ?? Rectangle2D.Zero;
    /// <summary>
    /// Unlike ActualArea, these add the margins outward: Height 20 with Top 2 and Bottom 3 gives
    /// 25.
    /// </summary>
    public int ActualHeight => Height + Margin.Top + Margin.Bottom;
    public int ActualWidth => Width + Margin.Left + Margin.Right;
    public Func<IUserInterface, bool> CanSelectCallback { get; set; }
    public ICompositeControl Content { get => content; set => UpdateProperty(ref content, value); }
    public object Context { get; set; }
    public IControlEffect DisabledEffect { get; }
    public Action<IUserInterface> FocusCallback { get; set; }
    public bool IsSelected { get; set; }
    public Action RefreshParent { get; set; }
    public Action<IUserInterface> SelectCallback { get; set; }
    public Action<IUserInterface> UnfocusCallback { get; set; }

    public SelectableItem()
    {
        // Both objects come from the composer. DisabledEffect is get-only, so it remains the same
        // object for the item's lifetime.
        Content = GameAgent.Composer.CreateNew<ICompositeControl>();
        DisabledEffect = GameAgent.Composer.CreateNew<IControlEffect>();
    }

    public override void Dispose()
    {
        base.Dispose();
        Content?.Dispose();
    }

    public override void Refresh()
    {
        Content.Controls.ForEach(i => i.Refresh());
    }

    public override void Render(IControlEffect effect = null)
    {
        if (!IsVisible) return;

        if (Content != null)
        {
            // A missing IsActive predicate counts as not disabled. While disabled, children render
            // with DisabledEffect if it is visible and are skipped entirely if it is not.
            var isDisabledEffectActive = DisabledEffect.IsActive?.Invoke() ?? false;
            if (isDisabledEffectActive)
            {
                if (DisabledEffect.IsVisible)
                {
                    foreach (IControl item in Content.Controls)
                    {
                        item.Render(DisabledEffect);
                    }
                }
            }
            else
            {
                foreach (IControl item in Content.Controls)
                {
                    item.Render(effect);
                }
            }
            // Fires only when the state changes and only when the disabled effect is invisible,
            // which is exactly when the item switches between drawn and not drawn.
            if (lastDisabledEffectActive != isDisabledEffectActive && !DisabledEffect.IsVisible)
            {
                RefreshParent?.Invoke();
            }

            lastDisabledEffectActive = isDisabledEffectActive;
        }
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        if (Content != null)
        {
            foreach (IControl item in Content.Controls)
            {
                item.Update(interval, total);
            }
        }
    }
}
