/*
 * Describes a code tree node that is itself a list of child nodes, with a parent, a format, a
 * pair, and a span made of Index and Length plus a Delta. IvReset takes the whole text, while
 * IvChange takes an edit's index, length, delta and characters. Search finds a node by character
 * index. The Cut methods take substrings of a character list, and two of them are bounded by an
 * ishit test that moves the index passed by ref.
 */
using System;
using System.Collections.Generic;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.FuncBlocks.Trees;

public interface ICodeTree : IQList<ICodeTree>, IDisposable
{
    ICodeTree Parent { get; set; }
    ICodeTreeFormat Format { get; set; }
    ICodeTreePair Pair { get; set; }
    int Index { get; set; }
    int Length { get; set; }
    int Delta { get; set; }
    int Left { get; }
    int Right { get; }
    void IvReset(string text);
    void IvChange(int _index, int _length, int _delta, IList<char> text);
    bool Inside(int _index);
    bool PairLeftHit(int _index);
    bool PairRightHit(int _index);
    ICodeTree Search(int _index);
    ICodeTree SearchFace(string _text, int _index);
    bool IsTabZone();
    int GetTabHeight();
    bool IsOneline();
    void PrintForDebug(int level);
    void UpdateDelta();
    bool CanFuncArgs();
    bool CanFuncCode();
    bool CanFuncAttr();
    bool CanSpace();
    bool CanComment();
    string Cut(IList<char> text, int i0, int i1);
    string CutIn(IList<char> text);
    string CutLeft(IList<char> text, int i);
    string CutRight(IList<char> text, int i);
    string CutLeft(IList<char> text, Func<ICodeTree, bool> ishit, ref int i);
    string CutRight(IList<char> text, Func<ICodeTree, bool> ishit, ref int i);
}
