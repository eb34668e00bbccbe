namespace BELTEZA.Game.Shared.Models.Animations
{
    using BELTEZA.Game.Shared.Agents;
    using BELTEZA.Game.Shared.Models.Agents;
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.Resources;
    using System;

    /// <summary>
    /// Defines a generated version of the graphic frame animation.
    /// </summary>
    public class GraphicFrameAnimationElementInstance : AnimationElementInstance
    {
        /// <summary>
        /// Specifies the color mask for the graphic frame animation.
        /// </summary>
        public Color ColorMask { get; } = Color.White;

        /// <summary>
        /// Gets the rotation of the graphic frame.
        /// </summary>
        /// <remarks>
        /// As of this writing, rotation is not honored at runtime.
        /// </remarks>
        public float Rotation { get; }

        /// <summary>
        /// Specifies the scale of the graphic frame animation.
        /// </summary>
        public Vector2D Scale { get; } = Vector2D.One;

        /// <summary>
        /// Specifies the texture of the graphic frame animation, if any.
        /// </summary>
        public TextureResource Texture { get; }

        /// <summary>
        /// Specifies the texture region for the graphic frame animation, if applicable.
        /// </summary>
        public Rectangle2D TextureRegion { get; }

        /// <summary>
        /// Specifies the three-dimensional translation of the graphic frame animation.
        /// </summary>
        public Vector3D Translation { get; } = Vector3D.Zero;

        public GraphicFrameAnimationElementInstance(GraphicFrameAnimationElement graphicFrame, Func<Camera> cameraCallback, AnimationInstance animationInstance) : base(cameraCallback, animationInstance)
        {
            this.ColorMask = graphicFrame.ColorMask;
            this.Rotation = graphicFrame.Rotation;
            this.Scale = graphicFrame.Scale;
            // A new TextureResource is created per instance from the source name, and this
            // instance disposes it.
            this.Texture = new TextureResource(graphicFrame.TextureSource);
            this.TextureRegion = graphicFrame.TextureRegion;
            this.Translation = graphicFrame.Translation;
        }

        /// <see cref="AnimationElementInstance"/>
        public override void Dispose()
        {
            this.Texture?.Dispose();
        }

        /// <see cref="AnimationElementInstance"/>
        public override void Render(Vector3D position)
		{
            if (this.UseScreenCoordinates)
            {
                // In screen mode the quad is centered on the translated position. For example, a
                // region 32 wide at scale 2 gives a target 64 wide, starting 32 left of the point.
                var effectPosition = position.Translate(this.Translation);
                var target = new Rectangle2D((int)(effectPosition.X - (this.TextureRegion.Width / 2 * this.Scale.X)), (int)(effectPosition.Y - (this.TextureRegion.Height / 2 * this.Scale.Y)), (int)(this.Scale.X * this.TextureRegion.Width), (int)(this.Scale.Y * this.TextureRegion.Height));

                GameAgent.Graphics.Draw(this.Texture, this.TextureRegion, target, this.ColorMask);
            }
            else
            {
                // In world mode the billboard draw receives the scale directly, and no
                // screen-space rectangle is computed.
                GameAgent.Graphics.RenderBillboard(this.Texture, this.TextureRegion, this.ColorMask, position.Translate(this.Translation), this.Scale);
            }
		}
    }
}
