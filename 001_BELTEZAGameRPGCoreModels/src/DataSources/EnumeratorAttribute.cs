using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources;

/// <summary>
/// Labels an enumeration member for script authors, and tells whether it reads a parameter index.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumeratorAttribute : DescriptionAttribute
{
    public EnumeratorAttribute(string description, int parameterCount = -1) : base(description)
    {
        ParameterCount = parameterCount;
    }

    /// <summary>
    /// Gets whether the member reads the parameter index (1), ignores it (0), or does not say (-1).
    /// </summary>
    public int ParameterCount { get; }
}
