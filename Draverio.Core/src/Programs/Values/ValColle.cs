/*
 * Empty class holding no state and no members beyond its constructor.
 */
namespace Draverio.Core.Programs.Values
{
    public class ValColle
    {
        public ValColle()
        {
        }
    }
}
