/*
 * Base for physics script commands. It supplies the Target reference that subclasses resolve to a
 * physics object, files them under the Physics category and group order, and gives them one editor
 * color.
 */
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands;

public abstract class PhysicsCommand : RPGCommand
{
    #region Fields

    /// <summary>
    /// These are SortOrder values for the concrete commands within the Physics group.
    /// </summary>
    protected const int ApplyVelocityCommandOrder = 0;
    protected const int AlterPhysicsPropertiesCommandOrder = 1;
    protected const int AlterColliderCommandOrder = 11;

    /// <summary>
    /// Target starts as a new reference rather than null, and ApplyVelocityCommand calls
    /// Target.GetPhysicsObject with no null check.
    /// </summary>
    private RenderedPhysicsObjectReference target = new();

    #endregion

    #region Properties

    public RenderedPhysicsObjectReference Target
    {
        get => target;
        set => UpdateProperty(ref target, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Category => PhysicsGroup;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override Color EditorColor { get; } = new Color(129, 212, 250);

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int GroupOrder => PhysicsGroupOrder;

    #endregion
}
