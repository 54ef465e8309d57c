/*
 * A library block that lists its functions, points back to its library, and notifies before and
 * after property changes.
 */
using System;
using System.ComponentModel;
using Draverio.Common.Collection;

namespace Draverio.Common.Libraries.FuncBlocks
  {
  public interface ILibFuncBlock : IQList<ILibFunc>, IDisposable,
    INotifyPropertyChanging, INotifyPropertyChanged
    {
    ILibrary Parent { get; set; }
    string Name { get; set; }
    string Path { get; set; }
    string CallmEntryName { get; set; }
    string Callm8EntryName { get; set; }
    }
  }
