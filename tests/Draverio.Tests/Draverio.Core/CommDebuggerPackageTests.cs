using System.Linq;
using Draverio.Common.Programs.Modbuses;
using Draverio.Core.Programs.Modbuses;
using Xunit;

namespace Draverio.Tests.Core
{
    /// <summary>
    /// The comm debugger's packet trees, decoded as the debugger hands each received frame to
    /// Data: frame byte k sits at data[2k]. The first decode builds the tree, later ones rewrite
    /// its rows.
    /// </summary>
    public class CommDebuggerPackageTests
    {
        static byte[] Frame(params byte[] bytes)
        {
            var data = new byte[bytes.Length * 2];
            for (int i = 0; i < bytes.Length; i++) data[2 * i] = bytes[i];
            return data;
        }

        /// <summary>
        /// Modbus over a network port: a coil write cut short before its value is left undecoded,
        /// and a read reply decoded twice keeps its byte count row.
        /// </summary>
        [Fact]
        public void A_net_port_frame_cut_short_is_skipped_and_a_redecode_keeps_each_row()
        {
            var net = new CommDebuggerNetPortPackage { Protocol_Net = new CommDebuggerProtocol_Net(Enum_CommDebuggerProtocol_Net.ASCII_TCP), HandleCode = 5 };
            net.Data = Frame(0, 1, 0, 0, 0, 6, 1, 5, 0, 0x10, 0xFF);
            Assert.Empty(net.DataTree);
            net.Data = Frame(0, 1, 0, 0, 0, 6, 1, 5, 0, 0x10, 0xFF, 0x00);
            Assert.Equal("0XFF00", net.DataTree[0].Children[6].TreeData);
            net.Data = Frame(0, 1, 0, 0, 0, 6, 1, 5, 0, 0x10, 0xFF);

            var read = new CommDebuggerNetPortPackage { Protocol_Net = new CommDebuggerProtocol_Net(Enum_CommDebuggerProtocol_Net.ASCII_TCP), HandleCode = 3 };
            var reply = Frame(0, 1, 0, 0, 0, 7, 1, 3, 4, 0, 1, 0, 2);
            read.Data = reply;
            read.Data = reply;
            Assert.Equal("4", read.DataTree[0].Children[5].TreeData);
        }

        /// <summary>
        /// Modbus TCP on the serial debugger: a coil write cut short before its value is left
        /// undecoded, and a read reply decoded twice keeps its check bytes in the last row.
        /// </summary>
        [Fact]
        public void A_modbus_tcp_message_cut_short_is_skipped_and_a_redecode_keeps_each_row()
        {
            var tcp = new CommDebuggerPackage { Protocol = new CommDebuggerProtocol(Enum_CommDebuggerProtocol.Modbus_Tcp), HandleCode = 4 };
            tcp.Data = Frame(1, 5, 0, 0x10, 0xFF);
            Assert.Empty(tcp.DataTree);
            tcp.Data = Frame(1, 5, 0, 0x10, 0xFF, 0x00, 0xAB, 0xCD);
            Assert.Equal("0XFF00", tcp.DataTree[0].Children[3].TreeData);
            tcp.Data = Frame(1, 5, 0, 0x10, 0xFF);

            var read = new CommDebuggerPackage { Protocol = new CommDebuggerProtocol(Enum_CommDebuggerProtocol.Modbus_Tcp), HandleCode = 3 };
            var answer = Frame(1, 3, 2, 0x12, 0x34, 0xAB, 0xCD);
            read.Data = answer;
            read.Data = answer;
            Assert.Equal("0xABCD", read.DataTree[0].Children.Last().TreeData);
        }
    }
}
