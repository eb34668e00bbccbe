/*
 * Sets a physics object's applied velocity from three components, each of which may be a literal
 * or a variable, resolved at run time against the caller's local variables and the global
 * variables. Target picks the object from the execution parameter. When no object is found,
 * nothing happens.
 */
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using BELTEZA.Game.Shared.Agents;
using Newtonsoft.Json;
using BELTEZA.Game.Shared.Attributes;
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands;

[JsonTypeRegistry(typeof(ApplyVelocityCommand), new[] { typeof(Shared.Models.Scripts.Command) })]
public class ApplyVelocityCommand : PhysicsCommand, ISystemCommand
{
    // Each component starts at 0, so an axis left unset applies zero velocity on that axis.
    private VariableOrValue x = 0;
    private VariableOrValue y = 0;
    private VariableOrValue z = 0;

    public VariableOrValue X
    {
        get => x;
        set => UpdateProperty(ref x, value);
    }

    public VariableOrValue Y
    {
        get => y;
        set => UpdateProperty(ref y, value);
    }

    public VariableOrValue Z
    {
        get => z;
        set => UpdateProperty(ref z, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Apply Velocity";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Apply Velocity";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => ApplyVelocityCommandOrder;

    public override void Execute(object parameter)
    {
        var physicsObject = Target.GetPhysicsObject(parameter);
        if (physicsObject != null)
        {
            // localVariables is null when the parameter is not an ILocalDataSource, and it is
            // passed on as null.
            var localVariables = (parameter as Shared.Models.Scripts.ILocalDataSource)?.Variables;
            // The property is assigned, so any earlier AppliedVelocity on the object is replaced,
            // not added to.
            physicsObject.AppliedVelocity = new Vector3D(X.EvaluateFloatingPoint(localVariables, GameAgent.GlobalData.Variables), Y.EvaluateFloatingPoint(localVariables, GameAgent.GlobalData.Variables), Z.EvaluateFloatingPoint(localVariables, GameAgent.GlobalData.Variables));
        }
    }
}
