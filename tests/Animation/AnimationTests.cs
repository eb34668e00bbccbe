/*
 * Runs the game session and editor host frame by frame to check how animations time their key
 * frames, elements, particles and preview seeking. Further tests check villager steps and
 * rotation, sphere and line projection hits counted in party variables, and a hero's battle
 * movement. Most tests start NewGame.Begin, add data to the database, run a command through
 * game.Run, then step frames and assert state. Play is the shared helper that sends a database
 * animation to the villager.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Battles.ActionSequenceElements;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Movement;
using BELTEZA.Game.RPGCore.Models.Movement.MovementElements;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Projection;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Animations.Elements;
using BELTEZA.Game.Shared.Models.Animations.ParticleEffects;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Projections;
using BELTEZA.Game.Shared.Models.Projections.Elements;
using BELTEZA.Game.Shared.Models.Projections.Modifiers;
using BELTEZA.Game.Shared.Models.Scenes.Embedded;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.Scripts.Interactions;
using BELTEZA.Game.Tests.Editor;
using BELTEZA.Game.Tests.Maps;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.Animations;

/// <summary>
/// Animations played on the start map's villager and in the editor's animation preview, the
/// villager's steps and rotation, a projection from the hero, and a battle move of the hero.
/// </summary>
public class AnimationTests
{
    /// <summary>
    /// Identifier 1 names the villager, which the tests also reach as NewGame.Scene.Entities[0].
    /// </summary>
    private static readonly ActorReference Villager = new() { Identifier = 1 };

    // Plays a new database animation of 100 ms key frames on the villager and returns its instance.
    private static AnimationInstance Play(GameSession game, params KeyFrame[] frames)
    {
        var animation = new Animation();
        frames.ToList().ForEach(animation.KeyFrames.Add);
        // EnsureIntervals must run after all frames are added, because it gives each key frame its
        // interval.
        animation.EnsureIntervals();
        GameAgent.Database.Animations.Items.Add(animation);
        // Count - 1 is the index of the animation just added.
        game.Run(new PlayAnimationCommand { AnimationIndex = GameAgent.Database.Animations.Items.Count - 1, Target = Villager });
        // Assert.Single also fails if the villager already had an animation playing.
        return Assert.Single(NewGame.Scene.Entities[0].Animations);
    }

    [Fact]
    public void EachKeyFramePlaysInTheIntervalThatHoldsItsTime()
    {
        using var game = NewGame.Begin();
        var red = new Color(255, 0, 0);
        var instance = Play(game,
            new KeyFrame { Elements = [new GraphicFrameAnimationElement { TextureSource = "A" }] },
            new KeyFrame { Elements = [new TargetEffectAnimationElement { Flash = red }] },
            new KeyFrame { Elements = [new GraphicFrameAnimationElement { TextureSource = "C" }] });
        // Item2 holds a key frame's element instances, and each frame here has exactly one.
        var elements = instance.KeyFrames.Select(frame => frame.Item2.Single()).ToList();
        var seen = new List<AnimationElementInstance>();
        while (instance.Elapsed < instance.Total)
        {
            // Each key frame takes 100 ms, so the elapsed time picks the frame. For example, 150
            // ms gives 150 / 100 = 1, the red flash frame.
            var current = elements[(int)(instance.Elapsed.TotalMilliseconds / 100)];
            Assert.Same(current, Assert.Single(instance.CurrentAnimationElements));
            // The flash must be red only while the target effect element is current, and null
            // during both graphic frames.
            Assert.Equal(current is TargetEffectAnimationElementInstance ? red : (Color?)null, instance.Flash);
            seen.Add(current);
            game.Frames(1);
        }

        // Distinct keeps first-seen order, so this checks that all three elements were seen and in
        // key-frame order.
        Assert.Equal(elements, seen.Distinct());
    }

    [Fact]
    public void AnElementOfTheLastKeyFrameRunsOnceAFrameUntilItEnds()
    {
        using var game = NewGame.Begin();
        var instance = Play(game, new KeyFrame { Elements = [new ParticleEmitterAnimationElement { Duration = TimeSpan.FromMilliseconds(300) }] });
        var emitter = (ParticleEmitterAnimationElementInstance)instance.KeyFrames[0].Item2[0];
        while (!instance.IsFinished)
        {
            game.Frames(1);
            // The emitter's own clock must never run ahead of its animation's clock.
            Assert.True(emitter.Elapsed <= instance.Elapsed);
        }

        // The animation lasts as long as its emitter: 300 ms, 18 frames of 1/60 s, or more.
        Assert.True(emitter.IsFinished);
        // At 1/60 s a frame, 300 ms needs at least 18 frames.
        Assert.True(instance.Elapsed >= TimeSpan.FromMilliseconds(300));
    }

    [Fact]
    public void AnEmitterSpawnsOneParticleForEachSpawnInterval()
    {
        // 50 particles a second is one each 20 ms; the opacity effect keeps them alive for 1 s.
        var animation = new Animation();
        animation.KeyFrames.Add(new KeyFrame { Elements = [new ParticleEmitterAnimationElement { ParticlesPerSecond = 50, MinimumParticles = 0, Duration = TimeSpan.FromSeconds(1), OngoingEffects = [new OpacityEffect()] }] });
        animation.EnsureIntervals();
        // Builds an instance directly from the animation, with no game session, so Update can be
        // driven by hand.
        var instance = animation.GetInstance(null, null, true);
        var emitter = (ParticleEmitterAnimationElementInstance)instance.KeyFrames[0].Item2[0];
        var counts = new List<int>();
        for (var update = 1; update <= 2; update++)
        {
            // Each call passes 20 ms and the running total, first 20 ms and then 40 ms.
            instance.Update(TimeSpan.FromMilliseconds(20), TimeSpan.FromMilliseconds(20 * update));
            counts.Add(emitter.ActiveParticles.Count);
        }

        // MinimumParticles is 0, so the count comes only from the rate: 1 after the first 20 ms
        // and 2 after the second.
        Assert.Equal(new[] { 1, 2 }, counts);
    }

    [Fact]
    public void TheAnimationPreviewSeeksToTheGivenPosition()
    {
        using var host = new EditorHost();
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneAnimation>());
        // One frame lets the pushed scene set itself up before the animation is given to it.
        host.Frames(1);
        var animation = new Animation();
        Enumerable.Range(0, 6).ToList().ForEach(_ => animation.KeyFrames.Add(new KeyFrame()));
        animation.EnsureIntervals();

        // Seeking to 300 ms of the 600 leaves three key frames, each played for seven 16 ms frames.
        scene.SetAnimation(animation, null, position: TimeSpan.FromMilliseconds(300));
        // 3 frames × 7 = 21 frames, so the animation is still running after 20 and has stopped
        // after the 21st.
        host.Frames(20);
        Assert.True(scene.IsAnimationRunning);
        host.Frames(1);
        Assert.False(scene.IsAnimationRunning);
    }

    [Fact]
    public void StepsGoToTheCompassPointTheyName()
    {
        using var game = NewGame.Begin();
        var villager = NewGame.Scene.Entities[0];
        // A single step element is shared, and Step changes its direction before each run.
        var route = new MovementCollection { Elements = { new StepMovementElement() } };
        var move = new EntityMovementCommand { Target = Villager, MovementCollection = route, IsRequiringMovementToComplete = true };
        void Step(CardinalDirection direction)
        {
            ((StepMovementElement)route.Elements[0]).Direction = direction;
            // The run must finish within 200 frames, since IsRequiringMovementToComplete makes the
            // script wait for the step.
            Assert.False(game.Run(new Script { Commands = { move } }, maxFrames: 200).IsRunning);
        }

        Step(CardinalDirection.East);
        // Z is rounded to two places so small float drift from the movement does not fail the
        // comparison.
        Assert.Equal((3f, 3f, CardinalDirection.East), (villager.Position.X, MathF.Round(villager.Position.Z, 2), villager.Direction));
        Step(CardinalDirection.North);
        // X stays at 3 while Z falls from 3 to 2, so a north step lowers Z by one.
        Assert.Equal((3f, 2f, CardinalDirection.North), (villager.Position.X, MathF.Round(villager.Position.Z, 2), villager.Direction));
    }

    [Fact]
    public void AnAbsoluteRotationTurnsStraightToItsAngle()
    {
        using var game = NewGame.Begin();
        var villager = NewGame.Scene.Entities[0];
        // With maxFrames 0 the handler comes back still running, and the loop below steps it one
        // frame at a time.
        var handler = game.Run(new Script { Commands = { new RotateObjectCommand { Target = new RenderedPhysicsObjectReference { Identifier = 1 }, IsZEnabled = true, Z = 90, Duration = 200 } } }, maxFrames: 0);
        var angles = new List<float>();
        for (var frame = 0; frame < 20 && handler.IsRunning; frame++)
        {
            game.Frames(1, handler);
            angles.Add(villager.Rotation.Z);
        }

        Assert.False(handler.IsRunning);
        // Sorting leaves the list as it was, so the angle never goes backwards on its way to the
        // target.
        Assert.Equal(angles.Order(), angles);
        // 90 degrees ends as π/2 radians, checked to four decimal places.
        Assert.Equal(MathF.PI / 2, angles[^1], 4);
    }

    [Fact]
    public void ASphereProjectionHitsWithinHalfItsDiameter()
    {
        using var game = NewGame.Begin();
        var hero = RPGAgent.Party.ActiveMembers[0];
        // Variable 6 counts the hits on an entity 1.6 from the hero, variable 7 those 2.4 away.
        foreach (var (distance, variable) in new[] { (1.6f, 6), (2.4f, 7) })
        {
            RPGAgent.Database.Entities.Items.Add(new RPGEntity { Scripts = [new EntityScript { Interactions = { new ProjectionInteraction() }, Commands = { new VariableCommand { Index = variable, Operation = Operation.Add, Value = "1" } } }] });
            // Each entity is placed straight along X from the hero, with the same Z.
            game.Run(new EntitySpawnEntityCommand { EntityDefinitionID = RPGAgent.Database.Entities.Items.Count - 1, X = hero.Position.X + distance, Z = hero.Position.Z });
        }

        GameAgent.Database.Projections.Items.Add(new Projection { Elements = { new SphereProjectionElement { Diameter = 4, Duration = TimeSpan.FromSeconds(5) } } });
        // Identifier 0 with IsPartyMember aims the projection at the first party member, the hero.
        game.Run(new ProjectionSpawnProjectionCommand { ProjectionID = 0, Target = new ActorReference { IsPartyMember = true, Identifier = 0 } });
        game.Frames(5);
        Assert.True(RPGAgent.Party.Variables[6].AsInteger > 0);
        // No hit at all may reach the entity outside the sphere.
        Assert.Equal(0, RPGAgent.Party.Variables[7].AsInteger);
    }

    [Theory]
    [InlineData(CardinalDirection.North, 0, CardinalDirection.North)]
    [InlineData(CardinalDirection.East, 0, CardinalDirection.East)]
    [InlineData(CardinalDirection.South, 0, CardinalDirection.South)]
    [InlineData(CardinalDirection.West, 0, CardinalDirection.West)]
    [InlineData(CardinalDirection.North, 90, CardinalDirection.West)]
    public void ALineProjectionHitsAlongTheHerosFacingTurnedByItsRotation(CardinalDirection facing, float yaw, CardinalDirection side)
    {
        using var game = NewGame.Begin();
        var hero = RPGAgent.Party.ActiveMembers[0];
        hero.Direction = facing;
        // Variable 6 counts the hits on an entity 1.5 from the hero on the given side.
        var offset = MathAgent.ConvertDirectionToVector3D(side).Scale(1.5f);
        RPGAgent.Database.Entities.Items.Add(new RPGEntity { Scripts = [new EntityScript { Interactions = { new ProjectionInteraction() }, Commands = { new VariableCommand { Index = 6, Operation = Operation.Add, Value = "1" } } }] });
        game.Run(new EntitySpawnEntityCommand { EntityDefinitionID = RPGAgent.Database.Entities.Items.Count - 1, X = hero.Position.X + offset.X, Z = hero.Position.Z + offset.Z });

        var element = new LineProjectionElement { Distance = 3, Duration = TimeSpan.FromSeconds(5) };
        if (yaw != 0)
        {
            // A yaw of 90 turns a north-facing line to the west, which is the last data row. The
            // other rows check that without a rotation the line follows the hero's facing.
            element.Modifiers.Add(new RotationProjectionElementModifier { Rotation = new Vector3D(0, yaw, 0) });
        }

        GameAgent.Database.Projections.Items.Add(new Projection { Elements = { element } });
        game.Run(new ProjectionSpawnProjectionCommand { ProjectionID = 0, Target = new ActorReference { IsPartyMember = true, Identifier = 0 } });
        game.Frames(5);
        Assert.True(RPGAgent.Party.Variables[6].AsInteger > 0);
    }

    [Fact]
    public void ABattleMoveThereAndBackStopsAtEachEnd()
    {
        // The hero's action sequence steps 2 forward and back, 500 ms each; confirm uses Fire.
        using var game = NewGame.Begin("wait 10\nconfirm\n");
        RPGAgent.Database.ActionSequences.Items.Add(new ActionSequence { ActingSequence =
        [
            new AbsoluteMovementActionSequenceElement { MovementX = 2, Blocking = true },
            new AbsoluteMovementActionSequenceElement { ReturnToStartingPosition = true, Blocking = true },
        ] });
        game.Run(new StartBattleCommand { BattleBackdropIndex = 0, EnemyFormationIndex = 0 });
        var hero = RPGAgent.BattleManager.Heroes[0];
        var offsets = new List<float>();
        // 120 frames at 1/60 s is two seconds, enough for both 500 ms moves plus the confirm
        // before them.
        for (var frame = 0; frame < 120; frame++)
        {
            game.Frames(1);
            offsets.Add(hero.VirtualPosition.X - hero.StartingPosition.X);
        }

        Assert.Equal(2f, offsets.Max(), 4);
        Assert.Equal(0f, offsets[^1], 4);
        // The return must stop at the starting X and never go past it to the other side.
        Assert.DoesNotContain(offsets, offset => offset < -0.0001f);
    }
}
