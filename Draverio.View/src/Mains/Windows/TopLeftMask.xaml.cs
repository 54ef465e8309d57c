/*
 * A hidden white sheet, 2000 by 1600, placed 4 units up and to the left of the parent Canvas
 * origin; Hidden keeps it in layout, unlike Collapsed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Mains.Windows
{
    #region class TopLeftMask

    public partial class TopLeftMask : UserControl
    {
        #region constructor

        public TopLeftMask()
        {
            InitializeComponent();

            Canvas.SetLeft(this, -4);
            Canvas.SetTop(this, -4);
            Width = 2000;
            Height = 1600;
            Background = Brushes.White;
            Visibility = Visibility.Hidden;
        }

        #endregion
    }

    #endregion
}
