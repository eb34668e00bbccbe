/*
 * Model resource that loads a model instance by Source and reads the animations it offers.
 * Animation selection and per-frame animation updates are handed to the graphics agent, which
 * receives this resource.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.Shared.Models.Resources
{
    public class ModelResource : BaseResource
    {
        public IReadOnlyList<string> Animations { get; protected set; }

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public float TimeScalar { get; set; } = 1;

        public CullingMethod BackfaceCullingMethod { get; set; } = CullingMethod.None;

        public ModelResource(string source)
        {
            Source = source;
        }

        public void SetAnimation(string animation) => GameAgent.Graphics.SetAnimation(this, animation);

        public void Update(TimeSpan interval) => GameAgent.Graphics.UpdateAnimation(this, interval);

        protected override object LoadValue()
        {
            // Value is set before GetAnimations is called, since that call reads it through this
            // resource.
            Value = GameAgent.Resources.GetModelInstance(Source);
            Animations = GameAgent.Graphics.GetAnimations(this);
            return Value;
        }        
    }
}
