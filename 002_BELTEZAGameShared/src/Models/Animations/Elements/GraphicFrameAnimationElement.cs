/*
 * Holds the editable settings for one sprite frame of an animation and turns them into a runtime
 * instance that draws it. Setters on the element go through UpdateProperty or RaisePropertyChanged
 * to raise change notifications. The JSON-ignored component and Texture properties are views over
 * the stored Scale, Translation, TextureSource and TextureRegion. Generate copies the current
 * values into a GraphicFrameAnimationElementInstance, which opens its own TextureResource and
 * disposes it in Dispose. Render either draws a screen-space rectangle centred on the translated
 * position, or maps the translation through the camera and draws a billboard.
 */
namespace BELTEZA.Game.Shared.Models.Animations.Elements;

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

[JsonTypeRegistry(typeof(GraphicFrameAnimationElement), typeof(AnimationElement))]
public class GraphicFrameAnimationElement : AnimationElement
{
    private Color colorMask = Color.White;
    private float hueShift = 0;
    private float rotation;
    private Vector2D scale = Vector2D.One;
    private Rectangle2D textureRegion;
    private string textureSource;
    private Vector3D translation = Vector3D.Zero;

    public GraphicFrameAnimationElement()
    {
        Name = "Graphic";
    }

    public Color ColorMask
    {
        get => colorMask;
        set => UpdateProperty(ref colorMask, value);
    }

    public float HueShift
    {
        get => hueShift;
        set => UpdateProperty(ref hueShift, value);
    }

    public float Rotation
    {
        get => rotation;
        set => UpdateProperty(ref rotation, value);
    }

    public Vector2D Scale
    {
        get => scale;
        set => UpdateProperty(ref scale, value);
    }

    /// <summary>
    /// The setter writes the stored scale directly and raises the notification under the name
    /// Scale, so bindings to Scale see a change to either component; ScaleY does the same.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public float ScaleX
    {
        get => scale.X;
        set
        {
            scale = new Vector2D(value, scale.Y);
            RaisePropertyChanged("Scale");
        }
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public float ScaleY
    {
        get => scale.Y;
        set
        {
            scale = new Vector2D(scale.X, value);
            RaisePropertyChanged("Scale");
        }
    }

    /// <summary>
    /// Each read builds a new CharacterModel from the current values, so changing the returned
    /// object does not change this element unless it is assigned back. The 3D scale is the zero
    /// vector translated by Scale's X and Y with zero depth.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel Texture
    {
        get => new CharacterModel
        {
            HueShift = HueShift,
            IsModel = false,
            IsCycling = false,
            Name = TextureSource,
            Scale = Vector3D.Zero.Translate(Scale.X, Scale.Y, 0),
            SpriteDuration = 0,
            SpriteFrames = 1,
            SpriteLayers = null,
            SpriteOrientation = DirectionOrientation.None,
            SpriteRegion = TextureRegion,
            SpriteOrientedAroundCenter = false,
            UseSpriteLayers = false,
        };

        // A null model is ignored. Only the hue shift, the X and Y of the scale, the sprite region
        // and the name are taken; colour mask, rotation and translation keep their values.
        set
        {
            if (value != null)
            {
                HueShift = value.HueShift;
                Scale = new Vector2D(value.Scale.X, value.Scale.Y);
                TextureRegion = value.SpriteRegion;
                TextureSource = value.Name;
            }
        }
    }

    public Rectangle2D TextureRegion
    {
        get => textureRegion;
        set => UpdateProperty(ref textureRegion, value);
    }

    public string TextureSource
    {
        get => textureSource;
        set => UpdateProperty(ref textureSource, value);
    }

    public Vector3D Translation
    {
        get => translation;
        set => UpdateProperty(ref translation, value);
    }

    /// <summary>
    /// Each component setter rebuilds the whole vector and assigns it through Translation, so the
    /// usual change notification fires.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public float TranslationX
    {
        get => Translation.X;
        set => Translation = new Vector3D(value, Translation.Y, Translation.Z);
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public float TranslationY
    {
        get => Translation.Y;
        set => Translation = new Vector3D(Translation.X, value, Translation.Z);
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public float TranslationZ
    {
        get => Translation.Z;
        set => Translation = new Vector3D(Translation.X, Translation.Y, value);
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override bool IsTweenable => true;

    public override AnimationElementInstance Generate(AnimationInstance animationInstance, bool useScreenCoordinates = false)
    {
        return new GraphicFrameAnimationElementInstance(this, animationInstance)
        {
            UseScreenCoordinates = useScreenCoordinates,
        };
    }

    /// <summary>
    /// Builds one element per frame toward the target, with the i-th at fraction rate * i: frames 3
    /// and rate 0.25 give 0.25, 0.5 and 0.75. The start is never included, and the target only when
    /// rate * frames reaches 1. The target must be a GraphicFrameAnimationElement. Colour mask,
    /// scale, texture region and translation are interpolated, the texture source is kept, and hue
    /// shift and rotation stay at their defaults.
    /// </summary>
    public override AnimationElement[] Tween(AnimationElement target, int frames, float rate)
    {
        var results = new List<AnimationElement>();
        for (var i = 1; i <= frames; i++)
        {
            results.Add(new GraphicFrameAnimationElement
            {
                ColorMask = ColorMask.Interpolate((target as GraphicFrameAnimationElement).ColorMask, rate * i),
                Scale = Scale.Interpolate((target as GraphicFrameAnimationElement).Scale, rate * i),
                TextureSource = TextureSource,
                TextureRegion = TextureRegion.Interpolate((target as GraphicFrameAnimationElement).textureRegion, rate * i),
                Translation = Translation.Interpolate((target as GraphicFrameAnimationElement).Translation, rate * i),
            });
        }

        return results.ToArray();
    }
}

[JsonTypeRegistry(typeof(GraphicFrameAnimationElementInstance), typeof(AnimationElementInstance))]
public class GraphicFrameAnimationElementInstance : AnimationElementInstance
{
    /// <summary>
    /// Snapshots the element's values, so later edits to the element do not reach this instance.
    /// </summary>
    public GraphicFrameAnimationElementInstance(GraphicFrameAnimationElement graphicFrame, AnimationInstance animationInstance) : base(animationInstance)
    {
        ColorMask = graphicFrame.ColorMask;
        HueShift = graphicFrame.HueShift;
        Rotation = graphicFrame.Rotation;
        Scale = graphicFrame.Scale;
        Texture = new TextureResource(graphicFrame.TextureSource);
        TextureRegion = graphicFrame.TextureRegion;
        Translation = graphicFrame.Translation;
    }

    public Color ColorMask { get; } = Color.White;

    public float HueShift { get; } = 0;

    public float Rotation { get; }

    public Vector2D Scale { get; } = Vector2D.One;

    public TextureResource Texture { get; }

    public Rectangle2D TextureRegion { get; }

    public Vector3D Translation { get; } = Vector3D.Zero;

    public override void Dispose()
    {
        Texture?.Dispose();
    }

    public override void Render(Vector3D position)
    {
        if (UseScreenCoordinates)
        {
            var translated = position.Translate(Translation);
            // The rectangle is centred on the translated point and sized by the scale. For a 32 by
            // 16 region, scale 2 and point (100, 50), it starts at (68, 34) and is 64 by 32.
            var region = new Rectangle2D(
                (int)(translated.X - TextureRegion.Width / 2 * Scale.X),
                (int)(translated.Y - TextureRegion.Height / 2 * Scale.Y),
                (int)(Scale.X * TextureRegion.Width),
                (int)(Scale.Y * TextureRegion.Height));

            switch (TargetLocation)
            {
                // Bottom moves the rectangle by half the target's bounding-box height; any other
                // location draws at the translated centre.
                case AnimationTargetLocation.Bottom:
                    translated = translated.Translate(0, -BoundingBoxCallback().Height / 2, 0);
                    // The bottom shift is added as an offset to the rectangle's existing Y.
                    region = region.Translate(0, (int)(-BoundingBoxCallback().Height / 2));
                    break;
            }

            GameAgent.Graphics.Draw(Texture, TextureRegion, region, ColorMask, HueShift);
        }
        else
        {
            // The translation is mapped into camera space and then added to the render position.
            // For Bottom, a 2D camera moves the point 0.5 along Z, and a 3D camera moves it half
            // the bounding-box height along Y.
            var translated = CameraCallback().GetTranslationInCameraSpace(Translation);

            switch (TargetLocation)
            {
                case AnimationTargetLocation.Bottom:
                    if (CameraCallback().Is2D)
                    {
                        translated = translated.Translate(0, 0, 0.5f);
                    }
                    else
                    {
                        translated = translated.Translate(0, -BoundingBoxCallback().Height / 2, 0);
                    }

                    break;
            }

            GameAgent.Graphics.RenderBillboard(Texture, TextureRegion, ColorMask, position.Translate(translated), Scale, false, null, HueShift);
        }
    }
}
