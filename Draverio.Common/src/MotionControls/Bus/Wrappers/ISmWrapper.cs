/*
 * Declares a sync manager entry with its index, type, settable bit size, read-only byte size and
 * PDO index text.
 */
using System;
using System.Dynamic;
using System.ComponentModel;

namespace Draverio.Common.MotionControls.Bus.Wrappers
{
  public interface ISmWrapper : INotifyPropertyChanged, IDisposable
  {
    string ConfigPdoIndex { get; }
    int Index { get; }
    string Type { get; }
    int BitSize { get; set; }
    int ByteSize { get; }
  }
}
