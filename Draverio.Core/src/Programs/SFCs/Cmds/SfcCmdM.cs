/*
 * Declares a class with only an empty constructor and no behavior.
 */
namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdM
    {
        public SfcCmdM() { }
    }
}
