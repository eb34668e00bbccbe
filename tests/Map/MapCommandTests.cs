/*
 * Runs map script commands against a live game session and checks their effects on the scene, the
 * party held by RPGAgent and the scene's MapRenderAgent. Each test starts a session and runs
 * commands through game.Run. Where an effect plays out over time, game.Frames advances the session
 * before the assertions. Database entries and map files written into the session's content folder
 * are prepared before the command that reads them, because the commands pick them up only when
 * they run. Teleporting, camera, layer, lighting and tileset changes, tile detail reads and the
 * lifetime of weather effects are all covered.
 */
using BELTEZA.Game.Host;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Map;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using Xunit;
using GameMap = BELTEZA.Game.RPGCore.Models.Maps.Map;

namespace BELTEZA.Game.Tests.Maps;

public class MapCommandTests
{
    [Fact]
    public void TeleportLoadsAnotherMapAndPlacesThePartyAndItsHeroThere()
    {
        using var game = NewGame.Begin();
        // Map 2 is the start map without its villager and encounters.
        var map = GameAgent.Resources.GetData<GameMap>("Maps/1");
        // The ID is set before serializing, so the file written as 2.json describes a map whose
        // own ID is 2, which the first assertion reads back from the loaded scene.
        map.ID = 2;
        map.Entities.Clear();
        map.Encounters.Clear();
        // The file has to exist in the session's Content/Maps folder before the teleport runs,
        // because map 2 is loaded from there when the command executes.
        File.WriteAllText(Path.Combine(game.Folder, "Content", "Maps", "2.json"), map.Serialize());
        game.Run(new MapTeleportCommand { MapID = 2, X = 4, Y = 0, Z = 5 });
        var scene = NewGame.Scene;
        Assert.Equal((2, 2), (scene.Map.ID, RPGAgent.Party.MapID));
        Assert.Equal((4f, 5f), (RPGAgent.Party.MapPosition.X, RPGAgent.Party.MapPosition.Z));
        // Entities and encounters were cleared from map 2, so the hero is expected to be the only
        // actor, and Assert.Single fails if anything else remains. The command's Y of 0 is never
        // checked; only X and Z are.
        var hero = Assert.Single(scene.Actors);
        Assert.Same(RPGAgent.Party.ActiveMembers[0], hero);
        Assert.Equal((4f, 5f), (hero.Position.X, hero.Position.Z));
        // The render agent must now point at the newly loaded map rather than the map it was
        // drawing before the teleport.
        Assert.Same(scene.Map, ((MapRenderAgent)scene.MapRenderAgent).Map);
    }

    [Fact]
    public void CameraCommandsChangeThePartysCameraAndMapCommandsReachTheRenderAgent()
    {
        using var game = NewGame.Begin();
        var camera = RPGAgent.Party.Camera;
        var render = (MapRenderAgent)NewGame.Scene.MapRenderAgent;
        // The extra slot's image, Village, is what the later MapTilesetImageChangeCommand with
        // Index 0 is expected to leave as the only tileset texture.
        RPGAgent.Database.Tilesets.Items[0].AllSlots.Add(new TilesetDetails { ImageSource = "Village" });
        // All five commands run in one batch. Only fields whose Is…Enabled or Use… flag is set are
        // expected to change. The 100 ms adjustment is expected to reach its targets by the single
        // frame advanced afterwards.
        game.Run(
            new MapCameraAdjustmentCommand { IsDistanceEnabled = true, Distance = 12, IsYawEnabled = true, Yaw = 90, IsXEnabled = true, X = 1.5f, AdjustmentDuration = 100 },
            new MapCameraTypeCommand { IsPerspective = true },
            new MapLayerAdjustmentCommand { MapLayer = 0, UseOpacity = true, Opacity = 0 },
            new MapLightingAdjustmentCommand { IsToggleEnabled = true, AmbientLightColor = new Color(255, 0, 0), DirectionalLightDirectionX = 1, DirectionalLightDirectionY = 0 },
            new MapTilesetImageChangeCommand { IsTilesetSlot = true, SlotType = TilesetSlotType.Flat, SlotSource = "Snow" });
        game.Frames(1);
        Assert.Equal(12f, camera.Distance);
        // The yaw is given as 90 and read back as π/2 to four decimal places, so the command takes
        // degrees and the camera stores radians.
        Assert.Equal(MathF.PI / 2, camera.CurrentRotation.Y, 4);
        Assert.Equal(1.5f, camera.Offset.X);
        Assert.Equal((true, false), (camera.Is3D, camera.IsOrthographic));
        Assert.Equal(0f, render.Map.BaseLayer.Opacity);
        Assert.Equal((true, new Color(255, 0, 0)), (render.IsLightingEnabled, render.AmbientLightColor));
        Assert.Equal(new Vector3D(1, 0, 0), render.DirectionalLightDirection);
        Assert.Equal("Snow", render.TilesetTextures[9].Source);
        // The camera's X is expected to be the party's X plus the 1.5 offset set above. For
        // example, a party at X 2 would put the camera at X 3.5.
        Assert.Equal(RPGAgent.Party.MapPosition.X + 1.5f, render.CameraPosition.X, 4);
        // The camera follows the villager, then sits at a fixed point; reset lighting is the map's.
        var villager = NewGame.Scene.Entities[0];
        // Identifier 1 in this reference resolves to the villager, Entities[0], so the party's
        // camera is expected to follow it and sit on its position.
        game.Run(new MapCameraSetTargetCommand { Target = new ActorReference { Identifier = 1 } });
        game.Frames(1);
        Assert.Same(villager, RPGAgent.Party.Following);
        Assert.Equal(villager.Position, render.CameraPosition);
        game.Run(
            new MapCameraSetTargetCommand { IsFixedPositionTarget = true, X = 7, Y = 0, Z = 8 },
            new MapLightingAdjustmentCommand { IsReset = true },
            new MapTilesetImageChangeCommand { Index = 0 });
        game.Frames(1);
        Assert.Null(RPGAgent.Party.Following);
        // The check subtracts the party's position, so the fixed target of X 7 and Z 8 is placed
        // relative to the party, not in absolute map coordinates.
        Assert.Equal((7f, 8f), (render.CameraPosition.X - RPGAgent.Party.MapPosition.X, render.CameraPosition.Z - RPGAgent.Party.MapPosition.Z));
        Assert.Equal((false, Color.White), (render.IsLightingEnabled, render.AmbientLightColor));
        Assert.Equal("Village", Assert.Single(render.TilesetTextures).Value.Source);
        // A camera type reset puts the camera back to the core's defaults.
        game.Run(new MapCameraTypeCommand { IsReset = true });
        // No frames are advanced here, so the type reset is expected to take effect within
        // game.Run itself.
        Assert.Equal(RPGAgent.CoreParameters.RelativeDistance, camera.Distance);
    }

    [Fact]
    public void TileDetailsReadTheTilesCollisionHeightRegionAndShapeIntoVariables()
    {
        using var game = NewGame.Begin();
        // Get takes X and Z; the reads below use X 3, Z 4, with Y 5 as the height from which the
        // tile is looked up.
        var tile = NewGame.Scene.Map.BaseLayer.Get(3, 4);
        tile.Height = 2;
        tile.Region = 7;
        tile.Shape = 1;
        // The tile's Northwest cell is mapped to collision type 3 in tileset 0, so the collision
        // read for this tile returns 3.
        RPGAgent.Database.Tilesets.Items[0].AllSlots.Add(new TilesetDetails { CollisionTypes = { [tile.Northwest] = 3 } });
        // Each read writes into its own global variable, from 1 to 5, so the results can be
        // checked together.
        game.Run(
            new MapTileGetDetailsCommand { X = 3, Y = 5, Z = 4, IsCollision = true, ResultIndex = 1 },
            new MapTileGetDetailsCommand { X = 3, Y = 5, Z = 4, IsHeight = true, ResultIndex = 2 },
            new MapTileGetDetailsCommand { X = 3, Y = 5, Z = 4, IsRegion = true, ResultIndex = 3 },
            new MapTileGetDetailsCommand { X = 3, Y = 5, Z = 4, IsShape = true, ResultIndex = 4 },
            new MapTileGetDetailsCommand { X = 3, Y = 5, Z = 4, LocationStrategy = TileLocationStrategy.Up, ResultIndex = 5 });
        var variables = RPGAgent.Party.Variables;
        // Worked values: collision type 3 from the tileset, height 2, region 7 and shape 1, all as
        // set on the tile above.
        Assert.Equal((3, 2, 7, 1), (variables[1].AsInteger, variables[2].AsInteger, variables[3].AsInteger, variables[4].AsInteger));
        // No tile lies above height 5, so that variable keeps its value.
        Assert.Equal(0, variables[5].AsInteger);
    }

    [Fact]
    public void WeatherIsAddedChangedDeletedAndClearedWithItsScripts()
    {
        using var game = NewGame.Begin();
        // Enter sets global 1, ongoing adds 1 to global 2 each frame, exit sets switch 1.
        RPGAgent.Database.Weather.Items.Add(new Weather
        {
            InputVariableCount = 1,
            EnterScript = new Script { Commands = { new VariableCommand { Index = 1, Operation = Operation.Set, Value = "1" } } },
            OngoingScript = new Script { Commands = { new VariableCommand { Index = 2, Operation = Operation.Add, Value = "1" } } },
            ExitScript = new Script { Commands = { new SwitchCommand { Index = 1, Value = true } } },
        });
        var scene = NewGame.Scene;
        // The first add runs the enter script and stores its effect's ID in global 0. The second
        // skips the enter script and stores its ID in global 3. The change then targets the effect
        // whose ID is in global 3, that is the second one, and gives it input 9.
        game.Run(
            new MapWeatherAddCommand { WeatherIndex = 0, InputVariables = { "5" }, StoreID = true, ResultIndex = 0 },
            new MapWeatherAddCommand { WeatherIndex = 0, SkipEnterScript = true, StoreID = true, ResultIndex = 3 },
            new MapWeatherChangeCommand { Target = new VariableOrValue { IsGlobalVariable = true, VariableIndex = 3 }, InputVariables = { "9" } });
        // Global 1 is 1 because only the first add ran the enter script.
        Assert.Equal((2, 1), (scene.WeatherEffects.Count, RPGAgent.Party.Variables[1].AsInteger));
        Assert.Equal(("5", "9"), (scene.WeatherEffects[0].Variables[0].Value, scene.WeatherEffects[1].Variables[0].Value));
        game.Frames(10);
        // The ongoing script adds 1 each frame, so ten frames give at least 10.
        Assert.True(RPGAgent.Party.Variables[2].AsInteger >= 10);
        // This deletes the effect whose ID is in global 0, the first one, at once and without its
        // exit script, so switch 1 stays false.
        game.Run(new MapWeatherDeleteCommand { Target = new VariableOrValue { IsGlobalVariable = true, VariableIndex = 0 }, IsImmediate = true, SkipExitScript = true });
        // After the deletion the second effect has moved to index 0, and its ID is the one stored
        // in global 3.
        Assert.Equal(scene.WeatherEffects[0].UniqueID.ToString(), RPGAgent.Party.Variables[3].Value);
        Assert.False(RPGAgent.Party.Switches[1]);
        // Clearing does run the exit script of the remaining effect. Two frames let the removal
        // finish, after which switch 1 is set.
        game.Run(new MapWeatherClearCommand());
        game.Frames(2);
        Assert.Empty(scene.WeatherEffects);
        Assert.True(RPGAgent.Party.Switches[1]);
    }
}
