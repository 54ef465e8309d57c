/*
 * A single call that returns the read text as one string.
 */
using System.Collections.Concurrent;

namespace Draverio.Common.IO
  {
  public interface IAllLinesProvider
    {
    string ReadAllLines();
    }
  }
