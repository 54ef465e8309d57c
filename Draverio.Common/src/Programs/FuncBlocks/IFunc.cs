using System;
using System.Collections.Generic;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Collection;
using Draverio.Extensions;

namespace Draverio.Common.Programs.FuncBlocks;

/// <summary>
/// These are flags, so one argument can be both Unsigned and Static.
/// </summary>
[Flags]
public enum
    Enum_FuncArg
{
    None = 0,
    Unsigned = 0x0001,
    Static = 0x0002,
    Struct = 0x0004
}

/// <summary>
/// A function declared in a function-block source, and the list of its arguments.
/// </summary>
public interface
    IFunc
    :
    IQList<IFuncArg>
{
    IFuncBlock Parent { get; }
    string Name { get; }
    IFuncArg ReturnType { get; }
    string Comment { get; }
    /// <summary>
    /// Index and Length give the span of the declaration in the source text, and AttrIndex and
    /// AttrLength give the span of its attributes.
    /// </summary>
    int Index { get; }
    int Length { get; }
    bool CanCALLM { get; }
    int CID { get; set; }
    IEnumerable<IFuncAttr> Attributes { get; }
    int AttrIndex { get; }
    int AttrLength { get; }
    /// <summary>
    /// CannotUsedReason gives the text shown when CanUse returns false.
    /// </summary>
    bool CanUse( IFuncAttr attr );
    string CannotUsedReason( IFuncAttr attr );
    ILadUnitType GetLadType();
    /// <summary>
    /// The Doxygen document written before the function, or null.
    /// </summary>
    IFuncDoxygen Document { get; set; }
    /// <summary>
    /// Builds a document from the function's signature.
    /// </summary>
    void CreateDoxygenDocument();
    /// <summary>
    /// The span of the whole function in the source, its document and attributes included
    /// (036 replaces it with the generated code).
    /// </summary>
    bool GetWholeRange( out int start, out int count );
}
