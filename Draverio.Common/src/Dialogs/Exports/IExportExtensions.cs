namespace Draverio.Common.Dialogs.Exports
{
    /// <summary>
    /// None is the first member and so has the value zero, which is also the default for an unset
    /// field of this type.
    /// </summary>
    public enum Enum_ExportItem
    {
        None,
        DefaultTable, // デフォルトバリューテーブル
        SystemTable,  // システムバリューテーブル
        Color,        // 色設定
        Font,         // フォント設定
        Key,          // グローバルショートカットキー
        MenuBar,      // メニューの設定
    }
    /// <summary>
    /// AppConfig covers the tables, colours and fonts together, so one export can carry all of
    /// them.
    /// </summary>
    public enum Enum_ExportType
    {
        Program,      // プログラム
        FuncBlock,    // ファンクションブロック
        ElemList,     // エレメントリスト
        InitList,     // 初期値リスト
        MoniList,     // モニターリスト
        Chart,        // チャート
        Interaction,  // インタラクト
        AppConfig,    // テーブル、カラー、フォントの全て
    }
}
