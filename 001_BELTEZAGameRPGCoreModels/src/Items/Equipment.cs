namespace BELTEZA.Game.RPGCore.Models.Items;

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

using Newtonsoft.Json;

/// <summary>
/// Represents an equippable item with statistics and growth properties.
/// </summary>
public class Equipment : ItemBase, IStatisticsContainer, IStatisticsTableProvider, ITraitTableProvider
{
    /// <summary>
    /// Every character model starts as its own new instance, so these properties are never null
    /// unless assigned null.
    /// </summary>
    private CharacterModel battlerModel = new();
    private bool cannotBeRemoved = false;
    private CharacterModel characterModel = new();
    /// <summary>
    /// Guid.Empty means not equipped. When set, it holds the UniqueID of the EquipmentLink that
    /// uses this piece, and EquipmentLink finds its equipment by matching it.
    /// </summary>
    private Guid equipmentLinkID = Guid.Empty;
    /// <summary>
    /// Starts at -1, which is also the Slot value of a new EquipmentLink.
    /// </summary>
    private int equipmentSlot = -1;
    /// <summary>
    /// Nullable so an unset value reads as 0. Once a statistics container exists, it holds the live
    /// growth value instead.
    /// </summary>
    private int? growth;
    private CharacterModel portraitModel = new();
    private int? rank;
    private StatisticsContainer? statistics;
    private IStatisticsProvider? statisticsProvider;
    private StatisticsTable statisticsTable = new();
    private TraitTable traitTable = new();

    /// <summary>
    /// Gets or sets the model for the character's battler representation.
    /// </summary>
    public CharacterModel BattlerModel
    {
        get => this.battlerModel;
        set => this.UpdateProperty(ref this.battlerModel, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether the equipment cannot be removed once equipped.
    /// </summary>
    public bool CannotBeRemoved
    {
        get => this.cannotBeRemoved;
        set => this.UpdateProperty(ref this.cannotBeRemoved, value);
    }

    /// <summary>
    /// Gets or sets the model for the character's representation.
    /// </summary>
    public CharacterModel CharacterModel
    {
        get => this.characterModel;
        set => this.UpdateProperty(ref this.characterModel, value);
    }

    /// <summary>
    /// Gets or sets the unique identifier for linking equipment to a character.
    /// </summary>
    public Guid EquipmentLinkID
    {
        get => this.equipmentLinkID;
        set => this.UpdateProperty(ref this.equipmentLinkID, value);
    }

    /// <summary>
    /// Gets or sets the equipment slot for this equipment.
    /// </summary>
    public int EquipmentSlot
    {
        get => this.equipmentSlot;
        set => this.UpdateProperty(ref this.equipmentSlot, value);
    }

    /// <summary>
    /// Gets or sets the growth value for this equipment.
    /// </summary>
    public int Growth
    {
        // The container wins whenever it exists. The backing field only seeds a new container, or
        // answers when no container can be built.
        get => this.Statistics?.Growth ?? this.growth.GetValueOrDefault();
        set
        {
            // Forwarded only when UpdateProperty reports a change. If the field already equals
            // value, the container is left alone even if its own Growth differs.
            if (this.UpdateProperty(ref this.growth, value) && this.Statistics is not null)
            {
                this.Statistics.Growth = this.growth.GetValueOrDefault();
            }
        }
    }

    /// <summary>
    /// Gets or sets the model for the character's portrait representation.
    /// </summary>
    public CharacterModel PortraitModel
    {
        get => this.portraitModel;
        set => this.UpdateProperty(ref this.portraitModel, value);
    }

    /// <summary>
    /// Gets or sets the rank value for this equipment.
    /// </summary>
    public int Rank
    {
        // Same rule as Growth: the container's rank wins over the backing field once the container
        // exists.
        get => this.Statistics?.Rank ?? this.rank.GetValueOrDefault();
        set
        {
            if (this.UpdateProperty(ref this.rank, value) && this.Statistics is not null)
            {
                this.Statistics.Rank = this.rank.GetValueOrDefault();
            }
        }
    }

    /// <summary>
    /// Gets or sets the statistics container for this equipment. It is built from the equipment's
    /// reference, growth and rank, so it is not written out.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public StatisticsContainer? Statistics
    {
        // Built lazily, and only when ReferenceEquipmentIndex >= 0. Growth and rank are copied in
        // at that moment. Below zero, ??= stores null, so every later read tries again.
        get => this.statistics ??= this.ReferenceEquipmentIndex >= 0
                ? new StatisticsContainer()
                {
                    CoreStatisticsProvider = new EquipmentStatisticsProvider()
                    {
                        GrowthFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(StatisticsTable.GrowthIndex)?.FormulaName?.ToLower(),
                        RankFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(StatisticsTable.RankIndex)?.FormulaName?.ToLower(),
                        Index = this.ReferenceEquipmentIndex,
                        Growth = this.growth.GetValueOrDefault(),
                        Rank = this.rank.GetValueOrDefault()
                    }
                }
                : default;
        // Assigning here leaves statisticsProvider alone, so a provider built earlier keeps
        // wrapping the container it was created with.
        set => this.statistics = value;
    }

    /// <summary>
    /// Gets the statistics provider for this equipment.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public IStatisticsProvider? StatisticsProvider
    {
        get
        {
            // Built once, on the first read after Statistics exists. The formula names are read
            // from the database then and lower-cased, so later database edits are not picked up.
            if (this.Statistics is not null && this.statisticsProvider is null)
            {
                this.statisticsProvider = new CompositeStatisticsProvider(this.Statistics)
                {
                    GrowthFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(StatisticsTable.GrowthIndex)?.FormulaName?.ToLower(),
                    RankFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(StatisticsTable.RankIndex)?.FormulaName?.ToLower()
                };
            }
            return this.statisticsProvider;
        }
    }

    /// <summary>
    /// Gets or sets the statistics table for this equipment.
    /// </summary>
    public StatisticsTable StatisticsTable
    {
        get => this.statisticsTable;
        set => this.UpdateProperty(ref this.statisticsTable, value);
    }

    /// <summary>
    /// Gets or sets the trait table for this equipment.
    /// </summary>
    public TraitTable TraitTable
    {
        get => this.traitTable;
        set => this.UpdateProperty(ref this.traitTable, value);
    }

    /// <summary>
    /// Static method to return properties affectable from a template.
    /// </summary>
    public new static Dictionary<Type, List<string>> GetTemplatedProperties()
    {
        // Declared with new, so this hides the base version. Calls made through ItemBase's static
        // get the base result, not this one.
        var result = new Dictionary<Type, List<string>>();
        result.Add(typeof(string), ["Tags"]);
        result.Add(typeof(int), ["Tags"]);
        return result;
    }

    /// <summary>
    /// Determines if this equipment has been equipped.
    /// </summary>
    public bool IsEquipped => this.EquipmentLinkID != Guid.Empty;
}
