using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Projections;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Projection
{
    /// <summary>
    /// Abstract base class for commands related to projections within the RPG context.
    /// Provides common functionality and behaviors for projection-related commands.
    /// </summary>
    public abstract class ProjectionCommand : RPGCommand
    {
        /// <summary>
        /// Defines the execution order for <see cref="ProjectionSpawnProjectionCommand"/>.
        /// </summary>
        protected const int ProjectionSpawnProjectionCommandOrder = 0;

        /// <summary>
        /// Defines the execution order for <see cref="ProjectionRemoveProjectionCommand"/>.
        /// </summary>
        protected const int ProjectionRemoveProjectionCommandOrder = 1;

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Category => ProjectionGroup;

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override int GroupOrder => ProjectionGroupOrder;

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override Color EditorColor { get; } = new Color(0, 230, 118);

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectionCommand"/> class.
        /// </summary>
        protected ProjectionCommand() : base()
        {
        }
    }
}
