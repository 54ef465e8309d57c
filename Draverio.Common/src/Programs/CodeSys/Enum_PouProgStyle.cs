namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POUの種類を表す。
    /// ソフトウェア上では、この要素が現局面の種別となる。
    /// </summary>
    public enum Enum_PouProgStyle
    {
        /// <summary>命令語</summary>
        IL,
        /// <summary>ラダー</summary>
        LD,
        /// <summary>ファンクションブロック図</summary>
        FBD,
        /// <summary>シーケンス</summary>
        SFC,
        /// <summary>構造化テキスト</summary>
        ST,
        /// <summary>CFC</summary>
        CFC,
        ST_Auto,
        Condition,
        // Names 025 (CodeSys POU model) uses
        LadderDiagram = LD,
    }
}
