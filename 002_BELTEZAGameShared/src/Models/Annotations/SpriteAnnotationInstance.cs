/*
 * Runtime sprite annotation that advances a frame pattern on each update and draws the current
 * frame through GameAgent.Graphics. The frame is centred horizontally on the render position and
 * rests above it. The instance owns a TextureResource whose source is the sprite name, and
 * disposes it after the effect instances.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using System;

namespace BELTEZA.Game.Shared.Models.Annotations
{
    public class SpriteAnnotationInstance : AnnotationInstance
    {
        #region Constructor

        public SpriteAnnotationInstance(SpriteAnnotation annotation, object container) : base(annotation, container)
        {
            Image.Source = annotation.Sprite.Name;
            Pattern = annotation.Sprite.GenerateSpritePattern();
            Pattern.IsRecycling = annotation.IsSpriteCycling;
            HueShift = annotation.Sprite.HueShift;
            // Without stretching, the drawn size is one sprite frame. For example, a 32x48 frame
            // draws at 32x48 whatever the annotation's Width and Height are.
            Width = annotation.StretchToDimensions
                ? annotation.Width
                : annotation.Sprite.SpriteFrameWidth;
            Height = annotation.StretchToDimensions
                ? annotation.Height
                : annotation.Sprite.SpriteFrameHeight;
        }
        #endregion

        #region Properties

        public int Height { get; }

        public float HueShift { get; }

        /// <summary>
        /// On top of the base timing rule, finishing also requires the pattern to have stopped
        /// looping and to sit on its last frame, such as index 3 when FrameCount is 4.
        /// </summary>
        public override bool IsFinished =>
            base.IsFinished
                && (!IsRecycling && !Pattern.IsRecycling && Pattern.FrameIndex == Pattern.FrameCount - 1);


        public SpritePattern Pattern { get; }

        public int Width { get; }

        public TextureResource Image { get; } = new TextureResource();
        #endregion

        #region Methods

        public override void Dispose()
        {
            base.Dispose();
            Image?.Dispose();
        }

        public override void Render(Point2D position)
        {
            if (Image.Value != null)
            {
                // The anchor offset uses the current frame's size, not Width and Height. Example:
                // a 32x48 frame rendered at (100,200) starts at (84,152) before PixelOffset is
                // added.
                GameAgent.Graphics.Draw(Image, Pattern.CurrentFrame, new Rectangle2D(position.X + PixelOffset.X - Pattern.CurrentFrame.Width / 2, position.Y + PixelOffset.Y - Pattern.CurrentFrame.Height, Width, Height), Color, HueShift);
            }
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // The pattern advances before the base update, and it keeps advancing even after the
            // base reports finished.
            Pattern.Update(interval);

            base.Update(interval, total);
        }
        #endregion
    }

}
