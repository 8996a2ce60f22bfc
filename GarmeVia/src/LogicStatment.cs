/*
 * Keeps a named boolean expression and its namespace list as an SQLite row, and turns them into C#
 * source text for a class whose Evaluate method returns that expression.
 */
using SQLite;
using System.Linq;

namespace GarmeVia
{
    public class LogicStatment
    {
        public LogicStatment()
        {
            Name = "";
            Code = "";
            Librarys = "";
        }
        [Unique]
        [SQLite.PrimaryKey]

        public string Name { get; set; }
        public string Code { get; set; }
        public string Librarys { get; set; }

        public string BuildClass(string vars)
        {
            // The vars text goes in ahead of the expression and gets a closing semicolon, so it
            // can declare locals the expression reads.
            string codefunc = "IHost HOST = FenrobexHost.GetHost;\n" + vars + ";";
            // Code is placed right after return, so it must be one bool expression without a
            // trailing semicolon.
            string result = "public class myClass\n{\n" +
                         "public bool Evaluate()\n{\n" +
                         codefunc + "\n" +
                         "return " + Code + ";\n" +
                         "}\n" +
                         "public object elem { get; set; }\n"
                         + "}";

            // The using directives are put first because C# needs them before any type
            // declaration.
            return (BuildLibrarys() + "\n" + result);
        }
        private string BuildLibrarys()
        {
            string resultLibs = "using System;\nusing GarmeVia;";

            // Each Librarys entry becomes a using directive after System and GarmeVia.
            foreach (string lib in Librarys.ToList(";"))
                resultLibs += $"\nusing {lib};";

            return resultLibs;
        }

    }
}
