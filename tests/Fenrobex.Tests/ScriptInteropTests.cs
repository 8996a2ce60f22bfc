/*
 * Builds a logic statement with an extra declaration and runs it on an item: with limit 3 it is
 * expected to give true for 5 and false for 2.
 */
using GarmeVia;
using Xunit;

public class ScriptInteropTests
{
    [Fact]
    public void RunLogicMethod_runs_a_built_statement_on_the_item()
    {
        string statement = new LogicStatment { Name = "Big", Code = "(int)elem > limit" }.BuildClass("int limit = 3");
        Assert.True(ScriptInterop.RunLogicMethod(statement, 5));
        Assert.False(ScriptInterop.RunLogicMethod(statement, 2));
    }
}
