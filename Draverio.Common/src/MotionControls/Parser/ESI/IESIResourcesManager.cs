using Draverio.Common.Collection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// manager for .zip files, Once loaded, Features will be avaliable.
    /// </summary>
    public interface IESIResourcesManager : INotifyPropertyChanged
    {
        // To determine whether the instance is loaded.
        bool IsLoading { get; }

        // All loaded files.
        IList<IESIFile> Files { get; }

        /// <summary>
        /// Raised as Files changes, so a view can follow loading without rescanning the list.
        /// </summary>
        event NotifyCollectionChangedEventHandler FilesChanged;

        /// <summary>
        /// Load ESI files from Resources
        /// </summary>
        /// <returns></returns>
        Task Load();
    }
}
