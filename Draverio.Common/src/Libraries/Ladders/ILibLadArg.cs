/*
 * One ladder argument with settable parent, id, name, data type and access, notifying on change.
 */
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Libraries.Ladders
  {
  public interface ILibLadArg : INotifyPropertyChanged
    {
    ILibLad Parent { get; set; }
    int ID { get; set; }
    string Name { get; set; }
    IValDataType Dat { get; set; }
    ILadArgAccess Acc { get; set; }
    }
  }
