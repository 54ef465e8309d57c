using System;
using System.Collections.Generic;
using System.ComponentModel;
using EsiPdo = Draverio.Common.MotionControls.Parser.ESI.IPdoType;
using EsiNameType = Draverio.Common.MotionControls.Parser.ESI.Base.NameType;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Common.MotionControls.Bus.Wrappers
{
  /// <summary>
  /// A PDO of an EtherCAT slave. It is RxPdo or TxPdo, and it may be bound to a sync manager.
  /// </summary>
  public interface IPdoWrapper : INotifyPropertyChanged, IDisposable
  {
    IEtherCatSlave Parent { get; }
    string ModuleType { get; }
    /// <summary>
    /// Can only be set, so the source PDO cannot be read back through this interface.
    /// </summary>
    EsiPdo Pdo { set; }
    IList<IPdoEntryWrapper> Entries { get; }
    IList<HexDecValue> Excludes { get; }

    //[Index, index, i, pro, type]
    HexDecValue Index { get; }

    //[Size, BitSize, bit, Bit of sec]
    int BitSize { get; }

    //[ByteSize]
    int ByteSize { get; }

    //[Name]
    EsiNameType Name { get; }

    //if exists : fixed
    //            * is master
    //[Sm]
    int? Sm { get; }
    ISmWrapper SmWrapper { get; set; }
    bool IsRxPdo { get; }
    bool IsTxPdo { get; }
  }
}
