/*
 * Tests party-level behaviour on the map: boarding and leaving vehicles, animation and screen
 * commands, party membership changes, random encounters, and restoring a saved state. Each test
 * starts a map session, runs commands through game.Run and advances frames before checking the
 * party held by RPGAgent, the current scene and the scene engine. Where a result depends on time
 * or input, such as boarding on confirm or a shake that fades, frames are advanced between the
 * commands and the assertions.
 */
using BELTEZA.Game.Host;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.StateData;
using BELTEZA.Game.RPGCore.Models.Scripts.Interactions;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Annotations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.Maps;

public class PartyTests
{
    /// <summary>
    /// Reference to the active party member at index 0.
    /// </summary>
    private static readonly ActorReference Leader = new() { IsPartyMember = true, Identifier = 0 };

    [Fact]
    public void APartyBoardsASpawnedVehicleOnConfirmAndLeavesItUntilItIsRemoved()
    {
        using var game = NewGame.Begin("confirm\nwait 30\nconfirm\n");
        RPGAgent.Database.Vehicles.Items.Add(new Vehicle { EnterInteraction = new PlayerKeyCollisionInteraction(), ExitInteraction = new PlayerKeyCollisionInteraction(), Speed = 1 });
        var scene = NewGame.Scene;
        var hero = RPGAgent.Party.ActiveMembers[0];
        // The vehicle stands east of the hero, who turns to it; the villager is south.
        game.Run(new VehicleSpawnVehicleCommand { VehicleID = 0, MapID = 1, X = 3, Z = 2, StoreID = true, ResultIndex = 0 });
        hero.Direction = CardinalDirection.East;
        var vehicle = Assert.Single(scene.Vehicles);
        // Spawning also records a persistent vehicle, whose ID string matches global 0.
        Assert.Equal(RPGAgent.Party.Variables[0].Value, Assert.Single(RPGAgent.Party.PersistentVehicles).UniqueID.ToString());
        game.Frames(2);
        Assert.Same(vehicle, Assert.Single(RPGAgent.Party.Vehicles));
        Assert.Equal([hero], vehicle.Passengers);
        // A boarded hero leaves the scene's actor list and is held only as a passenger.
        Assert.DoesNotContain(hero, scene.Actors);
        game.Frames(30);
        Assert.Equal((0, 0), (RPGAgent.Party.Vehicles.Count, vehicle.Passengers.Count));
        Assert.Contains(hero, scene.Actors);
        // After the second confirm, the hero is expected to stand where the vehicle was spawned,
        // at X 3, Z 2.
        Assert.Equal((3f, 2f), (hero.Position.X, hero.Position.Z));
        game.Run(new VehicleRemoveVehicleCommand { VehicleUniqueID = new VariableOrValue { IsGlobalVariable = true, VariableIndex = 0 } });
        // Removal by ID clears the vehicle from both the scene and the party's persistent list.
        Assert.Equal((0, 0), (scene.Vehicles.Count, RPGAgent.Party.PersistentVehicles.Count));
    }

    [Fact]
    public void AnimationCommandsReachTheActorsTheCameraAndTheScreen()
    {
        using var game = NewGame.Begin();
        var scene = NewGame.Scene;
        var hero = RPGAgent.Party.ActiveMembers[0];
        GameAgent.Database.Animations.Items.Add(new Animation { KeyFrameInterval = TimeSpan.FromSeconds(1), KeyFrames = { new KeyFrame() } });
        var pose = new CharacterModelAnimation();
        RPGAgent.Database.CharacterExpressions.Items.Add(pose);
        var tint = new Color(255, 128, 0);
        // The count is taken beforehand because the hero may already carry annotations, so the
        // check below is relative.
        int annotations = hero.Annotations.Count;
        game.Run(
            new PlayAnimationCommand { AnimationIndex = 0, Target = Leader },
            new SetActorPoseCommand { CharacterModelAnimationIndex = 0, Target = Leader },
            new AddAnnotationsCommand { Target = Leader, Annotations = { new TextAnnotation { Text = "!" }, new TextAnnotation { Text = "?" } } },
            new TintScreenCommand { IsTinting = true, TintColor = tint },
            new FlashScreenCommand { FlashDuration = 500 });
        Assert.Equal((1, pose), (hero.Animations.Count, hero.CharacterModelAnimation));
        Assert.Equal(annotations + 2, hero.Annotations.Count);
        Assert.Equal((tint, 1), (scene.Tint, scene.Animations.Count));
        // The shake is asynchronous, so it is expected to be running after two frames rather than
        // finished inside game.Run.
        game.Run(new RemoveAnnotationsCommand { Target = Leader }, new SetActorPoseCommand { IsReset = true, Target = Leader }, new ShakeScreenCommand { X = 2, ShakeDuration = 300, IsAsynchronousOperation = true });
        game.Frames(2);
        Assert.Equal((0, null), (hero.Annotations.Count, hero.CharacterModelAnimation));
        Assert.NotEqual(Vector3D.Zero, RPGAgent.Party.Camera.Shake);
        game.Frames(30);
        // Thirty more frames are enough for the 300 ms shake to end and the camera offset to
        // return to zero.
        Assert.Equal(Vector3D.Zero, RPGAgent.Party.Camera.Shake);
        game.Run(new HideScreenCommand());
        game.Frames(2);
        Assert.Equal((false, false), (scene.IsRenderingScene, scene.IsRenderingUserInterface));
        // A tint command without IsTinting clears the tint, which reads back as null.
        game.Run(new ShowScreenCommand(), new TintScreenCommand());
        game.Frames(2);
        Assert.Equal((true, true, null), (scene.IsRenderingScene, scene.IsRenderingUserInterface, scene.Tint));
    }

    [Fact]
    public void PartyCommandsUpdateTheHeroesOnTheMap()
    {
        using var game = NewGame.Begin();
        // With the caterpillar system on, an added hero is expected to follow the leader.
        RPGAgent.Database.System.SceneMap.UseCaterpillarSystem = true;
        var scene = NewGame.Scene;
        var leader = RPGAgent.Party.ActiveMembers[0];
        game.Run(new AddCharacterCommand { Character = 0 });
        var second = RPGAgent.Party.ActiveMembers[1];
        Assert.Equal([leader, second], scene.Actors.OfType<IHero>());
        Assert.Same(leader, second.Following);
        // Making a member inactive also removes it from the scene's actors.
        game.Run(new ChangePartyMemberCommand { IsInactive = true, Target = new ActorReference { IsPartyMember = true, Identifier = 1 } });
        Assert.Equal([second], RPGAgent.Party.InactiveMembers);
        Assert.Equal([leader], scene.Actors.OfType<IHero>());
        // The leader is removed, then the second hero is reactivated by its unique ID as a string.
        game.Run(new RemoveCharacterCommand { Target = Leader }, new ChangePartyMemberCommand { IsActive = true, Target = new ActorReference { IsPartyMember = true, IsIdentifiedByUniqueID = true, Identifier = second.UniqueID.ToString() } });
        Assert.Equal([second], RPGAgent.Party.ActiveMembers);
        Assert.Equal([second], scene.Actors.OfType<IHero>());
        // Positions are rounded because the hero may stand off the whole tile.
        Assert.Equal((2f, 2f), (MathF.Round(second.Position.X), MathF.Round(second.Position.Z)));
        second.Statistics.AddValue("hp", -5);
        game.Run(new RestorePartyCommand());
        // RestoreParty is expected to bring HP back to its maximum.
        Assert.Equal(second.Statistics.Current["max_hp"], second.Statistics.Current["hp"]);
    }

    [Fact]
    public void WalkingIntoTheEncounterRegionStartsABattle()
    {
        using var game = NewGame.Begin(string.Concat(Enumerable.Repeat("right\n", 80)));
        RPGAgent.Database.BattleBackdrops.Items.Add(new BattleBackdrop());
        var map = NewGame.Scene;
        // The party stands just west of the region (6,6,4,4) with steps enough for an encounter.
        game.Run(new MapTeleportCommand { MapID = 1, X = 5, Z = 7 });
        // With 100 steps preset, stepping into the region is expected to start the encounter.
        RPGAgent.Party.EncounterSteps = 100;
        game.Frames(20);
        // After 20 frames the party is not yet in the region, so the map is still current.
        Assert.Same(map, GameAgent.SceneEngine.Current);
        game.Frames(60);
        Assert.True(RPGAgent.Party.MapPosition.X >= 6);
        // Starting the battle resets the step count to zero.
        Assert.Equal(0, RPGAgent.Party.EncounterSteps);
        Assert.Equal("Two Slimes", RPGAgent.BattleManager.EnemyFormation.Name);
        Assert.Equal(RPGAgent.Party.ActiveMembers, RPGAgent.BattleManager.Heroes.Select(battler => battler.Hero));
        Assert.IsAssignableFrom<ISceneBattle>(GameAgent.SceneEngine.Current);
    }

    [Fact]
    public void LoadingASavedGameReturnsToTheSameMapPositionAndParty()
    {
        using var game = NewGame.Begin();
        game.Run(new MapTeleportCommand { MapID = 1, X = 4, Z = 5 }, new AddCharacterCommand { Character = 0 });
        RPGAgent.Party.Money = 321;
        var members = RPGAgent.Party.ActiveMembers.Select(hero => hero.UniqueID).ToList();
        // The state is saved to index 1. The teleport, removal and money change that follow happen
        // after the save, so loading must undo them.
        StateDataTests.Save(1);
        game.Run(new MapTeleportCommand { MapID = 1, X = 8, Z = 8 }, new RemoveCharacterCommand { Target = Leader });
        RPGAgent.Party.Money = 0;
        var before = NewGame.Scene;
        game.Run(new LoadStateCommand { StateIndex = 1 });
        // Thirty frames give the load time to switch to its new map scene.
        game.Frames(30);
        var scene = Assert.IsAssignableFrom<SceneMap>(GameAgent.SceneEngine.Current);
        Assert.NotSame(before, scene);
        Assert.Equal((1, 4f, 5f, 321), (scene.Map.ID, RPGAgent.Party.MapPosition.X, RPGAgent.Party.MapPosition.Z, RPGAgent.Party.Money));
        Assert.Equal(members, RPGAgent.Party.ActiveMembers.Select(hero => hero.UniqueID));
        var hero = RPGAgent.Party.ActiveMembers[0];
        Assert.Equal([hero], scene.Actors.OfType<IHero>());
        Assert.Equal((4f, 5f), (hero.Position.X, hero.Position.Z));
    }
}
