/*
 * Describes one kind of project the creator can make. Folders match its Key by prefix, or, in
 * RecentFolder, by exact lookup.
 */
namespace Draverio.Dialogs.Creators
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
	
	using Draverio.Common;
	
    public abstract class ProjectType
    {
        public abstract bool IsEnabled { get; }
        public abstract string Key { get; }
        public abstract string Name { get; }
        public abstract string TypeName { get; }
        public abstract string Description { get; }
        public abstract ImageSource Icon { get; }
    }
}
