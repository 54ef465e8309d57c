/*
 * One struct member: its C name and type, its owning struct and its pointer depth.
 */
namespace Draverio.Common.Programs.FuncBlocks;

public interface  
    IFuncStructMember
{
    IFuncStruct Parent { get; }
    string CName { get; }
    string CType { get; }
    bool IsPtr { get; }
    int PtrCount { get; }
}
