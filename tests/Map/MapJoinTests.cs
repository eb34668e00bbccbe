/*
 * Checks behaviour that reaches across several parts of the map scene at once: tile tags with
 * heroes and vehicles, trait effects that tick over time, entity pages, collating message boxes,
 * weather scripts and changes of scene. Key input is given as a newline-separated script to
 * NewGame.Begin or GameSession. Each test then sets up database entries, advances frames, and
 * checks the party, the scene and the session's text output. TagTiles writes map 1 back to disk
 * and transfers the scene onto it again, so tile tag edits take effect only after that reload.
 * Helper setup must therefore run before any frames that rely on the tags.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Movement;
using BELTEZA.Game.RPGCore.Models.Movement.MovementElements;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Character;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Message;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Scene;
using BELTEZA.Game.RPGCore.Models.Scripts.Conditions;
using BELTEZA.Game.RPGCore.Models.Scripts.Interactions;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using BELTEZA.Game.Tests.Program;
using Xunit;
using GameMap = BELTEZA.Game.RPGCore.Models.Maps.Map;

namespace BELTEZA.Game.Tests.Maps;

public class MapJoinTests
{
    /// <summary>
    /// Reference to the active party member at index 0, used as the target of commands aimed at the
    /// lead hero.
    /// </summary>
    private static readonly ActorReference Leader = new() { IsPartyMember = true, Identifier = 0 };

    /// <summary>
    /// Builds an input script of one key repeated line by line; for example, Keys("right", 3) gives
    /// "right\nright\nright\n".
    /// </summary>
    private static string Keys(string key, int count) => string.Concat(Enumerable.Repeat(key + "\n", count));

    // Tile tag 1 is special (passed only with the tag) and has an idle animation, tag 2 is plain;
    // each tile given gets its tag as the collision type of its tileset cell, and the map reloads.
    private static void TagTiles(GameSession game, params (int X, int Z, int Tag)[] tiles)
    {
        RPGAgent.Database.TileTags.Items.AddRange([new TileTag(), new TileTag { IsSpecialCollisionType = true, UseIdleAnimation = true }, new TileTag()]);
        GameAgent.Database.Animations.Items.Add(new Animation { KeyFrameInterval = TimeSpan.FromSeconds(1), KeyFrames = { new KeyFrame() } });
        // Tileset cells (1,0) and (2,0) carry collision types 1 and 2. A tile whose Northwest cell
        // is set to (tag, 0) therefore takes that tag; for example, tag 2 leads to cell (2,0) and
        // collision type 2.
        RPGAgent.Database.Tilesets.Items[0].AllSlots.Add(new TilesetDetails { CollisionTypes = { [new Point2D(1, 0)] = 1, [new Point2D(2, 0)] = 2 } });
        var map = GameAgent.Resources.GetData<GameMap>("Maps/1");
        foreach (var (x, z, tag) in tiles)
        {
            map.BaseLayer.Get(x, z).Northwest = new Point2D(tag, 0);
        }

        File.WriteAllText(Path.Combine(game.Folder, "Content", "Maps", "1.json"), map.Serialize());
        // The transfer keeps the party's current position, so only the tile data changes under it.
        NewGame.Scene.Transfer(1, RPGAgent.Party.MapPosition, true);
    }

    [Fact]
    public void AHeroPassesASpecialTileTagOnlyWithItAndStandingOnItMeetsTheTagsConditionAndAnimation()
    {
        using var game = NewGame.Begin(Keys("right", 60));
        // The special tag is placed on the tile at X 3, directly in the hero's path to the right.
        TagTiles(game, (3, 2, 1));
        // The status effect's enter table adds tile tag 1 as a trait, which is what lets its
        // bearer pass the special tile.
        RPGAgent.Database.StatusEffects.Items.Add(new StatusEffect { EnterEffectTable = new TraitEffectTable { Rows = { new TraitEffectRow { TraitType = TraitType.TileTag, TraitIndex = 1, IsAdd = true } } } });
        var hero = RPGAgent.Party.ActiveMembers[0];
        game.Frames(16);
        // Without the trait the hero is expected to stop between X 2 and 2.5, short of the tagged
        // tile, and not to meet the tag's condition.
        Assert.InRange(hero.Position.X, 2f, 2.5f);
        Assert.False(new TileTagCondition { TileTag = 1 }.Evaluate(hero));
        // The status index is the last database item, the effect added above.
        game.Run(new ChangeStatusCommand { Target = Leader, IsAdd = true, StatusEffect = RPGAgent.Database.StatusEffects.Items.Count - 1 });
        game.Frames(60);
        Assert.InRange(hero.Position.X, 2.5f, 3.5f);
        Assert.True(new TileTagCondition { TileTag = 1 }.Evaluate(hero));
        // Standing on the tile is expected to give the hero the tag's idle animation, identified
        // by the tag asserted here.
        Assert.Contains(hero.Animations, animation => animation.Tag == "TT_I1");
    }

    [Fact]
    public void AVehicleWithRestrictiveTileTagsCrossesOnlyThose()
    {
        // The first confirm boards the vehicle; the right presses then drive it.
        using var game = NewGame.Begin("confirm\n" + Keys("right", 60));
        TagTiles(game, (4, 2, 1), (6, 2, 2));
        // The vehicle is restricted to tag 1, which is placed at X 4, while tag 2 is placed at X
        // 6.
        RPGAgent.Database.Vehicles.Items.Add(new Vehicle { EnterInteraction = new PlayerKeyCollisionInteraction(), ExitInteraction = new PlayerKeyCollisionInteraction(), Speed = 4, IsTileTagRestrictive = true, TileTags = { 1 } });
        game.Run(new VehicleSpawnVehicleCommand { VehicleID = 0, MapID = 1, X = 3, Z = 2 });
        // The hero faces east, toward the vehicle spawned at X 3, so the confirm reaches it.
        RPGAgent.Party.ActiveMembers[0].Direction = CardinalDirection.East;
        game.Frames(61);
        var vehicle = Assert.Single(RPGAgent.Party.Vehicles);
        // Starting from X 3, the vehicle is expected to cross the tag-1 tile and stop between X 5
        // and 5.5, before the tag-2 tile at X 6.
        Assert.InRange(vehicle.Position.X, 5f, 5.5f);
    }

    [Fact]
    public void ATraitEffectPerSecondTicksOnTheMap()
    {
        using var game = NewGame.Begin();
        // Regen: +5 hp every second, for ever.
        var regen = new TraitEffectRow { UsesOccurrences = true, IsOccurrenceUnending = true, OccurrenceFrequencyFormula = "1", FormulaName = "hp", Formula = "5" };
        RPGAgent.Database.StatusEffects.Items.Add(new StatusEffect { OngoingEffectTable = new TraitEffectTable { Rows = { regen } } });
        var hero = RPGAgent.Party.ActiveMembers[0];
        // Adding the difference from the current value sets HP to exactly 50, whatever it was.
        hero.Statistics.AddValue("hp", 50 - hero.Statistics.Current["hp"]);
        game.Run(new ChangeStatusCommand { Target = Leader, IsAdd = true, StatusEffect = RPGAgent.Database.StatusEffects.Items.Count - 1 });
        // Five seconds of frames, counted as 60 per second, plus ten frames of margin for the
        // fifth tick. Worked: five ticks of 5 give 50 + 25 = 75.
        game.Frames(5 * 60 + 10);
        Assert.Equal(75, hero.Statistics.Current["hp"]);
    }

    [Fact]
    public void AnEntityThatFacesThePlayerTurnsToTheHeroSpeakingToIt()
    {
        using var game = NewGame.Begin("wait 5\nconfirm\nwait 5\n");
        var villager = NewGame.Scene.Entities[0];
        ((EntityScript)NewGame.Scene.Map.Entities[0].Scripts[0]).FacePlayerOnInteraction = true;
        // The hero is placed at X 1, Z 3 and faces east, so the confirm speaks to the villager
        // standing to the east.
        game.Run(new MapTeleportCommand { MapID = 1, X = 1, Z = 3 });
        RPGAgent.Party.ActiveMembers[0].Direction = CardinalDirection.East;
        game.Frames(10);
        Assert.Contains("Welcome to the village!", game.Output.ToString());
        // The villager is expected to turn west, toward the hero.
        Assert.Equal(CardinalDirection.West, villager.Direction);
    }

    [Fact]
    public void AnEntityPageMovingItsOwnEntityFinishesWhileItsEarlierMovementWaits()
    {
        using var game = NewGame.Begin("confirm\n");
        // The villager's page steps it away from the hero (south), then sets switch 9.
        var route = new MovementCollection { Elements = { new StepMovementElement { IsAwayFromHeroStep = true } } };
        var page = (EntityScript)NewGame.Scene.Map.Entities[0].Scripts[0];
        // IsRequiringMovementToComplete holds the page at the movement command, so switch 9 is set
        // only once the villager's step has ended.
        page.Commands = [new EntityMovementCommand { Target = new ActorReference { Identifier = 1 }, MovementCollection = route, IsRequiringMovementToComplete = true }, new SwitchCommand { Index = 9, Value = true }];
        var villager = NewGame.Scene.Entities[0];
        game.Frames(90);
        Assert.True(RPGAgent.Party.Switches[9]);
        // Z is rounded to two places because the step may leave a small fractional remainder.
        Assert.Equal((2f, 4f), (villager.Position.X, MathF.Round(villager.Position.Z, 2)));
    }

    [Fact]
    public void AVehicleWhoseAfterEnterScriptWaitsOnTheCancelCommandKeepsItsRidersOnExit()
    {
        // The first confirm boards the vehicle; the confirm after the wait tries to leave it.
        using var game = NewGame.Begin("confirm\nwait 30\nconfirm\n");
        // The after-enter script adds 1 to global 5, then waits on the cancel command.
        var afterEnter = new Script { Commands = { new VariableCommand { Index = 5, Operation = Operation.Add, Value = "1" }, new VehicleCancelDeboardingCommand() } };
        RPGAgent.Database.Vehicles.Items.Add(new Vehicle { EnterInteraction = new PlayerKeyCollisionInteraction(), ExitInteraction = new PlayerKeyCollisionInteraction(), Speed = 1, AfterEnterScript = afterEnter });
        game.Run(new VehicleSpawnVehicleCommand { VehicleID = 0, MapID = 1, X = 3, Z = 2 });
        var hero = RPGAgent.Party.ActiveMembers[0];
        hero.Direction = CardinalDirection.East;
        game.Frames(2);
        var vehicle = Assert.Single(RPGAgent.Party.Vehicles);
        // Boarding ran the after-enter script once.
        Assert.Equal(1, RPGAgent.Party.Variables[5].AsInteger);
        game.Frames(30);
        Assert.Same(vehicle, Assert.Single(RPGAgent.Party.Vehicles));
        Assert.Equal([hero], vehicle.Passengers);
        // The attempt to leave is expected to keep the hero aboard and to run the after-enter
        // script again, bringing global 5 to 2.
        Assert.Equal(2, RPGAgent.Party.Variables[5].AsInteger);
    }

    [Fact]
    public void TwoMessagesInARowOnAnEntitysPageShareACollatingBox()
    {
        using var game = NewGame.Begin("confirm\nwait 40\nconfirm\n");
        var page = NewGame.Scene.Map.Entities[0].Scripts[0];
        // The page's single static message is copied and appended with a new body, so two messages
        // run back to back.
        var second = page.Commands.OfType<StaticMessageCommand>().Single().Duplicate();
        second.Body = "Second";
        page.Commands.Add(second);
        ((MessageBoxType)GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(second.UserInterfaceID).UserInterfaceType).IsCollatingMessages = true;
        game.Frames(10);
        var box = Assert.IsAssignableFrom<IMessageBoxInstance>(Assert.Single(NewGame.Scene.UserInterfaceController.RegisteredUserInterfaces));
        game.Frames(40);
        // After the confirm, the same box instance is still the only registered UI, and it now
        // shows the second body.
        Assert.Same(box, Assert.Single(NewGame.Scene.UserInterfaceController.RegisteredUserInterfaces));
        Assert.Equal("Second", string.Concat(box.MessageSpans.Select(span => span.Text)));
    }

    [Fact]
    public void AWeathersEnterScriptRunsOnceBeforeItsOngoingScriptRepeatsUntilCleared()
    {
        using var game = NewGame.Begin();
        // Enter adds 1 to global 1, ongoing adds 1 to global 2.
        RPGAgent.Database.Weather.Items.Add(new Weather
        {
            EnterScript = new Script { Commands = { new VariableCommand { Index = 1, Operation = Operation.Add, Value = "1" } } },
            OngoingScript = new Script { Commands = { new VariableCommand { Index = 2, Operation = Operation.Add, Value = "1" } } },
        });
        game.Run(new MapWeatherAddCommand { WeatherIndex = 0 });
        game.Frames(10);
        Assert.Equal(1, RPGAgent.Party.Variables[1].AsInteger);
        // The range leaves room for one or two frames more than ten of the ongoing script.
        Assert.InRange(RPGAgent.Party.Variables[2].AsInteger, 10, 12);
        game.Run(new MapWeatherClearCommand());
        // Two frames give the clear time to remove the effect.
        game.Frames(2);
        Assert.Empty(NewGame.Scene.WeatherEffects);
    }

    [Fact]
    public void TheTitleReturnedToFromTheMapShowsOneMenuThatStartsANewGame()
    {
        using var game = NewGame.Begin("wait 10\nconfirm\n");
        var map = NewGame.Scene;
        // The scene change is checked after five frames, once the title is current.
        game.Run(new SceneTitleCommand());
        game.Frames(5);
        var title = Assert.IsAssignableFrom<ISceneTitle>(GameAgent.SceneEngine.Current);
        Assert.Single(title.UserInterfaceController.RegisteredUserInterfaces);
        Assert.EndsWith("Sample Quest\nNew Game\nLoad Game\nExit\n", game.Output.ToString().ReplaceLineEndings("\n"));
        // The confirm picks the menu's first item, which is expected to start a map scene that is
        // a new instance, not the map that was left.
        game.Frames(40);
        Assert.NotSame(map, Assert.IsAssignableFrom<SceneMap>(GameAgent.SceneEngine.Current));
    }

    [Fact]
    public void TheMapIsFirstDrawnWithItsFadeIn()
    {
        // GameSession starts at the title rather than on the map; the confirm picks the first menu
        // item to start the game.
        using var game = new GameSession("wait 2\nconfirm\n");
        game.Frames(1);
        // The title fades out and the map fades in over 100 ms; the map's enter script shows a message.
        var settings = RPGAgent.Database.System;
        // The chained assignment gives both the title's exit and the map's enter transition a 100
        // ms duration.
        settings.SceneTitle.ExitTransition.Duration = settings.SceneMap.EnterTransition.Duration = TimeSpan.FromMilliseconds(100);
        settings.SceneMap.EnterMapScript = new Script { Commands = { new StaticMessageCommand { UserInterfaceID = GameAgent.Database.UserInterfaces.Items.First(ui => ui.UserInterfaceType is MessageBoxType).ID, Body = "Arrived" } } };
        // The loop stops at the first frame whose output contains Arrived, capped at 60 frames, so
        // the check that follows sees the scene at that exact moment.
        for (int frame = 0; frame < 60 && !game.Output.ToString().Contains("Arrived"); frame++)
        {
            game.Frames(1);
        }

        Assert.Contains("Arrived", game.Output.ToString());
        // The enter script's message is expected to appear while the map's fade-in is still
        // running.
        Assert.True(NewGame.Scene.IsTransitioning);
    }
}
