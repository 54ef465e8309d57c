/*
 * Adds whole-array overloads for Write and Read on ICommPackage by passing offset 0 and the full
 * length. A null array throws when its Length is read.
 */
namespace Draverio.Common.Comm
{
    /// <summary>
    /// ICommPackage 接口的扩展方法
    /// </summary>
    public static class ICommPackageExtensions
    {
        public static ICommError Write(this ICommPackage pack, byte[] data, out int nwrite)
        {
            return pack.Write(data, 0, data.Length, out nwrite);
        }
        public static ICommError Read(this ICommPackage pack, byte[] data)
        {
            return pack.Read(data, 0, data.Length);
        }
    }
}
