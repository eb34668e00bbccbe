using System.Collections.Generic;
using System.ComponentModel;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scenes;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Scenes;

[Description("Battle")]
public interface ISceneBattle : IScene, ISceneMapRendering
{
	IBattleRenderAgent BattleRenderAgent { get; }

	Map Map { get; }

	/// <summary>
	/// Add an enemy to the current battle.
	/// </summary>
	/// <param name="enemyIndex">Index of the enemy within the enemy data source.</param>
	/// <param name="rank">Rank of the enemy within the enemy data source.</param>
	/// <param name="slot">Optional slot to load the enemy into. If no slot is given it's placed into the first available spot.</param>
	/// <returns>The battler of the enemy which has been added.</returns>
	IBattler AddEnemyBattler(int enemyIndex, int rank, int? slot = null);

	/// <summary>
	/// Add a hero to the current battle.
	/// </summary>
	/// <param name="hero">Hero data source.</param>
	/// <param name="slot">Optional slot to load the hero into. If no slot is given it's placed into the first available spot.</param>
	IBattler AddHeroBattler(IHero hero, int? slot = null);

	void RefreshBattleCommandsMenu();

	void RefreshOverlay();

	/// <summary>
	/// Remove battler from the current battle.
	/// </summary>
	/// <param name="battler">Battler being removed.</param>
	void RemoveBattler(IBattler battler);

	/// <summary>
	/// Start a new battle.
	/// </summary>
	/// <param name="heroes">Heroes participating in the battle.</param>
	/// <param name="enemyFormation">The enemy formation used.</param>
	/// <param name="battleBackdrop">The backdrop used.</param>
	/// <param name="victoryScript">Script executed upon victory.</param>
	/// <param name="defeatScript">Script executed upon defeat.</param>
	/// <param name="escapeScript">Script executed upon escape.</param>
	static void Start(IEnumerable<IHero> heroes, EnemyFormation enemyFormation, BattleBackdrop battleBackdrop, Script victoryScript, Script defeatScript, Script escapeScript)
	{
		// Every argument but the escape script is required; if any of the others is null the
		// battle is not started and no scene is pushed, with nothing reported to the caller.
		if (heroes is null || enemyFormation is null || battleBackdrop is null || victoryScript is null || defeatScript is null)
		{
			return;
		}
		// The battle manager is started before the scene is created, so the new battle scene finds
		// the heroes, formation and scripts already in place.
		RPGAgent.BattleManager.Start(heroes, enemyFormation, battleBackdrop, victoryScript, defeatScript, escapeScript);
		RPGAgent.BattleManager.PlayBattleTheme();

		// The scene is built through the composer and pushed on top of the current scene rather
		// than replacing it.
		ISceneBattle scene = GameAgent.Composer.CreateNew<ISceneBattle>();
		GameAgent.SceneEngine.Push(scene);
	}
}
