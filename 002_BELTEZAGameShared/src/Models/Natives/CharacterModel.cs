/*
 * Describes how a character is drawn, either as a 3D model or as a flat billboard cut from a
 * sprite sheet, and is serializable with both Newtonsoft.Json and System.Text.Json. The sprite
 * frame size is derived from SpriteRegion, SpriteBorderThickness, SpriteFrames and the integer
 * value of SpriteOrientation. GenerateSpritePattern turns those numbers into a list of frame
 * rectangles and timing. UpdateFromCharacterModel merges another instance by checking whether it
 * is a valid sprite or a valid model, and listeners learn of changes through the NameChanged,
 * SpritePatternChanged and SpriteLayersChanged events.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.Natives
{
    public class CharacterModel
    {
        /// <summary>
        /// Defaults used by SpriteFrames and SpriteDuration, meaning three frames per row shown for
        /// 100 milliseconds each.
        /// </summary>
        public const int DefaultSpriteFrames = 3, DefaultSpriteDuration = 100;

        public int BackfaceCullingMethod { get; set; } = 0;
        public float HueShift { get; set; } = 0f;
        public bool IsCycling { get; set; } = false;
        /// <summary>
        /// Is it a non-flat entity or flat sprite? True means its not a billboard entity; false means its a billboard.
        /// </summary>
        public bool IsModel { get; set; } = false;
        /// <summary>
        /// Backing field for Name, so the setter can compare against it and fire NameChanged only
        /// on a real change.
        /// </summary>
        string name;
        /// <summary>
        /// Name or path of the model or sprite
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                // Assigning the same string again does nothing and raises no event.
                if(name != value)
                {
                    name = value;
                    NameChanged?.Invoke(this, System.EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// For animations
        /// </summary>
        public string Animation { get; set; }
        public int SpriteBorderThickness { get; set; } = 0;
        public int SpriteDuration { get; set; } = DefaultSpriteDuration;
        public int SpriteFrames { get; set; } = DefaultSpriteFrames;
        public DirectionOrientation SpriteOrientation { get; set; } = DirectionOrientation.Cardinal;
        public bool SpriteOrientedAroundCenter { get; set; } = true;
        /// <summary>
        /// Layer key to sprite name; UpdateSpriteLayers edits this instance in place rather than
        /// replacing it.
        /// </summary>
        Dictionary<int, string> spriteLayers = new Dictionary<int, string>();
        public IReadOnlyDictionary<int, string> SpriteLayers
        {
            get => spriteLayers;
            set
            {
                // Reassigning the same reference is a no-op with no event.
                if (spriteLayers == value) return;
                if (value is null)
                {
                    // Null is stored as a new empty dictionary, so SpriteLayers is never null for
                    // readers.
                    spriteLayers = new Dictionary<int, string>();
                    SpriteLayersChanged?.Invoke(this, System.EventArgs.Empty);
                }
                else if (value is Dictionary<int, string> pairs)
                {
                    // The caller's dictionary instance itself is kept, not copied, so later edits
                    // through either reference show in both.
                    spriteLayers = pairs;
                    SpriteLayersChanged?.Invoke(this, System.EventArgs.Empty);
                }
                else
                {
                    // Any read-only dictionary that is not a Dictionary<int, string> is rejected,
                    // because UpdateSpriteLayers needs a mutable instance.
                    throw new System.ArgumentException();
                }
            }
        }
        public Rectangle2D SpriteRegion { get; set; }
        public bool UseSpriteLayers { get; set; } = false;
        public Vector3D Scale { get; set; } = Vector3D.One;
        public Vector3D Translation { get; set; } = Vector3D.Zero;

        /// <summary>
        /// Derived values are left out of JSON under both serializers, so only the settings that
        /// produce them are stored.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]

        [System.Text.Json.Serialization.JsonIgnore]

        public bool IsSprite => !IsModel;
        [Newtonsoft.Json.JsonIgnore]

        [System.Text.Json.Serialization.JsonIgnore]

        public bool IsValidModel => IsModel && !string.IsNullOrEmpty(Name);
        [Newtonsoft.Json.JsonIgnore]

        [System.Text.Json.Serialization.JsonIgnore]

        public bool IsValidSprite => IsSprite && SpriteFrameWidth != 0 && SpriteFrameHeight != 0 && (!(UseSpriteLayers || string.IsNullOrEmpty(Name)) || (UseSpriteLayers && SpriteLayers.Count > 0));
        [Newtonsoft.Json.JsonIgnore]

        [System.Text.Json.Serialization.JsonIgnore]

        public int SpriteFrameWidth => IsSprite ? (SpriteRegion.Width - (SpriteFrames * SpriteBorderThickness * 2)) / SpriteFrames : 0;
        [Newtonsoft.Json.JsonIgnore]

        [System.Text.Json.Serialization.JsonIgnore]

        public int SpriteFrameHeight => IsSprite ? (SpriteRegion.Height - ((int)SpriteOrientation * SpriteBorderThickness * 2)) / (int)SpriteOrientation : 0;
        /// <summary>
        /// SpritePatternChanged is raised only by UpdateSprite, while SpriteLayersChanged comes
        /// from the SpriteLayers setter and UpdateSpriteLayers.
        /// </summary>
        public event System.EventHandler NameChanged, SpritePatternChanged, SpriteLayersChanged;

        /// <summary>
        /// Generates an sprite pattern based on the directions.
        /// </summary>
        /// <returns>a sprite pattern</returns>
        public SpritePattern GenerateSpritePattern()
        {
            // For a model the pattern is returned in its default state with no frames assigned.
            var result = new SpritePattern();


            if (IsSprite)
            {
                // A centered sprite plays back and forth, so with 3 frames a loop has (3 - 1) * 2
                // = 4 steps; Max keeps at least one step for one or zero frames.
                var totalFramesPerLoop = System.Math.Max(
                    1,
                    SpriteOrientedAroundCenter
                        ? (SpriteFrames - 1) * 2
                        : SpriteFrames
                );

                result.FrameIndex = 0;
                result.Interval = System.TimeSpan.FromMilliseconds(SpriteDuration);
                result.IsAutomatic = IsCycling;
                // IsRecycling is always on, and IsCycling only decides whether playback advances
                // on its own.
                result.IsRecycling = true;

                var frames = new System.Collections.Generic.List<Rectangle2D>();

                if (SpriteOrientedAroundCenter)
                {
                    const int IncrementIfToRightOrDecrementIfToLeft = 1;
                    var increment = IncrementIfToRightOrDecrementIfToLeft;
                    // Traced for 3 frames this visits columns 1, 2, 1, 0 and then returns to 1 on
                    // the next loop.
                    var frame = (SpriteFrames - 1) / 2; // start from the center frame
                    for (var i = 0; i < totalFramesPerLoop; i++)
                    {
                        // Frames come only from the top row of the region; column X is the region
                        // X plus whole frame-and-border widths plus one border, e.g. column 1 with
                        // width 30 and border 1 gives X + 33.
                        frames.Add(
                            new Rectangle2D(
                                SpriteRegion.X + (
                                    frame
                                    *
                                    (
                                        SpriteFrameWidth +
                                        (SpriteBorderThickness * 2)
                                    )
                                ) + (
                                    SpriteBorderThickness
                                ),
                                SpriteRegion.Y + SpriteBorderThickness,
                                SpriteFrameWidth,
                                SpriteFrameHeight
                            )
                        );
                        // Stepping past either end reverses direction and lands one column inside
                        // it, so the end column is not shown twice in a row.
                        frame += increment;
                        if (frame < 0)
                        {
                            increment = IncrementIfToRightOrDecrementIfToLeft;
                            frame = IncrementIfToRightOrDecrementIfToLeft;
                        }
                        else if(frame >= SpriteFrames)
                        {
                            increment = -IncrementIfToRightOrDecrementIfToLeft;
                            frame = SpriteFrames - IncrementIfToRightOrDecrementIfToLeft - IncrementIfToRightOrDecrementIfToLeft;
                        }
                    }
                }
                else
                {
                    // Without centering the columns play in order from 0 to SpriteFrames - 1.
                    for (var i = 0; i < totalFramesPerLoop; i++)
                    {
                        frames.Add(
                            new Rectangle2D(
                                SpriteRegion.X + (
                                    i
                                    *
                                    (
                                        SpriteFrameWidth +
                                        (SpriteBorderThickness * 2)
                                    )
                                ) + (
                                    SpriteBorderThickness
                                ),
                                SpriteRegion.Y + SpriteBorderThickness,
                                SpriteFrameWidth,
                                SpriteFrameHeight
                            )
                        );
                    }
                }
                result.Frames = frames;
            }

            return result;
        }

        public void UpdateFromCharacterModel(CharacterModel characterModel)
        {

            // A null source is ignored, and a source that is neither a valid sprite nor a valid
            // model changes nothing.
            if (characterModel is null) return;
            if (characterModel.IsValidSprite)
            {
                if (characterModel.UseSpriteLayers)
                {
                    // Copying the pairs into an array first means the merge never reads the source
                    // while writing spriteLayers, which matters when both are the same dictionary;
                    // only the layers are merged and other sprite settings stay as they were.
                    var spriteLayerPairs = new KeyValuePair<int, string>[
                        characterModel.SpriteLayers.Count
                    ];
                    var n = 0;
                    foreach (var item in characterModel.SpriteLayers)
                    {
                        spriteLayerPairs[n++] = item;
                    }
                    UpdateSpriteLayers(spriteLayerPairs);
                }
                else
                {
                    UpdateSprite(characterModel);
                }
            }
            else if (characterModel.IsValidModel)
            {
                UpdateModel(characterModel);
            }
        }

        /// <summary>
        /// Copies only the model-relevant settings and raises no pattern event; Name still fires
        /// NameChanged when it differs.
        /// </summary>
        void UpdateModel(CharacterModel characterModel)
        {
            BackfaceCullingMethod = characterModel.BackfaceCullingMethod;
            HueShift = characterModel.HueShift;
            Name = characterModel.Name;
            IsModel = characterModel.IsModel;
            Scale = characterModel.Scale;
            Translation = characterModel.Translation;
        }

        void UpdateSprite(CharacterModel characterModel)
        {
            // Sprites without a name are skipped, matching the IsValidSprite rule for sprites that
            // do not use layers.
            if (string.IsNullOrEmpty(characterModel?.Name)) return;
            HueShift = characterModel.HueShift;
            IsModel = characterModel.IsModel;
            Name = characterModel.Name;
            Scale = characterModel.Scale;
            SpriteBorderThickness = characterModel.SpriteBorderThickness;
            SpriteDuration = characterModel.SpriteDuration;
            SpriteFrames = characterModel.SpriteFrames;
            SpriteOrientation = characterModel.SpriteOrientation;
            SpriteRegion = characterModel.SpriteRegion;
            SpriteOrientedAroundCenter = characterModel.SpriteOrientedAroundCenter;
            Translation = characterModel.Translation;
            // Copying a plain sprite switches this instance off layered drawing, and the one
            // SpritePatternChanged event fires after every field is set.
            UseSpriteLayers = false;
            SpritePatternChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// A null or empty value removes that key, a non-empty value adds or replaces it, and an
        /// empty value for an absent key is ignored.
        /// </summary>
        void UpdateSpriteLayers(params KeyValuePair<int, string>[] layers)
        {
            foreach (var layer in layers)
            {
                if (SpriteLayers.ContainsKey(layer.Key))
                {
                    if (string.IsNullOrEmpty(layer.Value))
                    {
                        spriteLayers.Remove(layer.Key);
                    }
                    else
                    {
                        spriteLayers[layer.Key] = layer.Value;
                    }
                }
                else if(!string.IsNullOrEmpty(layer.Value))
                {
                    spriteLayers.Add(layer.Key, layer.Value);
                }
            }
            // Raised once per merge, even when no entry actually changed.
            SpriteLayersChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Lets a plain string stand for a single-frame billboard sprite named by that string, with
        /// SpriteOrientation set to None.
        /// </summary>
        public static implicit operator CharacterModel(string value)
        {
            return new CharacterModel
            {
                SpriteOrientation = DirectionOrientation.None,
                IsModel = false,
                Name = value,
                SpriteFrames = 1
            };
        }
    }
}
