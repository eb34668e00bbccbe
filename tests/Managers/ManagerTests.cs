/*
 * Runs scripts of inventory, money, equipment, item, shop, skill and status-effect commands
 * through GameSession.Run on whichever scene is current, then reads the party's switches,
 * variables, money and inventory slots and the hero's statistics. Each test opens its own
 * GameSession, so the sample game is copied, started and later disposed afresh, and any change a
 * test makes to the loaded database (stack limit, equipment slot, skills, effects, menus) lasts
 * only for that session. Tests run a first frame, directly or through AddHero or StartNewGame,
 * before any command. Commands with StoreResults write their outcome to the party switch or
 * variable at ResultIndex.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Character;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Scene;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Shop;
using BELTEZA.Game.RPGCore.Models.Scripts.Commands.Skill;
using BELTEZA.Game.RPGCore.Models.Shops;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.UserInterfaces.Types;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Data;
using BELTEZA.Game.Shared.Models.Scripts.Commands.Flow;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using BELTEZA.Game.Tests.Program;
using Xunit;

namespace BELTEZA.Game.Tests.Managers;

/// <summary>
/// The inventory, shop, skill and status effect managers, reached through the commands that a
/// scene's script runs in the started program.
/// </summary>
public class ManagerTests
{
    /// <summary>
    /// Picks the hero by instance index 0; every test here has a single party member, so this is
    /// that hero in equipment, item and skill commands.
    /// </summary>
    private static readonly HeroModelReference FirstHero = new() { IsInstanceIndex = true, Identifier = 0 };

    [Fact]
    public void ChangeInventoryStacksWithinTheLimitAndRemoves()
    {
        // Each test starts the program afresh, so the database edits below reach no other test.
        using var game = new GameSession();
        game.Frames(1);
        // Set after the first frame, on the database the program has loaded; with a limit of 3,
        // five potions need two slots.
        RPGAgent.Database.System.Inventory.MaximumStackedItems = 3;

        // Worked: five of item 0 fill slots of 3 and 2, and two of equipment 1 take a third slot
        // of 2, marked as not an item.
        game.Run(
            new ChangeInventoryCommand { ItemIndex = 0, ItemQuantity = 5, StoreResults = true, ResultIndex = 1 },
            new ChangeInventoryCommand { IsEquipment = true, ItemIndex = 1, ItemQuantity = 2 });
        // The stored result is the requested change itself, here +5.
        Assert.Equal(5, RPGAgent.Party.Variables[1].AsInteger);
        Assert.Equal(new[] { 3, 2, 2 }, RPGAgent.Party.Inventory.Slots.Select(slot => slot.Items.Count));
        Assert.Equal(new[] { true, true, false }, RPGAgent.Party.Inventory.Slots.Select(slot => slot.IsItem));

        // Removing 4 of the 5 potions leaves one; the emptied slot is dropped and the equipment
        // slot keeps its two.
        game.Run(new ChangeInventoryCommand { ItemIndex = 0, ItemQuantity = -4, StoreResults = true, ResultIndex = 1 });
        // The stored result keeps its sign, so a removal records -4.
        Assert.Equal(-4, RPGAgent.Party.Variables[1].AsInteger);
        Assert.Equal(new[] { 1, 2 }, RPGAgent.Party.Inventory.Slots.Select(slot => slot.Items.Count));
    }

    [Fact]
    public void ChangeMoneyAddsSubtractsAndStopsAtZero()
    {
        using var game = new GameSession();
        game.Frames(1);

        // Both commands run in one script, in order: 0 + 120 - 50 = 70.
        game.Run(new ChangeMoneyCommand { Money = 120 }, new ChangeMoneyCommand { Money = -50 });
        Assert.Equal(70, RPGAgent.Party.Money);

        // 70 - 200 would be -130; the money floors at 0 instead.
        game.Run(new ChangeMoneyCommand { Money = -200 });
        Assert.Equal(0, RPGAgent.Party.Money);
    }

    [Fact]
    public void EquipAndUnequipChangeTheHerosStatisticsAndTheResultSwitch()
    {
        using var game = new GameSession();
        // Needs a party member for FirstHero to resolve, which AddHero supplies.
        var hero = AddHero(game);
        // The sample's pieces name no slot; the Sword is made a weapon.
        RPGAgent.Database.Equipment.Items[0].EquipmentSlot = 0;
        // The Sword goes into inventory slot 0; equipping it later marks that slot rather than
        // removing the piece.
        game.Run(new ChangeInventoryCommand { IsEquipment = true, ItemIndex = 0, ItemQuantity = 1 });
        // Baseline for comparing strength after each equip and unequip.
        var strength = hero.Statistics.Current["str"];
        var sword = new EquipmentModelReference { IsReferenceIndex = true, Identifier = 0 };

        // Slot 1 is not the Sword's slot 0, so the equip fails: switch 5 stays false and strength
        // is unchanged.
        game.Run(new EquipItemCommand { Hero = FirstHero, Equipment = sword, EquipmentSlot = Slot(1), StoreResults = true, ResultIndex = 5 });
        Assert.False(RPGAgent.Party.Switches[5]);
        Assert.Equal(strength, hero.Statistics.Current["str"]);

        // With the matching slot the equip succeeds, and the sample Sword adds 7 strength.
        game.Run(new EquipItemCommand { Hero = FirstHero, Equipment = sword, EquipmentSlot = Slot(0), StoreResults = true, ResultIndex = 5 });
        Assert.True(RPGAgent.Party.Switches[5]);
        Assert.Equal(strength + 7, hero.Statistics.Current["str"]);
        // The piece stays in the inventory slot, counted as equipped.
        Assert.Equal(1, RPGAgent.Party.Inventory.Slots[0].EquippedCount);

        // Unequipping sets its own result switch, 6, and restores both strength and the equipped
        // count.
        game.Run(new UnequipItemCommand { Hero = FirstHero, EquipmentSlot = Slot(0), StoreResults = true, ResultIndex = 6 });
        Assert.True(RPGAgent.Party.Switches[6]);
        Assert.Equal(strength, hero.Statistics.Current["str"]);
        Assert.Equal(0, RPGAgent.Party.Inventory.Slots[0].EquippedCount);
    }

    [Fact]
    public void UseItemRestoresTheHeroAndConsumesTheItemOnlyWhenUseful()
    {
        using var game = new GameSession();
        var hero = AddHero(game);
        // Two potions, so one is left after a successful use and the slot remains.
        game.Run(new ChangeInventoryCommand { ItemIndex = 0, ItemQuantity = 2 });
        // Worked: 100 hp less 80 is 20, and the use below brings it to 70, so the potion restores
        // 50 here.
        hero.Statistics.AddValue("hp", -80);
        var usePotion = new UseItemCommand { Hero = FirstHero, InventorySlot = new InventoryModelReference { IsInstanceIndex = true, Identifier = 0 }, StoreResults = true, ResultIndex = 7 };

        game.Run(usePotion);
        Assert.True(RPGAgent.Party.Switches[7]);
        Assert.Equal(70, hero.Statistics.Current["hp"]);
        // One use consumed one potion: one slot holding one item.
        Assert.Single(Assert.Single(RPGAgent.Party.Inventory.Slots).Items);

        // At full health the database's pointless use rule refuses the potion and keeps it.
        hero.Statistics.AddValue("hp", 30);
        // The same command object is run again; the refusal sets switch 7 back to false.
        game.Run(usePotion);
        Assert.False(RPGAgent.Party.Switches[7]);
        Assert.Single(Assert.Single(RPGAgent.Party.Inventory.Slots).Items);
    }

    [Fact]
    public void BuyAndSellInAnOpenShopMoveMoneyAndItems()
    {
        using var game = new GameSession();
        game.Frames(1);
        // A ShopType menu in the database, so AccessShopCommand can open it by ShopID.
        var menu = new UserInterface { UserInterfaceType = new ShopType() };
        GameAgent.Database.UserInterfaces.Items.Add(menu);
        var potions = new ShopItem { IsItem = true, Index = 0 };
        var shop = new Shop { Categories = { new ShopCategory { Items = { potions } } } };
        // The starting money the buy and sell totals below are worked from.
        RPGAgent.Party.Money = 100;

        // The command opens the shop's menu and waits until the menu is gone.
        var access = game.Run(new AccessShopCommand { ShopID = menu.ID, Shop = shop });
        // Still running after Run's default 60 frames, since the menu is still open.
        Assert.True(access.IsRunning);
        // While the menu is open the shop manager holds this shop, and the buy and sell commands
        // act on it.
        Assert.Same(shop, RPGAgent.ShopManager.Shop);

        // The quantity on the shop entry is how many a buy takes.
        potions.Quantity = 3;
        // ShopItemIndex 3 names a variable; the VariableCommand first stores the entry's unique ID
        // there, in the same script.
        game.Run(
            new VariableCommand { Index = 3, Operation = Operation.Set, Value = potions.UniqueID.ToString() },
            new BuyShopItemCommand { ShopItemIndex = 3, StoreResults = true, ResultIndex = 8 });
        Assert.True(RPGAgent.Party.Switches[8]);
        // Three potions at 10 each: 100 - 30 = 70.
        Assert.Equal(100 - 3 * 10, RPGAgent.Party.Money);
        // The three bought potions stack in one slot.
        Assert.Equal(3, Assert.Single(RPGAgent.Party.Inventory.Slots).Items.Count);

        // The sell list holds one entry per slot; two potions sell at half their cost of 10.
        var sale = Assert.Single(shop.SellItems);
        // Set on the shop's sell entry, not on the inventory slot.
        sale.Quantity = 2;
        game.Run(
            new VariableCommand { Index = 3, Operation = Operation.Set, Value = sale.UniqueID.ToString() },
            new SellToShopCommand { ShopItemIndex = 3, StoreResults = true, ResultIndex = 9 });
        Assert.True(RPGAgent.Party.Switches[9]);
        // 70 + 2 × 5 = 80.
        Assert.Equal(70 + 2 * 5, RPGAgent.Party.Money);
        // Three bought less two sold leaves one.
        Assert.Single(Assert.Single(RPGAgent.Party.Inventory.Slots).Items);

        // The next frame finds the menu gone and forgets the shop; the one after ends the command.
        Assert.True(RPGAgent.ShopManager.CloseShop());
        // The waiting command is updated by passing its handler to Frames; Frames alone would run
        // the program without it.
        game.Frames(1, access);
        Assert.Null(RPGAgent.ShopManager.Shop);
        game.Frames(1, access);
        Assert.False(access.IsRunning);

        // An equipment entry is bought up to the equipment's limit, not to that of the item at the
        // same index: an instanced Sword one at a time.
        RPGAgent.Database.Equipment.Items[0].IsInstanced = true;
        var sword = new ShopItem { IsEquipment = true, Index = 0 };
        // Asked for 3, the entry holds 1, the cap of an instanced piece.
        sword.Quantity = 3;
        Assert.Equal(1, sword.Quantity);
    }

    [Fact]
    public void AShopCommandRunAgainAfterABreakRunsTheBoughtScriptAgain()
    {
        using var game = new GameSession();
        game.Frames(1);
        var menu = new UserInterface { UserInterfaceType = new ShopType() };
        GameAgent.Database.UserInterfaces.Items.Add(menu);
        // A bought script entry with no item: it adds 1 to variable 5 and then breaks.
        var script = new ShopItem { IsItem = false, IsScript = true, Commands = { new VariableCommand { Index = 5, Operation = Operation.Add, Value = "1" }, new BreakCommand() } };
        var shop = new Shop { Categories = { new ShopCategory { Items = { script } } } };
        // The same command object serves both visits, so a second run must start it afresh.
        var accessShop = new AccessShopCommand { ShopID = menu.ID, Shop = shop };

        // Each time, the bought script runs once the menu is gone, up to its break.
        for (var visit = 0; visit < 2; visit++)
        {
            var access = game.Run(accessShop);
            Assert.True(access.IsRunning);

            // Buying one script entry queues its script to run after the menu closes.
            script.Quantity = 1;
            game.Run(
                new VariableCommand { Index = 3, Operation = Operation.Set, Value = script.UniqueID.ToString() },
                new BuyShopItemCommand { ShopItemIndex = 3 });
            Assert.True(RPGAgent.ShopManager.CloseShop());
            // Two frames: one notices the closed menu, the next runs the script to its break and
            // ends the command.
            game.Frames(2, access);
            Assert.False(access.IsRunning);
        }

        // One increment per visit; a second run that skipped the script would leave 1.
        Assert.Equal(2, RPGAgent.Party.Variables[5].AsInteger);
    }

    [Fact]
    public void ChangeStatusAddsAndRemovesAnEffectAndRestoreClearsItAndRefills()
    {
        using var game = new GameSession();
        // A map scene is needed here, which AddHero's title scene does not give.
        var hero = StartNewGame(game);
        var poison = new StatusEffect { Name = "Poison" };
        // Inserted at index 0 so StatusEffect = 0 in the commands below means this effect.
        RPGAgent.Database.StatusEffects.Items.Insert(0, poison);
        // Leaves hp below its maximum, so the restore below has something to refill.
        hero.Statistics.AddValue("hp", -60);

        game.Run(new ChangeStatusCommand { IsAdd = true, StatusEffect = 0 });
        Assert.Equal(new[] { poison }, hero.Statistics.StatusEffects);

        game.Run(new ChangeStatusCommand { IsRemove = true, StatusEffect = 0 });
        Assert.Empty(hero.Statistics.StatusEffects);

        // Add and restore run in order in one script: the effect is added, then cleared with the
        // refill.
        game.Run(new ChangeStatusCommand { IsAdd = true, StatusEffect = 0 }, new RestoreCharacterCommand());
        Assert.Empty(hero.Statistics.StatusEffects);
        Assert.Equal(hero.Statistics.Current["max_hp"], hero.Statistics.Current["hp"]);
    }

    [Fact]
    public void AnEffectThatExcludesAnItemBlocksItsUse()
    {
        using var game = new GameSession();
        var hero = StartNewGame(game);
        // Item 0, the potion, is excluded by this effect.
        RPGAgent.Database.StatusEffects.Items.Insert(0, new StatusEffect { Name = "Silence", MutuallyExclusiveItems = [0] });
        game.Run(new ChangeInventoryCommand { ItemIndex = 0, ItemQuantity = 1 });
        // Makes the potion useful, so a refusal comes from the effect and not from the pointless
        // use rule.
        hero.Statistics.AddValue("hp", -60);
        var hp = hero.Statistics.Current["hp"];

        // The effect is added before the use in the same script, so the use already sees it.
        game.Run(
            new ChangeStatusCommand { IsAdd = true, StatusEffect = 0 },
            new UseItemCommand { Hero = FirstHero, InventorySlot = new InventoryModelReference { IsInstanceIndex = true, Identifier = 0 }, StoreResults = true, ResultIndex = 7 });

        // Refused: no result, no healing and the potion is kept.
        Assert.False(RPGAgent.Party.Switches[7]);
        Assert.Equal(hp, hero.Statistics.Current["hp"]);
        Assert.Single(Assert.Single(RPGAgent.Party.Inventory.Slots).Items);
    }

    [Fact]
    public void UseSkillAppliesItsTargetEffectsAndPaysItsCost()
    {
        using var game = new GameSession();
        var hero = AddHero(game);
        // Heal costs 5 mp.
        var heal = RPGAgent.Database.Skills.Items[1];
        // A user effect row, so the cost falls on the caster and not the target.
        heal.UserEffectTable.Rows.Add(new TraitEffectRow { TraitType = TraitType.Statistic, FormulaName = "mp", ValueModifier = -5 });
        Assert.True(RPGAgent.SkillManager.Teach(hero, heal));
        // 100 - 60 = 40 hp, low enough for the heal to apply.
        hero.Statistics.AddValue("hp", -60);
        var mp = hero.Statistics.Current["mp"];

        // The skill slot is found by the skill's database index, 1; the target is the hero.
        game.Run(new UseSkillCommand { SkillSlot = new SkillSlotModelReference { IsReferenceIndex = true, Identifier = 1 }, Target = FirstHero, StoreResults = true, ResultIndex = 2 });

        Assert.True(RPGAgent.Party.Switches[2]);
        // The heal restores 40 here: 40 + 40 = 80.
        Assert.Equal(100 - 60 + 40, hero.Statistics.Current["hp"]);
        Assert.Equal(mp - 5, hero.Statistics.Current["mp"]);
    }

    [Fact]
    public void AHealOnAHeroAtFullHpIsRefusedUnlessTheSettingsAllowPointlessUse()
    {
        using var game = new GameSession();
        var hero = AddHero(game);
        var heal = RPGAgent.Database.Skills.Items[1];
        heal.UserEffectTable.Rows.Add(new TraitEffectRow { TraitType = TraitType.Statistic, FormulaName = "mp", ValueModifier = -5 });
        Assert.True(RPGAgent.SkillManager.Teach(hero, heal));
        var mp = hero.Statistics.Current["mp"];
        var useHeal = new UseSkillCommand { SkillSlot = new SkillSlotModelReference { IsReferenceIndex = true, Identifier = 1 }, Target = FirstHero, StoreResults = true, ResultIndex = 2 };

        // At full hp the heal does nothing, so the use is refused and mp is not spent.
        game.Run(useHeal);
        Assert.False(RPGAgent.Party.Switches[2]);
        Assert.Equal(mp, hero.Statistics.Current["mp"]);

        // With the rule off, the same command runs on the same full-health hero.
        RPGAgent.Database.System.Skills.PreventPointlessUse = false;
        game.Run(useHeal);
        Assert.True(RPGAgent.Party.Switches[2]);
        // hp stays at its full 100 while the 5 mp cost is paid.
        Assert.Equal((100, mp - 5), (hero.Statistics.Current["hp"], hero.Statistics.Current["mp"]));
    }

    /// <summary>
    /// Adds the sample's character to the party on the title scene, as a script does.
    /// </summary>
    private static IHero AddHero(GameSession game)
    {
        // One frame so the title scene is current before the script runs.
        game.Frames(1);
        game.Run(new AddCharacterCommand { Character = 0, IsReflectedImmediately = false });
        // The only active member, which FirstHero also addresses.
        return Assert.Single(RPGAgent.Party.ActiveMembers);
    }

    /// <summary>
    /// Starts a new game, whose map scene resolves the character commands' party member targets,
    /// and returns the starting hero.
    /// </summary>
    private static IHero StartNewGame(GameSession game)
    {
        // Title frame, then the new game command, then a frame for the map scene to take over.
        game.Frames(1);
        game.Run(new SceneNewGameCommand());
        game.Frames(1);
        return Assert.Single(RPGAgent.Party.ActiveMembers);
    }

    /// <summary>
    /// An equipment slot by database index, as the equip and unequip commands take it.
    /// </summary>
    private static EquipmentSlotModelReference Slot(int index) => new() { IsReferenceIndex = true, Identifier = index };
}
