/*
 * Declares the base contract shared by the serial, EtherNet, EtherCAT, master and slave
 * configurations. It adds serialization, change notification and disposal to a parent link, master
 * and enable flags, port type and icon.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Draverio.Common.MotionControls.Bus
{
  public interface IConfigBase : ISerializable, INotifyPropertyChanged, IDisposable
  {
    #region [Property]
    ILocalBusConfig Parent { get; }
    bool IsMaster { get; }
    bool IsEnable { get; set; }
    IPortType PortType { get; }
    ImageSource Icon { get; }
    #endregion
  }
}
