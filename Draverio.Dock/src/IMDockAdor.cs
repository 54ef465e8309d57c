/*
 * Internal contract for an adorner in the dock: an input element that also exposes its MDockTree,
 * width, height, content, visibility and an UpdateBase method.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Draverio.Dock
{
    /// <summary>
    /// IMDockAdor类
    /// </summary>
    interface IMDockAdor : IInputElement
    {
        MDockTree Tree { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        object Content { get; set; }

        bool IsVisible { get; }

        Visibility Visibility { get; set; }

        void UpdateBase();
    }
}
