/*
 * Base for RPG script commands. It holds category names paired with group-order numbers, which
 * subclasses return from Category and GroupOrder.
 */
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands;

public abstract class RPGCommand : Shared.Models.Scripts.Command
{
    /// <summary>
    /// Each name constant has a matching order constant. PhysicsCommand, for example, returns
    /// PhysicsGroup as Category and PhysicsGroupOrder (21) as GroupOrder.
    /// </summary>
    protected const string AnimationGroup = "Animation";
    protected const int AnimationGroupOrder = 20;
    protected const string BattleGroup = "Battle";
    protected const int BattleGroupOrder = 30;
    protected const string CharacterGroup = "Character";
    protected const int CharacterGroupOrder = 12;
    protected const string EntityGroup = "Entity and Vehicle";
    protected const int EntityGroupOrder = 24;
    protected const string InventoryGroup = "Inventory";
    protected const int InventoryGroupOrder = 11;
    protected const string MainMenuGroup = "Main Menu";
    protected const int MainMenuGroupOrder = 90;
    protected const string MapGroup = "Map";
    protected const int MapGroupOrder = 22;
    /// <summary>
    /// The order values are not unique: Party and Skill both use 13, so this number alone does not
    /// separate those two groups.
    /// </summary>
    protected const string PartyGroup = "Party";
    protected const int PartyGroupOrder = 13;
    protected const string PhysicsGroup = "Physics";
    protected const int PhysicsGroupOrder = 21;
    protected const string ProjectionGroup = "Projection";
    protected const int ProjectionGroupOrder = 25;
    protected const string SceneGroup = "Scene";
    /// <summary>
    /// Shop (800) and Scene (900) have by far the largest order values here.
    /// </summary>
    protected const int SceneGroupOrder = 900;
    protected const string ShopGroup = "Shop";
    protected const int ShopGroupOrder = 800;
    protected const string SkillGroup = "Skill";
    protected const int SkillGroupOrder = 13;
}
