/*
 * Carries a column, and optionally display text, to a handler. The handler puts the object it
 * creates into NewItem for the raiser to read back. Column and Text are fixed at construction, and
 * only NewItem can change.
 */
namespace Draverio.Common.UI.DataGrids
{
    public class MDataGridCreateEventArgs
    {
        private MDataGridColumn column;
        private string text;
        private object newitem;

        public MDataGridCreateEventArgs(MDataGridColumn _column)
        {
            this.column = _column;
            // The one-argument form stores an empty string, so Text is null only if the
            // two-argument form is given null.
            this.text = string.Empty;
        }

        public MDataGridCreateEventArgs(MDataGridColumn _column, string _text)
        {
            this.column = _column;
            this.text = _text;
        }

        /// <summary>
        /// 请求生成的列表类型的列
        /// </summary>
        public MDataGridColumn Column
        {
            get { return this.column; }
        }

        /// <summary>
        /// 显示的文字
        /// </summary>
        public string Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// 返回值,请在事件处理器内修改.
        /// 返回值公开的时候,应为创建的值
        /// </summary>
        public object NewItem
        {
            get { return this.newitem; }
            set { this.newitem = value; }
        }
    }
}
