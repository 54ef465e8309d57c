/*
 * Loads a raw binary image and a text list of named addresses for one block, turning each address
 * into an offset from a ".start" entry when one appears. LoadBin fills the byte array and takes
 * the block name from the file name. LoadTxt rebuilds the entry list line by line through
 * DAMachineBinaryBlockEntry.Parse. Both loaders log and swallow any exception, so a failed load
 * leaves whatever state was already set.
 */
using static Draverio.Common.App;
using System;
using System.Collections.Generic;
using System.IO;

namespace Draverio.Core.DirectlyAsse.Machines
{
    /// <summary>
    /// バイナリブロック
    /// </summary>
    public class DAMachineBinaryBlock
    {
        /// <summary>
        /// Starts empty so Binary is not null before LoadBin succeeds.
        /// </summary>
        private byte[] binary = new byte[] { };
        private List<DAMachineBinaryBlockEntry> entries = new List<DAMachineBinaryBlockEntry>();

        private string name;
        private uint finaladdress;

        /// <summary>
        /// ブロック名を取得します。
        /// </summary>
        public string Name { get { return name; } }
        /// <summary>
        /// バイナリコードを取得します。
        /// </summary>
        public byte[] Binary { get { return binary; } }
        /// <summary>
        /// エントリを取得します。
        /// </summary>
        public IList<DAMachineBinaryBlockEntry> Entries { get { return entries; } }
        /// <summary>
        /// アプリケーションの開始アドレスを変更します。
        /// </summary>
        public uint FinalAddress
        {
            get { return finaladdress; }
            // The value is only stored here; nothing in this class reads it.
            set { finaladdress = value; }
        }

        /// <summary>
        /// 指定のファイルからバイナリコードを読み込みます。
        /// </summary>
        /// <param name="filename"></param>
        public void LoadBin(string filename)
        {
            FileStream fs = null;
            try
            {
                fs = File.OpenRead(filename);
                // The name is set as soon as the file opens, so a later read failure still leaves
                // the new name paired with a freshly allocated, possibly unfilled array.
                name = System.IO.Path.GetFileNameWithoutExtension(filename);
                binary = new byte[fs.Length];
                fs.Read(binary, 0, binary.Length);
            }
            catch (Exception e) {
                Log.WriteLine(e.Message);
                Log.WriteLine(e.StackTrace);
            }
            finally { if (fs != null) fs.Close(); }
        }
        /// <summary>
        /// 指定のファイルからエントリ一覧を読み込みます。
        /// </summary>
        /// <param name="filename"></param>
        public void LoadTxt(string filename)
        {
            StreamReader sr = null;
            // Stays null until a ".start" line is read, so lines above it keep their absolute
            // addresses.
            DAMachineBinaryBlockEntry start = null;
            try
            {
                sr = new StreamReader(filename);
                // The list is cleared only after the file opens; if opening fails, the previous
                // entries remain.
                entries.Clear();
                while (!sr.EndOfStream) {
                    DAMachineBinaryBlockEntry ent = DAMachineBinaryBlockEntry.Parse(sr.ReadLine(), start);
                    if (ent != null) {
                        // The ".start" entry is kept out of the list and becomes the base for
                        // later lines; a second ".start" is itself parsed relative to the first.
                        if (ent.Name.Equals(".start")) start = ent;
                        else entries.Add(ent);
                    }
                }
            }
            catch (Exception e) {
                Log.WriteLine(e.Message);
                Log.WriteLine(e.StackTrace);
            }
            finally { if (sr != null) sr.Close(); }
        }
    }
    /// <summary>
    /// バイナリブロックのエントリとなる構造体です。
    /// </summary>
    public class DAMachineBinaryBlockEntry
    {
        private string name;
        private uint address;
        private uint jumpfromaddress;   // Jump命令での呼び出し元アドレス

        /// <summary>
        /// テキスト形式からエントリーを取得します。
        /// </summary>
        /// <param name="text"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        public static DAMachineBinaryBlockEntry Parse(string text, DAMachineBinaryBlockEntry start)
        {
            // Null or empty lines, and lines whose address text does not parse as hexadecimal,
            // yield null and are skipped by LoadTxt.
            if (string.IsNullOrEmpty(text)) return null;
            int index_asign = text.IndexOf('=');
            string n = text.SafeSub(0, index_asign).Trim();
            string a = text.SafeSub(index_asign + 1).Trim().SafeSub(2);
            uint m;
            if (!uint.TryParse(a, System.Globalization.NumberStyles.HexNumber, null, out m)) return null;
            DAMachineBinaryBlockEntry B = new DAMachineBinaryBlockEntry();
            B.name = n;
            B.address = m;
            // Example: with ".start" at hex 1000, an entry at hex 1200 gets offset hex 200.
            if (start != null) B.address -= start.address;
            return B;
        }

        /// <summary>
        /// エントリー名を取得します。
        /// </summary>
        public string Name { get { return name; } }
        /// <summary>
        /// オフセットアドレスを取得します
        /// </summary>
        public uint Address { get { return address; } }
        /// <summary>
        /// Jump命令での呼び出し元アドレスを指定します。
        /// </summary>
        public uint JumpFromAddress
        {
            get { return jumpfromaddress; }
            set { jumpfromaddress = value; }
        }
    }
}
