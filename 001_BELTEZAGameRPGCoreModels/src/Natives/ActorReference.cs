/*
 * Describes how to find an actor or physics object on the current map: an identifier, which is
 * either a variable or a value, plus flags for entity, unique ID, party member or self. Resolution
 * is passed to the map rendering scene found through the scene engine. The same source object is
 * offered both as a local data source and as a physics object. GetActor narrows the result to an
 * actor, and yields null when no such scene exists or the object found is not an actor.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Natives
{
    public class ActorReference : Observable
    {
        private VariableOrValue identifier = new();
        /// <summary>
        /// Entity is the default kind of reference; the other flags start off.
        /// </summary>
        private bool isEntity = true;
        private bool isIdentifiedByUniqueID = false;
        private bool isPartyMember = false;
        private bool isSelf = false;

        public VariableOrValue Identifier { get => identifier; set => UpdateProperty(ref identifier, value); }
        public bool IsEntity { get => isEntity; set => UpdateProperty(ref isEntity, value); }
        public bool IsIdentifiedByUniqueID { get => isIdentifiedByUniqueID; set => UpdateProperty(ref isIdentifiedByUniqueID, value); }
        public bool IsPartyMember { get => isPartyMember; set => UpdateProperty(ref isPartyMember, value); }
        public bool IsSelf { get => isSelf; set => UpdateProperty(ref isSelf, value); }

        /// <summary>
        /// The source is cast with as to both interfaces, so whichever one it does not implement
        /// arrives as null; a missing map rendering scene or a result that is not a rendered
        /// physics object also gives null.
        /// </summary>
        public virtual IRenderedPhysicsObject GetPhysicsObject(object source) => GameAgent.SceneEngine.Find<ISceneMapRendering>()?.GetPhysicsObjectFromReference(source as ILocalDataSource, source as IPhysicsObject, this) as IRenderedPhysicsObject;
        public IActor GetActor(object source) => GetPhysicsObject(source) as IActor;
    }
}
