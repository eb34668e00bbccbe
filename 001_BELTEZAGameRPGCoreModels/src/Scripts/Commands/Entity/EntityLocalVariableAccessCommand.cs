/*
 * Reads or writes one variable of an entity actor resolved from Target as a script command.
 * Execute first looks up the entity's variable at ReferenceIndex, plus candidate local and global
 * variables, and each is null when its index is out of range. It then copies with Variable.Set. In
 * getter mode it copies from the entity into the chosen global or local variable. In setter mode
 * it copies into the entity from the literal string Value, a global variable or a local variable.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Entity
{
    [JsonTypeRegistry(typeof(EntityLocalVariableAccessCommand), typeof(Command))]
    public class EntityLocalVariableAccessCommand : EntityCommand, ISystemCommand
    {
        #region Variables

            private int globalIndex;
            private bool isGetter;
            private bool isGlobal = false;
            private bool isLocal = false;
            private bool isValue = true;
            private int localIndex;
            private int referenceIndex;
            private ActorReference target = new ActorReference() { IsIdentifiedByUniqueID = true }; //Currently only entities.
            private string value = string.Empty;

        #endregion
        #region Properties

            public int GlobalIndex { get => globalIndex; set => UpdateProperty(ref globalIndex, value); }
            /// <summary>
            /// Entering getter mode clears IsValue, and IsValue's setter in turn selects global and
            /// clears local.
            /// </summary>
            public bool IsGetter { get => isGetter; set { if (UpdateProperty(ref isGetter, value, nameof(IsSetter)) && IsGetter) IsValue = false; } }
            public bool IsGlobal { get => isGlobal; set => UpdateProperty(ref isGlobal, value); }
            public bool IsLocal { get => isLocal; set => UpdateProperty(ref isLocal, value); }
            public bool IsSetter { get => !IsGetter; set => IsGetter = !value; }
            /// <summary>
            /// Dropping the literal source defaults the source to global, so a getter or
            /// non-literal setter still has somewhere to read or write.
            /// </summary>
            public bool IsValue { get => isValue; set { if (UpdateProperty(ref isValue, value) && !IsValue) { IsGlobal = true; IsLocal = false; } } }
            public int LocalIndex { get => localIndex; set => UpdateProperty(ref localIndex, value); }
            public int ReferenceIndex { get => referenceIndex; set => UpdateProperty(ref referenceIndex, value); }
            public ActorReference Target { get => target; set => UpdateProperty(ref target, value); }

            public string Value { get => value; set { if (this.value == value) return; this.value = value; RaisePropertyChanged(); } }

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override string HelpTopic => "Commands/Access Entity Local Variable";

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override string Name => "Access Entity Local Variable";

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override int SortOrder => EntityLocalVariableAccessCommandOrder;

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override string SubCategory => "Entities";

        #endregion
        #region Functions

            public override void Execute(object? parameter)
            {
                IEntityActor? entity = Target.GetActor(parameter) as IEntityActor;

                if (entity is null)
                    return;

                // Each lookup gives null for an out-of-range index instead of throwing.
                Variable? variable = ReferenceIndex >= 0 && ReferenceIndex < entity.Variables.Length ? entity.Variables[ReferenceIndex] : null;
                // When the parameter is not a local data source, the right side is a null length,
                // and C# evaluates that lifted comparison as false, so localVariable stays null.
                Variable? localVariable = LocalIndex >= 0 && LocalIndex < (parameter as ILocalDataSource)?.Variables.Length ? (parameter as ILocalDataSource)!.Variables[LocalIndex] : null;
                Variable? globalVariable = GlobalIndex >= 0 && GlobalIndex < GameAgent.GlobalData.Variables.Length ? GameAgent.GlobalData.Variables[GlobalIndex] : null;

                // Without the entity's variable there is nothing to read from or write to.
                if (variable is null)
                    return;

                if (IsGetter)
                {
                    // A selected global source whose index is out of range does not fall back to
                    // local here, so the command simply does nothing.
                    if (IsGlobal)
                        globalVariable?.Set(variable);
                    else if (IsLocal)
                        localVariable?.Set(variable);
                }
                else
                {
                    // A literal Value is written as a string through Set. Otherwise a missing
                    // global variable falls through to the local one. Example: IsValue false,
                    // IsGlobal true with GlobalIndex 99 out of range, and IsLocal true with a
                    // valid LocalIndex copy the local variable into the entity.
                    if (IsValue)
                        variable.Set(Value);
                    else if (IsGlobal && globalVariable is not null)
                        variable.Set(globalVariable);
                    else if (IsLocal && localVariable is not null)
                        variable.Set(localVariable);
                }
            }

        #endregion
    }
}
