/*
 * Exercises the editor's embedded preview scenes (user interface, input capture, animation, map
 * editor and battle preview) by pushing each onto an EditorHost and rendering frames with
 * host.Frames. Results are read from the text of the last rendered frame, from the host's output,
 * or from the scene's own state. Each test builds its own host in a using block, so the host is
 * disposed when the test ends. The map editor tests hand the scene a MapEditorParameters through
 * Update before every render. The dynamic lighting test changes a global flag and restores it in a
 * finally block.
 */
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scenes.Embedded;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Animations.Elements;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes.Embedded;
using Xunit;

namespace BELTEZA.Game.Tests.Editor;

public class EmbeddedSceneTests
{
    [Fact]
    public void UserInterfacePreviewShowsTheVisibleControls()
    {
        using var host = new EditorHost();
        // The composer builds the scene from its interface, and Push hands it back typed so the
        // test can call its setup methods.
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneUserInterface>());
        var title = RPGAgent.Database.UserInterfaces.Items[0];

        // The flags go one per control, in the order the frame lists them: title, New Game, Load
        // Game, Exit. With all four set to true, the frame is those four lines joined by newlines.
        scene.Setup(title, [true, true, true, true]);
        // LastFrame holds only the most recent frame, so the check reads what the scene shows
        // after both frames.
        host.Frames(2);
        Assert.Equal("Sample Quest\nNew Game\nLoad Game\nExit", host.LastFrame);

        // A one-flag array hides only the first control, the title. As the asserts show, controls
        // with no flag stay visible, so New Game still appears.
        scene.Setup(title, [false]);
        host.Frames(1);
        Assert.DoesNotContain("Sample Quest", host.LastFrame);
        Assert.Contains("New Game", host.LastFrame);
    }

    [Fact]
    public void InputCaptureShowsItsTitleAndCapturesTheFirstKeyPressed()
    {
        // The scene polls input itself; the input stand-in presses the keys mapped to a command,
        // and Escape (27) is the sample game's one key for the menu command.
        using var host = new EditorHost("wait 2\nmenu\n");
        GameAgent.LoadGameControls();
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneInputCapture>());
        var results = 0;
        // Counts every time the scene reports a captured key; the test expects exactly one report.
        scene.InputResult = () => results++;

        // The input script's first line waits these two frames, so no key is down yet and the
        // scene shows only its title.
        host.Frames(2);
        Assert.Equal("Press Key", host.LastFrame);
        Assert.Null(scene.CapturedKey);

        // On these frames the menu command's key is pressed, so the scene stores its key code and
        // calls InputResult once.
        host.Frames(2);
        Assert.Equal(27, scene.CapturedKey);
        Assert.Equal(1, results);

        // Resetting clears the stored key, which lets the scene capture again.
        scene.ResetInputCapture();
        Assert.Null(scene.CapturedKey);
    }

    [Fact]
    public void AnimationPreviewPlaysItsAnimationToTheEnd()
    {
        using var host = new EditorHost();
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneAnimation>());
        host.Frames(1);

        // Three key frames at 50 ms each, and only the middle one carries an element: a sound.
        var animation = new Animation { KeyFrameInterval = TimeSpan.FromMilliseconds(50) };
        animation.KeyFrames.Add(new KeyFrame());
        animation.KeyFrames.Add(new KeyFrame { Elements = [new SoundEffectAnimationElement { Sound = new Sound { Name = "Slash" } }] });
        animation.KeyFrames.Add(new KeyFrame());
        animation.EnsureIntervals();
        // The character model supplies the sprite region the animation is played on.
        scene.SetAnimation(animation, new CharacterModel { Name = "Hero.png", SpriteRegion = new Rectangle2D(0, 0, 144, 192) });

        // The graphics stand-in draws no sprites, so the frames show no text: the playback is
        // read from the scene and from the sound its second key frame plays.
        host.Frames(1);
        Assert.True(scene.IsAnimationRunning);
        // Twenty more frames carry playback past its last key frame, so the middle frame's sound
        // has been played and the scene reports itself stopped.
        host.Frames(20);
        Assert.Contains("sound: Slash", host.Output.ToString());
        Assert.False(scene.IsAnimationRunning);
    }

    [Fact]
    public void MapEditorShowsAPaintedRegionAndItsUndoStepRestoresTheLayer()
    {
        using var host = new EditorHost();
        var map = GameAgent.Resources.GetData<Map>("Maps/1");
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneMapEditor>());
        // The viewport covers 480 by 480 at zoom 1, which holds the tiles this test paints.
        var parameters = new MapEditorParameters { Map = map, BaseMapLayer = map.BaseLayer, Zoom = 1, Viewport = new Rectangle2D(0, 0, 480, 480) };
        // Region visibility makes each tile's region number part of the frame text, which is what
        // the later checks read.
        parameters.Options.IsRegionVisible = true;

        // Each frame the editor hands the scene its parameters, then renders it.
        void Frame()
        {
            // Update must come before the render, or the frame would show the previous operation
            // and options.
            scene.Update(parameters);
            host.Frames(1);
        }

        // The sample map has no regions, and its villager shows as an "E".
        Frame();
        Assert.Equal("E", host.LastFrame);

        // A region stroke shows while it is drawn, before it is applied.
        var before = map.BaseLayer.Get(2, 3);
        var paint = new MapEditorLayerOperation { Layer = map.BaseLayer };
        // The pending operation replaces tile (2, 3) with one in region 7.
        paint.Tiles[new Point2D(2, 3)] = new Tile { Region = 7, NorthwestSource = 0 };
        parameters.BaseLayerOperation = paint;
        Frame();
        Assert.Contains("7", host.LastFrame);
        // The layer is untouched while the operation is pending, so the 7 in the frame comes only
        // from the stroke.
        Assert.Equal(0, map.BaseLayer.Get(2, 3).Region);

        // Applied as the editor does: the undo step is taken first.
        var undo = paint.GetUndoStep(map);
        paint.Apply(map);
        // With the operation cleared, the 7 shown next can only come from the layer itself.
        parameters.BaseLayerOperation = null;
        Frame();
        Assert.Equal(7, map.BaseLayer.Get(2, 3).Region);
        Assert.Contains("7", host.LastFrame);

        // The undo restores both the region and the northwest source, so the frame again shows
        // only the villager.
        undo.Apply(map);
        Frame();
        Assert.Equal(0, map.BaseLayer.Get(2, 3).Region);
        Assert.Equal(before.NorthwestSource, map.BaseLayer.Get(2, 3).NorthwestSource);
        Assert.Equal("E", host.LastFrame);
    }

    [Fact]
    public void MapEditorPlacesADoodadInAdvancedModeOnTheRaisedTileUnderThePointer()
    {
        using var host = new EditorHost();
        var map = GameAgent.Resources.GetData<Map>("Maps/1");
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneMapEditor>());
        var parameters = new MapEditorParameters { Map = map, BaseMapLayer = map.BaseLayer, Zoom = 1, Viewport = new Rectangle2D(0, 0, 480, 480) };
        scene.Update(parameters);
        host.Frames(1);

        // In advanced mode the pointer is read in tile components; the one at (3, 3) is in tile (1, 1).
        map.BaseLayer.Get(1, 1).Height = 2;
        parameters.Options.IsAdvancedMode = true;
        // One and a half tile dimensions on each axis, truncated to int, puts the pointer in the
        // middle of tile (1, 1).
        parameters.Pointer = new Point2D((int)(1.5f * parameters.TileDimension), (int)(1.5f * parameters.TileDimension));
        // A doodad with a sprite, and one with no model at all.
        var tree = new Doodad { Visual = new CharacterModel { Name = "Tree.png", SpriteFrames = 1, SpriteOrientation = DirectionOrientation.None, SpriteRegion = new Rectangle2D(0, 0, 32, 64) } };
        Assert.Equal(2f, scene.GetDoodadPlacementPosition(parameters, tree)?.Y);
        // A doodad with no model gets the same Y, so the height comes from the tile and not from
        // the sprite.
        Assert.Equal(2f, scene.GetDoodadPlacementPosition(parameters, new Doodad())?.Y);
    }

    [Fact]
    public void BattlePreviewShowsTheFormationOnTheMapWithItsOverlay()
    {
        using var host = new EditorHost();
        var database = RPGAgent.Database;
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneBattlePreview>());
        host.Frames(1);

        // Keys each enemy by its position in the database list, giving 0, 1, and so on.
        var enemies = database.Enemies.Items.Select((enemy, index) => (enemy, index)).ToDictionary(e => e.index, e => e.enemy);
        var map = GameAgent.Resources.GetData<Map>("Maps/1");
        // The first user interface is drawn as the overlay, and its title text starts the frame.
        scene.SetupEnemyFormation(new BattleBackdrop(), database.EnemyFormations.Items[0], enemies, map, Vector3D.Null, database.UserInterfaces.Items[0]);
        host.Frames(2);

        // The formation's battlers are counted on the battle manager, since the frame text shows
        // only the overlay; the first formation holds the first enemy twice.
        Assert.Equal(2, RPGAgent.BattleManager.Battlers.Count(b => b.Enemy == database.Enemies.Items[0]));
        Assert.StartsWith("Sample Quest", host.LastFrame);
    }

    [Fact]
    public void BattlePreviewWithDynamicLightingRendersWithoutAMap()
    {
        using var host = new EditorHost();
        var database = RPGAgent.Database;
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneBattlePreview>());
        host.Frames(1);

        var enemies = database.Enemies.Items.Select((enemy, index) => (enemy, index)).ToDictionary(e => e.index, e => e.enemy);
        // The flag lives on the shared RPGAgent.CoreParameters, so it is saved here and put back
        // in finally for the other tests.
        var lighting = RPGAgent.CoreParameters.UseDynamicLighting;
        RPGAgent.CoreParameters.UseDynamicLighting = true;
        try
        {
            // A null map combined with dynamic lighting is the case under test, and the overlay
            // must still render.
            scene.SetupEnemyFormation(new BattleBackdrop(), database.EnemyFormations.Items[0], enemies, map: null, Vector3D.Null, database.UserInterfaces.Items[0]);
            host.Frames(2);
            Assert.StartsWith("Sample Quest", host.LastFrame);
        }
        finally
        {
            RPGAgent.CoreParameters.UseDynamicLighting = lighting;
        }
    }
}
