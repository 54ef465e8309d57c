/*
 * Declares the Ethernet port configuration, holding the IP address and mask as int. Two read-only
 * flags report the Modbus TCP client and server roles.
 */
namespace Draverio.Common.MotionControls.Bus 
{
  public interface IEtherNetConfig : IConfigBase
  {
    #region [Property]
    IProtocolType Protocol { get; set; }
    int IPAddress { get; set; }
    int MaskCode{get; set; }
    int Port { get; set; }
    int Timeout { get; set; }
    int RetransCount { get; set; }
    bool IsModbusTcpClient { get; }
    bool IsModbusTcpServer { get; }
    #endregion
  }
}
