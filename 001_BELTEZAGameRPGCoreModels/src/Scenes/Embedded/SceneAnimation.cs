/*
 * Plays a single animation instance, optionally around an actor built from a character model, and
 * sends the drawn frames to the render callback. SetAnimation creates the actor, creates the
 * instance, optionally seeks it by replaying updates, and then loads camera settings from the core
 * parameters. Update advances the instance while it is unfinished. Render draws into the temporary
 * target in two passes: a world pass that draws the target sprite and non-screen animations, then
 * a screen pass that draws screen animations and a full-screen colour fill. A finished instance is
 * set to null after the render that draws its last frame.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Agents.Messages;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes.Embedded;
using System;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded
{
    public class SceneAnimation : SceneEmbedded, ISceneAnimation
    {
        /// <summary>
        /// False before SetAnimation and after Render has dropped a finished instance.
        /// </summary>
        public bool IsAnimationRunning => Animation is not null && !Animation.IsFinished;
        public bool IsScreenAnimation { get; private set; }
        public bool IsSealed => true;
        public override IMessageSpanBuilder MessageSpanBuilder { get; }
        public override IUserInterfaceController UserInterfaceController { get; }

        public override Camera Camera { get; } = new();

        public float Zoom { get; set; } = 1;

        /// <summary>
        /// Null until SetAnimation runs, and again once a finished instance has been rendered.
        /// </summary>
        private AnimationInstance Animation { get; set; }
        /// <summary>
        /// Rebuilt on each SetAnimation call; null when no character model is given.
        /// </summary>
        private IEntityActor Target { get; set; }

        public SceneAnimation()
        {
            MessageSpanBuilder = GameAgent.Composer.GetSingleton<IMessageSpanBuilder>();
            UserInterfaceController = GameAgent.Composer.GetSingleton<IUserInterfaceController>();
        }
        public override void Render()
        {
            // Without a callback or an instance, nothing is drawn or streamed, so every call after
            // the animation is dropped returns here.
            if (RenderCallback is null)
            {
                return;
            }
            if (Animation is null)
            {
                return;
            }

            base.Render();

            // Stays transparent white unless the world pass sets it; the fill at the end only runs
            // when alpha is above zero.
            var softClearColor = Color.TransparentWhite;

            // Both passes draw into the temporary target, and the screen target is restored only
            // after them.
            GameAgent.Graphics.SetRenderTarget(RenderTarget.Temporary);

            try
            {
                GameAgent.Graphics.Begin();
                GameAgent.Graphics.Clear(Color.TransparentBlack);

                // Orthographic when 2D or orthographic; the scale multiplies by Zoom, so a Zoom of
                // 2 doubles the projected size.
                if (Camera.Is2D || Camera.IsOrthographic)
                {
                    GameAgent.Graphics.SetOrthographicCamera(Camera.Distance, Camera.GetTranslationInPixelSpace(Camera.Shake), Camera.Is3D ? Camera.CurrentRotation : Camera.Rotation2D, Tile.ComponentDimension * Camera.Scale * Zoom, Camera.Is2D);
                }
                else
                {
                    // Perspective distance is divided by Zoom: a distance of 10 at Zoom 2 becomes
                    // 5.
                    GameAgent.Graphics.SetPerspectiveFOVCamera(Camera.Distance / Zoom, Camera.GetTranslationInPixelSpace(Camera.Shake), Camera.CurrentRotation, Camera.FieldOfView);
                }

                // The target sprite is drawn before the animation in this pass.
                RenderAnimationTarget();

                if (Animation is not null)
                {
                    if (!IsScreenAnimation)
                    {
                        Animation.Render(Vector3D.Zero);
                    }
                    
                    // Precedence is the animation's screen mask, then Tint, then transparent
                    // white. It is worked out for screen animations too, because the second pass
                    // uses it.
                    softClearColor = Animation.ScreenColorMask ?? Tint ?? Color.TransparentWhite;

                    if (!IsScreenAnimation)
                    {

                        // Dropped only after Render, so the final frame is still drawn once.
                        if (Animation.IsFinished)
                        {
                            Animation = null;
                        }
                    }
                }


            }
            catch (Exception)
            {

            }
            finally
            {
                // End sits in finally so each Begin is matched even when drawing throws.
                GameAgent.Graphics.End();
            }

            try
            {
                GameAgent.Graphics.Begin();

                if (IsScreenAnimation)
                {
                    if (Animation is not null)
                    {
                        // Screen animations are centred on the resolution: at 1920x1080 this is
                        // (960, 540, 0).
                        Animation.Render(new(GameAgent.Graphics.Resolution.Width / 2, GameAgent.Graphics.Resolution.Height / 2, 0));

                        if (Animation.IsFinished)
                        {
                            Animation = null;
                        }
                    }
                }

                if (softClearColor.Alpha > 0)
                {
                    // Overlays the whole resolution after any screen animation, in the same pass.
                    GameAgent.Graphics.Fill(GameAgent.Graphics.Resolution, softClearColor);
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                GameAgent.Graphics.End();
            }

            GameAgent.Graphics.SetRenderTarget(RenderTarget.Screen);

            // Hands the temporary target's content to the callback. Drawing did not go to the
            // screen directly.
            GameAgent.Graphics.SendRenderTargetStreamToCallback(RenderTarget.Temporary, RenderCallback);
        }
        public override void Start()
        {
            base.Start();

            // Resets RPGAgent once the base start has finished.
            RPGAgent.Reset();
        }
        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            // A finished or missing instance gets no further updates.
            if (Animation is not null && !Animation.IsFinished)
            {
                Animation.Update(interval, total);
            }
        }
        public void SetAnimation(Animation animation, CharacterModel target, bool is2DForced = false, bool isScreenAnimation = false, TimeSpan? position = null)
        {
            // The target must exist first because the instance is created with it.
            SetupTarget(target);

            IsScreenAnimation = isScreenAnimation;

            // The camera is passed as a function, so the instance reads the camera as SetupCamera
            // later changes it. Screen animations get no target.
            Animation = animation.GetInstance(() => Camera, IsScreenAnimation ? null : Target, IsScreenAnimation);
            Animation.IsCullingFrames = false;


            // With no position, the instance starts from the beginning.
            if (position is not null)
            {
                Animation.SetDesignMode();

                // Seeks by replaying updates of one key-frame interval each. With a 100 ms interval
                // and a 1 s position, that is 10 updates at i = 0, 100, ..., 900 ms.
                for (TimeSpan i = TimeSpan.Zero; i < position.Value; i += animation.KeyFrameInterval)
                {
                    Animation.Update(animation.KeyFrameInterval, i);
                }
            }

            // Runs after the instance is created; is2DForced turns off 3D even when the core
            // parameters enable it.
            SetupCamera(is2DForced);
        }

        private void RenderAnimationTarget()
        {
            // Only sprite character models are drawn. Other targets get nothing here.
            if (Target?.CharacterModel?.IsSprite == true)
            {
                // Size in tiles, scaled by the actor size: a 64x96 frame with a tile dimension of
                // 32 and size (1, 1) gives 2x3.
                var drawSize = new Vector2D(Target.SpritePattern.CurrentFrame.Width / (float)Maps.Tile.Dimension, Target.SpritePattern.CurrentFrame.Height / (float)Maps.Tile.Dimension).Scale(Target.Size.X, Target.Size.Y);
                // Moves up by half the bounding-box height, then adds the shake offset in pixel
                // space.
                var drawPosition = Target.Position.Translate(0, -Target.BoundingBox.Height / 2, 0);
                drawPosition = drawPosition.Translate(Camera.GetTranslationInPixelSpace(Target.Shake));

                var color = Color.White;
                Color? hueShift = null;

                if (Animation is not null)
                {
                    var mask = Animation.TargetColorMask;
                    var flash = Animation.Flash;

                    // A target colour mask replaces the default white tint.
                    if (mask.HasValue)
                    {
                        color = mask.Value;
                    }

                    // The animation's flash becomes the billboard's hue shift.
                    if (flash.HasValue)
                    {
                        if (hueShift is null)
                        {
                            hueShift = flash.Value;
                        }
                        else
                        {
                            hueShift = hueShift.Value.Multiply(flash.Value);
                        }
                    }
                }

                // Both the flash hue shift and the character model's own hue shift are passed.
                GameAgent.Graphics.RenderBillboard(Target.SpriteImage, Target.SpritePattern.CurrentFrame, color, drawPosition, drawSize, false, hueShift, Target.CharacterModel.HueShift);
            }
        }

        private void SetupCamera(bool is2DForced)
        {
            // Each call copies every camera setting from the core parameters again.
            Camera.Is2DContained = RPGAgent.CoreParameters.Use2DConstraints;
            Camera.Is3D = RPGAgent.CoreParameters.Use3D && !is2DForced;
            Camera.IsOrthographic = RPGAgent.CoreParameters.UseOrthographicProjection;
            Camera.IsFirstPersonMode = RPGAgent.CoreParameters.IsFirstPersonMode;
            Camera.Distance = RPGAgent.CoreParameters.RelativeDistance;
            // Converts degrees to radians: 90 becomes about 1.5708.
            Camera.Rotation = RPGAgent.CoreParameters.PitchYawRoll.Scale((float)(Math.PI / 180));
            Camera.FieldOfView = MathAgent.ConvertDegreesToRadians(RPGAgent.CoreParameters.FieldOfViewDefault);
            Camera.RenderDistance = RPGAgent.CoreParameters.RenderDistanceDefault;
            Camera.Scale = RPGAgent.CoreParameters.Scale;
            // Sets the camera's unit scale to the tile dimension.
            Camera.UnitScale = Tile.Dimension;
            Camera.FogEnabled = RPGAgent.CoreParameters.FogEnabled;
            Camera.FogStart = RPGAgent.CoreParameters.FogStart;
            Camera.FogEnd = RPGAgent.CoreParameters.FogEnd;
            Camera.FogHeightFallOff = RPGAgent.CoreParameters.FogHeightFallOff;
            Camera.FogHeightStart = RPGAgent.CoreParameters.FogHeightStart;
        }


        private void SetupTarget(CharacterModel target)
        {
            if (target is not null)
            {
                // A new actor with a newly generated collider is made each time, replacing the
                // previous target.
                Target = GameAgent.Composer.CreateNew<IEntityActor>();
                Target.CharacterModel = target;
                Target.UnitCollider = GameAgent.Composer.GetSingleton<IColliderBuilder>().Generate();
            }
            else
            {
                Target = null;
            }
        }
    }
}
