using System.Windows.Controls;


namespace OpenCNC.Controls
{
    /// <summary>
    /// 操作按钮
    /// </summary>
    public class OpButton : Button
    {
    }
}
