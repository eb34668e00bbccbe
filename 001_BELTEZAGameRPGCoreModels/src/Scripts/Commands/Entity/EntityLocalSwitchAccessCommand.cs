/*
 * Reads or writes one switch of an entity actor resolved from Target as a script command. In
 * getter mode, the entity's switch at ReferenceIndex is copied into a global switch or into a
 * local switch of the running script. In setter mode, the entity's switch gets the literal Value
 * or a copy of a global or local switch. Execute checks each index before it touches an array, so
 * a missing entity or a bad index leaves everything unchanged.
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
    [JsonTypeRegistry(typeof(EntityLocalSwitchAccessCommand), typeof(Command))]
    public class EntityLocalSwitchAccessCommand : EntityCommand, ISystemCommand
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
            private bool value = true;

        #endregion
        #region Properties

            public int GlobalIndex { get => globalIndex; set => UpdateProperty(ref globalIndex, value); }
            /// <summary>
            /// Entering getter mode clears IsValue, and IsValue's setter then selects global and
            /// clears local, because a getter has no literal to write into. IsSetter's name goes to
            /// UpdateProperty because IsSetter is derived from this same field.
            /// </summary>
            public bool IsGetter { get => isGetter; set { if (UpdateProperty(ref isGetter, value, nameof(IsSetter)) && IsGetter) IsValue = false; } }
            public bool IsGlobal { get => isGlobal; set => UpdateProperty(ref isGlobal, value); }
            public bool IsLocal { get => isLocal; set => UpdateProperty(ref isLocal, value); }
            public bool IsSetter { get => !IsGetter; set => IsGetter = !value; }
            /// <summary>
            /// Turning the literal source off leaves global selected and local cleared, so a source
            /// stays chosen until the user changes it.
            /// </summary>
            public bool IsValue { get => isValue; set { if (UpdateProperty(ref isValue, value) && !IsValue) { IsGlobal = true; IsLocal = false; } } }
            public int LocalIndex { get => localIndex; set => UpdateProperty(ref localIndex, value); }
            public int ReferenceIndex { get => referenceIndex; set => UpdateProperty(ref referenceIndex, value); }
            public ActorReference Target { get => target; set => UpdateProperty(ref target, value); }
            /// <summary>
            /// The field has the same name as the setter's implicit value parameter, so this.value
            /// tells them apart, and a notification is raised only on a real change.
            /// </summary>
            public bool Value { get => value; set { if (this.value == value) return; this.value = value; RaisePropertyChanged(); } }

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override string HelpTopic => "Commands/Access Entity Local Switch";

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override string Name => "Access Entity Local Switch";

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override int SortOrder => EntityLocalSwitchAccessCommandOrder;

            [JsonIgnore]
            [System.Text.Json.Serialization.JsonIgnore]
            public override string SubCategory => "Entities";

        #endregion
        #region Functions

            public override void Execute(object? parameter)
            {
                // This is null when the parameter is not a local data source. The local branches
                // below then compare against a length of 0 and are skipped.
                ILocalDataSource? localDataSource = parameter as ILocalDataSource;
                IEntityActor? entity = Target.GetActor(parameter) as IEntityActor;

                if (entity is null)
                    return;

                // Any negative or too-large ReferenceIndex ends the command with no changes.
                if (ReferenceIndex < 0 || ReferenceIndex >= entity.Switches.Length)
                    return;

                if (IsGetter)
                {
                    // Global is tried before local, and if GlobalIndex is out of range the local
                    // branch is still tried. Example: IsGlobal set, GlobalIndex 3 and
                    // ReferenceIndex 1 copy entity switch 1 into global switch 3.
                    if (IsGlobal && GlobalIndex >= 0 && GlobalIndex < GameAgent.GlobalData.Switches.Length)
                        GameAgent.GlobalData.Switches[GlobalIndex] = entity.Switches[ReferenceIndex];
                    else if (IsLocal && LocalIndex >= 0 && LocalIndex < (localDataSource?.Switches.Length ?? 0))
                        localDataSource!.Switches[LocalIndex] = entity.Switches[ReferenceIndex];
                }
                else
                {
                    // The literal Value takes priority, and global and then local are checked only
                    // when IsValue is false.
                    if (IsValue)
                        entity.Switches[ReferenceIndex] = Value;
                    else if (IsGlobal && GlobalIndex >= 0 && GlobalIndex < GameAgent.GlobalData.Switches.Length)
                        entity.Switches[ReferenceIndex] = GameAgent.GlobalData.Switches[GlobalIndex];
                    else if (IsLocal && LocalIndex >= 0 && LocalIndex < (localDataSource?.Switches.Length ?? 0))
                        entity.Switches[ReferenceIndex] = localDataSource!.Switches[LocalIndex];
                }
            }

        #endregion
    }
}
