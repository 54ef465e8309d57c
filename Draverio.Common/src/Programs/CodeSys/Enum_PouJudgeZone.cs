namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU図でオブジェクトが占めている領域のうち一部分を特定するための列挙型
    /// </summary>
    public enum Enum_PouJudgeZone
    {
        /// <summary>全領域のうちのいずれか</summary>
        Default,
        /// <summary>Text全体</summary>
        Text,
        /// <summary>矩形の天井</summary>
        RectTop,
        /// <summary>矩形の名前</summary>
        RectName,
        /// <summary>矩形のピン</summary>
        Pin,
        /// <summary>左線</summary>
        LeftLine,
        /// <summary>右線</summary>
        RightLine,
        /// <summary>線の左の空間</summary>
        LeftSide,
        /// <summary>線の右の空間</summary>
        RightSide,
        /// <summary>値引数部のText領域</summary>
        Value,
        Bottom,
        Center,
        // Names 006 (CodeSys POU editor) uses
        Up,
        Down,
        Ex,
        EX_TEXT,
        Condition,
        Node,
        JudgeConv,
        LeftVerticalLine,
        RightVerticalLine,
        LeftLineUnitContainer,
        RightLineUnitContainer,
        TextBox,
        Wire,
        Coil,
        Set,
        Label,
        // Names 025 (CodeSys POU model) uses
        Top = RectTop, Left = LeftSide, Right = RightSide,
    }
}
