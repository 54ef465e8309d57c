using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU上で、入出力でユニットの変数や文字列リテラルを入出力する部分を表す。
    /// 計算出力値と変換子を備えている。
    /// </summary>
    public interface IPouArg : IPouObj, INotifyPropertyChanged
    {
        /// <summary>
        /// プロパティ名やENやENOという名前を得る。
        /// </summary>
        string Name { get; }

        /// <summary>
        /// テキスト部を得る。
        /// ユーザーの変数指定入力は基本algにだけ入力できる。
        /// bls、dis、eq、gr、ls、neはユーザーの変数指定入力を受けない。
        /// blsの返り値に入力テキストはないが、ReplaceBlockの戻り値に複製トークンが、
        /// disやlsの返り値にswapトークン（なければ作成）が、ENや返り値を持たないなら、disやlsの入力テキストにも複製トークンが（もしなければ作成）入る。
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// 入力の接続先であるかどうか
        /// </summary>
        bool IsInput { get; set; }

        /// <summary>
        /// 出力の接続先であるかどうか
        /// </summary>
        bool IsOutput { get; set; }

        /// <summary>
        /// 入力の接続先のうち先頭であるかどうか
        /// </summary>
        bool IsFirstInput { get; }

        /// <summary>
        /// 出力の接続先のうち先頭であるかどうか
        /// </summary>
        bool IsFirstOutput { get; }

        /// <summary>
        /// 入力の接続先のうちyか、兄弟が接続されているかどうか
        /// </summary>
        bool IsConnectedInput { get; }

        /// <summary>
        /// 出力の接続先のうちyか、兄弟が接続されているかどうか
        /// </summary>
        bool IsConnectedOutput { get; }

        /// <summary>
        /// ENという名前であるかどうか
        /// </summary>
        bool IsEN { get; }

        /// <summary>
        /// ENOという名前であるかどうか
        /// </summary>
        bool IsENO { get; }

        /// <summary>
        /// Text入力が可能かどうか
        /// </summary>
        bool IsTextEnable { get; }

        /// <summary>
        /// 値が共有できないものであるかどうか
        /// </summary>
        bool IsConstant { get; }

        /// <summary>
        /// Textの指す変数
        /// </summary>
        ICsVar Variable { get; set; }

        /// <summary>
        /// Variableが未定義ならのきDexを、でなければValueを指す。
        /// </summary>
        IPouObj Ex { get; set; }

        /// <summary>
        /// BOOL値に対する演算の際に表す変換子
        /// </summary>
        Enum_PouArgConv Conv { get; set; }

        /// <summary>
        /// IL中における引数オブジェクト
        /// </summary>
        IStObject StObject { get; }

        /// <summary>
        /// IL中におけるエラーオブジェクトの一覧
        /// </summary>
        IList<IStError> StErrors { get; }

        /// <summary>
        /// モニターオブジェクト
        /// </summary>
        ICsMonitorObject Monitor { get; }
    }

    /// <summary>
    /// 引数で問題が見つかったことを表す。
    /// </summary>
    public interface IPouArgError : ICsError
    {
        /// <summary>エラーのあった引数オブジェクト</summary>
        IPouArg Arg { get; }
    }

    /// <summary>
    /// FBDにおいて変数宣言中にエラーが見つかったことを表す。
    /// </summary>
    public interface IPouArgInputErrorAsSt : IPouArgError, ICsError
    {
        /// <summary>格納先</summary>
        IStError StError { get; }
    }
}
