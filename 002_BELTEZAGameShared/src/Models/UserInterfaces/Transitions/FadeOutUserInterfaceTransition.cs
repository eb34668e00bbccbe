using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Transitions;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Transitions
{
    /// <summary>
    /// Defines a user interface transition effect that fades the UI from nothing to a given color.
    /// </summary>
    [JsonTypeRegistry(typeof(FadeOutUserInterfaceTransition), typeof(BaseUserInterfaceTransition), typeof(BaseTransition), typeof(ITransition))]
    public class FadeOutUserInterfaceTransition : BaseUserInterfaceTransition
    {
        /// <summary>
        /// Fade out starts from white and blends toward this color as the fade advances.
        /// </summary>
        private Color color = Color.TransparentBlack;


        /// <summary>
        /// Gets or sets the color to fade out to
        /// </summary>
        public Color Color
        {
            get => color;
            set => UpdateProperty(ref color, value);
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name => "Fade Out";

        /// <inheritdoc />
        public override void Render()
        {
            // A zero Duration never satisfies this test, so the division below never runs with a
            // zero divisor.
            if (Elapsed < Duration)
            {
                // At the halfway point, for example 0.5 s of 1 s, the draw color lies midway
                // between white and Color.
                GameAgent.Graphics.Draw(RenderTarget.Temporary, new Rectangle2D(0, 0, GameAgent.Graphics.Width, GameAgent.Graphics.Height), Color.White.Interpolate(Color, (float)(Elapsed.TotalSeconds / Duration.TotalSeconds)));
            }
        }
    }
}
