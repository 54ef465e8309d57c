/*
 * Folder that shows every enabled project type.
 */
namespace Draverio.Dialogs.Creators
{
	using System.Collections.Generic;
    using System.Linq;
    
    using System.Windows;
    using System.Windows.Controls;
	
	using Draverio.Common;
	
    public class TemplateFolder : ProjectTypeFolder
    {
        public override string Key
        {
            get { return "@Template"; }
        }
        public override string Name
        {
            get { return Draverio.Common.Properties.Resources.ProjectCreator_Template; }
        }
        public override string EmptyToolTip
        {
            get { return Draverio.Common.Properties.Resources.TemplateFolder_EmptyToolTip; }
        }
        public override IList<ProjectType> GetTypeIncludeds(IList<ProjectType> list)
        {
            // Its own key takes no part here, so the result does not depend on type keys.
            return list.Where(_projtype => _projtype.IsEnabled).ToList();
        }
    }
}
