using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Transitions;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.UserInterfaces.Transitions
{
    /// <summary>
    /// Defines a user interface transition effect that fades the UI from a given color to nothing.
    /// </summary>
    [JsonTypeRegistry(typeof(FadeInUserInterfaceTransition), typeof(BaseUserInterfaceTransition), typeof(BaseTransition), typeof(ITransition))]
    public class FadeInUserInterfaceTransition : BaseUserInterfaceTransition
    {
        /// <summary>
        /// Not applied in Render, which always interpolates from white.
        /// </summary>
        private Color color = Color.TransparentBlack;


        /// <summary>
        /// Gets or sets the color to fade in from
        /// </summary>
        public Color Color
        {
            get => color;
            set => UpdateProperty(ref color, value);
        }

        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public override string Name => "Fade In";

        /// <inheritdoc />
        public override void Render()
        {
            // Drawing stops once Elapsed reaches Duration, so nothing is drawn on the final frame.
            if (Elapsed < Duration)
            {
                // The progress fraction is Elapsed over Duration; for example 0.25 s of a 1 s fade
                // gives 0.25. This draws to the UserInterface target, while fade out draws to
                // Temporary.
                GameAgent.Graphics.Draw(RenderTarget.UserInterface, new Rectangle2D(0, 0, GameAgent.Graphics.Width, GameAgent.Graphics.Height), Color.Interpolate(Color.White, (float)(Elapsed.TotalSeconds / Duration.TotalSeconds)));
            }
        }
    }
}
