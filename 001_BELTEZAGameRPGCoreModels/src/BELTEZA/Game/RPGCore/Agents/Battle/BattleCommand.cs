using BELTEZA.Game.RPGCore.Models;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Contains metadata to describe a battle command to be executed by a scheduling actor in battle.
/// </summary>
public class BattleCommand : BaseModel<IBattleCommand>, IBattleCommand
{
    /// <summary>
    /// Every new command gets a fresh identifier, so two commands built with identical settings
    /// still compare as different through UniqueID.
    /// </summary>
    public BattleCommand()
    {
        // UniqueID has a public setter, so a caller can overwrite this value, for example when
        // restoring a command; uniqueness then depends on that caller.
        UniqueID = Guid.NewGuid();
    }

    #region Essential members

        /// <summary>
        /// Gets the sub commands.
        /// </summary>
        public List<IBattleCommand> Children { get; } = [];

        /// <summary>
        /// Gets or sets the action to take as the user of the battle command.
        /// </summary>
        public IBattleAction Action { get; set; }

        /// <summary>
        /// Gets or sets whether to automatically determine a target.
        /// </summary>
        public bool AutoTarget { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public int Icon { get; set; }

        /// <summary>
        /// Gets or sets whether the command is a container.
        /// </summary>
        public bool IsContainer { get; set; }

        /// <summary>
        /// Gets or sets whether the command is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        public int? Quantity { get; set; }

        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        public Tags Tags { get; set; }

        /// <summary>
        /// Gets or sets the targeting animation.
        /// </summary>
        public Animation TargetingAnimation { get; set; }

        /// <summary>
        /// Gets or sets the targets.
        /// </summary>
        public IEnumerable<IBattler> Targets { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to select all potential targets.
        /// </summary>
        public bool TargetsAll { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to select a single random potential target.
        /// </summary>
        public bool TargetsRandom { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        public Guid UniqueID { get; set; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        public IBattler User { get; set; }

        /// <summary>
        /// Gets the user's character model.
        /// </summary>
        public CharacterModel UserCharacterModel => User?.CharacterModel;

        /// <summary>
        /// Gets the user's name.
        /// </summary>
        public string UserName => User?.Name;

        /// <summary>
        /// Gets the user's portrait model.
        /// </summary>
        public CharacterModel UserPortraitModel => User?.PortraitModel;

        /// <summary>
        /// Gets or sets the usage scope.
        /// </summary>
        public UseScope UseScope { get; set; }

        /// <inheritdoc />
        public bool IsSealed => false;

    #endregion
}
