/*
 * A batch replace holding a range and lists of find and replace formats; it counts replaced items
 * and is told of ladder, STL and FBD units with an index.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Mains.Finds
  {
  public interface IBatchReplaceTask
    {
    IFindRange Range { get; }
    List<IFindFormat> FindFormat { get; }
    List<IFindFormat> ReplaceFormat { get; }

    int ReplaceItemCount { get; }

    void Report(ILadUnit unit, int index);
    void Report(Programs.STLs.IStlUnit unit, int index);
    void Report(Programs.FBDs.IFbdUnit unit, int index);
    }
  }
