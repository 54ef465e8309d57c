/*
 * A MenuItem subclass that adds no members of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    /// <summary>
    /// 特別メニューアイテムです。
    /// </summary>
    public class MMenuItem : MenuItem
    {
        public MMenuItem()
        {
        }
    }
}
