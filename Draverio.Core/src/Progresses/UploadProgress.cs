using Draverio.Common;

namespace Draverio.Core.Progresses
{
    /// <summary>
    /// Holds no state and implements no progress interface.
    /// </summary>
    public class UploadProgress
    {
        public UploadProgress()
        {

        }
    }
}
