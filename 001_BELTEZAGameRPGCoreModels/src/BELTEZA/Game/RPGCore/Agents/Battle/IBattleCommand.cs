using BELTEZA.Game.RPGCore.Models;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Describes a battle command.
/// </summary>
public interface IBattleCommand : ICoreInterface, ITagsContainer, IUniqueID
{
    /// <summary>
    /// Gets or sets the action to take as the user of the battle command.
    /// </summary>
    IBattleAction Action { get; set; }

    /// <summary>
    /// Gets or sets whether to automatically determine a target.
    /// </summary>
    bool AutoTarget { get; set; }

    /// <summary>
    /// Gets the sub commands.
    /// </summary>
    List<IBattleCommand> Children { get; }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Gets or sets the icon.
    /// </summary>
    int Icon { get; set; }

    /// <summary>
    /// Gets or sets whether the command is a container.
    /// </summary>
    bool IsContainer { get; set; }

    /// <summary>
    /// Gets or sets whether the command is enabled.
    /// </summary>
    bool IsEnabled { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the quantity.
    /// </summary>
    int? Quantity { get; set; }

    /// <summary>
    /// Gets or sets the targeting animation.
    /// </summary>
    Animation TargetingAnimation { get; set; }

    /// <summary>
    /// Gets or sets the targets.
    /// </summary>
    IEnumerable<IBattler> Targets { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to select all potential targets.
    /// </summary>
    bool TargetsAll { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to select a single random potential target.
    /// </summary>
    bool TargetsRandom { get; set; }

    /// <summary>
    /// Gets or sets the user.
    /// </summary>
    IBattler User { get; set; }

    /// <summary>
    /// Gets the user's character model.
    /// </summary>
    CharacterModel UserCharacterModel { get; }

    /// <summary>
    /// Gets the user's name.
    /// </summary>
    string UserName { get; }

    /// <summary>
    /// Gets the user's portrait model.
    /// </summary>
    CharacterModel UserPortraitModel { get; }

    /// <summary>
    /// Gets or sets the usage scope.
    /// </summary>
    UseScope UseScope { get; set; }

    /// <summary>
    /// Gets a list of which properties are templated by what data type.
    /// </summary>
    static Dictionary<Type,List<string>> GetTemplatedProperties()
    {
        // A new dictionary is built on each call, so a caller may change the result without
        // affecting later calls.
        Dictionary<Type, List<string>> properties = [];
        // Tags is listed for both string and int, so a consumer looking up either type finds the
        // same single property.
        properties.Add(typeof(string), ["Tags"]);
        properties.Add(typeof(int), ["Tags"]);
        return properties;
    }
}
