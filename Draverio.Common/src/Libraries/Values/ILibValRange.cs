/*
 * A range of values given by base type, block, start and count and owned by a library; its share
 * mode is switched by two calls and read back through a wrapper interface.
 */
using System.ComponentModel;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Libraries.Values
  {
  /// <summary>
  /// Private is 0, so an unassigned value of this enum reads as Private.
  /// </summary>
  public enum Enum_LibValRangeShareMode
    {
    Private,
    Shared,
    }

  public interface ILibValRange : INotifyPropertyChanged
    {
    ILibrary Parent { get; }
    IValBaseType Bas { get; set; }
    int Block { get; set; }
    int Start { get; set; }
    int Count { get; set; }

    string Name { get; }
    ILibValRangeShareMode ShareMode { get; }

    bool IsGlobalMemory();
    bool IsPulseAllocateIndex();

    void SetPrivateMode();
    void SetShareMode();
    }

  public interface ILibValRangeShareMode
    {
    Enum_LibValRangeShareMode E { get; }
    }
  }
