namespace Draverio.Common.Programs.STLs
{
    /// <summary>
    /// SFC掃瞄物件代表到的種類類型。
    /// </summary>
    public enum Enum_IStlScanItem
    {
        /// <summary>
        /// Kinds of item a statement-list scan can yield. Error marks a row that reports a scan
        /// problem.
        /// </summary>
        ProgramTitle, NetworkTitle, Unit, Comment, Table, Error,
        // 034: other rows and hit kinds the ladder view's scanner, rulers and hit tests name
        NoneConv,
        InvalidNetwork,
        Output,
        Input,
        Refresh,
        TableNetH,
        TableItem,
        StlNetHandle,
        StlHandle,
        StlUeiLine,
        Flow,
        Work,
        NetH,
        HitCode,
        Device,
        OutputLine,
        LastLine,
        ADD,
    }
}
