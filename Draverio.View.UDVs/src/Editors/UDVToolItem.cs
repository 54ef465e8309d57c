using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draverio.Common;
using Draverio.Common.UDVs.Editors;

namespace Draverio.View.UDVs.Editors
{
    /// <summary>
    /// UDV工具箱 的 元素
    /// </summary>
    public class UDVToolItem : IUDVToolItem
    {
        private Enum_UDVToolCategory category;
        private Enum_UDVToolItem e;
        private ImageSource icon;

        /// <summary>
        /// 创建 工具箱的元素
        /// </summary>
        /// <param name="_e">标志</param>
        public UDVToolItem(Enum_UDVToolItem _e)
        {
            this.e = _e;
            // Relies on enum order: values below 34 (to RobotSimulator) are OperationControl, 34 to 40
            // (Canvas to ScrollViewer) are LayoutCollection, and all the rest are BaseControl.
            if ((int)this.e < 34)
                this.category = Enum_UDVToolCategory.OperationControl;
            else if ((int)this.e < 41)
                this.category = Enum_UDVToolCategory.LayoutCollection;
            else
                this.category = Enum_UDVToolCategory.BaseControl;
            try
            {
                // The icon file is named after the enum member.
                this.icon = new BitmapImage(new Uri(
                    $"pack://application:,,,/Draverio.View;component/Images/UDVs/Tools/{this.e}.png"));
                // Freezing makes the image read-only and usable across threads.
                this.icon.Freeze();
            }
            catch (Exception ex)
            {
                App.Log.WriteLine(ex.Message);
                // A missing icon is logged and leaves the button with no image instead of failing
                // the constructor.
                this.icon = null;
            }
        }

        /// <summary>
        /// 分类
        /// </summary>
        public Enum_UDVToolCategory Category
        {
            get { return this.category; }
        }
        /// <summary>
        /// 标志
        /// </summary>
        public Enum_UDVToolItem E
        {
            get { return this.e; }
        }

        /// <summary>
        /// 图标
        /// </summary>
        public ImageSource Icon
        {
            get { return this.icon; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public String Name
        {
            // The name is looked up on each read, so a language change shows up; a missing key
            // gives null.
            get { return App.LS["UDV.ToolBox." + this.e]?.ToString(); }
        }

        /// <summary>
        /// 描述 信息
        /// </summary>
        /// <returns>信息</returns>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
