using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Actors;

/// <summary>
/// An interface for an object in battle.
/// </summary>
public interface IBattler : IActor, IStatisticsContainer, ITagsContainer
{
    /// <summary>
    /// Gets or sets the sequence that represents this battler's acting sequence.
    /// </summary>
    ActionSequenceInstance ActingSequence { get; set; }

    /// <summary>
    /// Gets or sets the active counter, or null if it starts.
    /// </summary>
    ActionSequenceInstance ActiveSequence { get; set; }

    /// <summary>
    /// Gets or sets the counter resource of the battler.
    /// </summary>
    float Counter { get; set; }

    /// <summary>
    /// Gets the counter resource of the battler as an integer.
    /// </summary>
    int CounterAsInteger { get; }

    /// <summary>
    /// Gets the associated enemy, or null if the battler is not an enemy.
    /// </summary>
    Enemy Enemy { get; }

    /// <summary>
    /// Gets an associated hero, or null if the battler is not a hero.
    /// </summary>
    IHero Hero { get; }

    /// <summary>
    /// Gets the programs that execute while interrupting.
    /// </summary>
    BattleProgramCollection InterruptPrograms { get; }

    /// <summary>
    /// Gets or sets a flag determining if the battler is active in battle.
    /// </summary>
    bool IsActive { get; set; }

    /// <summary>
    /// Gets a flag specifying if the battler can currently act.
    /// </summary>
    bool IsCapableOfActing { get; }

    /// <summary>
    /// Gets a flag specifying if the battler's counter is currently running.
    /// </summary>
    bool IsCounterActive { get; }

    /// <summary>
    /// Gets a flag specifying if the battler represents an enemy.
    /// </summary>
    bool IsEnemy { get; }

    /// <summary>
    /// Gets a flag specifying if the battler represents a hero.
    /// </summary>
    bool IsHero { get; }

    /// <summary>
    /// Gets a flag specifying if the battler is a valid candidate to have its counter run.
    /// </summary>
    bool IsSchedulable { get; }

    /// <summary>
    /// Gets a flag specifying if the battler is the target of an action.
    /// </summary>
    bool IsTargeted { get; }

    /// <summary>
    /// Gets the name of the battler.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the character model representing the portrait of the battler.
    /// </summary>
    CharacterModel PortraitModel { get; }

    /// <summary>
    /// Gets a list of battle actions scheduled for this battler.
    /// </summary>
    List<IBattleAction> ScheduledBattleActions { get; }

    /// <summary>
    /// Gets or sets the visual slot the battler is meant to display.
    /// </summary>
    int Slot { get; set; }

    /// <summary>
    /// Gets or sets the starting position of the battler.
    /// </summary>
    Vector3D StartingPosition { get; set; }

    /// <summary>
    /// Gets a collection of battle commands available to the battler.
    /// </summary>
    /// <returns>A list containing the available battle commands.</returns>
    List<IBattleCommand> GetAvailableBattleCommands();

    /// <summary>
    /// Initializes the battler from an enemy.
    /// </summary>
    /// <param name="enemy">The enemy used to initialize the battler.</param>
    /// <param name="rank">The battle rank of the enemy.</param>
    void Initialize(Enemy enemy, int rank);

    /// <summary>
    /// Initializes the battler from a hero.
    /// </summary>
    /// <param name="hero">The hero used to initialize the battler.</param>
    void Initialize(IHero hero);

    /// <summary>
    /// Targets the battler with an animation.
    /// </summary>
    /// <param name="animation">The animation to play for the battler.</param>
    void Target(Animation animation);

    /// <summary>
    /// Untargets the battler.
    /// </summary>
    void Untarget();

    /// <summary>
    /// Gets a templated dictionary containing the names of the properties that can be constructed from a template for a given type.
    /// </summary>
    /// <returns>A templated dictionary containing the names of the properties that can be constructed from a template for a given type.</returns>
    public static Dictionary<Type, List<string>> GetTemplatedProperties()
    {
        // Maps each allowed template value type to the property names that can take values of that
        // type. Here both string and int may fill Statistics and Tags.
        return new Dictionary<Type, List<string>>
        {
            { typeof(string), new List<string> {
                nameof(Statistics),
                nameof(Tags)
            } },
            { typeof(int), new List<string> {
                nameof(Statistics),
                nameof(Tags)
            } },
        };
    }
}
