/*
 * Video resource loaded by Source through the resource agent; the loaded video is also stored in
 * Value.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Resources
{
    public class VideoResource : BaseResource
    {
        public VideoResource() { }

        public VideoResource(string source)
        {
            Source = source;
        }

        protected override object LoadValue()
        {
            Value = GameAgent.Resources.GetVideo(Source);
            return Value;
        }
    }
}
