using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.DataManipulation.String
{
    /// <summary>
    /// Represents a <see cref="VariableManipulator"/> that converts a string variable to a substring of itself based upon an index and a length.
    /// </summary>
    [JsonTypeRegistry(typeof(SubstringVariableManipulator), typeof(VariableManipulator))]
    public class SubstringVariableManipulator : VariableManipulator
    {
        #region Private fields
        /// <summary>
        /// With the defaults of 0 and 1, the result is the first character, so "abc" becomes "a".
        /// </summary>
        private VariableOrValue index = 0;
        private VariableOrValue length = 1;
        #endregion

        #region Public properties
        /// <summary>
        /// The index of the variable string to begin the substring at.
        /// </summary>
        public VariableOrValue Index
        {
            get => index;
            set => UpdateProperty(ref index, value);
        }
        /// <summary>
        /// The length of the resulting substring.
        /// </summary>
        public VariableOrValue Length
        {
            get => length;
            set => UpdateProperty(ref length, value);
        }
        /// <inheritdoc/>
        public override string Name => "Substring";
        #endregion

        #region Public constructors
        /// <inheritdoc/>
        public SubstringVariableManipulator() : base() { }
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override void ManipulateVariable(Variable variable, ILocalDataSource localDataSource)
        {
            // Index and length are evaluated from variables or literals at run time and can change
            // from one call to the next.
            int index = Index.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
            int length = Length.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

            if (!string.IsNullOrEmpty(variable.Value))
            {
                // Index and length are clamped to the string so that Substring stays in range;
                // "abc" with index 2 and length 2 gives "c".
                int start = System.Math.Min(System.Math.Max(index, 0), variable.Value.Length);
                variable.Set(variable.Value.Substring(start, System.Math.Min(System.Math.Max(length, 0), variable.Value.Length - start)));
            }
        }
        #endregion
    }
}
