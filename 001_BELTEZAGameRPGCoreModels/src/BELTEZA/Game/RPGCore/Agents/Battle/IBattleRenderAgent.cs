using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Describes a battle render agent.
/// </summary>
public interface IBattleRenderAgent : ICoreInterface, IDisposable
{
    /// <summary>
    /// Gets the animations.
    /// </summary>
    List<AnimationInstance> Animations { get; }

    /// <summary>
    /// Gets or sets whether to render battler labels.
    /// </summary>
    bool IsBattlerLabelRenderingEnabled { get; set; }

    /// <summary>
    /// Gets or sets whether to render enemies.
    /// </summary>
    bool IsEnemyRenderingEnabled { get; set; }

    /// <summary>
    /// Gets or sets whether to render heroes.
    /// </summary>
    bool IsHeroRenderingEnabled { get; set; }

    /// <summary>
    /// Gets the battle background being rendered.
    /// </summary>
    BattleBackdrop BattleBackdrop { get; }

    /// <summary>
    /// Gets the enemy formation being rendered.
    /// </summary>
    EnemyFormation EnemyFormation { get; }

    /// <summary>
    /// Gets the map.
    /// </summary>
    Map Map { get; }

    /// <summary>
    /// Gets the map render agent.
    /// </summary>
    IMapRenderAgent MapRenderAgent { get; }

    /// <summary>
    /// Adds an actor to render.
    /// </summary>
    /// <param name="actor">The actor to add.</param>
    void AddActor(IActor actor);

    /// <summary>
    /// Adds a battler to render.
    /// </summary>
    /// <param name="battler">The battler to add.</param>
    void AddBattler(IBattler battler);

    /// <summary>
    /// Initializes the battle agent.
    /// </summary>
    /// <param name="backdrop">The backdrop.</param>
    /// <param name="formation">The formation.</param>
    /// <param name="mapRenderAgent">The map render agent.</param>
    /// <param name="map">The map.</param>
    /// <param name="actors">The actors.</param>
    /// <param name="doodads">The doodads.</param>
    void Initialize(
        BattleBackdrop backdrop,
        EnemyFormation formation,
        IMapRenderAgent mapRenderAgent,
        Map map,
        IEnumerable<IActor> actors,
        IEnumerable<IDoodadInstance> doodads);

    /// <summary>
    /// Removes an actor.
    /// </summary>
    /// <param name="actor">The actor to remove.</param>
    void RemoveActor(IActor actor);

    /// <summary>
    /// Renders the map.
    /// </summary>
    void Render();

    /// <summary>
    /// Updates render variables.
    /// </summary>
    /// <param name="interval">The interval.</param>
    /// <param name="total">The total time.</param>
    void Update(TimeSpan interval, TimeSpan total);
}
