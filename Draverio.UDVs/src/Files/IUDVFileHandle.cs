using Draverio.Common;
using Draverio.UDVs.Objects;
using System.Xml.Linq;

namespace Draverio.UDVs.Files
{
    /// <summary>
    /// Handler that stores one kind of file content to XML and reads it back.
    /// </summary>
    public interface IUDVFileHandle
    {
        /// <summary>
        /// 获得文件XML命名
        /// </summary>
        string XName { get; }
        /// <summary>
        /// 计算长度
        /// </summary>
        /// <param name="fs"></param>
        void Counter(UDVFileStored fs);
        /// <summary>
        /// 存储到XML中
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="xe"></param>
        void Save(UDVFileStored fs, XElement xe);
        /// <summary>
        /// 从XML中加载
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="xe"></param>
        void Load(UDVFileStored fs, XElement xe);
    }
}
