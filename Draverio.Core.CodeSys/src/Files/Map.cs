/*
 * Holds one raw byte run ended by the 02 00 separator. Save writes it back with the separator and
 * needs Load to have set the data first.
 */
using Draverio.Common;
using M = Draverio.Core.CodeSys;
using System.IO;
using Draverio.Core.CodeSys.Files;

namespace Draverio.Core.CodeSys.Files
{
    public class Map
    {
        //映射数据
        private byte[] data;

        public void Load(BinaryReader br)
        {
            data = CsProFile.ReadUntil0200(br);
        }

        public void Save(BinaryWriter bw)
        {
            bw.Write(data, 0, data.Length);
            bw.Write(CsProFile.Spliter_0200, 0, 16);
        }
    }
}
