using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation
{
    /// <summary>
    /// Base for animation commands. It gives every subclass the same editor category, group order
    /// 20 and colour.
    /// </summary>
    public abstract class AnimationCommand : RPGCommand
    {
        #region Constants

        /// <summary>
        /// Sort orders for the animation subclasses. Related commands take adjacent values, such as
        /// annotations at 5 and 6 and screen effects at 20 to 22, which keeps them together in the
        /// editor list.
        /// </summary>
        protected const int PlayAnimationCommandOrder = 0;
        protected const int AddAnnotationsCommandOrder = 5;
        protected const int RemoveAnnotationsCommandOrder = 6;
        protected const int SetActorPoseCommandOrder = 10;
        protected const int RotateObjectCommandOrder = 11;
        protected const int ShakeScreenCommandOrder = 20;
        protected const int FlashScreenCommandOrder = 21;
        protected const int TintScreenCommandOrder = 22;
        protected const int ShowScreenCommandOrder = 50;
        protected const int HideScreenCommandOrder = 51;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the plain-text name representing an organizational container for the instance type.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Category => AnimationGroup;

        /// <summary>
        /// Gets a value indicating the relative order of the object for the organizational container.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder => AnimationGroupOrder;

        /// <summary>
        /// Gets the <see cref="Color" /> object used to denote this instance in UI controls.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override Color EditorColor { get; } = new(33, 150, 243);

        #endregion
    }
}
