/*
 * Describes one sync manager of a slave by type, number and size. The size is kept in bits, and
 * the byte size and the index of its PDO assignment object are derived from the fields. BitSize
 * can change and announces BitSize and ByteSize together. Serialization takes two steps: the
 * constructor keeps the SerializationInfo, and OnDeserialized loads type, number and size.
 */
using Draverio.Common.MotionControls.Bus.Wrappers;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.Bus.Wrappers
{
    /// <summary>
    /// 同步管理器（SM）：種類、番号、データの大きさ。PDOの割り当ては CoE の 0x1C10 + 番号 のオブジェクトです。
    /// </summary>
    [Serializable]
    public class SmWrapper : ISmWrapper, ISerializable
    {
        private string type;
        private int index;
        private int bitsize;

        /// <param name="_type">種類（MBoxOut、MBoxIn、Outputs、Inputs）</param>
        /// <param name="_index">SMの番号</param>
        /// <param name="_defaultsize">既定の大きさ（バイト）</param>
        public SmWrapper(string _type, int _index, int _defaultsize)
        {
            type = _type;
            index = _index;
            // Stored in bits, so a default of 8 bytes gives 64 bits.
            bitsize = _defaultsize * 8;
        }

        public void Dispose()
        {
        }

        /// <summary>例：SM2 は 0x1C12。</summary>
        public string ConfigPdoIndex { get { return string.Format("0x{0:X4}", 0x1C10 + index); } }

        public int Index { get { return index; } }

        public string Type { get { return type; } }

        public int BitSize
        {
            get { return bitsize; }
            // ByteSize is computed from bitsize, so it is announced together with it.
            set { bitsize = value; IvProp("BitSize"); IvProp("ByteSize"); }
        }

        /// <summary>
        /// Rounds up: 12 bits give 2 bytes and 0 bits give 0.
        /// </summary>
        public int ByteSize { get { return (bitsize + 7) / 8; } }

        #region Serializable
        private SerializationInfo _info;

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected SmWrapper(SerializationInfo info, StreamingContext context)
        {
            this._info = info;
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Type", type);
            info.AddValue("Index", index);
            info.AddValue("BitSize", bitsize);
        }

        public void OnDeserialized()
        {
            // Does nothing without pending info, so it can be called more than once.
            if (this._info == null) return;
            var info = this._info;
            type = info.GetString("Type");
            index = info.GetInt32("Index");
            bitsize = info.GetInt32("BitSize");
            this._info = null;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }
}
