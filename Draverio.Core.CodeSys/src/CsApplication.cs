/*
 * Holds an application's name, library manager and task configuration, and raises PropertyChanged
 * whenever the name is assigned through Name.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Tasks;
using Draverio.Core.CodeSys.Libraries.Compiled;
using Draverio.Core.CodeSys.Tasks;

namespace Draverio.Core.CodeSys
{
    public class CsApplication : ICsApplication
    {
        private string name;
        private CsLibraryManager librarymanager;
        private CsTaskConfiguration taskconfiguration;

        public string Name
        {
            get => name;
            // Every assignment goes through _SetName so that listeners are told of the change.
            set => _SetName(value);
        }

        public CsLibraryManager LibraryManager
        {
            get => librarymanager;
        }
        /// <summary>
        /// Explicit interface member that hands back the same concrete manager as the public
        /// property, typed as the interface.
        /// </summary>
        ICsLibraryManager ICsApplication.LibraryManager => LibraryManager;

        public CsTaskConfiguration TaskConfiguration
        {
            get => taskconfiguration;
        }
        ICsTaskConfiguration ICsApplication.TaskConfiguration => TaskConfiguration;

        protected void _SetName(string value)
        {
            // The event is raised even when the new name equals the old one.
            name = value;
            IvProp(nameof(Name));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional call skips raising when nobody has subscribed.
        /// </summary>
        protected void IvProp(string name) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));

    }
}
