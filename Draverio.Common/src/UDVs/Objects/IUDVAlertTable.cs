using System.Collections.Generic;
using Draverio.Common.UDVs.Alerts;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV alert table
    /// 
    /// UDV 报警表格
    /// </summary>
    public interface IUDVAlertTable : IUDVTable<IUDVAlertTableItem>
    {
        /// <summary>
        /// The alerts
        /// 
        /// 显示的报警项目
        /// </summary>
        IList<IUDVAlertBase> Alerts { get; }
    }
}
