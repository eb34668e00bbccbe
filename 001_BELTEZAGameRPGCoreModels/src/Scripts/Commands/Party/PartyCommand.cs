using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Party;

/// <summary>
/// A command used to modify the party's active and inactive members.
/// </summary>
public abstract class PartyCommand : RPGCommand
{
    #region Constants

    /// <summary>
    /// Represents traversal <see cref="SortOrder"/> of <see cref="AddCharacterCommand"/>.
    /// </summary>
    protected const int AddCharacterCommandOrder = 0;

    /// <summary>
    /// Represents traversal <see cref="SortOrder"/> of <see cref="RemoveCharacterCommand"/>.
    /// </summary>
    protected const int RemoveCharacterCommandOrder = 1;

    /// <summary>
    /// Represents traversal <see cref="SortOrder"/> of <see cref="ChangePartyMemberCommand"/>.
    /// </summary>
    protected const int ChangePartyMemberCommandOrder = 2;

    /// <summary>
    /// Represents traversal <see cref="SortOrder"/> of <see cref="RestorePartyCommand"/>.
    /// </summary>
    protected const int RestorePartyCommandOrder = 3;
    #endregion

    #region Properties

    /// <inheritdoc/>
    [System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore]
    public override Color EditorColor => new(100, 181, 246);

    /// <inheritdoc/>
    [System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore]
    public override string Category => PartyGroup;

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override int GroupOrder => PartyGroupOrder;
    #endregion

    #region Methods

    /// <summary>
    /// Gets the hero the reference names: in a battle, the hero of the battler standing for it.
    /// </summary>
    protected static IHero GetHero(ActorReference reference, object parameter) => reference.GetActor(parameter) switch { IBattler battler => battler.Hero, var actor => actor as IHero };

    /// <summary>
    /// Updates the party by refreshing the <see cref="ISceneMap"/>, and modifying the battlers on the <see cref="ISceneBattle"/> if one is active.
    /// </summary>
    /// <param name="addedHeroes">The <see cref="IHero"/>s to add to the party.</param>
    /// <param name="removedHeroes">The <see cref="IHero"/>s to remove from the party.</param>
    protected void UpdateParty(IEnumerable<IHero>? addedHeroes = null, IEnumerable<IHero>? removedHeroes = null)
    {
        // The map is refreshed on every call regardless of the arguments. Battlers change only
        // when a battle scene exists.
        GameAgent.SceneEngine.Find<ISceneMap>()?.UpdateParty();
        var sceneBattle = GameAgent.SceneEngine.Find<ISceneBattle>();

        if (sceneBattle is not null)
        {
            // Removals run before additions, so a hero passed in both lists ends up with a newly
            // added battler.
            if (removedHeroes is not null)
            {
                foreach (var hero in removedHeroes)
                {
                    foreach (var battler in RPGAgent.BattleManager.Heroes)
                    {
                        // Heroes are matched by reference, and only the first matching battler is
                        // removed for each hero.
                        if (battler.Hero == hero)
                        {
                            sceneBattle.RemoveBattler(battler);
                            break;
                        }
                    }
                }
            }

            if (addedHeroes is not null)
            {
                foreach (var hero in addedHeroes)
                {
                    // An existing battler is not looked for before adding. Callers pass only
                    // heroes that have just entered the active party.
                    sceneBattle.AddHeroBattler(hero);
                }
            }
        }
    }
    #endregion
}
