/*
 * A replace kept as a list of find results, with its range, its find and replace formats and an
 * update flag.
 */
using System;
using Draverio.Common.Collection;

namespace Draverio.Common.Mains.Finds
  {
  public interface IReplaceTask : IQList<IFindResult>
    {
    IFindRange Range { get; }
    IFindFormat FindFormat { get; }
    IFindFormat ReplaceFormat { get; }
    bool IsUpdateReplace { get; }
    }
  }
