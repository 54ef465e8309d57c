/*
 * One element of a find pattern: its kind, id, text and argument list, the instruction types and
 * value bounds it accepts, tests against values, unit types and text, text builders that shift a
 * value by deltas, and replacers for unit types and values.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.Finds
  {
  public interface IFindFormatItem
    {
    Enum_FindFormatItem E { get; }
    int ID { get; }
    string Text { get; }
    IList<object> Args { get; }
    bool IsAnyone { get; }
    bool IsError { get; }

    Enum_ILadUnitType LadType { get; }
    Enum_IStlUnitType StlType { get; }
    Enum_IFbdUnitType FbdType { get; }
    Enum_IValBaseType Bas { get; }
    int Start { get; }
    int End { get; }
    double StartValue { get; }
    double EndValue { get; }
    Enum_IValBaseType Vzb { get; }
    int VzStart { get; }
    int VzEnd { get; }
    Enum_IValAccessType Access { get; }

    int ArgStart { get; }
    int ArgEnd { get; }

    bool Assert(ILadVal val);
    bool Assert(IFbdVal val);
    bool Assert(ILadUnitType type);
    bool Assert(IFbdUnitType type);
    bool Assert(IStlUnitType type);
    bool Assert(string text);

    /// <summary>
    /// This test reports where the match was found through index, while the next one takes a start
    /// and reports only count.
    /// </summary>
    bool Assert(string text, out int index, out int count);
    bool Assert(string text, int start, out int count);

    string GetText(ILadVal val);
    /// <summary>
    /// These overloads differ only in an int or a double delta, so an integer argument such as 1
    /// binds here and 1.0 binds the double form.
    /// </summary>
    string GetText(ILadVal val, int valdelta);
    string GetText(ILadVal val, double valdelta);
    string GetTextToReplaceAddressOnly(ILadVal val, int idxdelta, int vzidelta);
    string GetText(ILadVal val, int idxdelta, int vzidelta, int argdelta);

    ILadUnitType Replace(ILadUnitType type);
    IStlUnitType Replace(IStlUnitType type);
    IFbdUnitType Replace(IFbdUnitType type);

    string Replace(ILadVal val, IFindFormatItem replace);
    }
  }
