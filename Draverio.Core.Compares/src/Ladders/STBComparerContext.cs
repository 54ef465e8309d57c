/*
 * Wraps a structured text block for text comparison: the base context is built from the block's
 * Code, or from null when the block itself is null, and GetRange builds STBRange objects tied to
 * this block, returning default for any other requested type.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Maths;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;

namespace Draverio.Core.Compares.Ladders
{
    //比較コンテキスト
    public class STBComparerContext : Compares.FuncBlocks.TextComparerContext
    {
        //ストラクチャードテキスト
        private ISTB stb;

        //要素設定付きコンストラクタ
        public STBComparerContext(ISTB _stb) : base(_stb?.Code)
        {
            //要素設定
            //　ストラクチャードテキスト
            stb = _stb;
        }

        //要素 : ストラクチャードテキスト
        public ISTB Stb
        {
            get
            {
                return stb;
            }
        }

        //範囲取得
        internal override T GetRange<T>(int linestart, int linecount, int columnstart, int columncount)
        {
            //型比較で分岐
            if (typeof(T) == typeof(STBRange)) return (T)(object)new STBRange(stb, linestart, linecount, columnstart, columncount);

            //未定義
            return default(T);
        }
    }
}
