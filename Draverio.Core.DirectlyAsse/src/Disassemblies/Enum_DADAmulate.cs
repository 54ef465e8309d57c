/*
 * Two plain enums classify an action by kind, such as call, load or save, and a value by its
 * source.
 */
namespace Draverio.Core.DirectlyAsse.Disassemblies
{
    public enum Enum_DADAmulateAction
    {
        Call,
        Load,
        Save,
        Jump,
        External,
    }
    public enum Enum_DADAmulateValue
    {
        Zero,
        Integer,
        MemoryLoad,
        StackAddress,
        Operation,
        Call,
        Cases,
    }
}
