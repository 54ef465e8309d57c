using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Wizard;
using Draverio.View;

namespace Draverio
{
    /// <summary>
    /// 扩展软件的报告 
    /// </summary>
    public class ExpansionReport
    {
    }
}
