/*
 * Sets class-wide defaults for this RepeatButton subclass (no default style key, padding 8,2,8,2
 * and margin 2) and applies the Style_MRepeatButton resource to each instance.
 */
namespace Draverio.Common.UI
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    ///    MetroUIライクなRepeatButtonコントロール
    /// </summary>
    public class MRepeatButton : RepeatButton
    {
        #region コンストラクタ（静的）

        static MRepeatButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata (typeof (MRepeatButton), new FrameworkPropertyMetadata (null));
            PaddingProperty.OverrideMetadata (typeof (MRepeatButton), new FrameworkPropertyMetadata (new Thickness (8, 2, 8, 2)));
            MarginProperty.OverrideMetadata (typeof (MRepeatButton), new FrameworkPropertyMetadata (new Thickness (2)));
        }

        #endregion

        #region コンストラクタ（インスタンス）

        /// <summary>
        ///    コンストラクタ
        /// </summary>
        public MRepeatButton()
        {
            // FindResource throws if no Style_MRepeatButton resource is reachable from this
            // control, so that key must be defined in application or ancestor resources before
            // construction.
            this.Style = (Style)this.FindResource ("Style_MRepeatButton");
        }

        #endregion
    }
}
