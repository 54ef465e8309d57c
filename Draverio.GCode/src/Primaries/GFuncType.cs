/*
 * Describes one kind of G-code function or command: the name the parser looks for, the argument
 * count, the character separating arguments, and a delegate that computes the result. The static
 * Dictionary is shared by all instances and maps names to kinds, which is why Name must stay fixed
 * once a kind is registered there.
 */
using System;
using System.Collections.Generic;
using Draverio.Common.MotionControls.GCode;

namespace Draverio.GCode.Primaries
{
    /// <summary>
    /// GCodeの関数および命令を表します。
    /// </summary>
    public class GFuncType : IGFuncType
    {
        /// <summary>
        /// 名前から関数の種類を引くための辞書を取得します。
        /// </summary>
        public static readonly Dictionary<string, GFuncType> Dictionary = new Dictionary<string, GFuncType>();

        private string name;
        private int argumentcount;
        private char splitchar;
        /// <summary>
        /// Called with the argument values, it returns the function's result.
        /// </summary>
        private Func<IList<object>, object> execute;

        /// <summary>
        /// 解析する時に検索する名前を取得または設定します。定義されてから途中で変更してはならない。
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// 引数の個数を取得または設定します。
        /// </summary>
        public int ArgumentCount
        {
            get
            {
                return this.argumentcount;
            }
            set
            {
                this.argumentcount = value;
            }
        }

        /// <summary>
        /// 引数間にある区切り文字を取得または設定します。
        /// </summary>
        public char SplitChar
        {
            get
            {
                return this.splitchar;
            }
            set
            {
                this.splitchar = value;
            }
        }

        /// <summary>
        /// 実行時に実行される動作を取得または設定します。
        /// </summary>
        public Func<IList<object>, object> Execute
        {
            get
            {
                return this.execute;
            }
            set
            {
                this.execute = value;
            }
        }


        /// <summary>
        /// 文字列を生成します。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Prints the name and the declared argument count, so a kind named ABS with one
            // argument prints GFunc(ABS)[1].
            return string.Format("GFunc({0})[{1}]", this.name, this.argumentcount);
        }
    }
}
