/*
 * Reads data about one class held by a party hero and writes it into a script variable.
 * SetVariable resolves a source variable holding a hero's unique ID, finds that party member
 * through GetByUniqueID and picks one of its classes with ClassIndex. It then finds the hero's
 * class statistics modifier whose Index equals that class's position in RPGAgent.Database.Classes.
 * ClassProperty selects the name, a modifier statistic or a tag. If any step fails, the variable
 * is left untouched.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace BELTEZA.Game.RPGCore.Models.DataSources;

#region ClassFlag

public enum ClassFlag
{
}
#endregion ClassFlag
#region ClassProperty

/// <summary>
/// Selectable class values. Entries with 1 as the second Enumerator argument are exactly those in
/// IsIndexRequired and read ParameterIndex.
/// </summary>
public enum ClassPropertyEnumerator
{
    [Enumerator("Name", 0)] Name,
    [Enumerator("Statistics Count", 0)] StatisticsCount,
    [Enumerator("Statistic Name (By Index)", 1)] StatisticsFormulaNameByIndex,
    [Enumerator("Statistic Value (By Name)", 1)] StatisticsValueByFormulaName,
    [Enumerator("Statistic Value (By Index)", 1)] StatisticsValueByIndex,
    [Enumerator("Tag With Name", 1)] Tag
}
#endregion ClassProperty
#region ClassDataSource
[JsonTypeRegistry(typeof(ClassDataSource), typeof(DataSource))]
public class ClassDataSource : UniqueIDDataSource
{
    private ClassFlag classFlag;
    public ClassFlag ClassFlag { get => classFlag; set => UpdateProperty(ref classFlag, value, nameof(ClassFlag)); }
    private VariableOrValue
        classIndex = 0;
    public VariableOrValue ClassIndex { get => classIndex; set => UpdateProperty(ref classIndex, value, nameof(ClassIndex)); }
    private ClassProperty classProperty;
    public ClassProperty ClassProperty { get => classProperty; set => UpdateProperty(ref classProperty, value, nameof(ClassProperty), nameof(IsIndexRequired)); }
    private VariableOrValue
        parameterIndex = new();
    public VariableOrValue ParameterIndex { get => parameterIndex; set => UpdateProperty(ref parameterIndex, value, nameof(ParameterIndex)); }
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public bool IsIndexRequired { get => ClassProperty is ClassProperty.StatisticsFormulaNameByIndex or ClassProperty.StatisticsValueByFormulaName or ClassProperty.StatisticsValueByIndex or ClassProperty.Tag; }
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Class";
    /// <summary>
    /// Searches party members, not classes, because the source variable holds a hero's unique ID.
    /// It returns the first member with that ID, or null.
    /// </summary>
    public override object GetByUniqueID(System.Guid uniqueID)
    {
        for (int i = 0; i < RPGAgent.Party.Members.Count; ++i)
        {
            if (RPGAgent.Party.Members[i].UniqueID == uniqueID)
            {
                return RPGAgent.Party.Members[i];
            }
        }

        return null;
    }
    public override string GetProperty(bool isVariable = true)
        => isVariable ? classProperty.GetDescription() : classFlag.GetDescription();
    public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
    {
        // SourceIndex selects a variable from the local variables when IsLocal is set and from the
        // global ones otherwise. A null localDataSource then yields no variable.
        Variable sourceVariable = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex);
        // Three gates must all pass: the variable exists, its Value parses as a Guid, and that
        // Guid belongs to a party member implementing IHero.
        if (sourceVariable != null && System.Guid.TryParse(sourceVariable.Value, out System.Guid sourceUniqueID) && GetByUniqueID(sourceUniqueID) is IHero sourceHero)
        {
            int? classIndex = ClassIndex?.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
            // A null result or an index outside 0 to Classes.Count - 1 stops here. For example,
            // ClassIndex 2 on a hero with two classes fails.
            if (classIndex >= 0 && classIndex < sourceHero.Classes.Count)
            {
                Class sourceClass = sourceHero.Classes[classIndex.Value];
                string stringValue = ParameterIndex?.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);
                int? integerValue = ParameterIndex?.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);
                // The modifier for a class is keyed by the class's position in the database's
                // Classes.Items, not by its position in the hero's own Classes list.
                int classModifierIndex = RPGAgent.Database.Classes.Items.IndexOf(sourceClass);
                IStatisticsProvider statisticsModifiers = null;
                // A linear scan that takes the first modifier whose Index matches.
                for (int i = 0; i < sourceHero.Statistics.ClassModifiers.Count; ++i)
                {
                    if (sourceHero.Statistics.ClassModifiers[i].Index == classModifierIndex)
                    {
                        statisticsModifiers = sourceHero.Statistics.ClassModifiers[i];
                        break;
                    }
                }

                // Every case, Name included, sits inside this check, so a class without a matching
                // modifier sets nothing.
                if (statisticsModifiers != null)
                {
                    switch (classProperty)
                    {
                        case ClassProperty.Name:
                            variable.Set(sourceClass.Name);
                            break;
                        case ClassProperty.StatisticsCount:
                            variable.Set(statisticsModifiers.ValueModifiers.Count);
                            break;
                        case ClassProperty.StatisticsFormulaNameByIndex:
                            if (integerValue >= 0 && integerValue < statisticsModifiers.ValueModifiers.Count)
                            {
                                variable.Set(statisticsModifiers.ValueModifiers.ItemAt(integerValue.Value).Key);
                            }
                            break;
                        case ClassProperty.StatisticsValueByFormulaName:
                            if (!string.IsNullOrEmpty(stringValue) && statisticsModifiers.ValueModifiers.Keys.ContainsItem(stringValue))
                            {
                                variable.Set(statisticsModifiers.ValueModifiers[stringValue]);
                            }
                            break;
                        case ClassProperty.StatisticsValueByIndex:
                            if (integerValue >= 0 && integerValue < statisticsModifiers.ValueModifiers.Count)
                            {
                                variable.Set(statisticsModifiers.ValueModifiers.ItemAt(integerValue.Value).Value);
                            }
                            break;
                        case ClassProperty.Tag:
                            if (!string.IsNullOrEmpty(stringValue))
                            {
                                // Only a non-empty tag name is looked up. What Tags returns for an
                                // absent name depends on its indexer.
                                variable.Set(sourceClass.Tags[stringValue]);
                            }
                            break;
                    }
                }
            }
        }
    }
}
#endregion ClassDataSource
