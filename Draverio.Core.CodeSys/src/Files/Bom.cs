/*
 * Holds the fixed header at the start of a project file: one byte, a 32-bit item count and 49 raw
 * bytes, read and written in that order for 54 bytes in all. The item count decides how many
 * generic blocks the project loader reads after the fixed sections.
 */
using Draverio.Common;
using System.IO;
using M = Draverio.Core.CodeSys;

namespace Draverio.Core.CodeSys.Files
{
    public class Bom
    {
        //BOM首字节
        private byte firstcode;

        //项目个数
        private int itemscount;

        //BOM数据
        private byte[] data;

        public Bom()
        {
            data = new byte[49]; //#00...#00
        }

        //BOM首字节
        public byte FirstCode
        {
            get { return firstcode; }
        }
        //项目个数
        public int ItemsCount
        {
            get { return itemscount; }
        }
        //BOM数据
        public byte[] Data
        {
            get { return data; }
        }

        public void Load(BinaryReader br)
        {
            firstcode = br.ReadByte();
            itemscount = br.ReadInt32();
            data = br.ReadBytes(49);
        }
        public void Save(BinaryWriter bw)
        {
            bw.Write(firstcode);
            bw.Write(itemscount);
            bw.Write(data, 0, data.Length);
        }
    }
}
