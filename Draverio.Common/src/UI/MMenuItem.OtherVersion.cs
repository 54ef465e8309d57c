/*
 * Menu item type that adds nothing beyond the base MenuItem.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xaml;

namespace Draverio.Common.UI
{
    public class MMenuItem : MenuItem
    {
        public MMenuItem():base()
        {
        }
    }
}
