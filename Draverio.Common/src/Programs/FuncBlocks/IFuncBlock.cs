/*
 * Describes a code block within a project: its source text, path and name, the functions it yields
 * when enumerated, the code tree built over it, an optional editor view, and a difference record
 * and list. It implements IBinaryObject, is disposable, and raises property notifications plus a
 * CodeChanged event. The Get lookups return the variables, defines, defaults, keywords, structs
 * and typedefs of the block, and GetVars and GetDefines read them from a character list at an
 * index.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Collection;
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.FuncBlocks;

/// <summary>
/// Handler signature for the CodeChanged event.
/// </summary>
public delegate void FuncBlockChangedEventHandler(object sender, FuncBlockChangedEventArgs e);

public interface
    IFuncBlock
    :
	IEnumerable<IFunc>,
    INotifyPropertyChanging,
    INotifyPropertyChanged,
    IDisposable,
    IBinaryObject
{
    IProject Parent { get; }
    string Name { get; set; }
    string RealName { get; }
    string Code { get; set; }
    string Path { get; set; }
	bool IsLib { get; set; }
    bool IsMacroList { get; }
    bool IsVisibled { get; set; }
    int CLineStart { get; set; }
    int KeyID { get; set; }
    IFuncBlockView View { get; set; }
    ICodeTree Tree { get; }
    IFuncBlockDifference Difference { get; set; }
    IList<IFuncBlockDifference> DifferenceList { get; set; }
    IList<IFuncArg> GetVars(IList<char> _text, int _index);
    IList<IFuncDefine> GetDefines(IList<char> _text, int _index);
    IList<IFuncDefault> GetDefaults();
    IList<IFuncKeyword> GetKeywords();
    IList<IFuncStruct> GetStructs();
    IList<IFuncTypedef> GetTypedefs();

    event FuncBlockChangedEventHandler CodeChanged;

    /// <summary>
    /// Takes an edit's index, length and delta with the new characters, the same arguments
    /// ICodeTree.IvChange takes.
    /// </summary>
    void IvChange(int _index, int _length, int _delta, IList<char> _text);
}
