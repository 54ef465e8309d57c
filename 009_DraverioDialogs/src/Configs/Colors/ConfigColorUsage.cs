namespace Draverio.Dialogs.Configs.Colors
{
    /// <summary>
    /// Wraps a color usage for the settings dialog and decides which preview view shows it.
    /// </summary>
    public class ConfigColorUsage : Draverio.Common.Configs.Colors.IConfigColorUsage
    {
        private Common.UI.Colors.ColorUsage usage;

        public ConfigColorUsage(Common.UI.Colors.ColorUsage _usage)
        {
            this.usage = _usage;
        }

        public override string ToString()
        {
            return this.usage?.ToString();
        }

        public Common.UI.Colors.ColorUsage Usage
        { get { return this.usage; } }

        /// <summary>
        /// Any usage that is null or not listed below maps to Ignore. A new Enum_ColorUsage value
        /// gets no preview until a case is added for it.
        /// </summary>
        public Draverio.Common.Configs.Demos.Enum_DemoView Demo
        {
            get
            {
                if (this.usage == null)
                    return Common.Configs.Demos.Enum_DemoView.Ignore;
                // Each case group sends every usage that affects the same kind of control to one
                // preview view.
                switch (this.usage.E)
                {
                case Common.UI.Colors.Enum_ColorUsage.W_MenuItem:
                case Common.UI.Colors.Enum_ColorUsage.W_MenuItemMouseOver:
                case Common.UI.Colors.Enum_ColorUsage.W_MenuItemPressed:
                    return Common.Configs.Demos.Enum_DemoView.MenuItem;

                case Common.UI.Colors.Enum_ColorUsage.W_StatusBarG_Compile:
                case Common.UI.Colors.Enum_ColorUsage.W_StatusBarG_Process:
                case Common.UI.Colors.Enum_ColorUsage.W_StatusBarG_Run:
                case Common.UI.Colors.Enum_ColorUsage.W_StatusBarG_Simulate:
                case Common.UI.Colors.Enum_ColorUsage.W_StatusBarG_TransPlc:
                case Common.UI.Colors.Enum_ColorUsage.W_StatusBarG_TransPrg:
                    return Common.Configs.Demos.Enum_DemoView.StatusBar;

                case Common.UI.Colors.Enum_ColorUsage.W_Toolbar:
                    return Common.Configs.Demos.Enum_DemoView.Tool;

                case Common.UI.Colors.Enum_ColorUsage.T_Error:
                case Common.UI.Colors.Enum_ColorUsage.T_Good:
                case Common.UI.Colors.Enum_ColorUsage.T_Warning:
                    return Common.Configs.Demos.Enum_DemoView.Text;

                case Common.UI.Colors.Enum_ColorUsage.R_BrowAppendBackground:
                case Common.UI.Colors.Enum_ColorUsage.R_BrowAppendSelectedTextForeground:
                case Common.UI.Colors.Enum_ColorUsage.R_BrowBackground:
                case Common.UI.Colors.Enum_ColorUsage.R_BrowHierarchicalEnabled:
                case Common.UI.Colors.Enum_ColorUsage.R_BrowHierarchicalRoot:
                case Common.UI.Colors.Enum_ColorUsage.R_BrowTitleTextFoground:
                    return Common.Configs.Demos.Enum_DemoView.BrowsingTree;

                case Common.UI.Colors.Enum_ColorUsage.R_ErrorPointerArraw:
                case Common.UI.Colors.Enum_ColorUsage.R_ErrorPointerBackground:
                case Common.UI.Colors.Enum_ColorUsage.R_ErrorPointerText:
                    return Common.Configs.Demos.Enum_DemoView.ErrorPointer;

                case Common.UI.Colors.Enum_ColorUsage.E_ImgAddLeft:
                case Common.UI.Colors.Enum_ColorUsage.E_ImgAddRight:
                    return Common.Configs.Demos.Enum_DemoView.CodeMapAdd;

                // ScrollBar
                case Common.UI.Colors.Enum_ColorUsage.R_ScrollBarForeground:
                case Common.UI.Colors.Enum_ColorUsage.R_ScrollBarBackground:
                // The button, scroll viewer, tab control and text box backgrounds also use the
                // ScrollBar preview.
                case Common.UI.Colors.Enum_ColorUsage.R_ButtonBackground:
                case Common.UI.Colors.Enum_ColorUsage.R_ScrollViewerBackground:
                case Common.UI.Colors.Enum_ColorUsage.R_TabControlBackground:
                case Common.UI.Colors.Enum_ColorUsage.R_TextBoxBackground:
                    return Common.Configs.Demos.Enum_DemoView.ScrollBar;
                }
                return Common.Configs.Demos.Enum_DemoView.Ignore;
            }
        }
    }
}
