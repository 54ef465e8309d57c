namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV grid panel replace
    /// 
    /// UDV 网格面板的替换
    /// </summary>
    public interface IUDVGridReplace : IUDVPanelReplace
    {
        /// <summary>
        /// Old row
        /// 
        /// 旧的行
        /// </summary>
        int OldRow { get; }

        /// <summary>
        /// Old row span
        /// 
        /// 旧的行跨度
        /// </summary>
        int OldRowSpan { get; }

        /// <summary>
        /// Old column
        /// 
        /// 旧的列
        /// </summary>
        int OldColumn { get; }

        /// <summary>
        /// Old column span
        /// 
        /// 旧的列跨度
        /// </summary>
        int OldColumnSpan { get; }

        /// <summary>
        /// New row
        /// 
        /// 新的行
        /// </summary>
        int NewRow { get; set; }

        /// <summary>
        /// New row span
        /// 
        /// 新的行跨度
        /// </summary>
        int NewRowSpan { get; set; }

        /// <summary>
        /// New column
        /// 
        /// 新的列
        /// </summary>
        int NewColumn { get; set; }

        /// <summary>
        /// New column span
        /// 
        /// 新的列跨度
        /// </summary>
        int NewColumnSpan { get; set; }
    }
}
