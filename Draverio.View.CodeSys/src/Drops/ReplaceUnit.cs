/*
 * Draws a 48x20 drop target labelled with the localized replace text, and holds the POU object it
 * stands for in a dependency property. Setting Core goes through the static change callback to the
 * virtual OnCoreChanged, which does nothing here so that subclasses can react. Dispose clears Core
 * after the base cleanup.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.UI.Fonts;
using System.Windows;
using System.Windows.Media;
using CodeRes = Draverio.Common.Properties.Resources;

namespace Draverio.View.CodeSys.Drops
{
    public class ReplaceUnit : DropBase
    {
        #region 构造函数
        /// <summary> 构造函数 </summary>
        public ReplaceUnit() : base()
        {
            // A single rectangle serves both states, so hovering does not change the outline.
            geometry_default = geometry_mouseover =
                new RectangleGeometry(new Rect(0, 0, 48, 20));
            Width = 48;
            Height = 20;
        }

        /// <summary> 清理资源 </summary>
        public override void Dispose()
        {
            base.Dispose();
            // If Core held an object, setting it to null raises the change callback once more,
            // with that object in e.OldValue.
            Core = null;
        }
        #endregion 构造函数

        #region 核心成员

        /// <summary> 获取或设置 数据 </summary>
        public IPouObj Core
        {
            get { return (IPouObj)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary> 数据属性定义 </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPouObj),
                typeof(ReplaceUnit), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary> 数据更改时 </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ReplaceUnit) ((ReplaceUnit)d).OnCoreChanged(e);
        }
        /// <summary> 数据更改时 </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion 核心成员

        #region 渲染相关

        /// <summary> 渲染 自身 </summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // The label uses the font set for the disabled unit state and the thread's current
            // culture, and it is rebuilt on every render.
            FontUnit fu = App.FS[Enum_FontUsage.LadUnit, Enum_FontStatus.Disable];
            FormattedText text = new FormattedText(CodeRes.ReplaceWindow_Replace,
                System.Threading.Thread.CurrentThread.CurrentCulture,
                FlowDirection.LeftToRight, fu.Typeface, fu.FontSize, fu.Foreground);
            ctx.DrawText(text, new Point(2, 2));
        }
        #endregion 渲染相关
    }
}
