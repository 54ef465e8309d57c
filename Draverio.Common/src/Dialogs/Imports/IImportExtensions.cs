namespace Draverio.Common.Dialogs.Imports
{
    /// <summary>
    /// CurrentProgram means the current program is overwritten, not added to.
    /// </summary>
    public enum Enum_ImportItem
    {
        None,
        CurrentProgram,// カレントプログラムを上書きする
        DefaultTable, // デフォルトバリューテーブル
        SystemTable,  // システムバリューテーブル
        Color,        // 色設定
        Font,         // フォント設定
        Key,          // グローバルショートカットキー
        MenuBar,      // メニューの設定
    }
    public enum Enum_ImportType
    {
        Project,      // プロジェクト
        Program,      // プログラム
        /// <summary>
        /// Used only to read names and circuits from a program.
        /// </summary>
        Program_AI_LAD,// プログラムから名称と回路を読み取る為に使用する
        FuncBlock,    // ファンクションブロック
        ElemList,     // エレメントリスト
        InitList,     // 初期値リスト
        MoniList,     // モニターリスト
        Chart,        // チャート
        AppConfig,    // テーブル、カラー、フォントの全て
    }
}
