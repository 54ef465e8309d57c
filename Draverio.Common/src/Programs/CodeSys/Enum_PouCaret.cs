/*
 * Selection modes and targets of the POU editor caret. Values are implicit and follow declaration
 * order, starting with Free at 0.
 */
namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// PouViewで扱う、編集時オブジェクトの選択状態を表す。
    /// </summary>
    public enum Enum_PouCaret
    {
        /// <summary>自由選択モード。Objが一個だけ選択されている</summary>
        Free,
        /// <summary>ネットワーク選択モード。Objには親になる枠となるSequが一つ選択される</summary>
        Network,
        /// <summary>ブロック選択モード。Objに一個のブロックを表すUnitが選択される</summary>
        Unit,
        /// <summary>シーケンス範囲選択モード。SequおよびStart、Count、IsOriginRightが使われる。</summary>
        Range,
        /// <summary>BOOLでグローバルラインの左側が選択された</summary>
        LeftLine,
        /// <summary>BOOLでグローバルラインの右側が選択された</summary>
        RightLine,

        /// <summary>入力中のブロック名文字列</summary>
        BlockName,
        /// <summary>入力中の文字列</summary>
        Text,
        /// <summary>
        /// These members carry no documented meaning. Null is 8, counting on from Text at 7.
        /// </summary>
        Null,
        Single,
        Variable,
        Arg,
        In,
        Out,
        Obj,
        Miss_Link,
        OnNameArgNum,
        OutputConvert,
        SequBranch,
        // Names 006 (CodeSys POU editor) uses
        ALL,
        /// <summary>
        /// Condition is 20, right after ALL at 19. Inserting a member above it shifts every later
        /// value.
        /// </summary>
        Condition,
        Node,
        Up,
        Down,
    }
}
