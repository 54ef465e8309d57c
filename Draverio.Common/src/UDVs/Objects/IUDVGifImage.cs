namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV gif image
    /// 
    /// UDV Gif图像
    /// </summary>
    public interface IUDVGifImage : IUDVObject
    {
        /// <summary>
        /// The full path of the GIF file
        /// 
        /// 表示Gif图像的文件的完整路径
        /// </summary>
        string Filename { get; set; }
    }
}
