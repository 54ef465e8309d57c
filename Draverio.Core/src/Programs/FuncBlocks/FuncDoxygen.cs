using System;
using System.Collections.Generic;
using System.Linq;

using ICodeTree = Draverio.Common.Programs.FuncBlocks.Trees.ICodeTree;
using IFuncDoxygen = Draverio.Common.Programs.FuncBlocks.IFuncDoxygen;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// 関数の前に書かれた Doxygen 形式のドキュメント（@brief, @param, @return）
    /// </summary>
    public class FuncDoxygen : IFuncDoxygen
    {
        List<FuncArgDoxygen> args = new List<FuncArgDoxygen>();

        /// <summary>
        /// 関数名と戻り値の型
        /// </summary>
        public string FunctionName { get; set; }
        public string ReturnType { get; set; }

        /// <summary>
        /// 概要と戻り値の説明
        /// </summary>
        public string Brief { get; set; }
        public string Return { get; set; }

        /// <summary>
        /// 引数
        /// </summary>
        public List<FuncArgDoxygen> Args { get { return this.args; } }

        /// <summary>
        /// The function header the document describes: the name with its parameter list, as
        /// Func.GetHeader finds it in the code. Example: "add(int a, int b)".
        /// </summary>
        public string GetHeader()
        {
            return string.Format("{0}({1})", FunctionName, string.Join(", ", args.Select(a => string.Format("{0} {1}", a.DataType, a.Name))));
        }

        /// <summary>
        /// Reads a comment node as a document. Only a comment holding a Doxygen tag counts;
        /// any other comment gives null.
        /// </summary>
        public static FuncDoxygen Parse(ICodeTree tree, IList<char> text)
        {
            if (tree == null || text == null)
                return null;
            var body = tree.CutIn(text);
            if (body.IndexOf("@brief", StringComparison.Ordinal) < 0
                && body.IndexOf("@param", StringComparison.Ordinal) < 0
                && body.IndexOf("@return", StringComparison.Ordinal) < 0)
                return null;
            var doc = new FuncDoxygen();
            foreach (var raw in body.Split('\n'))
            {
                var line = raw.Trim().TrimStart('*', '/', '!').Trim();
                if (line.StartsWith("@brief", StringComparison.Ordinal))
                    doc.Brief = line.Substring(6).Trim();
                else if (line.StartsWith("@return", StringComparison.Ordinal))
                    doc.Return = line.Substring(7).Trim();
                else if (line.StartsWith("@param", StringComparison.Ordinal))
                {
                    var words = line.Substring(6).Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0)
                        continue;
                    doc.Args.Add(new FuncArgDoxygen() { Name = words[0], Description = words.Length > 1 ? words[1].Trim() : string.Empty });
                }
            }
            return doc;
        }
    }
}
