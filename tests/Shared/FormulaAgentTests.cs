/*
 * Checks that FormulaAgent evaluates text formulas against the party's global variables and a map
 * of named parameters, and that it reports errors. A formula that fails to evaluate gives the
 * caller's default, and Validate returns a message format paired with its argument.
 */
using BELTEZA.Game.Shared.Agents;
using Xunit;

namespace BELTEZA.Game.Tests.Shared;

public class FormulaAgentTests
{
    [Fact]
    public void EvaluatesDiceGlobalsParametersAndUnknownNames()
    {
        ScriptHandlerTests.UseParty().Variables[3].Set(4);
        var parameters = new Dictionary<string, int> { ["hero.str"] = 5 };

        // Every term is traced by the expected sum. dice(2, 1) gives 2, globalint(3) reads the 4
        // just set, and 2^2 is 4, so that product is 16. HERO.STR matches the lower-case key
        // "hero.str" and gives 5, and the unknown name missing adds 0.
        var result = FormulaAgent.EvaluateInteger("dice(2, 1) + globalint(3) * 2^2 + HERO.STR + missing", parameters);

        Assert.Equal(2 + 4 * 4 + 5, result);
        // lastint() returns the value of the evaluation before it. Here that is 23 from the line
        // above.
        Assert.Equal(result, FormulaAgent.EvaluateInteger("lastint()", parameters));
    }

    [Fact]
    public void BrokenFormulaGivesDefaultAndValidateNamesTheFault()
    {
        ScriptHandlerTests.UseParty();
        var parameters = new Dictionary<string, int>();

        // The unbalanced parenthesis makes evaluation fail, so the third argument, -1, comes back
        // instead of a number.
        Assert.Equal(-1, FormulaAgent.EvaluateInteger("(1 + 2", parameters, -1));
        Assert.Equal(2.5f, FormulaAgent.EvaluateFloatingPoint("5 / 2", parameters));
        Assert.Equal(("Invalid function '{0}' in formula.", "nosuch"), FormulaAgent.Validate("nosuch(1)", parameters));
        Assert.Equal(("Invalid formula structure due to missing parenthesis.", string.Empty), FormulaAgent.Validate("(1 + 2", parameters));
        // A valid formula gives the default tuple, meaning no message and no argument.
        Assert.Equal(default, FormulaAgent.Validate("max(1, 2)", parameters));
    }
}
