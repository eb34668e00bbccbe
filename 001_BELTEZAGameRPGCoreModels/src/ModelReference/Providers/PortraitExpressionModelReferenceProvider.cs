/*
 * Resolves a portrait expression only by its database index. Instance-index and GUID lookups are
 * reported unsupported, so only GetByReferenceIndex is overridden, and InstanceName and
 * UniqueIDName are not given here.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.ModelReference;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.ModelReference.Providers;
/// <summary>
/// A model reference provider for retrieving a <see cref="PortraitExpression"/>
/// from the <see cref="DatabaseModel"/>.
/// </summary>
public class PortraitExpressionModelReferenceProvider : ModelReferenceProvider
{
    /// <summary>
    /// One shared provider is exposed through Instance.
    /// </summary>
    private static readonly PortraitExpressionModelReferenceProvider instance = new PortraitExpressionModelReferenceProvider();
    public static PortraitExpressionModelReferenceProvider Instance
    {
        get => instance;
    }

    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name
    {
        get => "Portrait Expression";
    }
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string ReferenceName
    {
        get => "In Portrait Expression Database";
    }
    /// <summary>
    /// These two flags turn off the instance and GUID modes.
    /// </summary>
    public override bool IsInstanceIndexSupported => false;
    public override bool IsUniqueIDSupported => false;

    /// <summary>
    /// Retrieves an <see cref="PortraitExpression"/> from the <see cref="DatabaseModel">database</see> using a reference identifier.
    /// </summary>
    protected override object GetByReferenceIndex(BELTEZA.Game.Shared.Models.ModelReference.ModelReference modelReference, ILocalDataSource localDataSource, params object[] parameters)
    {
        // The evaluated index is passed straight to the database lookup with no range check here,
        // and its result is returned as is.
        var identifier = modelReference.Identifier.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
        return RPGAgent.Database.PortraitExpressions.GetValueAtIndexOrDefault(identifier);
    }
}
