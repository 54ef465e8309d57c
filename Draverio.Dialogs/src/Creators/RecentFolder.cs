/*
 * Lists recently used project types in the order of RecentKeys. It matches keys exactly and
 * ignores the base prefix and enabled filters.
 */
namespace Draverio.Dialogs.Creators
{
	using System.Collections.Generic;
    using System.Linq;
    
    using System.Windows;
    using System.Windows.Controls;
	
	using Draverio.Common;
	using Draverio.Common.UI.Fonts;
	using Draverio.Common.UI.Colors;
	
    public class RecentFolder : ProjectTypeFolder
    {
        /// <summary>
        /// Returns the live backing list, so adding or removing through it changes what this folder
        /// shows.
        /// </summary>
        public IList<string> RecentKeys { get { return this.recentkeys; } }
        
        private List<string> recentkeys = new List<string>();
        public override string Key
        {
            get { return "@Recent"; }
        }
        public override string Name
        {
            get { return Draverio.Common.Properties.Resources.ProjectCreator_Recent; }
        }
        public override string EmptyToolTip
        {
            get { return Draverio.Common.Properties.Resources.RecentFolder_EmptyToolTip; }
        }
        /// <summary>
        /// ToDictionary throws if two types share a key. Keys with no matching type are skipped.
        /// For example, recent keys ["A","X"] against types A and B give [A].
        /// </summary>
        public override IList<ProjectType> GetTypeIncludeds(IList<ProjectType> list)
        {
            var dicts = list.ToDictionary(_type => _type.Key);
            var types = new List<ProjectType>();
            foreach (var key in this.recentkeys)
            {
                ProjectType type = null;
                if(dicts.TryGetValue(key, out type))
                {
                    types.Add(type);
                }
            }
            return types;
        }
    }
}
