/*
 * The kinds of thumb info, and an entry holding a kind, data offset, target name, base type and
 * block that can be cloned.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Libraries.Ladders
  {
  public enum Enum_LibThumbInfo
    {
    OperandAddress,
    OperandIndex,
    DataAddress,
    DataIndex,
    }

  public interface ILibThumbInfo : System.ComponentModel.INotifyPropertyChanged
    {
    Enum_LibThumbInfo E { get; set; }
    int DataOffset { get; set; }
    string TargetName { get; set; }
    IValBaseType Bas { get; set; }
    int Block { get; set; }
    ILibThumbInfo Clone();
    }
  }
