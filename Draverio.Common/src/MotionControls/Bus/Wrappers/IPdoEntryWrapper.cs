/*
 * Declares one entry of a PDO: index, optional subindex, bit and byte size, data type, settable
 * byte and bit offsets, live data and display value. It also holds its link to a project I/O
 * target, with flags telling whether it is linked, may be linked, or may only be linked to an
 * axis.
 */
using System;
using System.Collections.Generic;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Common.MotionControls.Bus.Wrappers
{
  public interface IPdoEntryWrapper : IDisposable
  {
    IPdoWrapper Pdo { get; }
    string Name { get; }
    HexDecValue Index { get; }
    HexDecValue? SubIndex { get; }
    Int32 BitSize { get; }
    Int32 ByteSize { get; }
    string DataType { get; }
    UInt16 ByteOffset { get; set; }
    UInt16 BitOffset { get; set; }  //こっちはBoolOffset。
    bool IsReady { get; set; }
    Byte[] Data { get; set; }
    String ShowValue { get; }

    Int32 ByteCount { get; }
    Boolean IsBool { get; }
    Boolean IsInput { get; }

    MappedSourceType Type { get; }
    IEnumerable<ISupportedCategory> SupportedCategories { get; }
    IIOMapped Mapped { get; set; }
    Boolean IsLinkToAxis { get;}
    Boolean CanOnlyLinkToAxis { get; }
    Boolean CanLinkToAxis { get; }
    string MappedMessage { get; }

    void RaisePropertyChanged(string propname);
  }
}
