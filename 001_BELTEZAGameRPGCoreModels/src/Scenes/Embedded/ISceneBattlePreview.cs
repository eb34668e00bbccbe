using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scenes.Embedded;
using BELTEZA.Game.Shared.Models.UserInterfaces;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Scenes.Embedded
{
    /// <summary>
    /// RPG Battles Preview Model
    /// <para>
    /// Will use an overlay and render the battle action sequence with the provided formation, enemies, and battle backdrop.
    /// </para>
    /// </summary>
    /// <seealso cref="ISceneEmbedded"/>
    /// <seealso cref="BaseModel"/>
    public interface ISceneBattlePreview : ISceneEmbedded
    {
        /// <summary>
        /// Gets a value indicating whether this instance is action sequence running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is action sequence running; otherwise, <c>false</c>.
        /// </value>
        bool IsActionSequenceRunning { get; }
        /// <summary>
        /// Setup for rendering an action sequence
        /// </summary>
        /// <param name="battleBackdrop">The battle backdrop.</param>
        /// <param name="heroes">The heroes.</param>
        /// <param name="enemyFormation">The enemy formation.</param>
        /// <param name="enemies">The enemies.</param>
        /// <param name="actionSequence">The action sequence.</param>
        /// <param name="userIndex">Index of the user.</param>
        /// <param name="targetIndeces">The target indeces.</param>
        /// <param name="focalPoint">The focal point.</param>
        /// <param name="map">The map.</param>
        /// <param name="overlay">The overlay.</param>
        /// <param name="position">The position.</param>
        void SetupActionSequence(BattleBackdrop battleBackdrop, Dictionary<int, Character> heroes, EnemyFormation enemyFormation, Dictionary<int, Enemy> enemies, ActionSequence actionSequence, int userIndex, List<int> targetIndeces, Map map, Vector3D focalPoint, UserInterface overlay, TimeSpan? position = null);
        /// <summary>
        /// Setups for the battle backdrop
        /// </summary>
        /// <param name="battleBackdrop">The battle backdrop.</param>
        /// <param name="focalPoint">The focal point.</param>
        /// <param name="map">The map.</param>
        /// <param name="overlay">The overlay.</param>
        void SetupBattleBackdrop(BattleBackdrop battleBackdrop, Map map, Vector3D focalPoint, UserInterface overlay);
        /// <summary>
        /// Setups for the enemy formation.
        /// </summary>
        /// <param name="battleBackdrop">The battle backdrop.</param>
        /// <param name="enemyFormation">The enemy formation.</param>
        /// <param name="enemies">The enemies.</param>
        /// <param name="focalPoint">The focal point.</param>
        /// <param name="map">The map.</param>
        /// <param name="overlay">The overlay.</param>
        void SetupEnemyFormation(BattleBackdrop battleBackdrop, EnemyFormation enemyFormation, Dictionary<int, Enemy> enemies, Map map, Vector3D focalPoint, UserInterface overlay);
        /// <summary>
        /// Updates the action sequence.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="total">The total.</param>
        void UpdateActionSequence(TimeSpan interval, TimeSpan total);
    }
}
