namespace Draverio.Common.AIO
{
    /// <summary>
    /// サムドローの管道です。
    /// </summary>
    public interface IMitarixDrawPipe
    {
        /// <summary>
        /// サムドローの管道を開始します。
        /// </summary>
        void Start();

        /// <summary>
        /// イベントを送信して処理を実行させます。
        /// </summary>
        /// <param name="ev">イベント。</param>
        /// <param name="args">イベントに対する引数。</param>
        void Send(MitarixDrawPipeEvent ev, params object[] args);

        /// <summary>
        /// 受信したイベントを知らせます。
        /// </summary>
        event MitarixDrawPipeEventHandler OnReceived;
    }

    /// <summary>
    /// サムドローの管道イベントです。
    /// </summary>
    public enum MitarixDrawPipeEvent
    {

        /// <summary>
        /// 受信のみ。プロジェクトを変更していただき保存してください。
        /// args:
        /// <para>arg[0] : プロジェクト名称。</para>
        /// 情報の追加にプロジェクト全情報を送信してください。
        /// _SAMDRAW_PIPE_ALTER_PRJ_INFO_
        /// </summary>
        AlterPrj,

        /// <summary>
        /// 新規のみ。新規プロジェクトを作成し、カレントプロジェクトに設定してください。
        /// args:
        /// <para>arg[0] : プロジェクト名称。</para>
        /// <para>arg[1] : リソースフォルダ。</para>
        /// <para>arg[2] : 設備パラメータ。</para>
        /// </summary>
        New,

        /// <summary>
        /// 保存。要求または上書き保存にして下さい。
        /// args:
        /// <para>arg[0] : プロジェクト名称。</para>
        /// <para>arg[1] : リソースフォルダ。</para>
        /// <para>arg[2] : モニターフォルダ。</para>
        /// <para>arg[3] : 上書きフラグ。(true/false)</para>
        /// 成功した場合は_SAMDRAW_PIPE_SAVE_SUCCESS_を送信してください。
        /// 失敗した場合は_SAMDRAW_PIPE_SAVE_FAILED_を送信してください。
        /// </summary>
        Save,

        /// <summary>
        /// コンパイルです。
        /// </summary>
        Compile,
        /// <summary>
        /// The members below have no explicit values, so each takes its position in the list as its
        /// number. Insert new members only at the end, or any stored or sent numeric value will
        /// point at a different event.
        /// </summary>
        CompileSuccess,
        CompileFailed,
        AlterModule,
        PrjExit,
        SaveState,
        SaveFailed,
        AlterPrj_NCode,
        SaveSuccess,
        SaveAs,
        Download,
        DownloadKeep,
        DownloadSuccess,
        DownloadFailed,
        DownloadKeepSuccess,
        DownloadKeepFailed,
        /// <summary>
        /// The Upload, SwitchUsb2Hmi, SwitchUsb2Plc and DownloadEtherNet groups follow the same
        /// pattern as Download: a request, then a Success and a Failed reply.
        /// </summary>
        Upload,
        UploadSuccess,
        UploadFailed,
        SwitchUsb2Hmi,
        SwitchUsb2HmiSuccess,
        SwitchUsb2HmiFailed,
        SwitchUsb2Plc,
        SwitchUsb2PlcSuccess,
        SwitchUsb2PlcFailed,
        DownloadEtherNet,
        DownloadEtherNetSuccess,
        DownloadEtherNetFailed,
        /// <summary>
        /// Members are added after Exit, so the earlier numbers stay stable.
        /// </summary>
        Exit,
        /// <summary>
        /// The project was modified.
        /// </summary>
        ProjectModified,
        /// <summary>
        /// A step run could not be compiled, so the designer goes back to its step run.
        /// </summary>
        FROM_GOBACK_STEP_RUN,
        /// <summary>
        /// The replies to a startup save: the session ends, the command was cancelled, or the
        /// project is open.
        /// </summary>
        Notice_End,
        Notice_CommandCancel,
        Notice_Opened,
        /// <summary>
        /// The pipe's own commands, each sent and read as the four-byte code MitarixDrawPipe gives it
        /// (QUIT: ENDSAM, sent only).
        /// </summary>
        BARS, BROWSER, DELETE, DRAW, DSELECT, HELLO, HIDE, INVERT, JOIN, LINES, LOADED, MOUSE, MOVE, OPEN,
        PAGE, PLCOPY, REPEAT, REPORT, RUN, SAMBARS, SAMLINE, SAMSAVE, SAVE, SELECT, SETC, PRINT, STATION,
        TOPLC, TOTEXT, UNDELETE, UPLOAD, QUIT
    }

    /// <summary>
    /// サムドローの管道のイベントハンドルを受け取る処理です。
    /// </summary>
    /// <param name="sender">イベントの送信者。</param>
    /// <param name="e">イベントの引数です。</param>
    public delegate void MitarixDrawPipeEventHandler(object sender, MitarixDrawPipeEventArgs e);
}
