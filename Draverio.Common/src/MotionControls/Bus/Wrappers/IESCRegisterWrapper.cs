/*
 * Declares one register request to the slave controller. It holds an enable switch, a 16-bit
 * offset, a byte count, writable data bytes, and display strings for data, address and name.
 */
using System;
using System.ComponentModel;

namespace Draverio.Common.MotionControls.Bus.Wrappers
{
  public interface IESCRegisterWrapper : INotifyPropertyChanged, IDisposable
  {
    bool IsEnable { get; set; }

    UInt16 Offset { get; } // Requestは16ビットまで。
    Byte ByteCount { get; }

    // 任意の値。
    Byte[] Data { get; set; }
    String ShowData { get; }
    String Address { get; }
    String ShowName { get; }
  }
}
