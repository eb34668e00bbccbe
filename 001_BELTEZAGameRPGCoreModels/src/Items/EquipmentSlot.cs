using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Items;

/// <summary>
/// Represents an equipment slot for equipping items.
/// </summary>
public class EquipmentSlot : Observable
{
    /// <summary>
    /// Slots with the same non-empty category accept each other's equipment in
    /// EquipmentLink.AvailableEquipment.
    /// </summary>
    private string? category;
    /// <summary>
    /// A null icon is shown as -1 through EquipmentLink.SlotIcon.
    /// </summary>
    private int? icon;
    private bool isRequired;
    private string? name;

    /// <summary>
    /// Gets or sets the category of the equipment slot.
    /// </summary>
    public string? Category
    {
        get => this.category;
        set => this.UpdateProperty(ref this.category, value);
    }

    /// <summary>
    /// Gets or sets the icon index for the equipment slot.
    /// </summary>
    public int? Icon
    {
        get => this.icon;
        set => this.UpdateProperty(ref this.icon, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether this slot is required.
    /// </summary>
    public bool IsRequired
    {
        get => this.isRequired;
        set => this.UpdateProperty(ref this.isRequired, value);
    }

    /// <summary>
    /// Gets or sets the name of the equipment slot.
    /// </summary>
    public string? Name
    {
        get => this.name;
        set => this.UpdateProperty(ref this.name, value);
    }
}
