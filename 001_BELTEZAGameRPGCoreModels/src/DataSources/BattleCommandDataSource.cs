/*
 * Reads facts about a battle command into a game variable or a boolean switch, where the command
 * is picked by a GUID stored as text in another variable. SetVariable and SetSwitch both read that
 * source variable, parse it as a Guid, and resolve it with GetByUniqueID. GetByUniqueID walks the
 * battle manager's scheduled commands and their nested children depth first. BattleCommandProperty
 * picks the value copied into a variable, and BattleCommandFlag picks the test that fills a
 * switch. If the text is not a GUID or no command matches, the target is left as it was.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Extensions;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    [JsonTypeRegistry(typeof(BattleCommandDataSource), typeof(DataSource))]
    public class BattleCommandDataSource : UniqueIDDataSource
    {
        #region Properties
        private BattleCommandFlag battleCommandFlag;
        /// <summary>
        /// Chooses which test SetSwitch applies to the resolved command; GetProperty describes it
        /// when isVariable is false.
        /// </summary>
        public BattleCommandFlag BattleCommandFlag
        {
            get => this.battleCommandFlag;
            set => this.UpdateProperty(ref this.battleCommandFlag, value);
        }

        private BattleCommandProperty battleCommandProperty;
        /// <summary>
        /// Chooses which value SetVariable copies from the resolved command; GetProperty describes
        /// it when isVariable is true.
        /// </summary>
        public BattleCommandProperty BattleCommandProperty
        {
            get => this.battleCommandProperty;
            set => this.UpdateProperty(ref this.battleCommandProperty, value);
        }

        /// <summary>
        /// Excluded from both Newtonsoft and System.Text.Json output, since the value is fixed and
        /// computed.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Battle Command";
        #endregion

        #region Methods
        /// <summary>
        /// Checks each top-level command before searching its descendants and only then moves to
        /// the next top-level command, so the first match in this pre-order walk wins. Returns null
        /// when nothing matches, including when no commands are scheduled.
        /// </summary>
        public override object GetByUniqueID(Guid uniqueID)
        {
            for (int i = 0; i < RPGAgent.BattleManager.SchedulingBattlerCommands.Count; i++)
            {
                var command = RPGAgent.BattleManager.SchedulingBattlerCommands[i];

                if (command.UniqueID == uniqueID)
                    return command;

                // Searching the whole subtree here means a nested match under an earlier command
                // is found before any later top-level command is checked.
                var childCommand = this.SearchCommandChildren(command, uniqueID);

                if (childCommand != null)
                    return childCommand;
            }

            return null;
        }

        public override string GetProperty(bool isVariable = true)
        {
            // true gives the property description used for variables, false gives the flag
            // description used for switches.
            return isVariable ? this.BattleCommandProperty.GetDescription() : this.BattleCommandFlag.GetDescription();
        }

        public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
        {
            // IsLocal decides whether the GUID text is read from the passed local data source or
            // from global data, at SourceIndex.
            var sourceVar = this.GetVariable(this.IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, this.SourceIndex);

            // A missing variable or text that is not a GUID leaves the target variable untouched.
            if (sourceVar != null && Guid.TryParse(sourceVar.Value, out var uniqueID))
            {
                // The type test also rejects a null result, so an unmatched GUID sets nothing.
                if (this.GetByUniqueID(uniqueID) is IBattleCommand command)
                {
                    // Property values without a case here leave the variable unchanged.
                    switch (this.BattleCommandProperty)
                    {
                        case BattleCommandProperty.Name:
                            variable.Set(command.Name);
                            break;
                        case BattleCommandProperty.Description:
                            variable.Set(command.Description);
                            break;
                        case BattleCommandProperty.UseScope:
                            // The scope is stored as its underlying integer value rather than as
                            // text.
                            variable.Set((int)command.UseScope);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The switch is passed by ref, so an unresolved GUID or an unhandled flag keeps the
        /// caller's value.
        /// </summary>
        public override void SetSwitch(ref bool @switch, ILocalDataSource localDataSource = null)
        {
            var sourceVar = this.GetVariable(this.IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, this.SourceIndex);

            if (sourceVar != null && Guid.TryParse(sourceVar.Value, out var uniqueID))
            {
                if (this.GetByUniqueID(uniqueID) is IBattleCommand command)
                {
                    switch (this.BattleCommandFlag)
                    {
                        case BattleCommandFlag.IsContainer:
                            @switch = command.IsContainer;
                            break;
                        case BattleCommandFlag.IsEnabled:
                            @switch = command.IsEnabled;
                            break;
                        case BattleCommandFlag.UseScopeAllEnemies:
                            @switch = command.UseScope == UseScope.AllEnemies;
                            break;
                        case BattleCommandFlag.UseScopeAnyone:
                            @switch = command.UseScope == UseScope.Anyone;
                            break;
                        case BattleCommandFlag.UseScopeEnemy:
                            @switch = command.UseScope == UseScope.Enemy;
                            break;
                        case BattleCommandFlag.UseScopeEveryone:
                            @switch = command.UseScope == UseScope.Everyone;
                            break;
                        // The Hero and Party flags test Ally scopes: UseScopeHero means Ally,
                        // UseScopeParty means Allies, and UseScopeRandomHero means RandomAlly.
                        case BattleCommandFlag.UseScopeHero:
                            @switch = command.UseScope == UseScope.Ally;
                            break;
                        case BattleCommandFlag.UseScopeParty:
                            @switch = command.UseScope == UseScope.Allies;
                            break;
                        case BattleCommandFlag.UseScopeRandom:
                            @switch = command.UseScope == UseScope.Random;
                            break;
                        case BattleCommandFlag.UseScopeRandomEnemy:
                            @switch = command.UseScope == UseScope.RandomEnemy;
                            break;
                        case BattleCommandFlag.UseScopeRandomHero:
                            @switch = command.UseScope == UseScope.RandomAlly;
                            break;
                        case BattleCommandFlag.UseScopeUser:
                            @switch = command.UseScope == UseScope.User;
                            break;
                        // True only for Random or RandomAlly; for example, a command with
                        // RandomEnemy scope gives false.
                        case BattleCommandFlag.RandomIncludesHeroes:
                            @switch = command.UseScope == UseScope.Random || command.UseScope == UseScope.RandomAlly;
                            break;
                        case BattleCommandFlag.AllIncludesHeroes:
                            @switch = command.UseScope == UseScope.Everyone || command.UseScope == UseScope.Allies;
                            break;
                        // These component flags defer to UseScope extension methods, so their
                        // grouping of scopes is decided there.
                        case BattleCommandFlag.AllComponent:
                            @switch = command.UseScope.IsAll();
                            break;
                        case BattleCommandFlag.RandomComponent:
                            @switch = command.UseScope.IsRandom();
                            break;
                        case BattleCommandFlag.HeroComponent:
                            @switch = command.UseScope.IsHeroDirected();
                            break;
                        case BattleCommandFlag.EnemyComponent:
                            @switch = command.UseScope.IsEnemyDirected();
                            break;
                        case BattleCommandFlag.AutoTarget:
                            @switch = command.AutoTarget;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Compares each child before searching that child's own children, and returns a match up
        /// the recursion as soon as it is found. A null command or a null child list gives null.
        /// </summary>
        private IBattleCommand SearchCommandChildren(IBattleCommand command, Guid uniqueID)
        {
            if (command?.Children != null)
            {
                for (int i = 0; i < command.Children.Count; i++)
                {
                    var childCommand = command.Children[i];

                    if (childCommand.UniqueID == uniqueID)
                        return childCommand;

                    // Skips the recursive call for childless entries; the callee would return null
                    // for them anyway.
                    if (childCommand?.Children != null)
                    {
                        var lowerCommand = this.SearchCommandChildren(childCommand, uniqueID);

                        if (lowerCommand != null)
                            return lowerCommand;
                    }
                }
            }

            return null;
        }
        #endregion
    }
}
