/*
 * Declares one slave's status row under an EtherCAT configuration: a byte id, a settable
 * controller status and its display text.
 */
using System;
using System.ComponentModel;
using Draverio.Common.MotionControls.Parser.ESI.ESC;

namespace Draverio.Common.MotionControls.Bus.Wrappers
{
  public interface ISlaveStatusWrapper : IDisposable, INotifyPropertyChanged
  {
    IEtherCatConfig Parent { get; }
    IESCStatus Status { get; set; }
    string ShowStatus { get; }
    Byte ID { get; }
  }
}
