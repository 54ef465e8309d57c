/*
 * A library ladder that points back to its library and carries two parallel sets of entry name,
 * address and occupied size, one for init and one for data, together with two thumb-info lists, an
 * argument count with lookup by id, and its unit type for a given kind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Libraries.Ladders
  {
  public interface ILibLad : IDisposable,
    INotifyPropertyChanging, INotifyPropertyChanged
    {
    ILibrary Parent { get; set; }
    string Name { get; set; }
    string Path { get; set; }
    string Comment { get; set; }

    string InitEntryName { get; set; }
    int InitAddress { get; set; }
    int InitOccupied { get; set; }

    string DataEntryName { get; set; }
    int DataAddress { get; set; }
    int DataOccupied { get; set; }

    IList<ILibThumbInfo> InitThumbInfos { get; }
    IList<ILibThumbInfo> ThumbInfos { get; }

    int ArgCount { get; }

    ILibLadArg GetArg(int id);
    ILadUnitType GetLadType(Enum_ILadUnitType enumtype);
    }
  }
