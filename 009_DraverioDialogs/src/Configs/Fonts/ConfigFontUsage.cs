using Draverio.Common.UI.Fonts;

namespace Draverio.Dialogs.Configs.Fonts
{
    /// <summary>
    /// Wraps a FontUsage so the settings dialog can list it and choose which preview shows the
    /// effect of that font.
    /// </summary>
    public class ConfigFontUsage : Common.Configs.Fonts.IConfigFontUsage
    {
        private FontUsage usage;

        public ConfigFontUsage(FontUsage _usage) { usage = _usage; }

        /// <summary>
        /// With no usage set, this falls back to the type name instead of returning null.
        /// </summary>
        public override string ToString() { return usage?.ToString() ?? base.ToString(); }
        public FontUsage Usage { get { return this.usage; } }
        /// <summary>
        /// A null usage, or any usage not listed below, gives None, so no preview is shown for it.
        /// When a new Enum_FontUsage value needs a preview, it must be added to a case here.
        /// </summary>
        public Common.Configs.Demos.Enum_DemoView Demo
        {
            get
            {
                if (this.usage == null) return Common.Configs.Demos.Enum_DemoView.None;
                switch (this.usage.E)
                {
                    case Enum_FontUsage.NormalBound:
                    case Enum_FontUsage.NormalForm:
                    case Enum_FontUsage.NormalText:
                        return Common.Configs.Demos.Enum_DemoView.Normal;
                    case Enum_FontUsage.MineForm:
                    case Enum_FontUsage.MineText:
                        return Common.Configs.Demos.Enum_DemoView.Mine;
                    case Enum_FontUsage.HeaderText:
                        return Common.Configs.Demos.Enum_DemoView.MenuBar;
                    case Enum_FontUsage.MenuBarForm:
                        return Common.Configs.Demos.Enum_DemoView.MenuItem;
                    // Several usages share one preview, so changing any of them redraws the same
                    // view.
                    case Enum_FontUsage.ConfigTextBlockMain:
                    case Enum_FontUsage.ConfigExpanderHeader:
                    case Enum_FontUsage.ConfigRadioHeader:
                        return Common.Configs.Demos.Enum_DemoView.ConfigText;
                    case Enum_FontUsage.ConfigImageHeader:
                    case Enum_FontUsage.ConfigProjectUiaction:
                        return Common.Configs.Demos.Enum_DemoView.ConfigBoth;
                    case Enum_FontUsage.ConfigApplicationFbdUnitText:
                    case Enum_FontUsage.ConfigApplicationFbdUnitComment:
                        return Common.Configs.Demos.Enum_DemoView.Uia_Fbd;
                    case Enum_FontUsage.ConfigClassInit:
                    case Enum_FontUsage.ConfigClassRun:
                        return Common.Configs.Demos.Enum_DemoView.ConfigClass;
                    case Enum_FontUsage.ConfigInstructionGroup:
                        return Common.Configs.Demos.Enum_DemoView.Instr;
                    case Enum_FontUsage.ConfigDataGridHeader:
                    case Enum_FontUsage.ConfigDataGridText:
                        return Common.Configs.Demos.Enum_DemoView.ConfigTableText;
                    case Enum_FontUsage.ConfigApplicationDisplay:
                    case Enum_FontUsage.ConfigApplicationTooltip:
                    case Enum_FontUsage.ConfigApplicationBrowserText:
                    case Enum_FontUsage.ConfigApplicationMemo:
                    case Enum_FontUsage.ConfigApplicationWatcherText:
                    case Enum_FontUsage.ConfigApplicationFbdUnitTitle:
                        return Common.Configs.Demos.Enum_DemoView.Uia_View;
                    case Enum_FontUsage.ConfigTabHeaderDefault:
                    case Enum_FontUsage.ConfigTabHeaderHover:
                    case Enum_FontUsage.ConfigTabHeaderSelect:
                    case Enum_FontUsage.ConfigApplicaitonInstruction:
                    case Enum_FontUsage.ConfigApplicationProgram:
                        return Common.Configs.Demos.Enum_DemoView.Uia_Program;
                    default:
                        return Common.Configs.Demos.Enum_DemoView.None;
                }
            }
        }
    }
}
