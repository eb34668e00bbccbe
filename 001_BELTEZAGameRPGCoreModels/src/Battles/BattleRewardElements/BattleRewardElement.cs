using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Battles.BattleRewardElements
{
    /// <summary>
    ///     Defines a common base for battle reward elements, which are goals met prior to leaving a battleworld.  
    /// </summary>
    public abstract class BattleRewardElement : Observable
    {
        #region Public Properties

        /// <summary>
        ///     Gets the name of this battle reward element.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public abstract string Name { get; }

        /// <summary>
        ///     Gets/sets a summary of the reward element.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Summary
        {
            // Summary is excluded from both JSON serializers, so it is not saved and must be
            // rebuilt after loading.
            get => summary;
            set => UpdateProperty(ref summary, value);
        }

        /// <summary>
        ///     Gets the help topic for this element.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual string HelpTopic
        {
            // By default there is no help topic; subclasses override this to supply one.
            get => string.Empty;
        }

        #endregion

        #region Private Fields

        private string summary;

        #endregion

        #region Public Functions

        /// <summary>
        ///     Executes this battle reward element.
        /// </summary>
        public abstract void Execute();

        #endregion
    }
}
