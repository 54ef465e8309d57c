/*
 * Groups the project types whose keys start with the key given to the constructor, including
 * disabled ones, and takes its display name from the localized text "Creators.{key}".
 */
namespace Draverio.Dialogs.Creators
{
	using System;
	using System.Collections.Generic;
    using System.Linq;
    
    using System.Windows;
    using System.Windows.Controls;
	
	using Draverio.Common;
	
    public class ProjectTypeAssemblyFolder: ProjectTypeFolder
    {
        private string key;
        public ProjectTypeAssemblyFolder(string _key)
        {
            this.key = _key;
        }
        public override string Key { get { return key; } }
        public override string Name
        {
            get
            {
                // Yields null when the lookup returns null.
                return (App.LS[string.Format("Creators.{0}", this.Key)]?.ToString());
            }
        }
        public override string EmptyToolTip
        {
            get
            {
                // No arguments are passed, and the text has no placeholders, so the literal is
                // returned as it stands.
                return string.Format("当前选择的模板为空。");
            }
        }
        /// <summary>
        /// Unlike the base filter, this one does not check IsEnabled. For example, key "Extension"
        /// returns every "Extension.…" type whether or not it is enabled.
        /// </summary>
        public override IList<ProjectType> GetTypeIncludeds(IList<ProjectType> list)
        {
            return
            (
                from _type in list
                where _type.Key.StartsWith(Key)
                select _type
            ).ToList();
        }
    }
}
