/*
 * Holds switch and variable definitions and builds their runtime state. CreateInstance returns
 * fresh arrays whose entries line up index for index with Switches and Variables, each produced by
 * that definition's own CreateInstance. A null definition array yields an empty array rather than
 * null.
 */
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Shared.Models.Agents
{
    public class Data
    {
        public Switch[] Switches { get; set; } = new Switch[0];

        public VariableDefinition[] Variables { get; set; } = new VariableDefinition[0];

        public (bool[] Switches, Variable[] Variables) CreateInstance()
        {
            bool[] switches = null;
            Variable[] variables = null;

            if (Switches != null)
            {
                switches = new bool[Switches.Length];

                for (int i = 0; i < Switches.Length; i++)
                {
                    switches[i] = Switches[i].CreateInstance();
                }
            }
            else
            {
                switches = new bool[0];
            }

            if (Variables != null)
            {
                variables = new Variable[Variables.Length];

                for (int i = 0; i < Variables.Length; i++)
                {
                    variables[i] = Variables[i].CreateInstance();
                }
            }
            else
            {
                variables = new Variable[0];
            }

            return (switches, variables);
        }
    }
}
