/*
 * Describes a source of statistic data. It has growth and rank values, each paired with a formula
 * name, and keyed tables for equipment slots, item types, skill types and tile tags. It also holds
 * modifier maps for values, scales and physics properties. Two events notify listeners when skills
 * or values change.
 */
namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers
{
    public interface IStatisticsProvider
    {
        IReadOnlyDictionary<int, int> EquipmentSlots { get; set; }
        int Growth { get; set; }
        string GrowthFormulaName { get; set; }
        Guid ID { get; set; }
        int Index { get; set; }
        bool IsActive { get; set; }
        /// <summary>
        /// IsTransient, Order and Slot are read-only here, so only the implementing type decides
        /// them.
        /// </summary>
        bool IsTransient { get; }
        IReadOnlyDictionary<int, int> ItemTypes { get; set; }
        int Order { get; }
        int Rank { get; set; }
        string RankFormulaName { get; set; }
        IReadOnlyDictionary<string, float> PhysicsPropertiesModifiers { get; set; }
        IReadOnlyDictionary<string, float> ScaleModifiers { get; set; }
        IReadOnlyDictionary<int, int> SkillTypes { get; set; }
        string Slot { get; }
        IReadOnlyDictionary<int, int> TileTags { get; set; }
        IReadOnlyDictionary<string, int> ValueModifiers { get; set; }

        event EventHandler<SkillChangedEventArgs>? SkillsChanged;
        event EventHandler? ValuesChanged;

        /// <summary>
        /// Modifiers are addressed by formula name. Value modifiers take ints, like ValueModifiers,
        /// and scalar modifiers take floats, like the float-valued maps above.
        /// </summary>
        void AddToValueModifier(string formulaName, int value);
        void SetScalarModifier(string formulaName, float value);
        void SetValueModifier(string formulaName, int value);
    }
}
