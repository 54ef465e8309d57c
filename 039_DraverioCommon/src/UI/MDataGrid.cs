using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Draverio.Common.UI
{
    /// <summary>
    /// Handler signature for find requests; the arguments travel in FindRequestEventArgs.
    /// </summary>
    public delegate void FindRequestEventHandler(object sender, FindRequestEventArgs e);
}

namespace Draverio.Common.UI
{
    public class MDataGrid : Control
    {
    }
}
