using Draverio.Extensions.Interfaces;


namespace OpenCNC
{
    /// <summary>
    /// 布局扩展
    /// </summary>
    public class ExtensionDockLayout : IExtensionDockLayout
    {
        /// <summary>
        /// 构建
        /// </summary>
        /// <param name="_filename"></param>
        public ExtensionDockLayout(string _filename)
        {
            // Stores the layout file path exactly as passed; no check is made here, so null or
            // empty is kept and returned unchanged by FileName.
            filename = _filename;
        }


        /// <summary>
        /// 布局文件
        /// </summary>
        string filename;

        /// <summary>
        /// 布局文件
        /// </summary>
        public string FileName
        {
            get { return filename; }
        }


    }
}
