/*
 * Compiles the given C# source with CS-Script into a LogicalElement, gives it the element, and
 * returns its Evaluate result; any exception returns false.
 */
using System;

namespace GarmeVia
{
    public class ScriptInterop
    {
        public static bool RunLogicMethod(string Method, object elem)
        {
            try
            {
                LogicalElement script = CSScriptLibrary.CSScript.Evaluator.LoadCode<LogicalElement>(Method);
                script.elem = elem;
                return script.Evaluate();
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
