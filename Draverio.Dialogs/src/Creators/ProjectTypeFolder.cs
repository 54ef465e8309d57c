/*
 * Base for the folders in the creator. Each folder picks its project types from a full list, and
 * by default keeps the enabled types whose keys start with the folder's key.
 */
namespace Draverio.Dialogs.Creators
{
	using System;
	using System.Collections.Generic;
    using System.Linq;
    
    using System.Windows;
    using System.Windows.Controls;
	
	using Draverio.Common;
	
    public abstract class ProjectTypeFolder
    {
        public abstract string Key { get; }
        public abstract string Name { get; }
        public abstract string EmptyToolTip { get; }
        public virtual IList<ProjectType> GetTypeIncludeds(IList<ProjectType> list)
        {
            // Returns a new list in the input's order and leaves the input untouched.
            return
            (
                from _type in list
                where _type.IsEnabled && _type.Key.StartsWith(Key)
                select _type
            ).ToList();
        }
    }
}
