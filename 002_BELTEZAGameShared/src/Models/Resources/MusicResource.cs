/*
 * Audio resource for music, fetched by Source name through the resource agent.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Models.Resources
{
    public class MusicResource : BaseResource
    {
        public MusicResource() { }

        public MusicResource(string source)
        {
            Source = source;
        }

        /// <summary>
        /// A null music object gives a null Source.
        /// </summary>
        public MusicResource(Music music):
            this(music?.Name)
        {
        }

        protected override object LoadValue()
        {
            return GameAgent.Resources.GetAudio(Source);
        }
    }
}
