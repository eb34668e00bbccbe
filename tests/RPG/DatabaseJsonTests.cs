/*
 * Serializes an RPG database holding one entry of each kind, deserializes it and checks that every
 * field comes back. This includes a tileset slot list that mixes TilesetDetails with
 * AnimatedTilesetDetails, and a collision dictionary keyed by Point2D. The last check serializes
 * the copy again and expects identical text, so any field lost or changed on the way out or back
 * in fails the test.
 */
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.Database;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using Xunit;

namespace BELTEZA.Game.Tests.RPG;

public class DatabaseJsonTests
{
    [Fact]
    public void DatabaseRoundTripsWithItsEntriesAndSlotTypes()
    {
        // Called before any JSON is written or read in this test.
        JsonExtensions.PrepareTypes();
        var database = new RPGDatabase { TileDimension = 32 };
        // Classes holds a pair of numbers and EquipmentSlots a list. Both are compared element by
        // element after the round trip.
        database.Characters.Items.Add(new Character { Name = "Aria", Classes = [Tuple.Create(1, 3)], EquipmentSlots = [0, 2] });
        database.Characters.Items[0].StatisticsTable.Columns = ["lv", "exp"];
        database.Characters.Items[0].StatisticsTable.Rows.Add(new StatisticsRow { Values = new([1, 0]) });
        database.Items.Items.Add(new Item { Name = "Ether", Cost = 40, IsSkill = true, Skill = 1 });
        database.Skills.Items.Add(new Skill { Name = "Fire", TargetEffectTable = new TraitEffectTable { Rows = { new TraitEffectRow { FormulaName = "hp", ValueModifier = -30 } } } });
        // The second slot must come back with the runtime type AnimatedTilesetDetails, and its
        // CollisionTypes key is a Point2D rather than text. The JSON therefore has to carry both
        // the slot's type and that key.
        database.Tilesets.Items.Add(new Tileset { AllSlots = [new TilesetDetails { ImageSource = "floor.png" }, new AnimatedTilesetDetails { ImageSource = "water.png", Frames = 4, CollisionTypes = { [new Point2D(1, 2)] = -1 } }] });
        database.TileTags.Items.Add(new TileTag { IsSpecialCollisionType = true, MovementAnimation = 5 });
        var json = database.Serialize();

        var copy = json.Deserialize<RPGDatabase>();

        Assert.Equal(32, copy.TileDimension);
        var character = Assert.Single(copy.Characters.Items);
        Assert.Equal(("Aria", 1, 3), (character.Name, character.Classes[0].Item1, character.Classes[0].Item2));
        Assert.Equal(new[] { 0, 2 }, character.EquipmentSlots);
        Assert.Equal(new[] { 1, 0 }, Assert.Single(character.StatisticsTable.Rows).Values);
        var item = Assert.Single(copy.Items.Items);
        Assert.Equal(("Ether", 40, true, 1), (item.Name, item.Cost, item.IsSkill, item.Skill));
        var row = Assert.Single(Assert.Single(copy.Skills.Items).TargetEffectTable.Rows);
        Assert.Equal(("Fire", "hp", -30), (copy.Skills.Items[0].Name, row.FormulaName, row.ValueModifier));
        var slots = Assert.Single(copy.Tilesets.Items).AllSlots;
        // IsType checks the exact type. If the animated slot were read back as plain
        // TilesetDetails, the next line would fail.
        Assert.IsType<TilesetDetails>(slots[0]);
        var water = Assert.IsType<AnimatedTilesetDetails>(slots[1]);
        Assert.Equal(("water.png", 4, -1), (water.ImageSource, water.Frames, water.CollisionTypes[new Point2D(1, 2)]));
        Assert.Equal((true, 5), (copy.TileTags.Items[0].IsSpecialCollisionType, copy.TileTags.Items[0].MovementAnimation));
        Assert.Equal(json, copy.Serialize());
    }
}
