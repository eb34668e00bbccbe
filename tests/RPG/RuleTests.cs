/*
 * Drives shop, equipment, skill, class, status effect and physics rules through commands run on a
 * started game, then reads the outcome from the party, its inventory and its heroes. Some tests
 * start on the title scene and add the sample character with AddHero. Others use NewGame.Begin,
 * which already has one active hero. Any database entry a test needs is added, or inserted at
 * index 0, before the command that names it runs.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Character;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Physics;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Shop;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Skill;
using BELTEZA.Game.RPGCore.Models.Shops;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.UserInterfaces.Types;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Tests.Maps;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.RPG;

/// <summary>
/// Shop, equipment, skill, class and status effect rules, reached through the commands that a
/// script runs in the started program.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// The hero reference shared by the equipment, skill and status tests, each of which has a
    /// single active member.
    /// </summary>
    private static readonly HeroModelReference FirstHero = new() { IsInstanceIndex = true, Identifier = 0 };

    /// <summary>
    /// One index can be spread over several inventory slots, so this sums the unit counts of every
    /// slot holding the given index. Passing isItem as false counts equipment instead of items.
    /// </summary>
    private static int Held(bool isItem, int index) => RPGAgent.Party.Inventory.Slots.Where(slot => slot.IsItem == isItem && slot.ReferenceIndex == index).Sum(slot => slot.Items.Count);

    [Fact]
    public void ShopItemCostsCountEachUnitAndAnUnrankedEquipmentCostAndAnUnknownMenuEnds()
    {
        using var game = new GameSession();
        game.Frames(1);
        // A shop ID that matches no menu ends the command at once instead of leaving it running.
        Assert.False(game.Run(new AccessShopCommand { ShopID = Guid.NewGuid() }).IsRunning);

        // Registering a menu with a ShopType gives AccessShopCommand a known ID to open.
        var menu = new UserInterface { UserInterfaceType = new ShopType() };
        GameAgent.Database.UserInterfaces.Items.Add(menu);
        // Each Ether costs a Potion as well; a Potion costs a Sword of any rank.
        var ethers = new ShopItem { Index = 1, ItemCosts = { new ShopItemCost { Index = 0 } } };
        var potion = new ShopItem { Index = 0, ItemCosts = { new ShopItemCost { IsEquipment = true, Index = 0 } } };
        // 1000 money covers both purchases. The party then receives three Potions (item 0) and one
        // Sword (equipment 0) to pay the item costs.
        RPGAgent.Party.Money = 1000;
        game.Run(
            new ChangeInventoryCommand { ItemIndex = 0, ItemQuantity = 3 },
            new ChangeInventoryCommand { IsEquipment = true, ItemIndex = 0, ItemQuantity = 1 });
        game.Run(new AccessShopCommand { ShopID = menu.ID, Shop = new Shop { Categories = { new ShopCategory { Items = { ethers, potion } } } } });

        // Quantities are set after the shop opens and before buying. Each buy names its shop item
        // by the UniqueID written to variable 3, and ShopItemIndex 3 points at that variable.
        ethers.Quantity = 2;
        potion.Quantity = 1;
        game.Run(
            new VariableCommand { Index = 3, Value = ethers.UniqueID.ToString() },
            new BuyShopItemCommand { ShopItemIndex = 3, StoreResults = true, ResultIndex = 8 },
            new VariableCommand { Index = 3, Value = potion.UniqueID.ToString() },
            new BuyShopItemCommand { ShopItemIndex = 3, StoreResults = true, ResultIndex = 9 });

        Assert.Equal((true, true), (RPGAgent.Party.Switches[8], RPGAgent.Party.Switches[9]));
        // Two Ethers cost one Potion each, so 3 - 2 = 1 Potion remains. The bought Potion adds one
        // back, and its cost uses up the only Sword, leaving 0.
        Assert.Equal((2, 3 - 2 + 1, 0), (Held(true, 1), Held(true, 0), Held(false, 0)));
    }

    [Fact]
    public void UnequippingAnEmptySlotStoresFalse()
    {
        using var game = new GameSession();
        AddHero(game);
        // Switch 6 starts true, so a false result can only come from the command.
        RPGAgent.Party.Switches[6] = true;

        // The hero's equipment slot 0 is empty, so there is nothing to unequip.
        game.Run(new UnequipItemCommand { Hero = FirstHero, EquipmentSlot = new() { IsReferenceIndex = true, Identifier = 0 }, StoreResults = true, ResultIndex = 6 });

        Assert.False(RPGAgent.Party.Switches[6]);
    }

    [Fact]
    public void ASkillCostingMoreThanTheUsersLeftoverMpIsRefused()
    {
        using var game = new GameSession();
        var hero = AddHero(game);
        // Heal costs 15 of the hero's 20 mp.
        var heal = RPGAgent.Database.Skills.Items[1];
        heal.UserEffectTable.Rows.Add(new TraitEffectRow { TraitType = TraitType.Statistic, FormulaName = "mp", ValueModifier = -15 });
        Assert.True(RPGAgent.SkillManager.Teach(hero, heal));
        // Dropping hp by 90 leaves 10, so the heal's full 40 shows in the first check.
        hero.Statistics.AddValue("hp", -90);
        var useHeal = new UseSkillCommand { SkillSlot = new SkillSlotModelReference { IsReferenceIndex = true, Identifier = 1 }, Target = FirstHero, StoreResults = true, ResultIndex = 2 };

        game.Run(useHeal);
        Assert.Equal((10 + 40, 5), (hero.Statistics.Current["hp"], hero.Statistics.Current["mp"]));

        // The second use needs 15 mp but only 5 remain, so it is refused. Switch 2 stays false and
        // hp and mp stay at 50 and 5.
        game.Run(useHeal);
        Assert.False(RPGAgent.Party.Switches[2]);
        Assert.Equal((50, 5), (hero.Statistics.Current["hp"], hero.Statistics.Current["mp"]));
    }

    [Fact]
    public void AClassRankChangeReachesTheStatisticsAtOnce()
    {
        using var game = NewGame.Begin();
        var hero = Assert.Single(RPGAgent.Party.ActiveMembers);
        // The hero's first class modifier. Its Rank is read after each command to follow the class
        // alone.
        var warrior = hero.Statistics.ClassModifiers[0];
        // The hero's str is its own 10 at rank 1 and the Warrior's 2, 4 or 6 at ranks 1 to 3.
        Assert.Equal(10 + 2, hero.Statistics.Current["str"]);

        // 40 experience takes the Warrior to rank 2 (from 30) and leaves the hero at rank 1 (to 50).
        game.Run(new ChangeStatisticCommand { FormulaName = "exp", Amount = 40, IsDeltaOperation = true });
        Assert.Equal((2, 10 + 4), (warrior.Rank, hero.Statistics.Current["str"]));

        // With IsRankValue, class 0 is set straight to rank 3.
        game.Run(new ChangeClassCommand { Class = 0, IsRankValue = true, Rank = 3 });
        Assert.Equal((3, 10 + 6), (warrior.Rank, hero.Statistics.Current["str"]));

        // Adding IsDeltaOperation makes Rank an offset, so -1 takes the class from rank 3 back to
        // 2.
        game.Run(new ChangeClassCommand { Class = 0, IsRankValue = true, IsDeltaOperation = true, Rank = -1 });
        Assert.Equal((2, 10 + 4), (warrior.Rank, hero.Statistics.Current["str"]));
    }

    [Fact]
    public void AnEffectRemovesItsEquipmentSlotAndItsExitTableSetsGlobals()
    {
        using var game = NewGame.Begin();
        var hero = Assert.Single(RPGAgent.Party.ActiveMembers);
        // Inserting at index 0 makes Curse status effect 0, which the commands below name.
        // Entering it removes equipment slot 0, and leaving it sets switch 4 and variable 5.
        RPGAgent.Database.StatusEffects.Items.Insert(0, new StatusEffect
        {
            Name = "Curse",
            EnterEffectTable = new TraitEffectTable { Rows = { new TraitEffectRow { TraitType = TraitType.EquipmentSlot, TraitIndex = 0, IsAdd = false } } },
            ExitEffectTable = new TraitEffectTable
            {
                Rows =
                {
                    new TraitEffectRow { TraitType = TraitType.GlobalSwitch, TraitIndex = 4, IsFlagSet = true },
                    new TraitEffectRow { TraitType = TraitType.GlobalVariable, TraitIndex = 5, Formula = "7" },
                },
            },
        });

        game.Run(new ChangeStatusCommand { IsAdd = true, StatusEffect = 0 });
        Assert.Equal(new[] { 1 }, hero.Statistics.EquipmentSlots);

        // Removing the effect restores slot 0 and runs the exit table, which turns switch 4 on and
        // evaluates the formula 7 into variable 5.
        game.Run(new ChangeStatusCommand { IsRemove = true, StatusEffect = 0 });
        Assert.Equal(new[] { 0, 1 }, hero.Statistics.EquipmentSlots);
        Assert.True(RPGAgent.Party.Switches[4]);
        Assert.Equal(7, RPGAgent.Party.Variables[5].AsInteger);
    }

    [Fact]
    public void AlteringOneAxisWhileAnotherIsStoppedLeavesTheStoppedAxisWhole()
    {
        using var game = NewGame.Begin();
        var hero = Assert.Single(RPGAgent.Party.ActiveMembers);
        // The hero's X size is captured before the effect so it can be compared after removal.
        var width = hero.Size.X;
        // While the effect lasts the hero's speed and size in X are 0.
        RPGAgent.Database.StatusEffects.Items.Insert(0, new StatusEffect
        {
            Name = "Stop",
            EnterEffectTable = new TraitEffectTable
            {
                Rows =
                {
                    new TraitEffectRow { TraitType = TraitType.PhysicalProperty, FormulaName = "Speed.X", ScaleModifier = 0 },
                    new TraitEffectRow { TraitType = TraitType.PhysicalProperty, FormulaName = "Scale.X", ScaleModifier = 0 },
                },
            },
        });
        // With IsPartyMember set, the commands target the party's hero, the only member here.
        var leader = new RenderedPhysicsObjectReference { IsPartyMember = true };

        game.Run(new ChangeStatusCommand { IsAdd = true, StatusEffect = 0 });
        Assert.Equal((0f, 0f), (hero.Speed.X, hero.Size.X));
        // Only Y properties change while X is stopped. The check after removal shows X back at
        // speed 1 and at its old width, untouched by these Y changes.
        game.Run(
            new AlterPhysicsPropertiesCommand { Target = leader, IsSpeedYEnabled = true, SpeedY = 2f },
            new AlterPhysicsPropertiesCommand { Target = leader, IsSizeYEnabled = true, SizeY = 1f });
        game.Run(new ChangeStatusCommand { IsRemove = true, StatusEffect = 0 });

        Assert.Equal((1f, 3f, width), (hero.Speed.X, hero.Speed.Y, hero.Size.X));
    }

    /// <summary>
    /// Adds the sample's character to the party on the title scene, as a script does.
    /// </summary>
    private static IHero AddHero(GameSession game)
    {
        // One frame runs first, as in the other session tests. Single then requires the party to
        // have exactly one active member and returns it.
        game.Frames(1);
        game.Run(new AddCharacterCommand { Character = 0, IsReflectedImmediately = false });
        return Assert.Single(RPGAgent.Party.ActiveMembers);
    }
}
