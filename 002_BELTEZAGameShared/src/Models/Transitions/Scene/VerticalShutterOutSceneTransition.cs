/*
 * Draws two bars of one colour that start covering the screen from the top and bottom and shrink
 * toward those edges over the duration, uncovering the scene from the middle.
 */
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using Color = BELTEZA.Game.Shared.Models.Natives.Color;

namespace BELTEZA.Game.Shared.Models.Transitions.Scene;

[JsonTypeRegistry(typeof(VerticalShutterOutSceneTransition), typeof(BaseSceneTransition), typeof(BaseTransition), typeof(ITransition))]
public class VerticalShutterOutSceneTransition : BaseSceneTransition
{
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public override string Name => "Vertical Shutter Out";
    private GeneratedTextureResource Pixel { get; set; }
    private Color color = Color.Black;
    public Color Color
    {
        get { return color; }
        set
        {
            // Only a real change rebuilds the 1×1 texture. Because Resources is null-checked,
            // Pixel may stay null until OnStart.
            if (UpdateProperty<Color>(ref this.color, value))
            {
                Pixel?.Dispose();
                Pixel = GameAgent.Resources?.GenerateTexture(1, 1, new Color[] { Color });
            }
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        Pixel?.Dispose();
    }

    public override void OnStart()
    {
        base.OnStart();

        // Builds the 1×1 colour texture that both bars stretch.
        Pixel = GameAgent.Resources.GenerateTexture(1, 1, new Color[] { Color });
    }

    public override void Render()
    {
        if (Elapsed < Duration)
        {
            // Each bar is half the height scaled by the remaining fraction. Example: height 600 at
            // a quarter of the duration gives 300 × 0.75 = 225, so the bars cover 0–225 and
            // 375–600.
            int height = (int)(GameAgent.Graphics.Height / 2 * (1f - (float)(Elapsed.TotalSeconds / Duration.TotalSeconds)));
            GameAgent.Graphics.Draw(Pixel, new(0, 0, GameAgent.Graphics.Width, height), Color.White);
            // The bottom bar starts height pixels above the bottom edge, so it shrinks downward.
            GameAgent.Graphics.Draw(Pixel, new(0, GameAgent.Graphics.Height - height, GameAgent.Graphics.Width, height), Color.White);
        }
    }
}
