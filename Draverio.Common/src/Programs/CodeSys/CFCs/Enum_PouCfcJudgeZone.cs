namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// POU図でオブジェクトが占めている領域のうち一部分を特定するための列挙型
    /// </summary>
    public enum Enum_PouCfcJudgeZone
    {
        /// <summary>全領域のうちのいずれか</summary>
        Default,
        /// <summary>Text全体</summary>
        Text,
        /// <summary>入力や変数名</summary>
        BlockName,
        /// <summary>endpin</summary>
        Pin,
        // Names 006 (CodeSys POU editor) uses
        Change,
    }
}
