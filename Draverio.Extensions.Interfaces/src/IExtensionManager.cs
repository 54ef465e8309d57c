/*
 * Read-only view over a sequence of preload infos, the current preload info, and the current
 * IExtension.
 */
using System.Collections.Generic;

namespace Draverio.Extensions.Interfaces
{
    public interface IExtensionManager
    {
        
        IEnumerable<IExtensionPreloadInfo> PreloadInfos { get; }
        
        IExtensionPreloadInfo CurrentPreloadInfo { get; }
        
        IExtension Current { get; }

    }
}
