/*
 * Holds one network setting, picked by an Enum_NetArg value. It has a per-kind default, an int
 * Data and a Text form whose meaning depends on the edit style derived from the kind. IP settings
 * keep four octets packed into Data, the WorkMode selection keeps an index into TextList, and Name
 * keeps its text in a separate field. Writes through Text are converted and routed into Data or
 * text, and change notifications are raised for the property that was stored.
 */
using Draverio.Common.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Params
{
    public class NetArg
        : INetArg
    {
        private NetParams parent;
        private Enum_NetArg e;
        /// <summary>
        /// For IP-style settings the first octet sits in the highest byte, which is the order
        /// _GetText and _SetText both use.
        /// </summary>
        private int data;
        /// <summary>
        /// Read back only for the Text edit style; the other styles derive Text from data.
        /// </summary>
        private string text;

        public NetArg(NetParams _parent, Enum_NetArg _e)
        {
            parent = _parent;

            e = _e;

            // Values of e not listed here, such as Name and WorkMode, start at 0, and text
            // starts null.
            switch (e)
            {
                case Enum_NetArg.LocalIP:
                    // unchecked is needed because the literal is above int.MaxValue, so data holds
                    // it as a negative int with the same bits.
                    data = unchecked((int)0xc0a801c8); // 192.168.1.200
                    break;
                case Enum_NetArg.PortDefault:
                    data = unchecked((int)0xc0a801c9); // 192.168.1.201
                    break;
                case Enum_NetArg.SubNetMask:
                    data = unchecked((int)0xffffff00); // 255.255.255.0
                    break;
                case Enum_NetArg.Gateway:
                    data = unchecked((int)0xc0a80101); // 192.168.1.1
                    break;
                case Enum_NetArg.LocalPort:
                    data = unchecked(0x000007e6); // 2022
                    break;
                case Enum_NetArg.PortGet:
                    data = unchecked(0x000007d1); // 2001
                    break;
                case Enum_NetArg.TimeoutConnection:
                case Enum_NetArg.TimeoutRequest:
                case Enum_NetArg.TimeoutBetweenAttempt:
                case Enum_NetArg.TimeoutWaitFollowingTimeout:
                    data = 100;
                    break;
                case Enum_NetArg.AttemptNumber:
                    data = 5;
                    break;
                case Enum_NetArg.ModeDefault:
                    data = 0;
                    break;
                case Enum_NetArg.TimeoutClearBuffer:
                    data = 100;
                    break;
                case Enum_NetArg.SizeReceiveBuffer:
                    data = 20;
                    break;
                case Enum_NetArg.TimeoutWaitBetweenRequest:
                    data = 1;
                    break;
                case Enum_NetArg.TimeoutClearBufferBefotreReceive:
                    data = 0;
                    break;
                case Enum_NetArg.TargetIP:
                    data = 0;
                    break;
                case Enum_NetArg.PingPongSec:
                    data = 53;
                    break;
                case Enum_NetArg.PingPongRead:
                    data = 10;
                    break;
            }
        }

        public NetParams Parent { get { return parent; } }
        INetParams INetArg.Parent { get { return Parent; } }

        public Enum_NetArg E { get { return e; } }
        /// <summary>
        /// Worked out from e on every read, so a setting's edit style cannot change.
        /// </summary>
        public Enum_NetArgEditStyle EditStyle { get { return _GetEditStyle(); } }
        /// <summary>
        /// The resource key is "NetArg_" followed by the enum name; ResourceManager.GetString
        /// returns null when no such key exists.
        /// </summary>
        public string Name { get { return Common.Properties.Resources.ResourceManager.GetString("NetArg_" + e.ToString()); } }
        public int Data { get { return data; }set { _SetData(value); } }
        public string Text { get { return _GetText(); }set { _SetText(value); } }
        public IList<string> TextList { get { return _GetTextList(); } }
        /// <summary>
        /// Together with Maxinum this spans the whole int range, so no setting is bounded.
        /// </summary>
        public int Mininum { get { return int.MinValue; } }
        public int Maxinum { get { return int.MaxValue; } }

        protected Enum_NetArgEditStyle _GetEditStyle()
        {
            switch (e)
            {
                case Enum_NetArg.LocalIP:
                case Enum_NetArg.SubNetMask:
                case Enum_NetArg.Gateway:
                case Enum_NetArg.TargetIP:
                    return Enum_NetArgEditStyle.IP;
                case Enum_NetArg.Name:
                    return Enum_NetArgEditStyle.Text;
                case Enum_NetArg.WorkMode:
                    return Enum_NetArgEditStyle.Selection;
                // Ports, timeouts, counts and every other kind not listed are edited as plain
                // integers.
                default:
                    return Enum_NetArgEditStyle.Int;
            }
        }
        protected void _SetData(int value)
        {
            data = value;
            // Only Data is announced, even though Text for the IP and Selection styles is derived
            // from data.
            IvProp("Data");
        }
        protected string _GetText()
        {
            switch (EditStyle)
            {
                case Enum_NetArgEditStyle.Selection:
                    // For WorkMode, data 2 gives the third entry, while data -1 or 4 gives an
                    // empty string.
                    return data >= 0 ? TextList.Count() > data ? TextList[data] : string.Empty : string.Empty;
                case Enum_NetArgEditStyle.Text:
                    return text;
                case Enum_NetArgEditStyle.IP:
                    // Each byte is masked, shifted down and then limited to 0..255; 0xc0a801c8
                    // gives top byte 0xc0, which is 192, and so on down to 200.
                    return string.Format("{0}.{1}.{2}.{3}",
                        ((data & 0xff000000) >> 24) & 0xff,
                        ((data & 0x00ff0000) >> 16) & 0xff,
                        ((data & 0x0000ff00) >> 8) & 0xff,
                        (data & 0x000000ff) & 0xff);
            }
            return string.Empty;
        }
        protected void _SetText(string value)
        {
            switch (EditStyle)
            {
                case Enum_NetArgEditStyle.Selection:
                    // IndexOf gives -1 for text that is not in the list, and Text then reads back
                    // as empty.
                    Data = TextList.IndexOf(value);
                    break;
                case Enum_NetArgEditStyle.IP:
                    // Splitting a null value throws. A part that does not parse is skipped without
                    // shifting, so "10.x.0.1" packs only three bytes.
                    string[] src = value.Split('.');
                    int target = 0;
                    foreach(string item in src)
                    {
                        int temp = 0;
                        if(int.TryParse(item, out temp))
                        {
                            target <<= 8;
                            target |= (temp & 0xFF);
                        }
                    }
                    Data = target;
                    break;
                default:
                    // Int-style settings also reach this branch: the text is stored and Text is
                    // raised, but reading Text for the Int style still returns an empty string.
                    text = value;
                    IvProp("Text");
                    break;
            }
        }
        /// <summary>
        /// Only WorkMode has choices, and Data is an index into this order, with 0 for the TCP
        /// server and 3 for the UDP client. A new array is built on every call.
        /// </summary>
        protected IList<string> _GetTextList()
        {
            switch (e)
            {
                default:
                    return (new string[] { });
                case Enum_NetArg.WorkMode:
                    return (new string[]
                    {
                        Common.Properties.Resources.NetArg_TCPServer,
                        Common.Properties.Resources.NetArg_TCPClient,
                        Common.Properties.Resources.NetArg_UDPServer,
                        Common.Properties.Resources.NetArg_UDPClient,
                    });
            }
        }

        #region INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name)); }

        #endregion
    }
}
