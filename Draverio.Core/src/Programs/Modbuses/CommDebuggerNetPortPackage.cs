/*
 * Holds one packet's raw bytes for a debugger view and turns them into a tree of labelled fields
 * for display. Setting Data raises change notices and then either builds the tree from scratch
 * with ReFreshTree when it is empty, or rewrites the values of the existing nodes in place with
 * PopulateData. Both decoders read field byte n from data[2n], so every offset in the code is
 * twice the field's byte position. Which fields appear depends on protocol_net.E and, for the
 * Modbus TCP kinds, on handlecode. Protocol_Net and HandleCode must therefore be set before Data,
 * because their setters trigger nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Modbuses.Codes;
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.Modbuses {
    /// <summary>
    /// Implements INotifyPropertyChanged so bindings see Stat, Length, Data, DataString and
    /// DataTree change; Protocol_Net and HandleCode raise no notice when assigned.
    /// </summary>
    public class CommDebuggerNetPortPackage : ICommDebuggerPackage, INotifyPropertyChanged {
        /// <summary>
        /// Starts as ReceivedOk; the setter replaces it and raises "Stat".
        /// </summary>
        private CommDebuggerPackageReceiveStat stat =
            new CommDebuggerPackageReceiveStat(Enum_CommDebuggerPackageReceiveStat.ReceivedOk);
        public CommDebuggerPackageReceiveStat Stat {
            get => stat;
            set {
                stat = value;
                IvProp("Stat");
            }
        }

        /// <summary>
        /// Its setter raises "Length" only and does not rebuild the tree; PopulateData's ASCII_TCP
        /// read branch compares data.Length against this value.
        /// </summary>
        private int length = 0;
        public int Length {
            get => length;
            set {
                length = value;
                IvProp("Length");
            }
        }

        /// <summary>
        /// Read by ReFreshTree and PopulateData to choose the layout to decode. Changing it does
        /// not rebuild the tree, and PopulateData writes to child indices that were built for
        /// whatever value was in force when the tree was made.
        /// </summary>
        private CommDebuggerProtocol_Net protocol_net;
        public CommDebuggerProtocol_Net Protocol_Net {
            get => protocol_net;
            set { protocol_net = value; }
        }


        /// <summary>
        /// Starts at -1 and is compared against Enum_ModBusHandleCode values to pick the Modbus
        /// field layout. Its setter raises nothing, so it must hold the right code before Data is
        /// assigned.
        /// </summary>
        private int handlecode = -1;
        public int HandleCode {
            get => handlecode;
            set { handlecode = value; }
        }

        /// <summary>
        /// Raw packet bytes. The decoders read only even indices, so field byte n sits at data[2n]
        /// and a six-byte MAC spans data[0] to data[10].
        /// </summary>
        private byte[] data;
        public byte[] Data {
            get => data;
            // Assigning Data immediately runs IvData, which decodes the new bytes into DataTree,
            // so protocol and handle code must already be in place. Assigning null still raises
            // the notices but leaves the tree as it was, since both decoders return on null.
            set {
                data = value;
                IvData();
            }
        }

        /// <summary>
        /// Builds hex text from every second byte starting at index 0, each written as two
        /// upper-case hex digits plus a space. For bytes {0x01,0x00,0xAB,0x00} it yields "01 AB ".
        /// Null or empty data gives an empty string.
        /// </summary>
        public string DataString {
            get {
                StringBuilder eStr = new StringBuilder();
                if (data == null)
                    return eStr.ToString();

                if (data.Length == 0)
                    return eStr.ToString();

                // The step of 2 skips the odd indices, matching the even-index layout the tree
                // decoders use.
                for (int i = 0; i < data.Length; i = i + 2) {
                    eStr.Append(string.Format("{0:X2} ", data[i]));
                }
                return eStr.ToString();
            }
        }

        /// <summary>
        /// Holds at most one root node. ReFreshTree clears it before adding, and PopulateData
        /// clears it and re-adds the same root.
        /// </summary>
        private ObservableCollection<DataTreeItem>
            datatree = new ObservableCollection<DataTreeItem>();
        public ObservableCollection<DataTreeItem> DataTree =>
            datatree;

        /// <summary>
        /// One display node: Name is a label and TreeData the formatted value. Level is 0 by
        /// default, 1 for the TCP flags node and 2 for each of its bit nodes. Items raise no change
        /// notices of their own.
        /// </summary>
        public class DataTreeItem {
            private string name;
            public string Name {
                get => name;
                set { name = value; }
            }


            private string treedata;
            public string TreeData {
                get => treedata;
                set { treedata = value; }
            }

            private int level = 0;
            public int Level {
                get => level;
                set { level = value; }
            }

            private ObservableCollection<DataTreeItem>
                children = new ObservableCollection<DataTreeItem>();
            public ObservableCollection<DataTreeItem> Children {
                get => children;
                set { children = value; }
            }
        }

        /// <summary>
        /// Rebuilds DataTree from scratch. It clears the tree, creates a root, appends child nodes
        /// block by block (MAC and EtherType, then the IP header fields, then the protocol-specific
        /// part) and adds the root only at the end. Any check that fails returns before that add,
        /// leaving DataTree empty, so IvDataTree calls ReFreshTree again on the next Data. The
        /// child order built here fixes the indices PopulateData writes to.
        /// </summary>
        public void ReFreshTree() {
            // Returns before the clear, so a direct call with no data keeps the current tree.
            if (data == null || data.Length == 0)
                return;
            if (datatree.Count != 0)
                datatree.Clear();

            // For None the tree has already been cleared, and nothing is added or notified.
            if (protocol_net.E == Enum_CommDebuggerProtocol_Net.None) {
                return;
            }

            // The root's Name is the string form of protocol_net.E.
            var ParentItem = new DataTreeItem();
            ParentItem.Name = (protocol_net.E).ToString();
            ParentItem.Level = 0;

            // These four share the leading block of 14 bytes at even offsets 0 to 26, so at least
            // 27 entries are needed for data[26] to exist.
            if (protocol_net.E == Enum_CommDebuggerProtocol_Net.TCP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.UDP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.ARP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.ICMP) {
                // A short array returns here after the clear, so DataTree stays empty until a
                // later Data assignment triggers another rebuild.
                if (data.Length < 27) {
                    return;
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_DMAC);
                    // Six bytes at data[0..10], step 2, joined with colons, e.g.
                    // 00:1A:2B:3C:4D:5E.
                    chitem.TreeData = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                        data[0], data[2], data[4], data[6], data[8], data[10]);
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_SMAC);
                    chitem.TreeData = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                        data[12], data[14], data[16], data[18], data[20], data[22]);
                    ParentItem.Children.Add(chitem);
                }


                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_EtherType);
                    // Two bytes at data[24] and data[26] shown as one hex word, e.g. 0X0800.
                    chitem.TreeData = string.Format("0X{0:X2}{1:X2}", data[24], data[26]);
                    ParentItem.Children.Add(chitem);
                }
            }
            // ARP is left out here because its bytes from data[28] on are read as ARP fields in
            // the switch below. The 67-entry minimum makes data[66], the last address byte, exist.
            if (protocol_net.E == Enum_CommDebuggerProtocol_Net.TCP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.UDP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.ICMP) {
                if (data.Length < 67) {
                    return;
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_Ver);
                    // High nibble of data[28]: for 0x45 this gives 4, and the next node's low
                    // nibble gives 5.
                    chitem.TreeData = string.Format("{0}",
                        ((data[28] & 0xF0) >> 4));
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_IHL);
                    chitem.TreeData = string.Format("{0}",
                        (data[28] & 0x0F));
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_ToS);
                    chitem.TreeData = string.Format("0X{0:X2}",
                        data[30]);
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_TotLen);
                    // Two bytes combined big-endian: data[32]=0x00 and data[34]=0x54 give 84. The
                    // ICMP and TCP/UDP cases reuse this value to size the payload.
                    chitem.TreeData = string.Format("{0}",
                        (data[32] << 8) + (data[34]));
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_ID);
                    chitem.TreeData = string.Format("0X{0:X2}{1:X2}",
                        data[36], data[38]);
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_Frag_Off);
                    chitem.TreeData = string.Format("0X{0:X2}{1:X2}",
                        data[40], data[42]);
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_TTL);
                    chitem.TreeData = string.Format("{0}", data[44]);
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_Protocol);
                    chitem.TreeData = string.Format("{0:X2}", data[46]);
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_Header_Checksum);
                    chitem.TreeData = string.Format("0X{0:X2}{1:X2}", data[48], data[50]);
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_IP_SPA);
                    chitem.TreeData = string.Format("{0}.{1}.{2}.{3}",
                        data[52], data[54], data[56], data[58]);
                    ParentItem.Children.Add(chitem);
                }

                {
                    var chitem = new DataTreeItem();
                    chitem.Name = string.Format(Resources.CommDebugger_Package_IP_DPA);
                    chitem.TreeData = string.Format("{0}.{1}.{2}.{3}",
                        data[60], data[62], data[64], data[66]);
                    ParentItem.Children.Add(chitem);
                }
            }

            // Adds the protocol-specific nodes. RTU_TCP and ASCII_TCP skipped both blocks above,
            // so their fields start at data[0]. Any other value of protocol_net.E falls to
            // default, and the root is added with no children.
            switch (protocol_net.E) {
                case Enum_CommDebuggerProtocol_Net.ARP: {
                    // 83 entries are needed because the last field read is data[82].
                    if (data.Length < 83) {
                        return;
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_HTYPE);
                        // ARP fields follow the leading block directly: two-byte words at
                        // data[28..34], single bytes at data[36] and data[38], a word at
                        // data[40..42], then sender MAC at data[44..54], sender address at
                        // data[56..62], target MAC at data[64..74] and target address at
                        // data[76..82].
                        chitem.TreeData = string.Format("0X{0:X2}{1:X2}",
                            data[28], data[30]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_EtherType);
                        chitem.TreeData = string.Format("0X{0:X2}{1:X2}",
                            data[32], data[34]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_HLEN);
                        chitem.TreeData = string.Format("{0}",
                            data[36]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_PLEN);
                        chitem.TreeData = string.Format("{0}",
                            data[38]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_Opcode);
                        chitem.TreeData = string.Format("0X{0:X2}{1:X2}",
                            data[40], data[42]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_SHA);
                        chitem.TreeData = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                            data[44], data[46], data[48], data[50], data[52], data[54]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ARP_SPA);
                        chitem.TreeData = string.Format("{0}.{1}.{2}.{3}",
                            data[56], data[58], data[60], data[62]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_THA);
                        chitem.TreeData = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                            data[64], data[66], data[68], data[70], data[72], data[74]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ARP_TPA);
                        chitem.TreeData = string.Format("{0}.{1}.{2}.{3}",
                            data[76], data[78], data[80], data[82]);
                        ParentItem.Children.Add(chitem);
                    }
                    break;
                }
                case Enum_CommDebuggerProtocol_Net.ICMP: {
                    // ICMP fields start at data[68], right after the IP header nodes; the fixed
                    // fields end at data[82].
                    if (data.Length < 85) {
                        return;
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ICMP_Type);
                        chitem.TreeData = string.Format("0x{0:X2}",
                            data[68]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ICMP_Code);
                        chitem.TreeData = string.Format("0x{0:X2}",
                            data[70]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ICMP_Checksum);
                        chitem.TreeData = string.Format("0x{0:X2}{1:X2}",
                            data[72], data[74]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ICMP_ID);
                        // Two bytes combined and shown as four hex digits: 0x00 and 0x01 give
                        // 0001.
                        chitem.TreeData = string.Format("{0:X4}",
                            (data[76] << 8) + (data[78]));
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ICMP_SeqNum);
                        chitem.TreeData = string.Format("{0:X4}",
                            (data[80] << 8) + (data[82]));
                        ParentItem.Children.Add(chitem);
                    }

                    // The Data node is added only if the whole payload is present. Otherwise the
                    // method returns before the root is added, leaving DataTree empty even though
                    // the fixed ICMP fields were decoded.
                    try {
                        string DataInfo = "";
                        // Payload size is the total length from data[32] and data[34] minus 28: a
                        // total of 84 gives 56.
                        int dataLength = ((data[32] << 8) + (data[34])) - 28;
                        // With 56 payload bytes the array needs at least 56*2+84 = 196 entries.
                        // Payload byte i is read from data[84+2i], so the last read is data[194].
                        // A total below 28 makes dataLength negative: the check passes, the loop
                        // runs zero times, and an empty Data node is added.
                        if (data.Length < dataLength * 2 + 84) {
                            return;
                        }
                        // Builds space-separated two-digit hex by string concatenation, one entry
                        // per payload byte.
                        for (int i = 0; i < dataLength; i++) {
                            DataInfo += string.Format("{0:X2} ", data[84 + 2 * i]);
                        }

                        ParentItem.Children.Add(new DataTreeItem() { Name = "Data", TreeData = DataInfo });
                    }
                    catch (Exception) {
                        return;
                    }
                    break;
                }
                // UDP packets are decoded with the same offsets and labels as TCP.
                case Enum_CommDebuggerProtocol_Net.TCP:
                case Enum_CommDebuggerProtocol_Net.UDP: {
                    // The fixed fields read below end at data[106].
                    if (data.Length < 107) {
                        return;
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_TPC_SrcPort);
                        chitem.TreeData = string.Format("{0}",
                            (data[68] << 8) + (data[70]));
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_TPC_DstPort);
                        chitem.TreeData = string.Format("{0}",
                            (data[72] << 8) + (data[74]));
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_TPC_SeqNum);
                        // Four bytes are combined big-endian into an int. A first byte of 0x80 or
                        // more shifts into the sign bit, so the value prints as negative.
                        chitem.TreeData = string.Format("{0}",
                            (data[76] << 24) + (data[78] << 16) + (data[80] << 8) + (data[82]));
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_TPC_ACKNum);
                        chitem.TreeData = string.Format("{0}",
                            (data[84] << 24) + (data[86] << 16) + (data[88] << 8) + (data[90]));
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_TPC_HdrLen);
                        // Masks the high nibble without shifting it, so a byte of 0x50 prints as
                        // 50.
                        chitem.TreeData = string.Format("{0:X2}",
                            (data[92] & (0xF0)));
                        ParentItem.Children.Add(chitem);

                        chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_TPC_Flags);
                        // Sum of the low nibble of data[92] and the whole byte at data[94],
                        // printed as hex: 0x50 and 0x18 give 18, while 0x51 and 0x18 give 19.
                        // Level 1 marks this node as the parent of the eight bit nodes below.
                        chitem.TreeData = string.Format("{0:X2}",
                            ((data[92] & (0X0F)) + data[94]));
                        chitem.Level = 1;

                        {
                            var cchitem = new DataTreeItem();
                            cchitem.Name = string.Format(Resources.CommDebugger_Package_TPC_CWR);
                            // Each bit node isolates one bit of data[94] and divides by its weight
                            // to get 0 or 1, placing that digit in its own slot of a dotted
                            // pattern. For 0x18 the ACK and PSH nodes show 1 and the other six
                            // show 0. The order from 0x80 down to 0x01 fixes Children[0..7] for
                            // PopulateData.
                            cchitem.TreeData = string.Format(". . . . {0} . . . . . . .",
                                ((data[94] & (0X80)) / 128));
                            cchitem.Level = 2;
                            chitem.Children.Add(cchitem);
                        }

                        {
                            var cchitem = new DataTreeItem();
                            cchitem.Name = string.Format(Resources.CommDebugger_Package_TPC_ECE);
                            cchitem.TreeData = string.Format(". . . . . {0} . . . . . .",
                                ((data[94] & (0X40)) / 64));
                            cchitem.Level = 2;
                            chitem.Children.Add(cchitem);
                        }

                        {
                            var cchitem = new DataTreeItem();
                            cchitem.Name = string.Format(Resources.CommDebugger_Package_TPC_URG);
                            cchitem.TreeData = string.Format(". . . . . . {0} . . . . .",
                                ((data[94] & (0X20)) / 32));
                            cchitem.Level = 2;
                            chitem.Children.Add(cchitem);
                        }

                        {
                            var cchitem = new DataTreeItem();
                            cchitem.Name = string.Format(Resources.CommDebugger_Package_TPC_ACK);
                            cchitem.TreeData = string.Format(". . . . . . . {0} . . . .",
                                ((data[94] & (0X10)) / 16));
                            cchitem.Level = 2;
                            chitem.Children.Add(cchitem);
                        }

                        {
                            var cchitem = new DataTreeItem();
                            cchitem.Name = string.Format(Resources.CommDebugger_Package_TPC_PSH);
                            cchitem.TreeData = string.Format(". . . . . . . . {0} . . .",
                                ((data[94] & (0X08)) / 8));
                            cchitem.Level = 2;
                            chitem.Children.Add(cchitem);
                        }

                        {
                            var cchitem = new DataTreeItem();
                            cchitem.Name = string.Format(Resources.CommDebugger_Package_TPC_RST);
                            cchitem.TreeData = string.Format(". . . . . . . . . {0} . .",
                                ((data[94] & (0X04)) / 4));
                            cchitem.Level = 2;
                            chitem.Children.Add(cchitem);
                        }

                        {
                            var cchitem = new DataTreeItem();
                            cchitem.Name = string.Format(Resources.CommDebugger_Package_TPC_SYN);
                            cchitem.TreeData = string.Format(". . . . . . . . . . {0} .",
                                ((data[94] & (0X02)) / 2));
                            cchitem.Level = 2;
                            chitem.Children.Add(cchitem);
                        }

                        {
                            var cchitem = new DataTreeItem();
                            cchitem.Name = string.Format(Resources.CommDebugger_Package_TPC_FIN);
                            cchitem.TreeData = string.Format(". . . . . . . . . . . {0}",
                                ((data[94] & (0X01)) / 1));
                            cchitem.Level = 2;
                            chitem.Children.Add(cchitem);
                        }

                        // The flags node is added after its eight children. It sits at index 19 of
                        // the root, with window size, checksum and urgent pointer at 20 to 22 and
                        // Data at 23.
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_TPC_WndSize);
                        chitem.TreeData = string.Format("{0}",
                            (data[96] << 8) + (data[98]));
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_TPC_Checksum);
                        chitem.TreeData = string.Format("0x{0:X2}{1:X2}", data[100], data[102]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_TPC_URGPtr);
                        chitem.TreeData = string.Format("0x{0:X2}{1:X2}", data[104], data[106]);
                        ParentItem.Children.Add(chitem);
                    }

                    // Any read past the end of data throws inside this try, and the catch returns
                    // before the root is added, so DataTree stays empty.
                    try {
                        string DataInfo = "";
                        // Payload size is the total length minus 40: a total of 60 gives 20 bytes,
                        // read from data[108+2i], so the last read is data[146].
                        int dataLength = ((data[32] << 8) + (data[34])) - 40;
                        if (data.Length < dataLength * 2 + 106) {
                            return;
                        }
                        for (int i = 0; i < dataLength; i++) {
                            DataInfo += string.Format("{0:X2} ", data[108 + 2 * i]);
                        }

                        ParentItem.Children.Add(new DataTreeItem() { Name = "Data", TreeData = DataInfo });
                    }
                    catch (Exception) {
                        return;
                    }
                    break;
                }
                case Enum_CommDebuggerProtocol_Net.RTU_TCP: {
                    // Fields start at data[0]: the TID, PID, Length and UID nodes take
                    // data[0..12], the handle code byte is data[14], and two words follow at
                    // data[16..22], so at least 24 entries are required.
                    if (data.Length < 24) {
                        return;
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ModbusTCP_TID);
                        // Two bytes combined big-endian, e.g. 0x00 and 0x05 give 5.
                        chitem.TreeData = string.Format("{0}",
                            (data[0] << 8) + data[2]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ModbusTCP_PID);
                        chitem.TreeData = string.Format("0X{0:X2}{1:X2}", data[4], data[6]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ModbusTCP_Length);
                        chitem.TreeData = string.Format("{0}", (data[8] << 8) + data[10]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ModbusTCP_UID);
                        chitem.TreeData = string.Format("{0}", data[12]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_HandleCode);
                        chitem.TreeData = string.Format("0X{0:X2}", data[14]);
                        ParentItem.Children.Add(chitem);

                        chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_StartAddress);
                        chitem.TreeData = string.Format("{0}", (data[16] << 8) + data[18]);
                        ParentItem.Children.Add(chitem);

                        // The second word is labelled a register value for PresetSigleCoil and
                        // PresetSingleHoldRegister, and a register count for every other handle
                        // code. The choice uses the handlecode field, not the byte at data[14].
                        if (handlecode == (int)Enum_ModBusHandleCode.PresetSigleCoil ||
                            handlecode == (int)Enum_ModBusHandleCode.PresetSingleHoldRegister) {
                            chitem = new DataTreeItem();
                            chitem.Name = string.Format(Resources.CommDebugger_Package_RegisterValue);
                            chitem.TreeData = string.Format("{0}", (data[20] << 8) + data[22]);
                            ParentItem.Children.Add(chitem);
                        } else {
                            chitem = new DataTreeItem();
                            chitem.Name = string.Format(Resources.CommDebugger_RegisterCount);
                            chitem.TreeData = string.Format("{0}", (data[20] << 8) + data[22]);
                            ParentItem.Children.Add(chitem);
                        }


                        // For these two codes a byte count at data[24] is followed by that many
                        // bytes at data[26+2i]; a count of 4 reads data[26], [28], [30] and [32].
                        // A read past the end throws, and the catch clears DataTree and returns,
                        // so no partial tree is shown.
                        if (handlecode == (int)Enum_ModBusHandleCode.PresetMultipleCoils ||
                            handlecode == (int)Enum_ModBusHandleCode.PresetMultipleRegisters) {
                            try {
                                int dataCount = data[24];
                                string dataValue = "";

                                for (int i = 0; i < dataCount; i++) {
                                    dataValue += string.Format("{0:X2} ", data[26 + 2 * i]);
                                }

                                chitem = new DataTreeItem();
                                chitem.Name = string.Format(Resources.CommDebugger_Package_ByteCount);
                                chitem.TreeData = string.Format("{0}", data[24]);
                                ParentItem.Children.Add(chitem);

                                chitem = new DataTreeItem();
                                chitem.Name = string.Format(Resources.CommDebugger_Package_RegisterValue);
                                chitem.TreeData = dataValue;
                                ParentItem.Children.Add(chitem);
                            }
                            catch (Exception) {
                                DataTree.Clear();
                                return;
                            }
                        }
                    }
                    break;
                }
                case Enum_CommDebuggerProtocol_Net.ASCII_TCP: {
                    // 20 entries cover the header up to data[14] and the byte at data[16]; the
                    // write codes below need 23 for the two words at data[16..22].
                    if (data.Length < 20) {
                        return;
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ModbusTCP_TID);
                        chitem.TreeData = string.Format("{0}",
                            (data[0] << 8) + data[2]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ModbusTCP_PID);
                        chitem.TreeData = string.Format("0X{0:X2}{1:X2}", data[4], data[6]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ModbusTCP_Length);
                        chitem.TreeData = string.Format("{0}", (data[8] << 8) + data[10]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_ModbusTCP_UID);
                        chitem.TreeData = string.Format("{0}", data[12]);
                        ParentItem.Children.Add(chitem);
                    }

                    {
                        var chitem = new DataTreeItem();
                        chitem.Name = string.Format(Resources.CommDebugger_Package_HandleCode);
                        chitem.TreeData = string.Format("0X{0:X2}", data[14]);
                        ParentItem.Children.Add(chitem);
                    }

                    // Only the four write codes get a start address and a second word. Every other
                    // code goes to the else branch, which reads a byte count at data[16].
                    if (handlecode == (int)Enum_ModBusHandleCode.PresetSigleCoil ||
                        handlecode == (int)Enum_ModBusHandleCode.PresetSingleHoldRegister ||
                        handlecode == (int)Enum_ModBusHandleCode.PresetMultipleCoils ||
                        handlecode == (int)Enum_ModBusHandleCode.PresetMultipleRegisters) {
                        {
                            // Returning here, after the five header nodes were built, leaves
                            // DataTree empty because the root is never added.
                            if (data.Length < 23) {
                                return;
                            }
                            var chitem = new DataTreeItem();
                            chitem.Name = string.Format(Resources.CommDebugger_StartAddress);
                            chitem.TreeData = string.Format("{0}", (data[16] << 8) + data[18]);
                            ParentItem.Children.Add(chitem);

                            // PresetSigleCoil shows the two bytes as a hex word (e.g. 0XFF00),
                            // PresetSingleHoldRegister as a decimal number, and the two
                            // multi-write codes as a register count.
                            if (handlecode == (int)Enum_ModBusHandleCode.PresetSigleCoil) {
                                chitem = new DataTreeItem();
                                chitem.Name = string.Format(Resources.CommDebugger_CoilValue);
                                chitem.TreeData = string.Format("0X{0:X2}{1:X2}", data[20], data[22]);
                                ParentItem.Children.Add(chitem);
                            } else if (handlecode == (int)Enum_ModBusHandleCode.PresetSingleHoldRegister) {
                                chitem = new DataTreeItem();
                                chitem.Name = string.Format(Resources.CommDebugger_Package_RegisterValue);
                                chitem.TreeData = string.Format("{0}", (data[20] << 8) + data[22]);
                                ParentItem.Children.Add(chitem);
                            } else {
                                chitem = new DataTreeItem();
                                chitem.Name = string.Format(Resources.CommDebugger_RegisterCount);
                                chitem.TreeData = string.Format("{0}", (data[20] << 8) + data[22]);
                                ParentItem.Children.Add(chitem);
                            }
                        }
                    } else {
                        {
                            // This node sits at index 5, the slot the write branch uses for the
                            // start address; PopulateData writes data[16] there.
                            var chitem = new DataTreeItem();
                            chitem.Name = string.Format(Resources.CommDebugger_Package_ByteCount);
                            chitem.TreeData = string.Format("{0}", data[16]);
                            ParentItem.Children.Add(chitem);
                        }

                        try {
                            var jmpLength = data[16];
                            // A count of 4 requires 24 entries. The loop then runs jmpLength - 1
                            // times, reading data[18], data[20] and data[22]. Reads past the end
                            // throw, and the catch returns without adding the root.
                            if (data.Length < jmpLength * 2 + 16) {
                                return;
                            }
                            string dataValue = "";
                            for (int i = 0; i < jmpLength - 1; i++) {
                                dataValue += string.Format("{0:X2} ", data[18 + 2 * i]);
                            }

                            var chitem = new DataTreeItem();
                            chitem.Name = string.Format(Resources.CommDebugger_Package_RegisterValue);
                            chitem.TreeData = dataValue;
                            ParentItem.Children.Add(chitem);
                        }
                        catch (Exception) {
                            return;
                        }
                    }
                    break;
                }
                // Values without a case keep whatever nodes were added above; for anything outside
                // the four header protocols that is none.
                default: {
                    break;
                }
            }

            // The root is added only after every check has passed, and "DataTree" is raised once.
            datatree.Add(ParentItem);
            IvProp("DataTree");
        }

        /// <summary>
        /// Updates the tree built by ReFreshTree in place, writing fresh TreeData into children by
        /// fixed index instead of creating nodes. It expects the root's children to have been built
        /// for the same protocol_net.E and the same handle-code branch. An index past the end of
        /// Children outside a try block throws out of this method and up through the Data setter.
        /// </summary>
        protected void PopulateData() {
            // An empty array is not turned away here. It either returns at a later length check
            // or, for a value with no checks, reaches the end and re-adds the root unchanged.
            if (data == null)
                return;
            if (protocol_net.E == Enum_CommDebuggerProtocol_Net.None) {
                return;
            }

            // The root made by ReFreshTree. IvDataTree calls this method only when DataTree is
            // non-empty, so it is expected to be non-null.
            var ParentItem = datatree.FirstOrDefault();

            if (protocol_net.E == Enum_CommDebuggerProtocol_Net.TCP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.UDP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.ARP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.ICMP) {
                // data.Count() is the LINQ count, equal to data.Length for an array.
                if (data.Count() < 27) {
                    return;
                }
                ParentItem.Children[0].TreeData = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                    data[0], data[2], data[4], data[6], data[8], data[10]);
                ParentItem.Children[1].TreeData = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                    data[12], data[14], data[16], data[18], data[20], data[22]);
                ParentItem.Children[2].TreeData = string.Format("0X{0:X2}{1:X2}",
                    data[24], data[26]);
            }

            // Same IP header offsets as ReFreshTree, written to root children 3 to 13.
            if (protocol_net.E == Enum_CommDebuggerProtocol_Net.TCP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.UDP ||
                protocol_net.E == Enum_CommDebuggerProtocol_Net.ICMP) {
                if (data.Length < 67) {
                    return;
                }
                ParentItem.Children[3].TreeData = string.Format("{0}",
                    ((data[28] & 0xF0) >> 4));
                ParentItem.Children[4].TreeData = string.Format("{0}",
                    (data[28] & 0x0F));
                ParentItem.Children[5].TreeData = string.Format("0X{0:X2}",
                    data[30]);
                ParentItem.Children[6].TreeData = string.Format("{0}",
                    (data[32] << 8) + (data[34]));
                ParentItem.Children[7].TreeData = string.Format("0X{0:X2}{1:X2}",
                    data[36], data[38]);
                ParentItem.Children[8].TreeData = string.Format("0X{0:X2}{1:X2}",
                    data[40], data[42]);
                ParentItem.Children[9].TreeData = string.Format("{0}",
                    data[44]);
                ParentItem.Children[10].TreeData = string.Format("{0:X2}",
                    data[46]);
                ParentItem.Children[11].TreeData = string.Format("0X{0:X2}{1:X2}",
                    data[48], data[50]);
                ParentItem.Children[12].TreeData = string.Format("{0}.{1}.{2}.{3}",
                    data[52], data[54], data[56], data[58]);
                ParentItem.Children[13].TreeData = string.Format("{0}.{1}.{2}.{3}",
                    data[60], data[62], data[64], data[66]);
            }

            // Each case writes the indices its ReFreshTree case created. An early return keeps the
            // values already written above and raises no notice.
            switch (protocol_net.E) {
                // Arp
                case Enum_CommDebuggerProtocol_Net.ARP: {
                    // ARP children 3 to 11 are rewritten in the order ReFreshTree built them.
                    if (data.Length < 83) {
                        return;
                    }
                    ParentItem.Children[3].TreeData = string.Format("0X{0:X2}{1:X2}",
                        data[28], data[30]);
                    ParentItem.Children[4].TreeData = string.Format("0X{0:X2}{1:X2}",
                        data[32], data[34]);
                    ParentItem.Children[5].TreeData = string.Format("{0}",
                        data[36]);
                    ParentItem.Children[6].TreeData = string.Format("{0}",
                        data[38]);
                    ParentItem.Children[7].TreeData = string.Format("0X{0:X2}{1:X2}",
                        data[40], data[42]);
                    ParentItem.Children[8].TreeData = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                        data[44], data[46], data[48], data[50], data[52], data[54]);
                    ParentItem.Children[9].TreeData = string.Format("{0}.{1}.{2}.{3}",
                        data[56], data[58], data[60], data[62]);
                    ParentItem.Children[10].TreeData = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                        data[64], data[66], data[68], data[70], data[72], data[74]);
                    ParentItem.Children[11].TreeData = string.Format("{0}.{1}.{2}.{3}",
                        data[76], data[78], data[80], data[82]);
                    break;
                }
                case Enum_CommDebuggerProtocol_Net.ICMP: {
                    if (data.Length < 85) {
                        return;
                    }
                    // ICMP fields go to children 14 to 18 and the payload text to 19.
                    ParentItem.Children[14].TreeData = string.Format("0x{0:X2}",
                        data[68]);
                    ParentItem.Children[15].TreeData = string.Format("0x{0:X2}",
                        data[70]);
                    ParentItem.Children[16].TreeData = string.Format("0x{0:X2}{1:X2}",
                        data[72], data[74]);
                    ParentItem.Children[17].TreeData = string.Format("{0:X4}",
                        (data[76] << 8) + data[78]);
                    ParentItem.Children[18].TreeData = string.Format("{0:X4}",
                        (data[80] << 8) + data[82]);

                    try {
                        string DataPacketInfo = "";

                        // Same sizing as ReFreshTree. On a short array the method returns with the
                        // fixed fields already updated, without re-adding the root or notifying.
                        int dataLength = ((data[32] << 8) + data[34]) - 28;
                        if (data.Length < dataLength * 2 + 84) {
                            return;
                        }
                        for (int i = 0; i < dataLength; i++) {
                            DataPacketInfo += string.Format("{0:X2} ", data[84 + 2 * i]);
                        }

                        ParentItem.Children[19].TreeData = DataPacketInfo;
                    }
                    catch (Exception) {
                        return;
                    }

                    break;
                }
                case Enum_CommDebuggerProtocol_Net.TCP:
                case Enum_CommDebuggerProtocol_Net.UDP: {
                    // Children 14 to 23 follow ReFreshTree's order; the flags node at 19 also has
                    // eight bit nodes.
                    if (data.Length < 109) {
                        return;
                    }
                    ParentItem.Children[14].TreeData =
                        string.Format("{0}", ((data[68] << 8) + data[70]));
                    ParentItem.Children[15].TreeData =
                        string.Format("{0}", ((data[72] << 8) + data[74]));
                    ParentItem.Children[16].TreeData = string.Format("{0}",
                        (data[76] << 24) + (data[78] << 16) + (data[80] << 8) + (data[82]));
                    ParentItem.Children[17].TreeData = string.Format("{0}",
                        (data[84] << 24) + (data[86] << 16) + (data[88] << 8) + (data[90]));
                    // The same unshifted high nibble as ReFreshTree: 0x50 prints as 50.
                    ParentItem.Children[18].TreeData =
                        string.Format("{0:X2}", (data[92] & (0xF0)));

                    ParentItem.Children[19].TreeData = string.Format("{0:X2}",
                        ((data[92] & (0X0F)) + data[94]));

                    // Index 19 is the flags node; its children 0 to 7 are the bits from 0x80 down
                    // to 0x01.
                    var SubParentItem = ParentItem.Children[19];
                    SubParentItem.Children[0].TreeData = string.Format(". . . . {0} . . . . . . .",
                        ((data[94] & (0X80)) / 128));
                    SubParentItem.Children[1].TreeData = string.Format(". . . . . {0} . . . . . .",
                        ((data[94] & (0X40)) / 64));
                    SubParentItem.Children[2].TreeData = string.Format(". . . . . . {0} . . . . .",
                        ((data[94] & (0X20)) / 32));
                    SubParentItem.Children[3].TreeData = string.Format(". . . . . . . {0} . . . .",
                        ((data[94] & (0X10)) / 16));
                    SubParentItem.Children[4].TreeData = string.Format(". . . . . . . . {0} . . .",
                        ((data[94] & (0X08)) / 8));
                    SubParentItem.Children[5].TreeData = string.Format(". . . . . . . . . {0} . .",
                        ((data[94] & (0X04)) / 4));
                    SubParentItem.Children[6].TreeData = string.Format(". . . . . . . . . . {0} .",
                        ((data[94] & (0X02)) / 2));
                    SubParentItem.Children[7].TreeData = string.Format(". . . . . . . . . . . {0}",
                        ((data[94] & (0X01)) / 1));

                    ParentItem.Children[20].TreeData =
                        string.Format("{0}", ((data[96] << 8) + data[98]));
                    ParentItem.Children[21].TreeData =
                        string.Format("0x{0:X2}{1:X2}", data[100], data[102]);
                    ParentItem.Children[22].TreeData =
                        string.Format("0x{0:X2}{1:X2}", data[104], data[106]);

                    try {
                        string DataPacketInfo = "";

                        // Payload bytes are read without a prior length check here. A read past
                        // the end throws and the catch returns, leaving Children[23] with its
                        // earlier text and raising no notice. A total below 40 makes the loop run
                        // zero times and stores an empty string.
                        int dataLength = ((data[32] << 8) + (data[34])) - 40;
                        for (int i = 0; i < dataLength; i++) {
                            DataPacketInfo += string.Format("{0:X2} ", data[108 + 2 * i]);
                        }

                        ParentItem.Children[23].TreeData = DataPacketInfo;
                    }
                    catch (Exception) {
                        return;
                    }

                    break;
                }
                // Children 0 to 6 are rewritten in ReFreshTree's order. Index 6 holds either the
                // register value or the register count, both formatted as decimal from data[20]
                // and data[22].
                case Enum_CommDebuggerProtocol_Net.RTU_TCP: {
                    if (data.Length < 23) {
                        return;
                    }
                    ParentItem.Children[0].TreeData = string.Format("{0}",
                        (data[0] << 8) + data[2]);
                    ParentItem.Children[1].TreeData = string.Format("0X{0:X2}{1:X2}",
                        data[4], data[6]);
                    ParentItem.Children[2].TreeData = string.Format("{0}",
                        (data[8] << 8) + data[10]);
                    ParentItem.Children[3].TreeData = string.Format("{0}",
                        data[12]);
                    ParentItem.Children[4].TreeData = string.Format("0X{0:X2}",
                        data[14]);
                    ParentItem.Children[5].TreeData = string.Format("{0}",
                        (data[16] << 8) + data[18]);
                    ParentItem.Children[6].TreeData = string.Format("{0}",
                        (data[20] << 8) + data[22]);
                    // For the multi-write codes, children 7 and 8 get the byte count and the value
                    // bytes. If a read fails, the catch clears DataTree, so the next Data
                    // assignment rebuilds from scratch through ReFreshTree.
                    if (handlecode == (int)Enum_ModBusHandleCode.PresetMultipleCoils ||
                        handlecode == (int)Enum_ModBusHandleCode.PresetMultipleRegisters) {
                        try {
                            int dataCount = data[24];
                            string dataValue = "";

                            for (int i = 0; i < dataCount; i++) {
                                dataValue += string.Format("{0:X2} ", data[26 + 2 * i]);
                            }
                            ParentItem.Children[7].TreeData = string.Format("{0}",
                                data[24]);
                            ParentItem.Children[8].TreeData = dataValue;
                        }
                        catch (Exception) {
                            DataTree.Clear();
                            return;
                        }
                    }

                    break;
                }
                // Children 0 to 4 hold the header. Index 5 gets the start address first, and the
                // non-write branch below overwrites it with the byte count.
                case Enum_CommDebuggerProtocol_Net.ASCII_TCP: {
                    if (data.Length < 20) {
                        return;
                    }
                    ParentItem.Children[0].TreeData = string.Format("{0}",
                        (data[0] << 8) + data[2]);
                    ParentItem.Children[1].TreeData = string.Format("0X{0:X2}{1:X2}",
                        data[4], data[6]);
                    ParentItem.Children[2].TreeData = string.Format("{0}",
                        (data[8] << 8) + data[10]);
                    ParentItem.Children[3].TreeData = string.Format("{0}",
                        data[12]);
                    ParentItem.Children[4].TreeData = string.Format("0X{0:X2}",
                        data[14]);
                    ParentItem.Children[5].TreeData = string.Format("{0}",
                        (data[16] << 8) + data[18]);
                    // Write codes rewrite only index 6: PresetSigleCoil as a hex word and the
                    // other three as decimal, matching the labels ReFreshTree gave them.
                    if (handlecode == (int)Enum_ModBusHandleCode.PresetSigleCoil ||
                        handlecode == (int)Enum_ModBusHandleCode.PresetSingleHoldRegister ||
                        handlecode == (int)Enum_ModBusHandleCode.PresetMultipleCoils ||
                        handlecode == (int)Enum_ModBusHandleCode.PresetMultipleRegisters) {
                        // Returning here leaves index 5 already updated with the start address but
                        // raises no notice.
                        if (data.Length < 23) {
                            return;
                        }
                        if (handlecode == (int)Enum_ModBusHandleCode.PresetSigleCoil) {
                            ParentItem.Children[6].TreeData = string.Format("0X{0:X2}{1:X2}",
                                data[20], data[22]);
                        } else {
                            ParentItem.Children[6].TreeData = string.Format("{0}",
                                (data[20] << 8) + data[22]);
                        }
                    } else {
                        // Same slot as ReFreshTree's byte-count node for this branch.
                        ParentItem.Children[5].TreeData = string.Format("{0}", data[16]);
                        try {
                            int jmpLength = data[16];
                            // The guard compares data.Length with the Length property, not with
                            // the byte count. Reads past the end throw, and the catch clears
                            // DataTree, forcing a full rebuild on the next Data.
                            if (data.Length < Length) {
                                return;
                            }
                            string dataValue = "";

                            // Reads jmpLength bytes from data[18+2i]: a count of 4 reads data[18]
                            // through data[24].
                            for (int i = 0; i < jmpLength - 0; i++) {
                                dataValue += string.Format("{0:X2} ", data[18 + 2 * i]);
                            }

                            ParentItem.Children[6].TreeData = dataValue;
                        }
                        catch (Exception) {
                            DataTree.Clear();
                            return;
                        }
                    }

                    break;
                }
                default: {
                    break;
                }
            }

            // Clearing and re-adding the same root makes the ObservableCollection raise change
            // events. Those events are the signal bindings get, since DataTreeItem raises no
            // property notices; "DataTree" is then raised as well.
            datatree.Clear();
            datatree.Add(ParentItem);
            IvProp("DataTree");
        }

        /// <summary>
        /// Raised by IvProp with the property name passed to it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call skips raising when nothing is subscribed.
        /// </summary>
        protected void IvProp(string name) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Raises "Data" and "DataString" before the tree is updated, so handlers of those two
        /// notices still see the previous tree contents.
        /// </summary>
        public void IvData() {
            IvProp("Data");
            IvProp("DataString");
            IvDataTree();
        }

        /// <summary>
        /// An empty tree (first use, or after an early return or a catch cleared it) gets a full
        /// ReFreshTree; otherwise PopulateData rewrites the values in place. Changing
        /// protocol_net.E or the handle code between packets does not switch back to ReFreshTree
        /// while a tree exists.
        /// </summary>
        public void IvDataTree() {
            if (datatree.Count == 0) {
                ReFreshTree();
                return;
            }
            PopulateData();
        }
    }
}
