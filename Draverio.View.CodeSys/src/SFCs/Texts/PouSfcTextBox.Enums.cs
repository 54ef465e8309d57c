namespace Draverio.View.CodeSys.SFCs.Texts
{
    /// <summary>
    /// モード
    /// </summary>
    public enum Enum_PouSfcTextBox
    {
        /// <summary>テキスト編集</summary>
        EditText,
        /// <summary>修飾子編集</summary>
        EditFlag,
        /// <summary>計算式記入画面</summary>
        WriteValue,
    }
}
