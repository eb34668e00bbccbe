/*
 * Holds the editable settings of an effect frame: color mask, font choice and size, and whether it
 * shows the target's or the user's result. Generate copies them into an
 * EffectFrameAnimationElementInstance bound to the given animation.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Animations.Elements;

[JsonTypeRegistry(typeof(EffectFrameAnimationElement), typeof(AnimationElement))]
public class EffectFrameAnimationElement : AnimationElement
{
	private Color colorMask = Color.White;
	private int fontFamily;
	private int? fontSize;
	private bool isTargetResult = false;
	/// <summary>
	/// Gates FontFamily: while false, a generated instance gets a null font family whatever
	/// FontFamily holds.
	/// </summary>
	private bool useCustomFontFamily = false;

	public EffectFrameAnimationElement() => Name = "Effect Frame";

	public Color ColorMask { get => colorMask; set => UpdateProperty(ref colorMask, value); }

	public int FontFamily { get => fontFamily; set => UpdateProperty(ref fontFamily, value); }

	public int? FontSize { get => fontSize; set => UpdateProperty(ref fontSize, value); }

	public bool IsTargetResult { get => isTargetResult; set => UpdateProperty(ref isTargetResult, value); }

	/// <summary>
	/// Has no field of its own; it reads and writes the inverse of IsTargetResult, so both
	/// properties change through that one UpdateProperty call.
	/// </summary>
	public bool IsUserResult { get => !IsTargetResult; set => IsTargetResult = !value; }

	public bool UseCustomFontFamily { get => useCustomFontFamily; set => UpdateProperty(ref useCustomFontFamily, value); }

	public override AnimationElementInstance Generate(
		AnimationInstance animationInstance,
		bool useScreenCoordinates = false) => new EffectFrameAnimationElementInstance(this, animationInstance)
		{
			UseScreenCoordinates = useScreenCoordinates
		};
}
