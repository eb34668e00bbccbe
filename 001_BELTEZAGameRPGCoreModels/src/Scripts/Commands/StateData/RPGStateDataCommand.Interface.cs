/*
 * Base for the RPG state-data commands, giving the SortOrder values Load 1, Save 2 and Delete 3
 * that its subclasses return.
 */
using BELTEZA.Game.Shared.Models.Scripts.Commands.StateData;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.StateData;

public abstract class RPGStateDataCommand : StateDataCommand
{
    protected const int LoadStateOrder = 1;
    protected const int SaveStateOrder = 2;
    protected const int DeleteStateOrder = 3;
}
