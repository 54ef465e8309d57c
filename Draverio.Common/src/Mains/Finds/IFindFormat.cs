/*
 * A parsed find pattern, kept as a list of format items with its text and an error flag, that is
 * matched against units or against text from a start index and can build a replacement unit type
 * or string.
 */
using System.Collections.Generic;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.Finds
  {
  public interface IFindFormat : IQList<IFindFormatItem>
    {
    Enum_FindFormat E { get; }

    string Text { get; }
    bool IsError { get; }

    bool TextOnly { get; set; }

    bool Assert(ILadUnit unit);
    bool Assert(IStlUnit unit);
    bool Assert(IFbdUnit unit);

    /// <summary>
    /// count is an out parameter, so it is assigned whether the match succeeds or not; check the
    /// result first.
    /// </summary>
    bool Assert(string text, int start, out int count);
    bool AssertRegister(string text, int start, out int text_count, out int addr_offset);

    ILadUnitType Replace(ILadUnit unit, IFindFormat replace, IList<string> args);
    string Replace(string text, IFindFormat replace, IFindTextSegment segment);
    }
  }
