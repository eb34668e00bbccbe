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
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneUserInterface>());
        var title = RPGAgent.Database.UserInterfaces.Items[0];

        scene.Setup(title, [true, true, true, true]);
        host.Frames(2);
        Assert.Equal("Sample Quest\nNew Game\nLoad Game\nExit", host.LastFrame);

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
        scene.InputResult = () => results++;

        host.Frames(2);
        Assert.Equal("Press Key", host.LastFrame);
        Assert.Null(scene.CapturedKey);

        host.Frames(2);
        Assert.Equal(27, scene.CapturedKey);
        Assert.Equal(1, results);

        scene.ResetInputCapture();
        Assert.Null(scene.CapturedKey);
    }

    [Fact]
    public void AnimationPreviewPlaysItsAnimationToTheEnd()
    {
        using var host = new EditorHost();
        var scene = host.Push(GameAgent.Composer.CreateNew<ISceneAnimation>());
        host.Frames(1);

        var animation = new Animation { KeyFrameInterval = TimeSpan.FromMilliseconds(50) };
        animation.KeyFrames.Add(new KeyFrame());
        animation.KeyFrames.Add(new KeyFrame { Elements = [new SoundEffectAnimationElement { Sound = new Sound { Name = "Slash" } }] });
        animation.KeyFrames.Add(new KeyFrame());
        animation.EnsureIntervals();
        scene.SetAnimation(animation, new CharacterModel { Name = "Hero.png", SpriteRegion = new Rectangle2D(0, 0, 144, 192) });

        // The graphics stand-in draws no sprites, so the frames show no text: the playback is
        // read from the scene and from the sound its second key frame plays.
        host.Frames(1);
        Assert.True(scene.IsAnimationRunning);
        host.Frames(20);
        Assert.Contains("sound: Slash", host.Output.ToString());
        Assert.False(scene.IsAnimationRunning);
    }
}
