/*
 * Runs a map entity as an actor. Setup binds the entity and map, builds a script handler for them
 * and creates the local switch and variable instances. It then places the actor at the entity's
 * position and updates the handler once with zero time, so the first script state applies
 * immediately. The enemy overload wraps the enemy's battler model in a single non-pushable,
 * collision-ignoring script and goes through the same path.
 */
using System;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Actors
{
    public class EntityActor : Actor, IEntityActor, IScriptHandler
    {
        #region Properties

        public RPGEntity Entity { get; private set; }
        public EntityActorScriptHandler EntityScriptHandler { get; private set; }

        public int ID { get; set; }
        /// <summary>
        /// True only when the current entity script cycles its animation and either recycles it or
        /// the sprite still has frames left.
        /// </summary>
        public bool IsEntityAnimating => EntityScriptHandler?.EntityScript?.CycleAnimation == true && (EntityScriptHandler.EntityScript.RecycleAnimation || SpritePattern.FrameIndex < SpritePattern.FrameCount);
        /// <summary>
        /// Falling is prevented only when both the base rule and the current script allow it; a
        /// current script that is not an EntityScript counts as not preventing.
        /// </summary>
        public override bool PreventFalling => base.PreventFalling && EntityScriptHandler?.CurrentScript as EntityScript is EntityScript entityScript && entityScript.PreventFalling;
        public ScriptHandler ScriptHandler => EntityScriptHandler;
        public bool[] Switches { get; set; }
        public Variable[] Variables { get; set; }

        #endregion

        #region IActor

        string IActor.Metadata { get => base.Metadata; set => base.Metadata = value; }

        #endregion

        #region EntityActor

        public void Setup(Enemy enemy, Map map)
        {
            RPGEntity entity = new RPGEntity
            {
                Scripts = new EntityScript[]
                {
                    new EntityScript
                    {
                        CharacterModel = enemy.BattlerModel,
                        IgnoresCollision = true,
                        IsClipping = true,
                        IsPushable = false
                    }
                }
            };

            Setup(entity, map);
        }

        public void Setup(RPGEntity entity, Map map)
        {
            Entity = entity;
            Map = map;
            ID = entity.ID;
            EntityScriptHandler = new EntityActorScriptHandler(this, Entity);
            (Switches, Variables) = Entity.Locals.CreateInstance();
            VirtualPosition = Entity.Position;

            // A zero interval and total let the handler choose and apply its first script before
            // any frame has elapsed.
            EntityScriptHandler.Update(TimeSpan.Zero, TimeSpan.Zero);
        }

        #endregion
    }
}
