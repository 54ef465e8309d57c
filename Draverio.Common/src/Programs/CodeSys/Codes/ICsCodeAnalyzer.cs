using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys.Codes
{
    /// <summary>
    /// いわゆる「単語法」に基づき原油のような文章表現から機械的に解析した結果を扱う。
    /// 前の文章に依存できるようにすればなお良い。
    /// </summary>
    public interface ICsCodeAnalyzer : System.IDisposable
    {
        /// <summary>最初から走査を開始し直す</summary>
        void Reset();

        /// <summary>指定された変数種別へ文字列解析を実行する</summary>
        void Enter(Enum_CsVar evar);

        /// <summary>前回のAddCodeから次の変数を読み取る</summary>
        ICsVar GetNextVariable(IPou pou);
    }
}
