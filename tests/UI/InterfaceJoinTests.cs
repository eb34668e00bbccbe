/*
 * Starts a new game through NewGame.Begin, whose key lines open and drive the menu, then builds
 * pictures, screen effects and user interfaces in code. Results are read from the host
 * GraphicsAgent's Drawn records, from the printed output, or from the map scene's
 * UserInterfaceController and the global switches and variables. OpenMenu adds a menu to the
 * database and makes it the map's menu before the frames run, so the menu key opens it. The frame
 * counts passed to OpenMenu and Frames are matched to the waits in each key string, so changing
 * one means changing the other.
 */
using BELTEZA.Game.Host;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Animation;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Battle;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Message;
using BELTEZA.Game.RPGCore.Models.UserInterfaces;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Controls;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Picture;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Shared.Models.UserInterfaces.Elements;
using BELTEZA.Game.Shared.Models.UserInterfaces.Transitions;
using BELTEZA.Game.Shared.Models.UserInterfaces.Types;
using BELTEZA.Game.Tests.Maps;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.UI;

/// <summary>
/// User interface parts as a new game shows them: pictures, the screen's tint and flash, lists
/// filled by context providers, item scripts, compass lists, typed text and interface
/// transitions. Menus are added to the database, as a game's data holds them, and opened with the
/// <c>menu</c> key.
/// </summary>
public class InterfaceJoinTests
{
    /// <summary>
    /// The host's agent, cast to read Drawn: each draw's source, rectangle, colour and rotation.
    /// </summary>
    private static GraphicsAgent Graphics => (GraphicsAgent)GameAgent.Graphics;

    /// <summary>
    /// Shared by several tests: picture 1 at (10, 20), drawn at its 64 × 32 sprite region.
    /// </summary>
    private static readonly ShowPictureCommand ShowFace = new()
    {
        ID = 1, X = 10, Y = 20, Rotation = 90f, Opacity = 0.5f, ColorMask = new Color(1f, 0f, 0f, 1f),
        Image = new CharacterModel { Name = "Face.png", SpriteFrames = 1, SpriteOrientation = DirectionOrientation.None, SpriteRegion = new Rectangle2D(0, 0, 64, 32) },
    };

    /// <summary>
    /// Adds the menu to the database, as the map's menu, and runs the frames of the keys given to
    /// <see cref="NewGame.Begin"/> (which start with <c>menu</c>).
    /// </summary>
    private static void OpenMenu(GameSession game, UserInterface menu, int frames = 3)
    {
        // Must come before the frames, so the menu key finds this menu.
        GameAgent.Database.UserInterfaces.Items.Add(menu);
        NewGame.Scene.MenuID = menu.ID;
        game.Frames(frames);
    }

    [Fact]
    public void PicturesAreDrawnWithTheirSettings()
    {
        using var game = NewGame.Begin();
        game.Run(ShowFace);
        game.Frames(1);

        var picture = NewGame.Scene.UserInterfaceController.UserPictures[1];
        // The drawn colour keeps the mask's red and takes alpha 1 × opacity 0.5 = 0.5; rotation is
        // compared to the picture's own.
        Assert.Contains(("Face.png", new Rectangle2D(10, 20, 64, 32), new Color(1f, 0f, 0f, 0.5f), picture.Rotation), Graphics.Drawn);
        Assert.NotEqual(0f, picture.Rotation);
    }

    [Fact]
    public void APictureOnTheUserInterfaceLayerIsDrawnOverTheOpenMessageBox()
    {
        using var game = NewGame.Begin();
        // The lower key, so that only its layer draws it after the other picture.
        var overlay = new ShowPictureCommand { ID = 0, RendersOnUserInterface = true, Image = new CharacterModel { Name = "Overlay.png", SpriteFrames = 1, SpriteOrientation = DirectionOrientation.None, SpriteRegion = new Rectangle2D(0, 0, 64, 32) } };
        game.Run(ShowFace, overlay);
        // A separate handler updated by Frames keeps the message box on screen, instead of Run
        // running frames while the message's script is still going.
        var handler = new SceneScriptHandler(NewGame.Scene, NewGame.Scene);
        handler.Execute(new Script { Commands = { new StaticMessageCommand { UserInterfaceID = GameAgent.Database.UserInterfaces.Items.First(ui => ui.UserInterfaceType is MessageBoxType).ID, Body = "Layered" } } });
        game.Frames(3, handler);

        // Filtered to the three sources: the face below the box's text and the overlay above it.
        Assert.Equal(["Face.png", "Layered", "Overlay.png"], Graphics.Drawn.Select(draw => draw.Source).Where(source => source is "Face.png" or "Layered" or "Overlay.png"));
    }

    [Fact]
    public void TheTintAndTheFlashFillTheScreenOnTheMapAndInBattle()
    {
        using var game = NewGame.Begin();
        var (tint, flash) = (new Color(1f, 0.5f, 0f, 0.25f), new Color(1f, 1f, 1f, 0.75f));
        game.Run(new TintScreenCommand { IsTinting = true, TintColor = tint });
        game.Frames(1);
        // A tint draws as a fill of the whole resolution, with no source and no rotation.
        Assert.Contains((null, GameAgent.Graphics.Resolution, tint, 0f), Graphics.Drawn);

        // A 300 ms flash draws its own colour over the frame that follows.
        game.Run(new FlashScreenCommand { FlashColor = flash, FlashDuration = 300 });
        game.Frames(1);
        Assert.Contains((null, GameAgent.Graphics.Resolution, flash, 0f), Graphics.Drawn);
        // Once the flash has run out, the tint's fill is drawn again.
        game.Frames(30);
        Assert.Contains((null, GameAgent.Graphics.Resolution, tint, 0f), Graphics.Drawn);

        // A few frames for the battle to start before the tint is changed there.
        game.Run(new StartBattleCommand { BattleBackdropIndex = 0, EnemyFormationIndex = 0 });
        game.Frames(5);
        // The flash colour is reused as a tint, so the check can tell it from the earlier one.
        game.Run(new TintScreenCommand { IsTinting = true, TintColor = flash });
        game.Frames(1);
        Assert.Contains((null, GameAgent.Graphics.Resolution, flash, 0f), Graphics.Drawn);
    }

    [Fact]
    public void ContextProvidersFillTemplatedLists()
    {
        using var game = NewGame.Begin("menu\nwait 5\ncancel\nwait 40\nmenu\n");
        // Each template becomes a text column 0.3 wide, placed at index × 0.3 along the item.
        TemplatedListUserInterfaceElement List(params string[] templates) => new()
        {
            IsLinkedToUserInterfaceContext = true, ItemRelativeHeight = 0.2f, ItemRelativeWidth = 1f,
            ItemComponents = [.. templates.Select((template, index) => new TextUserInterfaceElement { UseTemplateText = true, Text = template, RelativeX = index * 0.3f, RelativeWidth = 0.3f, RelativeHeight = 1f })],
        };

        // The party provider as the game file names it, and the inventory's handed in by code.
        var party = "{\"$\":\"MenuType\",\"Context\":{\"$\":\"PartyUserInterfaceContextProvider\"}}".Deserialize<UserInterfaceType>();
        // 17 frames cover the menu key; the first column's name and the hp template print together
        // on one line.
        OpenMenu(game, new UserInterface { UserInterfaceType = party, Elements = { List("Name", "statistics[hp]") } }, 17);
        Assert.Contains("Aria 100", game.Output.ToString());

        game.Run(new ChangeInventoryCommand { ItemIndex = 0, ItemQuantity = 2 });
        // 33 frames take in the cancel, the 40-frame wait and the second menu key.
        OpenMenu(game, new UserInterface { UserInterfaceType = new MenuType { Context = new InventoryUserInterfaceContextProvider() }, Elements = { List("Name", "Count") } }, 33);
        Assert.Contains("Potion 2", game.Output.ToString());
    }

    [Fact]
    public void AnItemsScriptRunsToItsEndWhenTheFocusMoves()
    {
        // Keys: open the menu, confirm the first item, then move the focus down.
        using var game = NewGame.Begin("menu\nwait 3\nconfirm\nwait 3\ndown\n");
        game.Run(ShowFace);
        // Moves picture 1 to x = 200 over 500 ms, so the script spans many frames.
        var move = new ChangePictureCommand { ID = 1, IsXEnabled = true, X = 200f, AdjustmentDuration = 500 };
        var list = new ListUserInterfaceElement { Items = { new ListItem { Text = "Move", ExecuteScript = new Script { Commands = { move, new SwitchCommand { Index = 5, Value = true } } } }, new ListItem { Text = "Stay" } } };
        OpenMenu(game, new UserInterface { UserInterfaceType = new MenuType(), Elements = { list } }, 12);
        // The switch comes after the move in the item's script, which has not reached it yet.
        Assert.False(GameAgent.GlobalData.Switches[5]);

        // After the focus has moved, the script keeps running to its end: the picture arrives and
        // the switch is set.
        game.Frames(40);
        Assert.Equal(200f, NewGame.Scene.UserInterfaceController.UserPictures[1].Position.X);
        Assert.True(GameAgent.GlobalData.Switches[5]);
    }

    [Fact]
    public void ACompassListOfThreeItemsOpensAndSkipsItsMissingDirections()
    {
        // Right reaches no item; up reaches the third item, the north one (the second is north-west).
        using var game = NewGame.Begin("menu\nwait 3\nright\nwait 10\nup\nwait 10\nconfirm\nwait 10\ncancel\n");
        // Only the third item has a script, so switch 5 shows that up reached it.
        var compass = new CompassListUserInterfaceElement { Items = { new ListItem { Text = "Centre" }, new ListItem { Text = "North-west" }, new ListItem { Text = "North", ExecuteScript = new Script { Commands = { new SwitchCommand { Index = 5, Value = true } } } } } };
        // 27 frames cover the right, up and confirm keys with their waits.
        OpenMenu(game, new UserInterface { UserInterfaceType = new MenuType(), Elements = { compass } }, 27);
        Assert.True(GameAgent.GlobalData.Switches[5]);

        // The cancel closes the menu, leaving no registered interface.
        game.Frames(12);
        Assert.Empty(NewGame.Scene.UserInterfaceController.RegisteredUserInterfaces);
    }

    [Fact]
    public void ASliderHoldingAValueBelowItsMinimumKeepsItUntilADirectionIsPressed()
    {
        using var game = NewGame.Begin("menu\nwait 10\nright\n");
        // Bound to global variable 4, which starts at 0, below the minimum of 1.
        var slider = new SliderUserInterfaceElement { CurrentValue = new VariableOrValue { IsGlobalVariable = true, VariableIndex = 4 }, MinimumValue = 1, MaximumValue = 10, Change = 1 };
        OpenMenu(game, new UserInterface { UserInterfaceType = new MenuType(), Elements = { slider } }, 10);
        Assert.Single(NewGame.Scene.UserInterfaceController.RegisteredUserInterfaces);
        // Opening the menu leaves the value at 0; the slider does not clamp it yet.
        Assert.Equal(0, GameAgent.GlobalData.Variables[4].AsInteger);

        // The right press changes the value to 1.
        game.Frames(3);
        Assert.Equal(1, GameAgent.GlobalData.Variables[4].AsInteger);
    }

    [Fact]
    public void AMenuTextWithAPlaceholderTypesAtItsCharacterDelayAndReleasesTheSoundsOfTheSpansItRebuilds()
    {
        using var game = NewGame.Begin("menu\n");
        // A placeholder from global variable 2, typed at 100 ms a character with a sound.
        var text = new TextUserInterfaceElement { Text = "Gold <global=2>", CharacterDelay = TimeSpan.FromMilliseconds(100), CharacterSound = new Sound { Name = "Typing" }, RelativeWidth = 1f, RelativeHeight = 0.2f };
        OpenMenu(game, new UserInterface { UserInterfaceType = new MenuType(), Elements = { text } }, 3);
        // The running control for this element, found by its ID in the only open interface.
        var control = (ITextControl)Assert.Single(NewGame.Scene.UserInterfaceController.RegisteredUserInterfaces).FindControl(text.ID);

        // Two characters in about 200 ms of typing, at 100 ms a character.
        game.Frames(13);
        Assert.Contains("Go", Graphics.Drawn.Select(draw => draw.Source));

        // A new value rebuilds the spans, which type on from where the old ones were.
        var sound = GameAgent.Resources.GetAudio("Typing");
        // Changing the variable rebuilds the text's spans.
        GameAgent.GlobalData.Variables[2].Set("7");
        game.Frames(6);
        Assert.Contains("Gol", Graphics.Drawn.Select(draw => draw.Source));

        // Once the text lets its sound go, no span holds it, so clearing resources forgets it.
        control.CharacterSound = null;
        GameAgent.Resources.CleanupResources();
        // A different object shows the cached sound was released and loaded again.
        Assert.NotSame(sound, GameAgent.Resources.GetAudio("Typing"));
    }

    [Fact]
    public void AMenuPlaysTheTransitionsItsDefinitionNames()
    {
        // Keys: open the menu, wait, then cancel it to start the exit transition.
        using var game = NewGame.Begin("menu\nwait 22\ncancel\n");
        // Round-tripped through Serialize and Deserialize, so the transitions must come through
        // the game data format.
        var menu = new UserInterface
        {
            UserInterfaceType = new MenuType(), Elements = { new ListUserInterfaceElement { Items = { new ListItem { Text = "Item" } } } },
            EnterTransition = new FadeInUserInterfaceTransition { Duration = TimeSpan.FromMilliseconds(200) },
            ExitTransition = new MovementUserInterfaceTransition { Duration = TimeSpan.FromMilliseconds(200) },
        }.Serialize().Deserialize<UserInterface>();
        OpenMenu(game, menu);
        var controller = NewGame.Scene.UserInterfaceController;
        var instance = Assert.Single(controller.RegisteredUserInterfaces);
        // The enter transition is set as soon as the menu opens.
        Assert.IsType<FadeInUserInterfaceTransition>(instance.TransitionEffect);

        game.Frames(20);
        // After 20 frames the 200 ms fade has ended and no transition is set.
        Assert.Null(instance.TransitionEffect);
        game.Frames(3);
        // The cancel starts the exit transition named by the definition.
        Assert.IsType<MovementUserInterfaceTransition>(instance.TransitionEffect);
        game.Frames(15);
        // The interface is removed once the exit transition ends.
        Assert.Empty(controller.RegisteredUserInterfaces);
    }
}
