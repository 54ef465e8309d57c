/*
 * Defines two project-type folders whose included-type lists are always empty, and an assembly
 * project type built from a key, a type key and an icon. The assembly type looks up its name, type
 * name and description in the shared localized string table under keys prefixed with "Creators.".
 * It starts enabled, and its icon and enabled state can be changed after construction through its
 * setter methods.
 */
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Creators
{
    #region Folders

    public class ExampleFolder : ProjectTypeFolder
    {
        public override string Key { get { return "@Example"; } }
        public override string Name { get { return Resources.ProjectCreator_Example; } }
        public override string EmptyToolTip { get { return Resources.ExampleFolder_EmptyToolTip; } }

        /// <summary>
        /// Ignores the given list and returns a new empty list on each call, so no project type is
        /// ever placed in this folder.
        /// </summary>
        public override IList<ProjectType> GetTypeIncludeds(IList<ProjectType> list)
        {
            return new List<ProjectType>();
        }
    }
    public class OfflineFolder : ProjectTypeFolder
    {
        public override string Key { get { return "@Offline"; } }
        public override string Name { get { return Resources.ProjectCreator_Offline; } }
        public override string EmptyToolTip { get { return Resources.OfflineFolder_EmptyToolTip; } }
        
        /// <summary>
        /// Like the example folder, it returns a fresh empty list whatever it is given.
        /// </summary>
        public override IList<ProjectType> GetTypeIncludeds(IList<ProjectType> list)
        {
            return new List<ProjectType>();
        }
    }

    #endregion

    #region Assembly Type

    /// <summary> Project Assemblies Type </summary>
    public class ProjectAssemblyType : ProjectType
    {
        /// <summary>
        /// Set to true in the constructor and changed only through SetIsEnabled.
        /// </summary>
        private bool isenabled;
        private string key;
        private string typekey;
        private System.Windows.Media.ImageSource icon;

        public ProjectAssemblyType(string _key, string _typekey, System.Windows.Media.ImageSource _icon)
        {
            key = _key;
            typekey = _typekey;
            icon = _icon;
            isenabled = true;
        }

        public override bool IsEnabled { get { return isenabled; } }

        public override string Key { get { return key; } }

        public string TypeKey { get { return typekey; } }

        /// <summary>
        /// For a Key of "X" this reads the entry "Creators.X"; the null-conditional makes Name null
        /// when the lookup yields null.
        /// </summary>
        public override string Name { get { return Draverio.Common.App.LS["Creators." + Key]?.ToString(); } }

        public override string TypeName { get { return Draverio.Common.App.LS["Creators." + TypeKey]?.ToString(); } }

        /// <summary>
        /// The description entry adds ".Description" to the same key, so Key "X" reads
        /// "Creators.X.Description".
        /// </summary>
        public override string Description { get { return Draverio.Common.App.LS["Creators." + Key + ".Description"]?.ToString(); } }

        public override System.Windows.Media.ImageSource Icon { get { return icon; } }

        public void SetIcon(System.Windows.Media.ImageSource value)
        {
            icon = value;
        }

        public void SetIsEnabled(bool value)
        {
            isenabled = value;
        }
    }

    #endregion
}
