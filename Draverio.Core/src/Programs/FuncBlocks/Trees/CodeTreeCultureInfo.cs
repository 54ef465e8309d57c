/*
 * Builds the per-language tables used to read code trees: a dictionary of formats keyed by their
 * text, a keyword tree that indexes those formats, and the list of pairs the language supports.
 * The constructor fills all three in a fixed order. Each format is created through GetFormat,
 * which stores it in Formats before it is indexed in WordTree. Support then decides which pairs to
 * create. Dispose releases the formats, pairs and keyword tree and nulls the fields, so the
 * collection properties return null afterwards.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.FuncBlocks.Trees;
using System;
using System.Collections.Generic;

namespace Draverio.Core.Programs.FuncBlocks.Trees
{
    /// <summary>
    /// 語言種類
    /// </summary>
    public class CodeTreeCultureInfo : ICodeTreeCultureInfo, IDisposable
    {
        /// <summary>
        /// CodeTreeCultureInfo 相應值
        /// </summary>
        private Enum_CodeTreeCultureInfo e;
        /// <summary>
        /// CodeTreeFormat 表格
        /// </summary>
        private Dictionary<string, CodeTreeFormat> formats;
        /// <summary>
        /// 配對集合
        /// </summary>
        private List<CodeTreePair> pairs;
        /// <summary>
        /// 關鍵字樹
        /// </summary>
        private WordTree wordtree;
        /// <summary>
        /// 關鍵字最大長度
        /// </summary>
        private int keywordmaxlength = 8;
        /// <summary>
        /// 忽略大小寫
        /// </summary>
        private bool ignorecase;
        /// <summary>
        /// 建構
        /// </summary>
        public CodeTreeCultureInfo(Enum_CodeTreeCultureInfo _e)
        {
            e = _e;
            formats = new Dictionary<string, CodeTreeFormat>();
            pairs = new List<CodeTreePair>();
            wordtree = new WordTree();
            // Case is ignored by default only for the CodeSys language. The IgnoreCase setter can
            // change this after construction.
            ignorecase = e == Enum_CodeTreeCultureInfo.CodeSys;
            //
            foreach (Enum_CodeTreeFormat efo in Enum.GetValues(typeof(Enum_CodeTreeFormat)))
            {
                // None is skipped, so no format is created or indexed for it. Every other format
                // value is created and registered under its text.
                if (efo == Enum_CodeTreeFormat.None) continue;
                CodeTreeFormat format = GetFormat(efo);
                // WordTree reads the wordtree field, so that field must be assigned above before
                // this loop runs.
                WordTree.Set(format.Text, format);
            }
            //
            foreach (Enum_CodeTreePair epair in Enum.GetValues(typeof(Enum_CodeTreePair)))
            {
                // A pair is created only when Support accepts it. Each pair receives this object
                // while construction is still running: Formats and WordTree are already filled,
                // but Pairs holds only the pairs added so far.
                if (Support(epair))
                {
                    CodeTreePair pair = new CodeTreePair(this, epair);
                    Pairs.Add(pair);
                }
            }
        }
        /// <summary>
        /// 資源收回
        /// </summary>
        public void Dispose()
        {
            // The stored values are disposed before their collections are cleared, and the fields
            // are nulled last. Because of the null-conditional calls, a second Dispose does
            // nothing.
            formats?.Values?.Dispose();
            formats?.Clear();
            pairs?.Dispose();
            pairs?.Clear();
            wordtree?.Dispose();
            formats = null;
            pairs = null;
            wordtree = null;
        }
        /// <summary>
        /// 相應值
        /// </summary>
        public Enum_CodeTreeCultureInfo E => e;
        /// <summary>
        /// 表格集合
        /// </summary>
        public IDictionary<string, CodeTreeFormat> Formats => formats;
        /// <summary>
        /// 配對集合
        /// </summary>
        public IList<CodeTreePair> Pairs => pairs;
        /// <summary>
        /// 關鍵字樹
        /// </summary>
        public WordTree WordTree => wordtree;
        /// <summary>
        /// 關鍵字最大長度
        /// </summary>
        public int KeywordMaxLength { get => keywordmaxlength; set => keywordmaxlength = value; }
        /// <summary>
        /// 忽略大小寫
        /// </summary>
        public bool IgnoreCase { get => ignorecase; set => ignorecase = value; }
        /// <summary>
        /// 取得 格式
        /// </summary>
        public CodeTreeFormat GetFormat(Enum_CodeTreeFormat e)
        {
            CodeTreeFormat format = null;
            // The key is the text that CodeTreeFormat.E2T gives for this culture, which is the
            // same text used as the WordTree entry. If two format values give the same text, the
            // second request returns the format cached for the first.
            string key = CodeTreeFormat.E2T(this, e);
            if (Formats.TryGetValue(key, out format)) return format;
            format = new CodeTreeFormat(this, e);
            Formats.Add(key, format);
            return format;
        }
        /// <summary>
        /// 支援該配對
        /// </summary>
        public bool Support(Enum_CodeTreePair epair)
        {
            // For example, CCBYTE returns true only for C, and WORDSTRING only for CodeSys. Any
            // value not listed here falls to the default and is supported by every language.
            switch (epair)
            {
                case Enum_CodeTreePair.OPERATORCOMPARE:
                case Enum_CodeTreePair.OPERATORCALCULATE:
                case Enum_CodeTreePair.OPERATORBOOL:
                case Enum_CodeTreePair.OPERATORASSIGN:
                case Enum_CodeTreePair.OPERATORBIT:
                case Enum_CodeTreePair.WORDCLAMP:
                case Enum_CodeTreePair.WORDSTRING:
                case Enum_CodeTreePair.WORDCHAR:
                case Enum_CodeTreePair.CCINT32:
                case Enum_CodeTreePair.CCUINT32:
                case Enum_CodeTreePair.CCINT64:
                case Enum_CodeTreePair.CCUINT64:
                case Enum_CodeTreePair.CCSINGLE:
                case Enum_CodeTreePair.CCDOUBLE:
                case Enum_CodeTreePair.CCBOOL:
                case Enum_CodeTreePair.CCSTRING:
                case Enum_CodeTreePair.CWSINGLECOMMENT:
                case Enum_CodeTreePair.CWMULTICOMMENT:
                case Enum_CodeTreePair.CWKEYWORD:
                    return e == Enum_CodeTreeCultureInfo.CodeSys;
                case Enum_CodeTreePair.CCBYTE:
                case Enum_CodeTreePair.CCSBYTE:
                    return e == Enum_CodeTreeCultureInfo.C;
                default:
                    return true;
            }
        }
    }
}
