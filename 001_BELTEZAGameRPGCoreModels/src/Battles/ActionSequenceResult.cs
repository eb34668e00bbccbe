/*
 * Describes how a battle action result is shown as text. GenerateAnnotation uses its font and
 * annotation effects to build a text annotation instance, and GetInstance pairs this description
 * with an action and its result.
 */
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.Shared.Models.Annotations;
using BELTEZA.Game.Shared.Models.Annotations.AnnotationEffects;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Battles
{
    public class ActionSequenceResult : Observable
    {
        public const string TargetTag = "<target>";
        public const string UserTag = "<user>";
        public const string ValueTag = "<value>";

        private BulkObservableCollection<AnnotationEffect> effects = [];
        private Font font = new Font();

        public BulkObservableCollection<AnnotationEffect> Effects
        {
            get { return effects; }
            set { UpdateProperty(ref effects, value); }
        }

        public Font Font
        {
            get { return font; }
            set { UpdateProperty(ref font, value); }
        }

        public ActionSequenceResultInstance GetInstance(IBattleAction action, BattleActionResult result)
        {
            // Returns null unless both the action and the result are given, so callers must check
            // the return value before use.
            if (action != null && result != null)
            {
                return new ActionSequenceResultInstance(this, action, result);
            }
            return null;
        }

        public AnnotationInstance GenerateAnnotation(string result)
        {
            // Text colour comes from the font, and the effects are passed as a new collection
            // built from Effects rather than as the Effects collection itself.
            AnnotationInstance instance = (new TextAnnotation()
            {
                Color = Font.Color,
                Font = this.Font,
                Effects = new BulkObservableCollection<AnnotationEffect>(Effects),
                Text = result,
            }).GetInstance(null);
            instance.IsRecycling = false;
            instance.Tag = "ASR";
            return instance;
        }
    }
}
