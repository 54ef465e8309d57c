using Draverio.Common.Mains.Monitor;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// Pou
    /// </summary>
    public interface IPouView : IMonitorViewport
    {
        /// <summary>
        /// モデル
        /// </summary>
        IPou Core { get; }

        /// <summary>
        /// モニター中かどうか
        /// </summary>
        bool IsMonitor { get; set; }

        /// <summary>Pou変数欄のTextBoxと変数データモデルを同期する</summary>
        void LoadVarCode();

        /// <summary>変数データモデルへ保存操作を反映させる</summary>
        void SaveVarCode();

        /// <summary>画面を更新する</summary>
        void Update();

        /// <summary>文字列書き込みを開始する</summary>
        void StartEdit(IPouArg textobj);

        /// <summary>キーボードフォーカスをテキストに写す</summary>
        void KeyboardFocusToProgramEditor();

        /// <summary>キーボードフォーカスを変数欄に写す</summary>
        void KeyboardFocusToVariableCodeEditor();

        /// <summary>フォントと色を適用する</summary>
        void ApplyFontAndColor();
    }
}
