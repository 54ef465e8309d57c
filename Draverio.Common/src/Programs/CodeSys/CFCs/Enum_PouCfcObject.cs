/*
 * Kinds of CFC diagram objects, with explicit values. Placed elements take 0 to 7, with Rectangle
 * at 1 although it is listed fifth. Nested or derived parts start at 16, leaving 8 to 15 unused.
 */
namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// POU-STにおいて値を入力や出力が行えるオブジェクトの型。
    /// </summary>
    public enum Enum_PouCfcObject
    {
        /// <summary>線を引く</summary>
        Route = 0,
        /// <summary>非実行のコメント</summary>
        Comment = 2,

        /// <summary>入力</summary>
        Input = 3,
        /// <summary>出力</summary>
        Output = 4,
        /// <summary>函数の箱</summary>
        Rectangle = 1,
        /// <summary>ジャンプ先へ飛ぶ</summary>
        Jump = 5,
        /// <summary>ジャンプ元を示すさし</summary>
        Label = 6,
        /// <summary>親Pouへ帰還する</summary>
        Return = 7,

        /// <summary>Rectangle内部の引数</summary>
        Argument = 16,
        /// <summary>SEL命令を再現する粘土加工オブジェクト</summary>
        Selector = 17,
        /// <summary>ラダー内部で演算を行う粘土加工オブジェクト</summary>
        Combiner = 18,
        /// <summary>入出力作用のない入力Route</summary>
        RouteTarget = 19,
        /// <summary>
        /// Second name for Rectangle's value 1. The two compare equal, and which name ToString
        /// returns for 1 is not specified.
        /// </summary>
        Rect = Rectangle,
    }
}
