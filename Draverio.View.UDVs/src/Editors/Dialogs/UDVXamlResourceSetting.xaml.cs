/*
 * Chooses a XAML style and control template for an IUDVObject from the current project's resources
 * that match the object's WPF target type. Setting Core rebuilds both lists from
 * App.MC.UDV.XamlResources. Each list starts with a handle wrapping null, and the entries matching
 * Core's current Style and Template are then selected. Unlike a dialog with an Apply step, any
 * later selection change is written straight to Core. Loading flags stop that write-back while the
 * current values are being restored. The handle classes wrap one resource each and show its Key,
 * or the fixed "无" text for the null entry.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVXamlResourceSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVXamlResourceSetting : UserControl
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
            ("Core", typeof(IUDVObject), typeof(UDVXamlResourceSetting)
            , new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// As with other list defaults, this List instance is shared by all controls until
        /// OnCoreChanged assigns a new one.
        /// </summary>
        public static readonly DependencyProperty XamlStyleListProperty = DependencyProperty.Register
            ("XamlStyleList", typeof(IList<UDVXamlStyleHandle>), typeof(UDVXamlResourceSetting)
            , new PropertyMetadata(new List<UDVXamlStyleHandle>(), OnPropertyChanged_XamlStyleList));
        public static readonly DependencyProperty XamlStyleProperty = DependencyProperty.Register
            ("XamlStyle", typeof(UDVXamlStyleHandle), typeof(UDVXamlResourceSetting)
            , new PropertyMetadata(null, OnPropertyChanged_XamlStyle));
        public static readonly DependencyProperty XamlTemplateListProperty = DependencyProperty.Register
            ("XamlTemplateList", typeof(IList<UDVXamlTemplateHandle>), typeof(UDVXamlResourceSetting)
            , new PropertyMetadata(new List<UDVXamlTemplateHandle>(), OnPropertyChanged_XamlTemplateList));
        public static readonly DependencyProperty XamlTemplateProperty = DependencyProperty.Register
            ("XamlTemplate", typeof(UDVXamlTemplateHandle), typeof(UDVXamlResourceSetting)
            , new PropertyMetadata(null, OnPropertyChanged_XamlTemplate));

        public UDVXamlResourceSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get => (IUDVObject)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVXamlResourceSetting obj) obj.OnCoreChanged(e);
        }
        /// <summary>
        /// Without a project or resource set, this returns early. The earlier lists and selection
        /// stay as they were, even for a new Core.
        /// </summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            var project = App.MC.UDV; if (project is null) return;
            var resources = project.XamlResources; if (resources is null) return;

            List<UDVXamlStyleHandle> styles = new List<UDVXamlStyleHandle>();
            List<UDVXamlTemplateHandle> templates = new List<UDVXamlTemplateHandle>();

            // The null handle lets the user clear the style. It is also what a Core with a null
            // Style matches below, because its Style is null too.
            styles.Add(new UDVXamlStyleHandle(null));
            templates.Add(new UDVXamlTemplateHandle(null));

            if (Core != null)
            {
                // Only resources whose target type equals Core.WpfTargetType are listed. A style
                // for another type never appears, even if Core currently uses it.
                styles.AddRange
                    (resources.GetObjectsWithTargetType<IUDVXamlStyle>(Core.WpfTargetType).Select(_style => new UDVXamlStyleHandle(_style)));
                templates.AddRange
                    (resources.GetObjectsWithTargetType<IUDVXamlControlTemplate>(Core.WpfTargetType).Select(_template => new UDVXamlTemplateHandle(_template)));
            }

            // The lists are assigned before selecting, so the lookups below search the new
            // handles. The list-changed hooks are empty, so assigning does not change the
            // selection.
            XamlStyleList = styles;
            XamlTemplateList = templates;

            if (Core != null)
            {
                var style = Core.Style;
                var template = Core.Template;

                // Without the flag, restoring the selection would run OnXamlStyleChanged and write
                // back to Core.Style. If Core's style is not in the list, the lookup gives null,
                // and the flag keeps that null from clearing Core.Style.
                _xamlstyle_loading = true;
                // Matching uses ==, which for interface-typed operands is reference equality. It
                // finds the handle wrapping the same object Core holds.
                XamlStyle = XamlStyleList.FirstOrDefault((_style) => _style.Style == style);
                _xamlstyle_loading = false;

                _xamltemplate_loading = true;
                XamlTemplate = XamlTemplateList.FirstOrDefault((_template) => _template.Template == template);
                _xamltemplate_loading = false;
            }
            else
            {
                // With no Core both lists hold only the null handle, so the "none" entries are
                // selected. The change callbacks return early because Core is null.
                XamlStyle = XamlStyleList.FirstOrDefault();
                XamlTemplate = XamlTemplateList.FirstOrDefault();
            }
        }

        public IList<UDVXamlStyleHandle> XamlStyleList
        {
            get => (IList<UDVXamlStyleHandle>)GetValue(XamlStyleListProperty);
            set => SetValue(XamlStyleListProperty, value);
        }
        private static void OnPropertyChanged_XamlStyleList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVXamlResourceSetting obj) obj.OnXamlStyleListChanged(e);
        }
        protected void OnXamlStyleListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public UDVXamlStyleHandle XamlStyle
        {
            get => (UDVXamlStyleHandle)GetValue(XamlStyleProperty);
            set => SetValue(XamlStyleProperty, value);
        }
        private static void OnPropertyChanged_XamlStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVXamlResourceSetting obj) obj.OnXamlStyleChanged(e);
        }
        private bool _xamlstyle_loading = false;
        /// <summary>
        /// Both a null selection and the "无" handle write null, which clears Core.Style.
        /// </summary>
        protected void OnXamlStyleChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_xamlstyle_loading) return;
            if (Core is null) return;

            Core.Style = XamlStyle?.Style;
        }

        public IList<UDVXamlTemplateHandle> XamlTemplateList
        {
            get => (IList<UDVXamlTemplateHandle>)GetValue(XamlTemplateListProperty);
            set => SetValue(XamlTemplateListProperty, value);
        }
        private static void OnPropertyChanged_XamlTemplateList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVXamlResourceSetting obj) obj.OnXamlTemplateListChanged(e);
        }
        protected void OnXamlTemplateListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public UDVXamlTemplateHandle XamlTemplate
        {
            get => (UDVXamlTemplateHandle)GetValue(XamlTemplateProperty);
            set => SetValue(XamlTemplateProperty, value);
        }
        private static void OnPropertyChanged_XamlTemplate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVXamlResourceSetting obj) obj.OnXamlTemplateChanged(e);
        }
        private bool _xamltemplate_loading = false;
        /// <summary>
        /// This mirrors OnXamlStyleChanged for templates and uses its own loading flag.
        /// </summary>
        protected void OnXamlTemplateChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_xamltemplate_loading) return;
            if (Core is null) return;

            Core.Template = XamlTemplate?.Template;
        }
    }

    /// <summary>
    /// Wraps one style, or null for the "none" entry. ToString returns the style's Key, and Style
    /// exposes the wrapped object for matching and writing back.
    /// </summary>
    public class UDVXamlStyleHandle
    {
        private IUDVXamlStyle style;

        public UDVXamlStyleHandle(IUDVXamlStyle _style)
        {
            style = _style;
        }

        public override string ToString()
        {
            if (style != null) return style.Key;
            return "无";
        }

        public IUDVXamlStyle Style
        {
            get => style;
        }
    }
    /// <summary>
    /// This template counterpart of UDVXamlStyleHandle shows the template's Key, or "无" when it
    /// wraps null.
    /// </summary>
    public class UDVXamlTemplateHandle
    {
        private IUDVXamlControlTemplate template;

        public UDVXamlTemplateHandle(IUDVXamlControlTemplate _template)
        {
            template = _template;
        }

        public override string ToString()
        {
            if (template != null) return template.Key;
            return "无";
        }

        public IUDVXamlControlTemplate Template
        {
            get => template;
        }
    }
}
