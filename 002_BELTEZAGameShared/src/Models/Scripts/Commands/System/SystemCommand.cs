/*
 * Base class for every system command. It gives them the System category, group order 85 and a
 * grey-blue editor colour, and hides all three from both JSON serializers.
 */
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.System
{
    /// <summary>
    /// Base for system commands, placing them in one editor group with a shared colour.
    /// </summary>
    public abstract class SystemCommand : Command
    {
        #region Constants

        protected const string SystemGroup = "System";
        /// <summary>
        /// GroupOrder returns this value, which places every system command in the same editor
        /// group position.
        /// </summary>
        protected const int SystemGroupOrder = 85;

        #endregion

        #region Properties

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override string Category => SystemGroup;

        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder => SystemGroupOrder;

        /// <summary>
        /// Each command instance creates this colour once, as RGB 176, 190, 197.
        /// </summary>
        [JsonIgnore]
        [global::System.Text.Json.Serialization.JsonIgnore]
        public override Color EditorColor { get; } = new Color(176, 190, 197);

        #endregion
    }
}
