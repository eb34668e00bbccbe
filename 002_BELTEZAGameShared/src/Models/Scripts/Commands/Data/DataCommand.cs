/*
 * Shared base for data-manipulation commands: it stores where a command writes (an index, an
 * optional inclusive end index, local or global storage, and whether the index is read indirectly
 * through a variable) plus optional operand indices. It also offers bounds-checked lookups into
 * the global variables held by GameAgent or into a caller-supplied local data source. Subclasses
 * read these settings in Execute and use the helpers, so a bad index or a missing source yields
 * null or an empty array instead of an exception.
 */
#nullable enable

using System;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Data
{
    public abstract class DataCommand : Command
    {
        #region Constants

        protected const string DataGroup = "Data Manipulation";
        protected const int DataGroupOrder = 0;

        protected const int SwitchOrder = 0;
        protected const int VariableOrder = 1;
        protected const int SaveValueOrder = 2;
        protected const int VariableManipulationOrder = 10;
        protected const int ModifyTagsOrder = 100;
        protected const int SaveUniqueIDOrder = 3;

        #endregion

        #region Fields

        /// <summary>
        /// Only the local flags are stored; IsGlobal and IsReferenceGlobal are inverse views of
        /// them and are not serialized.
        /// </summary>
        bool isLocal;
        bool isReference;
        bool isReferenceLocal;
        int index;
        /// <summary>
        /// When set, subclasses cover Index through IndexEnd inclusive; null means a single index.
        /// </summary>
        int? indexEnd;
        /// <summary>
        /// Index of a variable or switch whose value serves as the operand; subclasses check the
        /// global one first.
        /// </summary>
        int? operandGlobalIndex, operandLocalIndex;

        #endregion

        #region Properties

        public int Index { get => index; set => UpdateProperty(ref index, value); }

        public int? IndexEnd { get => indexEnd; set => UpdateProperty(ref indexEnd, value); }

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public bool IsGlobal
        {
            get => !IsLocal;
            set => IsLocal = !value;
        }

        /// <summary>
        /// Both names are passed so listeners of IsGlobal are also told when the shared field
        /// changes.
        /// </summary>
        public bool IsLocal { get => isLocal; set => UpdateProperty(ref isLocal, value, nameof(IsLocal), nameof(IsGlobal)); }

        public bool IsReference { get => isReference; set => UpdateProperty(ref isReference, value); }

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public bool IsReferenceGlobal
        {
            get => !IsReferenceLocal;
            set => IsReferenceLocal = !value;
        }

        public bool IsReferenceLocal { get => isReferenceLocal; set => UpdateProperty(ref isReferenceLocal, value, nameof(IsReferenceLocal), nameof(IsReferenceGlobal)); }

        public int? OperandGlobalIndex { get => operandGlobalIndex; set => UpdateProperty(ref operandGlobalIndex, value); }

        public int? OperandLocalIndex { get => operandLocalIndex; set => UpdateProperty(ref operandLocalIndex, value); }

        #endregion

        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Category => DataGroup;

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder => DataGroupOrder;

        #endregion

        #region Methods

        protected Variable? GetGlobalVariable(int index)
        {
            // Out-of-range indices, negative ones included, give null rather than an exception.
            if (index >= 0 && index < GameAgent.GlobalData.Variables.Length)
            {
                return GameAgent.GlobalData.Variables[index];
            }
            else return null;
        }

        protected Variable? GetLocalVariable(ILocalDataSource? localDataSource, int index)
        {
            if (localDataSource != null && index >= 0 && index < localDataSource.Variables.Length)
            {
                return localDataSource.Variables[index];
            }
            else return null;
        }

        protected Variable[] GetGlobalVariables() => GameAgent.GlobalData.Variables;

        /// <summary>
        /// A missing local source gives an empty array, which callers treat like an empty table and
        /// skip.
        /// </summary>
        protected Variable[] GetLocalVariables(ILocalDataSource? localDataSource) => localDataSource?.Variables ?? Array.Empty<Variable>();

        #endregion

        #region Protected structors

        protected DataCommand() : base()
        {
        }

        #endregion

        #region Overriden properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override BELTEZA.Game.Shared.Models.Natives.Color EditorColor { get; } = new Color(255, 138, 128);

        #endregion
    }
}
