namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// 單元類型。
    /// </summary>
    public enum Enum_SfcType
    {
        /// <summary>
        /// HLine1 and HLine2 are the two horizontal line kinds. They are told apart by the horizon
        /// analyzers and by Enum_SfcBranch and Enum_SfcMerge. VLine is vertical. The rest are node
        /// units.
        /// </summary>
        HLine1, HLine2, VLine, Step, Jump, Start, End, Tran,
        /// <summary>
        /// No unit kind: what an SR3 file's SFC unit without a Type field reads as (017).
        /// </summary>
        NONE,
        /// <summary>
        /// Names the compare engine uses for the two unit kinds that own ladder networks and a
        /// numbered slot: 梯子 the step (its action), グラフ the transition (its condition).
        /// </summary>
        梯子 = Step, グラフ = Tran
    }
    /// <summary>
    /// 單元顯示方式所需參數以文字標示類型。
    /// </summary>
    public enum Enum_ArgMean
    {
        /// <summary>
        /// Tells the view how to label Arg0 and Arg1 as text. None means that argument is not
        /// shown.
        /// </summary>
        None, Stage, Identify
    }
    /// <summary>
    /// 步階轉移編輯的單元類型。
    /// </summary>
    public interface ISfcType
    {
        /// <summary>
        /// 單元類型。
        /// </summary>
        Enum_SfcType E { get; }

        /// <summary>
        /// 是否為連接線。
        /// </summary>
        bool IsLine { get; }
        /// <summary>
        /// 是否為水平線。
        /// </summary>
        bool IsHLine { get; }
        /// <summary>
        /// 是否為垂直線。
        /// </summary>
        bool IsVLine { get; }

        /// <summary>
        /// Label kind for ISfcUnit.Arg0.
        /// </summary>
        Enum_ArgMean Arg0Mean { get; }
        /// <summary>
        /// Label kind for ISfcUnit.Arg1.
        /// </summary>
        Enum_ArgMean Arg1Mean { get; }
    }
}
