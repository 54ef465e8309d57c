/*
 * Represents a named symbol in the parsed G-code, such as a variable or a user-defined function,
 * and holds its kind and text. Both equality and the related-node search compare by the symbol
 * text, so GetRelateds gathers the other occurrences of a name within the tree.
 */
using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;

namespace Draverio.GCode.Primaries
{
    public class GSymbol : GObject, IGSymbol
    {
        private Enum_GSymbol e;
        private string symbol;

        public Enum_GSymbol E
        {
            get
            {
                return this.e;
            }
            set
            {
                this.e = value;
            }
        }

        public string Symbol
        {
            get
            {
                return this.symbol;
            }
            set
            {
                this.symbol = value;
            }
        }


        public override string ToString()
        {
            // Variables print as #<name> and user-defined functions as o<name>; any other kind
            // prints just the kind.
            if (this.e == Enum_GSymbol.GVariable) { return string.Format("#<{0}>", this.symbol); }
            if (this.e == Enum_GSymbol.UserDefinitionFunction) { return string.Format("o<{0}>", this.symbol); }
            return this.e.ToString();
        }

        public override bool Equals(IGObject other)
        {
            // A null argument also fails here, because the is test is false for null.
            if (!(other is GSymbol))
            {
                return false;
            }
            GSymbol sym = (GSymbol)other;
            if (this.E != sym.E)
            {
                return false;
            }
            if (this.Symbol == null && sym.Symbol != null) { return false; }
            if (this.Symbol != null && sym.Symbol == null) { return false; }
            // The symbol texts are compared with string.Equals, which is ordinal and
            // case-sensitive, so x and X differ.
            if (this.Symbol != null && sym.Symbol != null && !this.Symbol.Equals(sym.Symbol)) { return false; }


            return true;
        }

        /// <summary>
        /// objに関連する任意のオブジェクトを取り出し、listに追加します。戻り値はありません。
        /// </summary>
        /// <param name="list">関連する変数を読み込むリスト。</param>
        /// <param name="obj">指定した位置の先頭の要素。もし見つからなかった場合はnullを返す。</param>
        /// <param name="start">文字列の位置。文字を指しているなら、文字列の長さは1です。</param>
        /// <param name="count">選択している文字列の長さ。文字を指しているなら、文字列の長さは1です。</param>
        public override void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
            base.GetRelateds(list, obj, start, count);
            if (obj is GSymbol)
            {
                GSymbol gsym = (GSymbol)obj;
                // This node is added when obj is a different GSymbol with the same non-empty text.
                // The kind is not compared, and obj itself is never added, so two uses of #<x>
                // each list the other.
                if (this != gsym && !string.IsNullOrEmpty(this.symbol) && !string.IsNullOrEmpty(gsym.Symbol) && this.symbol.Equals(gsym.Symbol))
                {
                    list.Add(this);
                }
            }
        }
    }
}
