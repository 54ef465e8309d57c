/*
 * Holds one debugger packet: the received bytes with their status and length, the sent bytes with
 * theirs, and a decoded Modbus field tree for the received bytes that a view can bind to through
 * PropertyChanged. Only even-index entries of each byte array are used as message bytes, both in
 * the hex strings and in the tree. Setting Data raises notifications and then either builds the
 * tree with ReFreshTree when it is empty or rewrites the existing node texts with PopulateData.
 * Protocol and HandleCode raise nothing and decide the tree layout, so they must be set before
 * Data to take effect.
 */
using Draverio.Common.Programs;
using Draverio.Common.Programs.Modbuses;
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows;
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.Modbuses
{
    public class CommDebuggerPackage : ICommDebuggerPackage, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts in the Ready receive state; the setter notifies on every assignment, even of the
        /// same value.
        /// </summary>
        private CommDebuggerPackageReceiveStat stat = new CommDebuggerPackageReceiveStat(Enum_CommDebuggerPackageReceiveStat.Ready);
        public CommDebuggerPackageReceiveStat Stat
        {
            get { return stat; }
            set
            {
                stat = value;
                IvProp("Stat");
            }
        }

        private int length;

        public int Length
        {
            get { return length; }
            set
            {
                length = value;
                IvProp("Length");
            }
        }

        /// <summary>
        /// Its E value picks the decoding branch in ReFreshTree and PopulateData; setting it does
        /// not redraw the tree.
        /// </summary>
        private CommDebuggerProtocol protocol;

        public CommDebuggerProtocol Protocol
        {
            get { return protocol; }
            set {
                protocol = value;
            }
        }

        /// <summary>
        /// Starts at -1, which matches none of the codes 4–7 tested by the decoders, so an unset
        /// code takes the register-count branch for RTU and the byte-count branch for TCP. It is
        /// never read from the packet; data[2] is only displayed.
        /// </summary>
        private int handlecode = -1;

        public int HandleCode
        {
            get { return handlecode; }
            set {
                handlecode = value;
            }
        }

        private byte[] data;

        public byte[] Data
        {
            get { return data; }
            // Assigning raises Data and DataString, then builds or updates the tree; the array is
            // stored as given.
            set
            {
                data = value;
                IvData();
            }
        }

        /// <summary>
        /// Joins the even-index entries as two-digit upper-case hex separated by single spaces,
        /// e.g. {0x01, 0x00, 0x03, 0x00} gives 01 03; null or empty data gives an empty string.
        /// </summary>
        public string DataString
        {
            get {
                var sb = new StringBuilder();
                if (data == null) return sb.ToString();
                if (data.Length == 0) return sb.ToString();
                for (var i = 0; i < data.Length; i += 2)
                {
                    if (i > 0) sb.Append(" ");
                    sb.Append(string.Format("{0:X2}", data[i]));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// One node of the decoded view: a field label, its formatted value and any child nodes; it
        /// raises no change notifications itself.
        /// </summary>
        public class DataTreeItem
        {
            private string name;
            public string Name
            {
                get { return name; }
                set
                {
                    name = value;
                }
            }

            private string treedata;
            public string TreeData
            {
                get { return treedata; }
                set
                {
                    treedata = value;
                }
            }

            private ObservableCollection<DataTreeItem> children = new ObservableCollection<DataTreeItem>();
            public ObservableCollection<DataTreeItem> Children
            {
                get { return children; }
                set
                {
                    children = value;
                }
            }
        }
        /// <summary>
        /// Holds at most one root node, named after the protocol, whose children are the decoded
        /// fields.
        /// </summary>
        private ObservableCollection<DataTreeItem> datatree = new ObservableCollection<DataTreeItem>();
        public ObservableCollection<DataTreeItem> DataTree
        { get { return datatree; } }
        /// <summary>
        /// Rebuilds the tree from scratch. Null or empty data leaves the existing tree as it is;
        /// otherwise the tree is cleared first, so any early return below leaves it empty and
        /// raises no DataTree notification. Only a fully decoded packet adds the root and notifies.
        /// </summary>
        public void ReFreshTree()
        {
            if (data == null) return;
            if (data.Length == 0) return;
            if (datatree.Count != 0) datatree.Clear();
            // With no protocol nothing can be decoded, so the tree stays empty.
            if (protocol.E == Enum_CommDebuggerProtocol.None)
            { datatree.Clear(); return; }
            var root = new DataTreeItem() { Name = protocol.E.ToString() };
            switch (protocol.E)
            {
                case Enum_CommDebuggerProtocol.Modbus_Rtu:
                    {
                        // 16 entries hold 8 message bytes, the shortest layout read here; a
                        // shorter packet leaves the tree empty.
                        if(data.Length < 16) return;
                        root.Children.Add(new DataTreeItem()
                        {
                            Name = string.Format(Resources.CommDebugger_Package_StationAddress),
                            TreeData = string.Format("{0}", data[0])
                        });
                        root.Children.Add(new DataTreeItem()
                        {
                            Name = string.Format(Resources.CommDebugger_Package_HandleCode),
                            TreeData = string.Format("0X{0:X2}", data[2])
                        });
                        // Big-endian from two message bytes: data[4] = 0x01 and data[6] = 0x2C
                        // give 256 + 44 = 300.
                        root.Children.Add(new DataTreeItem()
                        {
                            Name = string.Format(Resources.CommDebugger_StartAddress),
                            TreeData = string.Format("{0}", (data[4] << 8) + (data[6]))
                        });
                        // HandleCode, not the code byte in the packet, decides whether the fourth
                        // field is labeled coil value, register value or register count; the
                        // number is the same big-endian pair of entries 8 and 10 in each case.
                        if (handlecode == 4 || handlecode == 5)
                        {
                            if (handlecode == 4)
                            {
                                root.Children.Add(new DataTreeItem()
                                {
                                    Name = string.Format(Resources.CommDebugger_CoilValue),
                                    TreeData = string.Format("{0}", (data[8] << 8) + (data[10]))
                                });
                            }
                            else
                            {
                                root.Children.Add(new DataTreeItem()
                                {
                                    Name = string.Format(Resources.CommDebugger_Package_RegisterValue),
                                    TreeData = string.Format("{0}", (data[8] << 8) + (data[10]))
                                });
                            }
                        }
                        else
                        {
                            root.Children.Add(new DataTreeItem()
                            {
                                Name = string.Format(Resources.CommDebugger_RegisterCount),
                                TreeData = string.Format("{0}", (data[8] << 8) + (data[10]))
                            });
                        }
                        // Codes 6 and 7 add a byte count from entry 12 and that many bytes from
                        // entries 14, 16 and so on as hex with a trailing space, e.g. count 2 with
                        // 0x0A and 0xFF gives 0A FF. An index past the array is caught and clears
                        // the tree, so nothing partial is shown.
                        if (handlecode == 6 || handlecode == 7)
                        {
                            try
                            {
                                int lengthdata = data[12];
                                string str = "";
                                for (int i = 0; i < lengthdata; ++i)
                                {
                                    str += string.Format("{0:X2} ", data[14 + 2 * i]);
                                }
                                root.Children.Add(new DataTreeItem()
                                {
                                    Name = string.Format(Resources.CommDebugger_Package_ByteCount),
                                    TreeData = string.Format("{0}", (data[12]))
                                });
                                if (handlecode == 6)
                                {
                                    root.Children.Add(new DataTreeItem()
                                    {
                                        Name = string.Format(Resources.CommDebugger_CoilValue),
                                        TreeData = str
                                    });
                                }
                                else
                                {
                                    root.Children.Add(new DataTreeItem()
                                    {
                                        Name = string.Format(Resources.CommDebugger_Package_RegisterValue),
                                        TreeData = str
                                    });
                                }
                            }
                            catch (Exception)
                            { datatree.Clear(); return; }
                        }
                        // The last two message bytes, the final and third-from-last entries, are
                        // shown as one hex word; this node is always last, giving 5 nodes, or 7
                        // for codes 6 and 7, and PopulateData relies on those indexes.
                        root.Children.Add(new DataTreeItem()
                        {
                            Name = string.Format(Resources.CommDebugger_SerialDataParsing_CRC),
                            TreeData = string.Format("0X{0:X2}{1:X2}", data[data.Length - 4], data[data.Length - 2])
                        });
                    }
                    break;
                // Codes 4–7 give station, code, start address, one value and the check bytes; any
                // other code gives station, code, a byte count from entry 4 and the check bytes,
                // so 5 or 4 nodes.
                case Enum_CommDebuggerProtocol.Modbus_Tcp:
                    {
                        // 8 entries are 4 message bytes; codes 4–7 also read entries 8 and 10.
                        if(data.Length < 8 || (handlecode >= 4 && handlecode <= 7 && data.Length < 11)) return;
                        root.Children.Add(new DataTreeItem()
                        {
                            Name = string.Format(Resources.CommDebugger_Package_StationAddress),
                            TreeData = string.Format("{0}", data[0])
                        });
                        // Unlike the RTU branch, the code is shown without the 0X prefix;
                        // PopulateData writes it the same way.
                        root.Children.Add(new DataTreeItem()
                        {
                            Name = string.Format(Resources.CommDebugger_Package_HandleCode),
                            TreeData = string.Format("{0:X2}", data[2])
                        });
                        if (handlecode == 4 || handlecode == 5 || handlecode == 6 || handlecode == 7)
                        {
                            root.Children.Add(new DataTreeItem()
                            {
                                Name = string.Format(Resources.CommDebugger_StartAddress),
                                TreeData = string.Format("{0}", (data[4] << 8) + (data[6]))
                            });
                            // Code 4 shows entries 8 and 10 as raw hex, e.g. 0xFF and 0x00 give
                            // 0XFF00; code 5 shows their big-endian sum; 6 and 7 label the same
                            // number a register count.
                            if (handlecode == 4)
                            {
                                root.Children.Add(new DataTreeItem()
                                {
                                    Name = string.Format(Resources.CommDebugger_CoilValue),
                                    TreeData = string.Format("0X{0:X2}{1:X2}", data[8], data[10])
                                });
                            }
                            else if(handlecode == 5)
                            {
                                root.Children.Add(new DataTreeItem()
                                {
                                    Name = string.Format(Resources.CommDebugger_Package_RegisterValue),
                                    TreeData = string.Format("{0}", (data[8] << 8) + (data[10]))
                                });
                            }
                            else
                            {
                                root.Children.Add(new DataTreeItem()
                                {
                                    Name = string.Format(Resources.CommDebugger_RegisterCount),
                                    TreeData = string.Format("{0}", (data[8] << 8) + (data[10]))
                                });
                            }
                        }
                        else
                        {
                            root.Children.Add(new DataTreeItem()
                            {
                                Name = string.Format(Resources.CommDebugger_Package_ByteCount),
                                TreeData = string.Format("{0}", data[4])
                            });
                            try
                            {
                                int lengthdata = data[4];
                                // A byte count larger than the packet holds returns here, after
                                // the tree was cleared, so the tree stays empty.
                                if (data.Length < lengthdata * 2 + 4) return;
                                string str = "";
                                for (int i = 0; i < lengthdata; ++i)
                                {
                                    str += string.Format("{0:X2} ", data[6 + 2 * i]);
                                }
                            }
                            catch (Exception)
                            { datatree.Clear(); return; }
                        }
                        root.Children.Add(new DataTreeItem()
                        {
                            Name = string.Format(Resources.CommDebugger_SerialDataParsing_CRC),
                            TreeData = string.Format("0x{0:X2}{1:X2}", data[data.Length - 4], data[data.Length - 2])
                        });
                    }
                    break;
            }
            // Only reached by a packet that decoded fully; the change is announced so bound views
            // pick up the new root.
            datatree.Add(root);
            IvProp("DataTree");
        }
        /// <summary>
        /// Rewrites the texts of the existing root's children by index, so it relies on the node
        /// layout that ReFreshTree built for the same protocol and code. It is reached from
        /// IvDataTree only when the tree already has a root. A packet that fails a length check
        /// returns without touching the tree or notifying.
        /// </summary>
        protected void PopulateData()
        {
            if (data == null) return;
            if (protocol.E == Enum_CommDebuggerProtocol.None) return;
            var root = datatree.FirstOrDefault();
            switch (protocol.E)
            {
                case Enum_CommDebuggerProtocol.Modbus_Rtu:
                    {
                        // 15 entries here, against 16 in ReFreshTree; children 0 to 3 get the same
                        // fields as there.
                        if (data.Length < 15)
                            return;
                        root.Children[0].TreeData = string.Format("{0}", data[0]);
                        root.Children[1].TreeData = string.Format("0X{0:X2}", data[2]);
                        root.Children[2].TreeData = string.Format("{0}", (data[4] << 8) + (data[6]));
                        root.Children[3].TreeData = string.Format("{0}", (data[8] << 8) + (data[10]));
                        // Codes 6 and 7 fill the byte count, value list and check bytes at indexes
                        // 4 to 6; other codes have the check bytes at index 4, matching the 7- and
                        // 5-node layouts. A read past the array clears the whole tree, so the next
                        // Data assignment rebuilds it with ReFreshTree.
                        if (handlecode == 6 || handlecode == 7)
                        {
                            try
                            {
                                int lengthdata = data[12];
                                string str = "";
                                for (int i = 0; i < lengthdata; ++i)
                                {
                                    str += string.Format("{0:X2} ", data[14 + 2 * i]);
                                }
                                root.Children[4].TreeData = string.Format("{0}", (data[12]));
                                root.Children[5].TreeData = str;
                                root.Children[6].TreeData = string.Format("0X{0:X2}{1:X2}", data[data.Length - 4], data[data.Length - 2]);
                            }
                            catch (Exception)
                            { datatree.Clear(); return; }
                        }
                        else
                        {
                            root.Children[4].TreeData = string.Format("0X{0:X2}{1:X2}", data[data.Length - 4], data[data.Length - 2]);
                        }
                    }
                    break;
                case Enum_CommDebuggerProtocol.Modbus_Tcp:
                    {
                        // Same length test as ReFreshTree, so a packet that built the tree also
                        // passes here.
                        if (data.Length < 8 || (handlecode >= 4 && handlecode <= 7 && data.Length < 11)) return;
                        root.Children[0].TreeData = string.Format("{0}", data[0]);
                        root.Children[1].TreeData = string.Format("{0:X2}", data[2]);
                        if (handlecode == 4 || handlecode == 5 || handlecode == 6 || handlecode == 7)
                        {
                            root.Children[2].TreeData = string.Format("{0}", (data[4] << 8) + (data[6]));
                            if (handlecode == 4)
                            {
                                root.Children[3].TreeData = string.Format("0X{0:X2}{1:X2}", data[8], data[10]);
                            }
                            else
                            {
                                root.Children[3].TreeData = string.Format("{0}", (data[8] << 8) + (data[10]));
                            }
                        }
                        else
                        {
                            root.Children[2].TreeData = string.Format("{0}", data[4]);
                            try
                            {
                                int lengthdata = data[4];
                                // A byte count that does not fit returns with the earlier nodes
                                // already rewritten but without the notification.
                                if (data.Length < lengthdata * 2 + 4) return;
                                string str = "";
                                for (int i = 0; i < lengthdata; ++i)
                                {
                                    str += string.Format("{0:X2} ", data[6 + 2 * i]);
                                }
                                root.Children[3].TreeData = str;
                            }
                            catch
                            {  datatree.Clear(); return; }
                        }
                        // The check bytes are the last node in either layout.
                        if (root.Children.Count >= 4)
                            root.Children[root.Children.Count - 1].TreeData = string.Format("0x{0:X2}{1:X2}", data[data.Length - 4], data[data.Length - 2]);
                    }
                    break;
            }
            // DataTreeItem raises no change events, so removing and re-adding the root is what
            // makes the ObservableCollection notify bound views of the new texts.
            datatree.Clear();
            datatree.Add(root);
            IvProp("DataTree");
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when a handler is attached; every notifying
        /// setter and both tree methods go through it.
        /// </summary>
        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Reached from the Data setter; raising DataString is needed because that property is
        /// computed and has no setter of its own.
        /// </summary>
        public void IvData()
        {
            IvProp("Data");
            IvProp("DataString");
            IvDataTree();
        }
        /// <summary>
        /// Sent bytes get only these two notifications; no tree is decoded for them.
        /// </summary>
        public void IvData_Send()
        {
            IvProp("Data_Send");
            IvProp("DataString_Send");
        }
        /// <summary>
        /// An empty tree, either never built or cleared by a failed decode, is built in full;
        /// otherwise only node texts are updated. Protocol or HandleCode changes after the first
        /// build are not reflected in the node layout until the tree is emptied.
        /// </summary>
        public void IvDataTree()
        {
            if (datatree.Count == 0)
            {
                ReFreshTree();
            }
            else
            {
                PopulateData();
            }
        }

        /// <summary>
        /// Starts Ready; like Stat, each assignment notifies.
        /// </summary>
        private CommDebuggerPackageSendStat stat_send = new CommDebuggerPackageSendStat(Enum_CommDebuggerPackageSendStat.Ready);
        public CommDebuggerPackageSendStat Stat_Send
        {
            get { return stat_send; }
            set
            {
                stat_send = value;
                IvProp("Stat_Send");
            }
        }

        private int length_send;
        public int Length_Send
        {
            get { return length_send; }
            set
            {
                length_send = value;
                IvProp("Length_Send");
            }
        }

        private byte[] data_send;
        public byte[] Data_Send
        {
            get { return data_send; }
            set
            {
                data_send = value;
                IvData_Send();
            }
        }

        /// <summary>
        /// Same rendering as DataString, applied to the sent bytes.
        /// </summary>
        public string DataString_Send
        {
            get
            {
                var sb = new StringBuilder();
                if (data_send == null) return sb.ToString();
                if (data_send.Length == 0) return sb.ToString();
                for (var i = 0; i < data_send.Length; i += 2)
                {
                    if (i > 0) sb.Append(" ");
                    sb.Append(string.Format("{0:X2}", data_send[i]));
                }
                return sb.ToString();
            }
        }
    }
}
