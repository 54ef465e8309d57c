/*
 * Exposes an extension's preload information as a project type the creator can list. Its name,
 * description and icon come from that information.
 */
namespace Draverio.Dialogs.Creators
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
	
	using Draverio.Common;
	using Draverio.Extensions.Interfaces;
	
    public class ProjectExtensionType : ProjectType
    {
        private IExtensionPreloadInfo preloadinfo;

        public IExtensionPreloadInfo PreloadInfo
        {
            get { return this.preloadinfo; }
        }

        public ProjectExtensionType(IExtensionPreloadInfo _preloadinfo)
        {
            this.preloadinfo = _preloadinfo;
        }

        public override string Name
        {
            get { return preloadinfo.Name; }
        }

        public override string Description
        {
            get { return preloadinfo.Description; }
        }
        public override string TypeName
        {
            get { return App.LS["Creators.Extension"]?.ToString(); }
        }
        public override string Key
        {
            // The "Extension." prefix lets a folder whose key is "Extension" collect these types
            // through its StartsWith key filter.
            get { return "Extension." + preloadinfo.EntryName; }
        }
        public override System.Windows.Media.ImageSource Icon
        {
            get { return preloadinfo.Icon; }
        }
        /// <summary>
        /// Always enabled, so folders that filter on IsEnabled never drop extension types.
        /// </summary>
        public override bool IsEnabled
        {
            get { return true; }
        }
    }
}
