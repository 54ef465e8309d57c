using Draverio.MarkDown.View.Booster;

namespace Draverio.MarkDown.View.Booster
{
    using Core;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>コードボックス用プロバイダクラス</summary>
    public class MDVCodeBoxProvider : IProvider_MDVParagraph
    {
        /// <summary>境界線色参照</summary>
        public Pen BorderPen { get { return MDVParagraph.BorderPen_Reference; } }

        /// <summary>背景色参照</summary>
        public Brush Background { get { return MDVParagraph.Background_Reference; } }

        /// <summary>書式余白</summary>
        public Thickness? Margin { get { return MDVParagraph.Margin_Reference; } }

        /// <summary>マージン</summary>
        public Thickness? Padding { get { return MDVParagraph.Padding_Reference; } }

        /// <summary>境界半径</summary>
        public CornerRadius? CornerRadius { get { return MDVParagraph.CornerRadius_Reference; } }

        /// <summary>フォントを指定する</summary>
        /// <returns>指定するフォント名</returns>
        public string TextFont { get { return "Courier New"; } }

        /// <summary>文字色を指定する</summary>
        /// <returns>指定する色</returns>
        public Color? TextColor { get { return null; } }
    }

}
