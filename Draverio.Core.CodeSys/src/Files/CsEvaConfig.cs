/*
 * Holds the evaluation configuration section of a project file as three raw byte runs, each ended
 * by the 16-byte separator. Load reads the runs in order with the separator stripped, and Save
 * writes them back with a separator after each, so a loaded section round-trips unchanged.
 */
using M = Draverio.Core.CodeSys;
using Draverio.Common;
using System.IO;

namespace Draverio.Core.CodeSys.Files
{
    public class CsEvaConfig
    {
        //EVA配置头描述
        private string header;

        //EVA配置数据0
        private byte[] data0;

        //EVA配置数据1
        private byte[] data1;

        //EVA配置数据2
        private byte[] data2;

        public CsEvaConfig()
        {
            // The header text is a fixed constant; Load and Save neither read nor write it.
            header = "/CODESYS EVA CONFIG 0/";
            // Zero-filled defaults, used only until Load replaces each array with the bytes
            // actually read.
            data0 = new byte[22];
            data1 = new byte[21];
            data2 = new byte[17];
        }

        /// <summary>
        /// EVA评估配置头数据
        /// </summary>
        public string Header
        {
            get { return header; }
        }
        /// <summary>
        /// EVA评估配置数据0
        /// </summary>
        public byte[] Data0
        {
            get { return data0; }
        }
        /// <summary>
        /// EVA评估配置数据1
        /// </summary>
        public byte[] Data1
        {
            get { return data1; }
        }
        /// <summary>
        /// EVA评估配置数据2
        /// </summary>
        public byte[] Data2
        {
            get { return data2; }
        }

        public void Load(BinaryReader br)
        {
            data0 = CsProFile.ReadUntil0200(br);
            data1 = CsProFile.ReadUntil0200(br);
            data2 = CsProFile.ReadUntil0200(br);
        }
        public void Save(BinaryWriter bw)
        {
            bw.Write(data0, 0, data0.Length);
            bw.Write(CsProFile.Spliter_0200, 0, 16);
            bw.Write(data1, 0, data1.Length);
            bw.Write(CsProFile.Spliter_0200, 0, 16);
            bw.Write(data2, 0, data2.Length);
            bw.Write(CsProFile.Spliter_0200, 0, 16);
        }
    }
}
