/*
 * Describes one named memory region by its first byte and its byte count, as listed in the flash
 * and user RAM lists of MemoryAccessment. Each setter raises PropertyChanged with its property
 * name on every assignment.
 */
using Draverio.Common.Programs.Accessments;
using System.ComponentModel;

namespace Draverio.Core.Programs.Accessments
{
    public class MemoryUsed : IMemoryUsed, INotifyPropertyChanged
    {
        #region CTOR
        //构造器
        public MemoryUsed()
        {
        }
        #endregion CTOR

        #region FIELD
        //名称字段
        private string name;
        //开始字节字段
        private int bytestart;
        //字节个数字段
        private int bytecount;
        #endregion FIELD

        #region PROP
        //名称属性
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                IvProp("Name");
            }
        }
        //开始字节属性
        public int ByteStart
        {
            get { return bytestart; }
            set
            {
                // No check ties ByteStart or ByteCount to a capacity or to other regions; negative
                // or overlapping values are stored as given.
                bytestart = value;
                IvProp("ByteStart");
            }
        }
        //字节个数属性
        public int ByteCount
        {
            get { return bytecount; }
            set
            {
                bytecount = value;
                IvProp("ByteCount");
            }
        }
        #endregion PROP

        #region NOTIFY
        //通知属性变化接口
        public event PropertyChangedEventHandler PropertyChanged;

        //通知属性变化
        protected void IvProp(string name)
        {
            // Listeners run synchronously inside the setter that changed the value.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion NOTIFY
    }
}
