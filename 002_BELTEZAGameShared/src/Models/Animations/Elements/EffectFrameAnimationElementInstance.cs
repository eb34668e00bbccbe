/*
 * Read-only snapshot of an EffectFrameAnimationElement's settings, taken once in the constructor;
 * every property here is get-only.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Animations.Elements;

[JsonTypeRegistry(typeof(EffectFrameAnimationElementInstance), typeof(AnimationElementInstance))]
public class EffectFrameAnimationElementInstance : AnimationElementInstance
{
    public EffectFrameAnimationElementInstance(
        EffectFrameAnimationElement effectFrame,
        AnimationInstance animationInstance) : base(animationInstance)
    {
        ColorMask = effectFrame.ColorMask;
        // The stored number is used only when UseCustomFontFamily is set; otherwise null is kept.
        FontFamily = effectFrame.UseCustomFontFamily ? effectFrame.FontFamily : null;
        FontSize = effectFrame.FontSize;
        IsTargetResult = effectFrame.IsTargetResult;
    }

    public Color ColorMask { get; }

    public int? FontFamily { get; }

    public int? FontSize { get; }

    public bool IsTargetResult { get; }

    public bool IsUserResult => !IsTargetResult;
}
