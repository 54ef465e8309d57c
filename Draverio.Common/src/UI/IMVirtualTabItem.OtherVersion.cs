/*
 * One check, Assert, that answers true or false for a given UI element.
 */
using System.Windows;

namespace Draverio.Common.UI
{
    public interface IMVirtualTabItem
    {
        #region Interface Members

        bool Assert(UIElement ue);

        #endregion
    }
}
