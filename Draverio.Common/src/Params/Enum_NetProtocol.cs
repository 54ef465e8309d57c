/*
 * Socket role and transport: TCP or UDP, server or client, 0 through 3.
 */
namespace Draverio.Common.Params
{
    /// <summary>
    /// Network protocol
    /// </summary>
    public enum Enum_NetProtocol
    {
        TCPServer = 0,
        TCPClient = 1,
        UDPServer = 2,
        UDPClient = 3
    }
}
