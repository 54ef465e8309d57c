namespace Draverio.Common.Programs.FuncBlocks;

/// <summary>
/// The Doxygen document written before a function of a function block.
/// </summary>
public interface
    IFuncDoxygen
{
    string FunctionName { get; }
    string ReturnType { get; }
    string Brief { get; }
    string Return { get; }
}
