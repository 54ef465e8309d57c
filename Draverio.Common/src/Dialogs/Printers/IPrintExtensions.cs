namespace Draverio.Common.Dialogs.Printers
{
    public enum Enum_PrintItem
    {
        None,
        DefaultTable, // デフォルトバリューテーブル
        SystemTable,  // システムバリューテーブル
    }
    /// <summary>
    /// The same kinds as export, except that Interaction and AppConfig cannot be printed.
    /// </summary>
    public enum Enum_PrintType
    {
        Program,      // プログラム
        FuncBlock,    // ファンクションブロック
        ElemList,     // エレメントリスト
        InitList,     // 初期値リスト
        MoniList,     // モニターリスト
        Chart,        // チャート
    }
}
