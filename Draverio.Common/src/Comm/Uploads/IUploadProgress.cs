/*
 * Upload progress state like its download counterpart, except that its status enum has no Finished
 * member, only None, Running and Error.
 */
namespace Draverio.Common.Comm.Uploads
{
    public interface IUploadProgress
    {
        Enum_IUploadProgress E { get; set; }
        string Message { get; set; }
        double Value { get; set; }
        bool IsActive { get; set; }
        bool IsScrolling { get; set; }
    }

    public enum Enum_IUploadProgress
    {
        None,
        Running,
        Error,
    }
}
