/*
 * Declares an empty class that has only a parameterless constructor.
 */
namespace GarmeVia
{
    public class Converters
    {
        public Converters()
        {
        }
    }
}
