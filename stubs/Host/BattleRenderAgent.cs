// Stand-in for the host program's battle renderer. Headless: it draws nothing. It keeps the
// backdrop, formation, map, map render agent and actors it was initialized with, the battlers it
// shows (those of the battle manager when initialized, and those added since) and its switches.
using System;
using System.Collections.Generic;
using System.Linq;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Models.Animations;

namespace BELTEZA.Game.Host
{
	/// <summary>
	/// A headless battle render agent that keeps what it is set up to show.
	/// </summary>
	public class BattleRenderAgent : IBattleRenderAgent
	{
		#region Fields

		private readonly List<IActor> actors = new List<IActor>();

		private readonly List<IBattler> battlers = new List<IBattler>();

		private readonly List<IDoodadInstance> doodads = new List<IDoodadInstance>();

		#endregion

		#region Properties

		/// <summary>
		/// Gets the actors shown besides the battlers.
		/// </summary>
		public IReadOnlyList<IActor> Actors => actors;

		/// <summary>
		/// Gets the battle animations shown.
		/// </summary>
		public List<AnimationInstance> Animations { get; } = new List<AnimationInstance>();

		/// <summary>
		/// Gets the battle backdrop shown.
		/// </summary>
		public BattleBackdrop BattleBackdrop { get; private set; }

		/// <summary>
		/// Gets the battlers shown.
		/// </summary>
		public IReadOnlyList<IBattler> Battlers => battlers;

		/// <summary>
		/// Gets the doodads shown.
		/// </summary>
		public IReadOnlyList<IDoodadInstance> Doodads => doodads;

		/// <summary>
		/// Gets the enemy formation shown.
		/// </summary>
		public EnemyFormation EnemyFormation { get; private set; }

		/// <summary>
		/// Gets or sets whether battler labels are shown.
		/// </summary>
		public bool IsBattlerLabelRenderingEnabled { get; set; }

		/// <summary>
		/// Gets or sets whether enemies are shown.
		/// </summary>
		public bool IsEnemyRenderingEnabled { get; set; } = true;

		/// <summary>
		/// Gets or sets whether heroes are shown.
		/// </summary>
		public bool IsHeroRenderingEnabled { get; set; } = true;

		/// <summary>
		/// Gets whether this object is sealed: never.
		/// </summary>
		public bool IsSealed => false;

		/// <summary>
		/// Gets the map shown behind the battle.
		/// </summary>
		public Map Map { get; private set; }

		/// <summary>
		/// Gets the map render agent of the map.
		/// </summary>
		public IMapRenderAgent MapRenderAgent { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Adds an actor to those shown.
		/// </summary>
		public void AddActor(IActor actor)
		{
			if (!actors.Contains(actor))
			{
				actors.Add(actor);
			}
		}

		/// <summary>
		/// Adds a battler to those shown.
		/// </summary>
		public void AddBattler(IBattler battler)
		{
			if (!battlers.Contains(battler))
			{
				battlers.Add(battler);
			}
		}

		/// <summary>
		/// Forgets everything shown.
		/// </summary>
		public void Dispose()
		{
			actors.Clear();
			battlers.Clear();
			doodads.Clear();
			Animations.Clear();
			BattleBackdrop = null;
			EnemyFormation = null;
			Map = null;
			MapRenderAgent = null;
		}

		/// <summary>
		/// Shows a battle: its backdrop and formation, the map behind it with its actors and
		/// doodads, and the battle manager's battlers.
		/// </summary>
		public void Initialize(BattleBackdrop backdrop, EnemyFormation formation, IMapRenderAgent mapRenderAgent, Map map, IEnumerable<IActor> actors, IEnumerable<IDoodadInstance> doodads)
		{
			BattleBackdrop = backdrop;
			EnemyFormation = formation;
			MapRenderAgent = mapRenderAgent;
			Map = map;
			this.actors.Clear();
			this.actors.AddRange(actors ?? Enumerable.Empty<IActor>());
			this.doodads.Clear();
			this.doodads.AddRange(doodads ?? Enumerable.Empty<IDoodadInstance>());
			battlers.Clear();
			battlers.AddRange(RPGAgent.BattleManager?.Battlers ?? Enumerable.Empty<IBattler>());
		}

		/// <summary>
		/// Removes an actor, or a battler, from those shown.
		/// </summary>
		public void RemoveActor(IActor actor)
		{
			actors.Remove(actor);
			if (actor is IBattler battler)
			{
				battlers.Remove(battler);
			}
		}

		/// <inheritdoc/>
		public void Render()
		{
		}

		/// <inheritdoc/>
		public void Update(TimeSpan interval, TimeSpan total)
		{
		}

		#endregion
	}
}
