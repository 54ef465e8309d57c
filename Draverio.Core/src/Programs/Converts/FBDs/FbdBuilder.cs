/*
 * Declares an internal class with no state and only an empty public constructor.
 */
namespace Draverio.Core.Programs.Converts.FBDs
{
    class FbdBuilder
    {
        public FbdBuilder()
        {

        }
    }
}
