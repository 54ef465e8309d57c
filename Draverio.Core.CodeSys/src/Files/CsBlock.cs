/*
 * Represents one generic block of a project file and its round trip: a length-prefixed name, two
 * 32-bit type codes, then two byte runs each ended by the 16-byte 02 00 separator. Load strips the
 * separators and Save writes them back, so saved output matches the loaded bytes unless the header
 * or tail has been changed. A following block can take the last bytes of this block's data as its
 * own header through RemoveDataTail, which also stops this block from writing its trailing
 * separator.
 */
using Draverio.Common;
using System;
using System.IO;
using System.Linq;
using Draverio.Core.CodeSys.Files;
using M = Draverio.Core.CodeSys;

namespace Draverio.Core.CodeSys.Files
{
    public class CsBlock
    {
        //数据块名称
        protected IntSizedString name;

        //数据块类型0
        protected int typecode0;

        //数据块类型1
        protected int typecode1;

        //数据块头部
        protected byte[] header;

        //数据块预数据
        protected byte[] predata;

        //数据块数据
        protected byte[] data;

        //是否已移除尾部
        private bool tailremoved;

        public CsBlock()
        {
            name = new IntSizedString();
            predata = new byte[13];
            data = new byte[4];
        }

        /// <summary>
        /// Shares the name object and both arrays with the source rather than copying them, and
        /// leaves header null and the tail flag false.
        /// </summary>
        public CsBlock(CsBlock that)
        {
            name = that.name;
            typecode0 = that.typecode0;
            typecode1 = that.typecode1;
            predata = that.predata;
            data = that.data;
        }

        /// <summary>数据块名称</summary>
        public IntSizedString Name
        {
            get { return name; }
        }

        /// <summary>数据块类型0</summary>
        public int TypeCode0
        {
            get { return typecode0; }
        }

        /// <summary>数据块类型1</summary>
        public int TypeCode1
        {
            get { return typecode1; }
        }

        /// <summary>数据块头部</summary>
        public byte[] Header
        {
            get { return header; }
            set { header = value; }
        }

        /// <summary>数据块预数据</summary>
        public byte[] Predata
        {
            get { return predata; }
        }

        /// <summary>数据块数据</summary>
        public byte[] Data
        {
            get { return data; }
        }

        /// <summary>是否已移除尾部</summary>
        public bool TailRemoved
        {
            get { return tailremoved; }
        }

        public virtual void Load(BinaryReader br)
        {
            name.Load(br);
            typecode0 = br.ReadInt32();
            typecode1 = br.ReadInt32();
            predata = CsProFile.ReadUntil0200(br);
            data = CsProFile.ReadUntil0200(br);
        }
        public virtual void Save(BinaryWriter bw)
        {
            // A header is written before the name, with its own separator. Together with the
            // trailing separator omitted by the block that gave up these bytes, this reproduces
            // the loaded layout.
            if (header != null)
            {
                bw.Write(header, 0, header.Length);
                bw.Write(CsProFile.Spliter_0200, 0, 16);
            }

            name.Save(bw);
            bw.Write(typecode0);
            bw.Write(typecode1);
            bw.Write(predata, 0, predata.Length);
            bw.Write(CsProFile.Spliter_0200, 0, 16);
            bw.Write(data, 0, data.Length);
            if (!tailremoved)
                bw.Write(CsProFile.Spliter_0200, 0, 16);
        }

        public virtual byte[] RemoveDataTail(int count)
        {
            // Example: 50 data bytes and count 19 return bytes 31 to 49 and leave 31 bytes; with
            // only 10 bytes, all are returned and data becomes empty.
            count = Math.Min(count, data.Length);
            byte[] res = new byte[count];
            for (int i = 0; i < res.Length; ++i)
                res[i] = data[data.Length - count + i];
            Array.Resize(ref data, data.Length - count);
            tailremoved = true;
            return res;
        }
    }
}
