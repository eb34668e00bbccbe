/*
 * Script command that changes the party inventory in one of three modes. It evaluates an index and
 * a quantity against the local variables (when the parameter supplies them) and the global
 * variables. It passes them to the RPG agent's inventory manager. It can then write the manager's
 * return value into a variable. IsInventorySlot is checked first, so when it is set, IsItem has no
 * effect. Otherwise IsItem selects items and its inverse, IsEquipment, selects equipment.
 */
using System;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Agents;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory
{
    /// <summary>
    /// Adds or removes a quantity of an item, an equipment entry or one inventory slot, and can
    /// store the quantity actually changed (negative for removals) in a local or global variable.
    /// </summary>
    [JsonTypeRegistry(typeof(ChangeInventoryCommand), typeof(Command))]
    public class ChangeInventoryCommand : InventoryCommand, ISystemCommand
    {
        private bool instance = false;
        private bool ignoreConstraints;
        private bool isInventorySlot = false;
        private bool isItem = true;
        /// <summary>
        /// Both operands are VariableOrValue, so they are evaluated each time Execute runs. In slot
        /// mode the index is read as text and parsed as a Guid, not as an integer.
        /// </summary>
        private VariableOrValue itemIndex = (VariableOrValue)(-1);
        private VariableOrValue itemQuantity = (VariableOrValue)0;
        private int resultIndex;
        private bool resultIsLocal;
        private bool storeResults;

        public bool IgnoreConstraints
        {
            get => ignoreConstraints;
            set => UpdateProperty(ref ignoreConstraints, value);
        }

        public bool Instance
        {
            get => instance;
            set => UpdateProperty(ref instance, value);
        }

        public bool IsInventorySlot
        {
            get => isInventorySlot;
            set => UpdateProperty(ref isInventorySlot, value);
        }

        public bool IsItem
        {
            get => isItem;
            // The extra name argument covers IsEquipment, which has no field of its own and is
            // computed from isItem.
            set => UpdateProperty(ref isItem, value, nameof(IsEquipment));
        }

        /// <summary>
        /// Excluded from both JSON serializers because only isItem is stored, and setting this
        /// writes its negation through IsItem.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsEquipment
        {
            get => !isItem;
            set => IsItem = !value;
        }

        public VariableOrValue ItemIndex
        {
            get => itemIndex;
            set => UpdateProperty(ref itemIndex, value);
        }

        public VariableOrValue ItemQuantity
        {
            get => itemQuantity;
            set => UpdateProperty(ref itemQuantity, value);
        }

        public int ResultIndex
        {
            get => resultIndex;
            set => UpdateProperty(ref resultIndex, value);
        }

        /// <summary>
        /// Not serialized. It is the inverse of ResultIsLocal, so global storage is simply
        /// resultIsLocal being false.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool ResultIsGlobal
        {
            get => !ResultIsLocal;
            set => ResultIsLocal = !value;
        }

        public bool ResultIsLocal
        {
            get => resultIsLocal;
            // Also names ResultIsGlobal, because that property is derived from this flag.
            set => UpdateProperty(ref resultIsLocal, value, nameof(ResultIsGlobal));
        }

        public bool StoreResults
        {
            get => storeResults;
            set => UpdateProperty(ref storeResults, value);
        }

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string HelpTopic => "Commands/Change Inventory";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Change Inventory";

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int SortOrder => ChangeInventoryOrder;

        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string SubCategory => "Inventory Management";

        public override void Execute(object parameter)
        {
            // When the parameter is not an ILocalDataSource, localData is null and a null local
            // variable set is passed to every evaluation. The index stays 0 unless a manager call
            // replaces it.
            var localData = parameter as ILocalDataSource;
            var index = 0;
            if (IsInventorySlot)
            {
                // If the evaluated text is not a valid Guid, no slot is searched, nothing changes
                // and the result stays 0.
                if (Guid.TryParse(ItemIndex.EvaluateString(localData?.Variables, GameAgent.GlobalData.Variables), out var guid))
                {
                    // Linear search by UniqueID. The first matching slot's position is handed to
                    // the manager and the loop stops. When no slot matches, the result stays 0.
                    for (var i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
                    {
                        if (RPGAgent.Party.Inventory.Slots[i].UniqueID == guid)
                        {
                            index = RPGAgent.InventoryManager.ChangeInventorySlotQuantity(i,
                                ItemQuantity.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables),
                                IgnoreConstraints);
                            break;
                        }
                    }
                }
            }
            else if (IsItem)
            {
                // Item mode passes the Instance flag through. Constraint handling is left entirely
                // to the manager.
                index = RPGAgent.InventoryManager.ChangeItemQuantity(
                    ItemIndex.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables),
                    ItemQuantity.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables), Instance,
                    IgnoreConstraints);
            }
            else
            {
                // Equipment mode fills the third argument with its default value, then passes
                // Instance and IgnoreConstraints as item mode does.
                index = RPGAgent.InventoryManager.ChangeEquipmentQuantity(
                    ItemIndex.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables),
                    ItemQuantity.EvaluateInteger(localData?.Variables, GameAgent.GlobalData.Variables),
                    default, Instance, IgnoreConstraints);
            }

            // With a local target and no local data, GetVariable receives null. The
            // null-conditional skips Set whenever no variable comes back.
            if (StoreResults)
            {
                GetVariable(ResultIsLocal ? localData?.Variables : GameAgent.GlobalData.Variables, ResultIndex)?.Set(index);
            }
        }
    }
}
