/*
 * Chooses between the Simple and Detail templates by searching upward from the item's container
 * for the ProjectCreator and reading its IsSimpleView.
 */
namespace Draverio.Dialogs.Creators
{
    using System.Windows;
    using System.Windows.Controls;
	
	using Draverio.Common;
    
    public class ProjectTypeViewTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Simple { get; set; }
        public DataTemplate Detail { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var creator = container.FindAncestor<ProjectCreator>();
            // With no ProjectCreator above the container, Detail is used.
            if (creator == null) return Detail;
            if (creator.IsSimpleView) return Simple;
            return Detail;
        }
    }
}
