/*
 * Turns a smell name into a new renderer for it, matching the exact, case-sensitive string;
 * "Primitive" selects PrimitiveObession and "Legend" selects the key renderer. Each call builds a
 * fresh instance, and any other name gives null, which the caller must handle.
 */
namespace NosePrintsViz
{
    class SmellFactory
    {
        internal static Smells.AbstractSmell GetSmellRender(string name)
        {
            if (name == "LargeClass") return new Smells.LargeClass();
            else if (name == "LongParameterList") return new Smells.LongParameterList();
            else if (name == "Primitive") return new Smells.PrimitiveObession();
            else if (name == "RefusedBequest") return new Smells.RefusedBequest();
            else if (name == "FeatureEnvy") return new Smells.FeatureEnvy();
            else if (name == "MiddleMan") return new Smells.MiddleMan();
            else if (name == "LongMethod") return new Smells.LongMethod();
            else if (name == "DataClumps") return new Smells.DataClumps();
            else if (name == "DataClass") return new Smells.DataClass();
            else if (name == "MessageChain") return new Smells.MessageChain();
            else if (name == "Legend") return new Smells.Legend();

            return null;
        }
    }
}
