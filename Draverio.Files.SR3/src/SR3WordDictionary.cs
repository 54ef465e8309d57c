/*
 * Maps words to integer ids and back, with a use count per id, and loads or saves the id-to-word
 * table in a binary file. A word's id is its position in words, frequencies has the same length,
 * and indexofwords gives the id for a text. Ids may have gaps, which are null slots in words.
 * GetOrCreateId hands out ids and the indexer reads them back. Save writes only the non-null slots
 * with their ids, so the gaps survive a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Draverio.Files.SR3
{
    public class SR3WordDictionary
    {
        private string filename;
        private List<string> words;
        private List<int> frequencies;
        /// <summary>
        /// Reverse lookup from text to id; for duplicate texts the first id stored wins.
        /// </summary>
        private Dictionary<string, int> indexofwords;

        public SR3WordDictionary()
        {
            this.filename = null;
            this.words = new List<string>();
            this.frequencies = new List<int>();
            this.indexofwords = new Dictionary<string, int>();
        }
        /// <summary>
        /// Each record is an id, a byte length and that many UTF-8 bytes. Frequencies are not in
        /// the file and restart at 0. A missing file gives an empty dictionary; other errors are
        /// shown to the user, and the constructor returns with what was read.
        /// </summary>
        public SR3WordDictionary(string _filename, Action<double> _percentage_callback)
        {
            this.filename = _filename;
            this.words = new List<string>();
            this.frequencies = new List<int>();
            this.indexofwords = new Dictionary<string, int>();

            FileStream fs = null;
            BinaryReader br = null;

            try
            {
                fs = File.OpenRead(this.filename);
                br = new BinaryReader(fs);

                int length = SR3FileHelper.ReadNumber(fs);

                for (int _i = 0; _i < length; _i++)
                {
                    try
                    {
                        if (_percentage_callback != null)
                        {
                            _percentage_callback((double)_i / length);
                        }

                        int id = SR3FileHelper.ReadNumber(fs);
                        int l = SR3FileHelper.ReadNumber(fs);
                        byte[] str_bytes = br.ReadBytes(l);
                        // Pads with null words and zero counts up to the id, so ids can arrive in
                        // any order: with ids 0 and 5 the lists reach length 6 and slots 1 to 4
                        // stay null.
                        while(id >= this.words.Count())
                        {
                            this.words.Add(null);
                            this.frequencies.Add(0);
                        }

                        this.words[id] = Encoding.UTF8.GetString(str_bytes);
                        if (!this.indexofwords.ContainsKey(this.words[id]))
                        {
                            this.indexofwords.Add(this.words[id], id);
                        }
                    }
                    catch (EndOfStreamException)
                    {
                        // A truncated file keeps the words read before the break.
                        break;
                    }
                }

                if (_percentage_callback != null)
                {
                    _percentage_callback(1.0f);
                }

            }
            catch (FileNotFoundException)
            {
                return;
            }
            catch (Exception exce)
            {
                //	エラー報告。
                Common.App.MW.DispatcherInvoke(
                    delegate
                    {
                        Common.App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Stop);
                    });
                return;
            }
            finally
            {
                if (br != null)
                {
                    br.Close();
                }

                if (fs != null)
                {
                    fs.Close();
                }

                br = null;
                fs = null;
            }

        }

        public string FileName
        {
            get { return this.filename; }
        }
        public IList<string> Words
        {
            get { return this.words; }
        }
        public IList<int> Frequencies
        {
            get { return this.frequencies; }
        }
        public IDictionary<string, int> IndexOfWords
        {
            get { return this.indexofwords; }
        }

        /// <summary>
        /// Never returns null: negative ids, out-of-range ids and empty slots all give
        /// string.Empty.
        /// </summary>
        public string this[int id]
        {
            get
            {
                if (id < 0) { return string.Empty; }
                if (id >= this.words.Count()) { return string.Empty; }
                if (this.words[id] == null) { return string.Empty; }
                return this.words[id];
            }
        }
        /// <summary>
        /// A known word gets its count raised by one. A new word is appended after any null padding
        /// with count 1, so with 6 slots it gets id 6.
        /// </summary>
        public int GetOrCreateId(string word)
        {
            int r = -1;

            if (this.indexofwords.TryGetValue(word, out r))
            {
                this.frequencies[r]++;
                return r;
            }

            r = this.words.Count();
            this.words.Add(word);
            this.frequencies.Add(1);
            this.indexofwords.Add(word, r);
            return r;
        }

        public void Save(string _filename)
        {
            FileStream fs = null;
            BinaryWriter bw = null;

            this.filename = _filename;

            try
            {
                fs = File.Create(this.filename);
                bw = new BinaryWriter(fs);

                // Counts only non-null words so the header matches the records written below.
                SR3FileHelper.WriteNumber(fs, this.words.Count(w => w != null));

                for (int i = 0; i < this.words.Count(); i++)
                {
                    string str = this.words[i];
                    if (str == null) { continue; }
                    byte[] str_bytes = Encoding.UTF8.GetBytes(str);

                    // The original index is written, not the position among written words, so an
                    // id of 5 is still 5 after a reload.
                    SR3FileHelper.WriteNumber(fs, i);
                    SR3FileHelper.WriteNumber(fs, str_bytes.Length);
                    bw.Write(str_bytes);
                }
            }
            catch (Exception exce)
            {
                //	エラー報告。
                Common.App.MW.DispatcherInvoke(
                    delegate
                    {
                        Common.App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Stop);
                    });
                return;
            }
            finally
            {
                if (bw != null)
                {
                    bw.Close();
                }

                if (fs != null)
                {
                    fs.Close();
                }

                bw = null;
                fs = null;
            }
        }
    }
}
