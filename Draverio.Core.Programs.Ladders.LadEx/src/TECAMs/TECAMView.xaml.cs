/*
 * A view bound to a TECAM object through the Core dependency property, which is also reachable as
 * the ILadExView core. Changing Core runs OnCoreChanged, which is empty here and virtual, so a
 * subclass can react to new values.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    public partial class TECAMView : System.Windows.Controls.UserControl ,ILadExView
    {
        //======================================================================================================//
        //                                           含まれるオブジェクト
        //======================================================================================================//
        #region 

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core" , typeof(TECAM) , typeof(TECAMView) , new PropertyMetadata(null, OnPropertyChanged_Core));

        #endregion
        #region コンストラクタ

        public TECAMView() { InitializeComponent(); }

        #endregion

        #region ILadExView

        /// <summary>
        /// Casts on set, so only a TECAM or null is accepted; any other ILadEx throws
        /// InvalidCastException.
        /// </summary>
        ILadEx ILadExView.Core { get { return Core; } set { Core = (TECAM)value; } }

        #endregion
        #region コア

        public TECAM Core { get { return (TECAM)GetValue( CoreProperty ); } set { SetValue( CoreProperty , value ); } }
        private static void OnPropertyChanged_Core(DependencyObject d , DependencyPropertyChangedEventArgs e)
        {
            // Forwards the static callback to the instance whose Core changed.
            if ( d is TECAMView ) ((TECAMView)d).OnCoreChanged( e );
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
    }
}
