/*
 * Holds the state of one extraction job for display: the archive path and target directory fixed
 * at construction, plus a message, a progress value, and done and success flags. Each setter of
 * those four stores the value and raises PropertyChanged with the property's name, even when the
 * value is unchanged, so bound views refresh on every assignment. ZipFile and UnzipDir have no
 * setters and raise no notifications.
 */
using System.ComponentModel;

namespace Draverio.Core.Compile
{
    /// <summary>
    /// 解压操作方法
    /// </summary>
    public class UnzipTask : INotifyPropertyChanged
    {
        // 压缩文件
        private string zipfile;

        // 解压目录
        private string unzipdir;

        // 消息
        private string message;

        // 进度
        private double percentage;

        // 完成
        private bool done;

        // 成功
        private bool success;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_zipfile">目标文件</param>
        /// <param name="_unzipdir">解压目录</param>
        public UnzipTask(string _zipfile, string _unzipdir)
        {
            zipfile = _zipfile;
            unzipdir = _unzipdir;
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string ZipFile
        {
            get { return zipfile; }
        }

        /// <summary>
        /// 解压目录
        /// </summary>
        public string UnzipDir
        {
            get { return unzipdir; }
        }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                // The name string must match the property name exactly; otherwise handlers that
                // filter by name will not see the change.
                IvProp("Message");
            }
        }

        /// <summary>
        /// 进度
        /// </summary>
        public double Percentage
        {
            get { return percentage; }
            set
            {
                // No range check is made; any value, on whatever scale the caller uses, is stored
                // and announced as is.
                percentage = value;
                IvProp("Percentage");
            }
        }

        /// <summary>
        /// 完成
        /// </summary>
        public bool Done
        {
            get { return done; }
            set
            {
                done = value;
                IvProp("Done");
            }
        }

        /// <summary>
        /// 成功
        /// </summary>
        public bool Success
        {
            get { return success; }
            set
            {
                success = value;
                IvProp("Success");
            }
        }

        /// <summary>
        /// 属性改变时
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 触发属性改变事件
        /// </summary>
        /// <param name="name">属性名</param>
        protected void IvProp(string name)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                    new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }
}
