/*
 * Declares eight port kinds and a wrapper interface exposing one of them.
 */
namespace Draverio.Common.MotionControls.Bus
{
  public enum Enum_PortType
  {
    Serialport, EtherNet, EtherCAT, EtherCAT_Slave, Slave, MasterA, MasterB, MasterC
  }

  public interface IPortType
  {
    Enum_PortType E { get; }
  }
}
