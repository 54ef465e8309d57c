/*
 * Declares an object dictionary entry of a slave: a fixed index with a settable optional subindex,
 * name, data type and raw data bytes. It also has nullable access, category and PDO-mapping flags,
 * with text forms for display.
 */
using System;
using System.ComponentModel;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Common.MotionControls.Bus.Wrappers
{
  public interface IObjectItemWrapper : IDisposable, INotifyPropertyChanged
  {
    HexDecValue Index { get; }
    HexDecValue? SubIndex { get; set; }
    String ShowIndex { get; }

    String Name { get; }
    String DataType { get; }
    Byte[] Data { get; set; }
    Int32 ByteCount { get; }
    String ShowValue { get; }
    Access_Flag? Access { get; }
    Category_Flag? Category { get; }
    PdoMapping_Flag? PdoMapping { get; }
    String ShowFlag { get; }
  }
}
