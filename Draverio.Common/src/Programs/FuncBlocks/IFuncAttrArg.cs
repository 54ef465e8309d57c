/*
 * One argument of a function attribute, held as its text alongside its owning attribute.
 */
namespace Draverio.Common.Programs.FuncBlocks;

public interface  
    IFuncAttrArg
{
    IFuncAttr Parent { get; }
    string Text { get; }
}
