/*
 * Extends the actor reference with a doodad flag and GetDoodad, which uses the same scene lookup
 * and gives null when the object found is not a doodad instance.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Natives
{
    public class RenderedPhysicsObjectReference : ActorReference
    {
        private bool isDoodad = false;

        public bool IsDoodad { get => isDoodad; set => UpdateProperty(ref isDoodad, value); }

        public IDoodadInstance GetDoodad(object source) => GetPhysicsObject(source) as IDoodadInstance;
    }
}
