/*
 * Tracks extensions for the application: the list of preload infos, the creators already
 * command-loaded, the selected preload info and the active extension. Assigning Current runs
 * _SetCurrent. It tells the outgoing extension that it has exited and detaches its app operation.
 * It then gives the incoming extension a new ExtensionOperatorApplication and the current resource
 * culture.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.Extensions.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Collections;

namespace Draverio.Extensions
{
    public class ExtensionManager : IExtensionManager
    {
        private ObservableCollection<ExtensionPreloadInfo> preloadinfos = new ObservableCollection<ExtensionPreloadInfo>();
        public IList<ExtensionPreloadInfo> PreloadInfos
        {
            get { return this.preloadinfos; }
        }
        /// <summary>
        /// The explicit interface view exposes the same ObservableCollection, but only as an
        /// IEnumerable.
        /// </summary>
        IEnumerable<IExtensionPreloadInfo> IExtensionManager.PreloadInfos
        {
            get { return this.preloadinfos; }
        }
        private HashSet<IExtensionCreator> commandloadeds = new HashSet<IExtensionCreator>();
        public IEnumerable<IExtensionCreator> CommandLoadeds
        {
            get { return this.commandloadeds; }
        }
        private IExtensionPreloadInfo currentpreloadinfo;
        public IExtensionPreloadInfo CurrentPreloadInfo
        {
            get { return currentpreloadinfo; }
            set { this.currentpreloadinfo = value; }
        }
        private IExtension current;
        public IExtension Current
        {
            get { return current; }
            set { this._SetCurrent(value); }
        }
        /// <summary>
        /// On the old extension, AfterExited runs before AppOperation is cleared. Passing null only
        /// closes the current extension, and assigning the same instance again exits and then
        /// re-enters it.
        /// </summary>
        protected void _SetCurrent(IExtension value)
        {
            if (this.current != null)
            {
                this.current.AfterExited();
                this.current.AppOperation = null;
            }
            this.current = value;
            if (this.current != null)
            {
                this.current.AppOperation = new ExtensionOperatorApplication();
                
                this.current.NoticeAppCultureInfo(Draverio.Common.Properties.Resources.Culture);
            }
        }
        public bool IsCommandLoaded(IExtensionCreator creator)
        {
            return this.commandloadeds.Contains(creator);
        }
        /// <summary>
        /// The HashSet keeps each creator once, so a repeated call leaves the set unchanged.
        /// </summary>
        public void SetCommandLoaded(IExtensionCreator creator)
        {
            if (!this.commandloadeds.Contains(creator))
            {
                this.commandloadeds.Add(creator);
            }
        }
    }
}
