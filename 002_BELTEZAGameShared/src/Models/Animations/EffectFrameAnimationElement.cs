/*
 * Holds the editable settings of an effect-frame animation element and snapshots them into an
 * EffectFrameAnimationElementInstance when Generate is called. The instance copies colour mask,
 * font size and target flag as they are at that moment, and its properties are get-only, so later
 * assignments on the element do not reach instances already generated. The font family passes
 * through only when UseCustomFontFamily is set; otherwise the instance reports null.
 */
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.UserInterfaces;

namespace BELTEZA.Game.Shared.Models.Animations
{
    public class EffectFrameAnimationElement : AnimationElement
    {
        private Color colorMask = Color.White;
        private int fontFamily;
        private int? fontSize;
        private bool isTargetResult = false;
        private bool useCustomFontFamily = false;
        public Color ColorMask { get => colorMask; set => UpdateProperty(ref colorMask, value); }
        public int FontFamily { get => fontFamily; set => UpdateProperty(ref fontFamily, value); }
        public int? FontSize { get => fontSize;set => UpdateProperty(ref fontSize, value); }
        public bool IsTargetResult { get => isTargetResult; set => UpdateProperty(ref isTargetResult, value); }
        /// <summary>
        /// Has no field of its own: reading negates isTargetResult, and writing stores the negated
        /// value through IsTargetResult, so the two flags always disagree.
        /// </summary>
        public bool IsUserResult { get => !isTargetResult; set => IsTargetResult = !value; }
        public bool UseCustomFontFamily { get => useCustomFontFamily; set => UpdateProperty(ref useCustomFontFamily, value); }
        public EffectFrameAnimationElement()
        {            
            Name = "Effect Frame";
        }
        /// <summary>
        /// Passes the screen-coordinate choice through an object initializer, so it is set after
        /// the constructor has already copied the element's settings.
        /// </summary>
        public override AnimationElementInstance Generate(System.Func<Camera> cameraCallback, AnimationInstance animationInstance, bool useScreenCoordinates = false) => new EffectFrameAnimationElementInstance(this, cameraCallback, animationInstance) {UseScreenCoordinates = useScreenCoordinates  };
    }
        public class EffectFrameAnimationElementInstance : AnimationElementInstance
    {
        public Color ColorMask { get; }
        public int? FontFamily { get; }
        public int? FontSize { get; }
        public bool IsTargetResult { get; }
        /// <summary>
        /// Derived from IsTargetResult, mirroring the element's IsUserResult.
        /// </summary>
        public bool IsUserResult => !IsTargetResult;

        public EffectFrameAnimationElementInstance(EffectFrameAnimationElement effectFrame, System.Func<Camera> cameraCallback, AnimationInstance animationInstance) : base(cameraCallback, animationInstance)
        {
            ColorMask = effectFrame.ColorMask;
            // Example: with UseCustomFontFamily false and FontFamily 3 this gives null; with the
            // flag true it gives 3.
            FontFamily = effectFrame.UseCustomFontFamily ? effectFrame.FontFamily : new int?();
            FontSize = effectFrame.FontSize;
            IsTargetResult = effectFrame.IsTargetResult;
        }
    }
}
