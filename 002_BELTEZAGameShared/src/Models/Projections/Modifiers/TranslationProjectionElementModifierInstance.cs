/*
 * Moves a projection element by a fixed offset on each update inside the modifier's time window.
 * The offset is read from the settings once, in the constructor. It is not scaled by the update
 * interval, so the distance covered depends on how many updates are active.
 */
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using System;

namespace BELTEZA.Game.Shared.Models.Projections.Modifiers
{
    [JsonTypeRegistry(typeof(TranslationProjectionElementModifierInstance), typeof(ProjectionElementModifierInstance))]
    public class TranslationProjectionElementModifierInstance : ProjectionElementModifierInstance
    {
        public Vector3D Translation { get; }

        public TranslationProjectionElementModifierInstance(ProjectionElementInstance projectionElementInstance, TranslationProjectionElementModifier projectionElementModifier) :
            base(projectionElementInstance, projectionElementModifier)
        {
            Translation = projectionElementModifier.Translation;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            base.Update(interval, total);

            if (Elapsed < Offset || (Duration != null && (Elapsed > Offset + Duration)))
            {
                return;
            }

            // Applied to the element's current Translation each active update, so the moves add
            // up.
            ProjectionElementInstance.Translation = ProjectionElementInstance.Translation.Translate(Translation);
        }
    }
}
