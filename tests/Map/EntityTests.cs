/*
 * Tests map entities in a game started with NewGame.Begin. It covers spawning and persisting
 * entities with local data, scripted movement, page conditions and triggers, and projection hits.
 * Entity definitions are appended to the database through AddEntity, and the returned index serves
 * as EntityDefinitionID. Results are read from NewGame.Scene and from party switches and
 * variables. Global0 points actor references at party variable 0, where spawn commands store an
 * entity or projection ID, so later commands can target the thing just spawned. Frame counts and
 * maxFrames bound how much time movement and triggers get before each assert.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Movement;
using BELTEZA.Game.RPGCore.Models.Movement.MovementElements;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Message;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Projection;
using BELTEZA.Game.RPGCore.Models.Scripts.Interactions;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.Scripts.Conditions;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;
using Xunit;

namespace BELTEZA.Game.Tests.Maps;

public class EntityTests
{
    /// <summary>
    /// Reads its value from party variable 0, which holds a unique ID stored there earlier.
    /// </summary>
    private static readonly VariableOrValue Global0 = new() { IsGlobalVariable = true, VariableIndex = 0 };

    // Adds an entity with one page, one local switch and one local variable to the database.
    private static int AddEntity(EntityScript page)
    {
        // One local switch and one local variable give the access commands a local index 0 to use.
        RPGAgent.Database.Entities.Items.Add(new RPGEntity { Locals = new Data { Switches = [new Switch()], Variables = [new VariableDefinition()] }, Scripts = [page] });
        return RPGAgent.Database.Entities.Items.Count - 1;
    }

    /// <summary>
    /// SingleOrDefault returns null once the entity is gone from the scene.
    /// </summary>
    private static IEntityActor Find(Guid uniqueID) => NewGame.Scene.Entities.SingleOrDefault(entity => entity.UniqueID == uniqueID);

    [Fact]
    public void SpawnedEntitiesHaveLocalsAndThePersistedOneOutlivesATransferUntilRemoved()
    {
        using var game = NewGame.Begin();
        int index = AddEntity(new EntityScript());
        // Finds the entity by the unique ID stored in Global0.
        var byGlobal0 = new ActorReference { IsIdentifiedByUniqueID = true, Identifier = Global0 };
        // Order matters: the persisted spawn stores its ID in variable 0 before the access
        // commands read it. The two getters then copy the local switch and variable into global
        // switch 4 and variable 4.
        game.Run(
            new EntitySpawnEntityCommand { EntityDefinitionID = index, X = 7, Z = 2 },
            new EntitySpawnEntityCommand { EntityDefinitionID = index, X = 5, Z = 6, Persist = true, StoreID = true, ResultIndex = 0 },
            new EntityLocalSwitchAccessCommand { Target = byGlobal0, ReferenceIndex = 0, Value = true },
            new EntityLocalVariableAccessCommand { Target = byGlobal0, ReferenceIndex = 0, Value = "42" },
            new EntityLocalSwitchAccessCommand { Target = byGlobal0, ReferenceIndex = 0, IsGetter = true, IsGlobal = true, GlobalIndex = 4 },
            new EntityLocalVariableAccessCommand { Target = byGlobal0, ReferenceIndex = 0, IsGetter = true, IsGlobal = true, GlobalIndex = 4 });
        var id = Guid.Parse(RPGAgent.Party.Variables[0].Value);
        // The count is the map's villager plus the two spawned entities.
        Assert.Equal(3, NewGame.Scene.Entities.Count);
        Assert.Equal((5f, 6f), (Find(id).Position.X, Find(id).Position.Z));
        Assert.Equal(id, Assert.Single(RPGAgent.Party.PersistentEntities).UniqueID);
        Assert.Equal((true, 42), (RPGAgent.Party.Switches[4], RPGAgent.Party.Variables[4].AsInteger));
        // Reloading the map keeps the persisted entity where it stood and drops the other.
        NewGame.Scene.Transfer(1, RPGAgent.Party.MapPosition, true);
        // Only the villager and the persisted entity remain, and the persisted one keeps its local
        // switch and variable.
        Assert.Equal(2, NewGame.Scene.Entities.Count);
        Assert.Equal((5f, 6f), (Find(id).Position.X, Find(id).Position.Z));
        Assert.Equal((true, "42"), (Find(id).Switches[0], Find(id).Variables[0].Value));
        // Removing the entity also drops it from the party's persistent list.
        game.Run(new EntityRemoveEntityCommand { Target = byGlobal0 });
        Assert.Equal((null, 0), (Find(id), RPGAgent.Party.PersistentEntities.Count));
        NewGame.Scene.Transfer(1, RPGAgent.Party.MapPosition, true);
        // After another reload only the map's own villager, ID 1, is left.
        Assert.Equal(1, Assert.Single(NewGame.Scene.Entities).ID);
    }

    [Fact]
    public void MoveEntityWalksTheVillagerThroughStepsWaitsSwitchesAndVariables()
    {
        using var game = NewGame.Begin();
        // Entities[0] is the villager that ActorReference Identifier 1 targets below.
        var villager = NewGame.Scene.Entities[0];
        // The villager steps away from the hero (south, one tile), waits, turns twice clockwise
        // (to the west), then sets a switch and a variable.
        var route = new MovementCollection
        {
            Elements =
            {
                new StepMovementElement { IsAwayFromHeroStep = true },
                new WaitMovementElement { Wait = TimeSpan.FromMilliseconds(200) },
                new TurnMovementElement { TurnFactor = 2 },
                new SwitchMovementElement { SwitchCommand = new SwitchCommand { Index = 2, Value = true } },
                new VariableMovementElement { VariableCommand = new VariableCommand { Index = 3, Operation = Operation.Add, Value = "5" } },
            },
        };
        // IsRequiringMovementToComplete keeps the command running until the whole route is done.
        var move = new EntityMovementCommand { Target = new ActorReference { Identifier = 1 }, MovementCollection = route, IsRequiringMovementToComplete = true };
        // Forty frames do not cover the step and the 200 ms wait, so the route is still running
        // and switch 2, set after the wait, is still off.
        var handler = game.Run(new Script { Commands = { move } }, maxFrames: 40);
        Assert.True(handler.IsRunning);
        Assert.False(RPGAgent.Party.Switches[2]);
        // Fifty more frames let the route finish, which clears the villager's movement collection.
        game.Frames(50, handler);
        Assert.False(handler.IsRunning);
        Assert.Null(villager.MovementCollection);
        // Z is rounded to two places because the step leaves float drift; the villager moves from
        // z 3 to 4.
        Assert.Equal((2f, 4f), (villager.Position.X, MathF.Round(villager.Position.Z, 2)));
        Assert.Equal(CardinalDirection.West, villager.Direction);
        Assert.Equal((true, 5), (RPGAgent.Party.Switches[2], RPGAgent.Party.Variables[3].AsInteger));
    }

    [Fact]
    public void StepsAwayFromAndTowardTheHeroMoveTheVillagerOneTile()
    {
        using var game = NewGame.Begin();
        // The hero stands three tiles north of the villager at (2,3); a one-tile step takes about a second.
        game.Run(new MapTeleportCommand { MapID = 1, X = 2, Z = 0 });
        var villager = NewGame.Scene.Entities[0];
        // Returns whether the step still runs and where the villager stands after it.
        (bool, float, float) Step(bool isAway)
        {
            var step = new StepMovementElement { IsAwayFromHeroStep = isAway, IsTowardHeroStep = !isAway };
            var move = new EntityMovementCommand { Target = new ActorReference { Identifier = 1 }, MovementCollection = new MovementCollection { Elements = { step } }, IsRequiringMovementToComplete = true };
            // 120 frames is enough for a one-tile step to finish, so IsRunning should be false.
            var handler = game.Run(new Script { Commands = { move } }, maxFrames: 120);
            return (handler.IsRunning, villager.Position.X, MathF.Round(villager.Position.Z, 2));
        }
        // Stepping away from the hero moves the villager from z 3 to 4; stepping toward the hero
        // brings it back to 3.
        Assert.Equal((false, 2f, 4f), Step(isAway: true));
        Assert.Equal((false, 2f, 3f), Step(isAway: false));
    }

    [Fact]
    public void EntityPagesRunByConditionOnThePlayersKeyOnTouchAndAutomatically()
    {
        using var game = NewGame.Begin("confirm\nwait 30\nconfirm\n");
        // A page before the villager's own, shown while global switch 7 is on.
        var villager = NewGame.Scene.Map.Entities[0];
        // The copied page gets the switch condition and its own message.
        var evening = ((EntityScript)villager.Scripts[0]).Duplicate();
        evening.Conditions.Add(new GlobalSwitchCondition { Index = 7 });
        evening.Commands.OfType<StaticMessageCommand>().Single().Body = "Good evening!";
        // The conditional page comes first and wins while switch 7 is on, so the original page's
        // message never shows.
        villager.Scripts = [evening, villager.Scripts[0]];
        RPGAgent.Party.Switches[7] = true;
        game.Frames(5);
        Assert.Contains("Good evening!", game.Output.ToString());
        Assert.DoesNotContain("Welcome to the village!", game.Output.ToString());
        // One entity runs when the hero stands in it, the other on every frame it is idle.
        int touched = AddEntity(new EntityScript { Interactions = { new PlayerEntityCollisionInteraction() }, Commands = { new SwitchCommand { Index = 8, Value = true } } });
        int automatic = AddEntity(new EntityScript { Interactions = { new AutomaticInteraction() }, Commands = { new VariableCommand { Index = 8, Operation = Operation.Add, Value = "1" } } });
        var hero = RPGAgent.Party.ActiveMembers[0];
        // Thirty frames are rendered before the new entities spawn.
        game.Frames(30);
        // The touched entity spawns on the hero's own position; the automatic one spawns away from
        // it, at (8, 1).
        game.Run(
            new EntitySpawnEntityCommand { EntityDefinitionID = touched, X = hero.Position.X, Z = hero.Position.Z },
            new EntitySpawnEntityCommand { EntityDefinitionID = automatic, X = 8, Z = 1 });
        // Right after spawning, neither entity's page has run yet.
        Assert.False(RPGAgent.Party.Switches[8]);
        game.Frames(10);
        Assert.True(RPGAgent.Party.Switches[8]);
        // The automatic page adds 1 on each idle frame, so ten frames give about 10; the 9 to 11
        // range allows for the frame on which it starts.
        Assert.InRange(RPGAgent.Party.Variables[8].AsInteger, 9, 11);
    }

    [Fact]
    public void AProjectionFromTheHeroHitsAnEntityUntilItIsRemoved()
    {
        using var game = NewGame.Begin();
        // The entity's page runs on projection contact and adds 1 to variable 6 per hit.
        int target = AddEntity(new EntityScript { Interactions = { new ProjectionInteraction() }, Commands = { new VariableCommand { Index = 6, Operation = Operation.Add, Value = "1" } } });
        // A sphere 4 across that lasts 5 seconds, far longer than the frames this test renders.
        GameAgent.Database.Projections.Items.Add(new Projection { Elements = { new SphereProjectionElement { Diameter = 4, Duration = TimeSpan.FromSeconds(5) } } });
        var scene = NewGame.Scene;
        game.Run(new EntitySpawnEntityCommand { EntityDefinitionID = target, X = 3, Z = 2 });
        game.Frames(3);
        // No projection exists yet, so there are no hits.
        Assert.Equal(0, RPGAgent.Party.Variables[6].AsInteger);
        // The projection starts from party member 0, and its unique ID is stored in variable 0 for
        // the remove command.
        game.Run(new ProjectionSpawnProjectionCommand { ProjectionID = 0, Target = new ActorReference { IsPartyMember = true, Identifier = 0 }, StoreID = true, ResultIndex = 0 });
        var projection = Assert.Single(scene.Projections);
        Assert.Equal(projection.UniqueID.ToString(), RPGAgent.Party.Variables[0].Value);
        Assert.Same(RPGAgent.Party.ActiveMembers[0], projection.Source);
        game.Frames(5);
        int hits = RPGAgent.Party.Variables[6].AsInteger;
        // The exact hit count is not fixed, only that some hits were made while the projection was
        // active.
        Assert.True(hits > 0);
        game.Run(new ProjectionRemoveProjectionCommand { Target = Global0 });
        Assert.Empty(scene.Projections);
        game.Frames(5);
        // With the projection removed, further frames add no hits.
        Assert.Equal(hits, RPGAgent.Party.Variables[6].AsInteger);
    }
}
