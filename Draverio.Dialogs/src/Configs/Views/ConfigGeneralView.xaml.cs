/*
 * A WPF user control that holds general configuration choices as dependency properties: a core
 * settings object, five option lists (language, addressing, theme, company style, layout style)
 * and a selected item for each list. Each list and selection property has a static change callback
 * that casts the sender and forwards to an empty protected virtual hook, so a derived class can
 * react to changes. The explicit IConfigGeneralView members Language and Addressing translate
 * between enum values and the selected items by searching the current list. Callers can therefore
 * work with enums alone.
 */
namespace Draverio.Dialogs.Configs.Views
{
    using Draverio.Common;
    using Draverio.Common.Configs.Generals;
    using Draverio.Common.Configs.Views;
    using Draverio.Common.UI.Themes;
    using Draverio.Dialogs.Configs.Generals;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ConfigGeneralView : UserControl, IConfigGeneralView
    {
        public ConfigGeneralView()
        {
            // Loads the control's XAML markup. The dependency properties below are static fields,
            // so they are registered and their defaults fixed before any instance constructor
            // runs.
            InitializeComponent();
        }

        #region Props.

        /// <summary>
        /// Registered without a change callback, so a new Core value reaches bindings only and no
        /// hook runs. The default literal here is a null object.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(GlobalSetting), typeof(ConfigGeneralView), new PropertyMetadata(default));
        public GlobalSetting Core
        {
            get => (GlobalSetting)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }

        /// <summary>
        /// The default value is the ConfigLanguageItem.List object itself, read once at
        /// registration. Every control that never sets its own list shares it, so any change to
        /// that collection's contents shows in all of them.
        /// </summary>
        public static readonly DependencyProperty LanguageListProperty = DependencyProperty.Register
            (
                nameof(LanguageList),
                typeof(IList<ConfigLanguageItem>),
                typeof(ConfigGeneralView),
                new PropertyMetadata(ConfigLanguageItem.List, OnPropertyChanged_LanguageList)
            );
        public IList<ConfigLanguageItem> LanguageList
        {
            get => (IList<ConfigLanguageItem>)GetValue(LanguageListProperty);
            set => SetValue(LanguageListProperty, value);
        }
        /// <summary>
        /// WPF calls this only when the effective value changes. The event args are passed on
        /// unchanged, so an override sees both OldValue and NewValue.
        /// </summary>
        private static void OnPropertyChanged_LanguageList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnLanguageListChanged(e); }
        }
        /// <summary>
        /// Does nothing here; a derived class overrides it to react to a replaced language list.
        /// </summary>
        protected virtual void OnLanguageListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shares the ConfigAddressingItem.List object as its default, in the same way as the
        /// language list.
        /// </summary>
        public static readonly DependencyProperty AddressingListProperty = DependencyProperty.Register
            (
                nameof(AddressingList),
                typeof(IList<ConfigAddressingItem>),
                typeof(ConfigGeneralView),
                new PropertyMetadata(ConfigAddressingItem.List, OnPropertyChanged_AddressingList)
            );
        public IList<ConfigAddressingItem> AddressingList
        {
            get => (IList<ConfigAddressingItem>)GetValue(AddressingListProperty);
            set => SetValue(AddressingListProperty, value);
        }
        private static void OnPropertyChanged_AddressingList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnAddressingListChanged(e); }
        }
        protected virtual void OnAddressingListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Unlike the other lists, the default is one empty List&lt;MUITheme&gt; created at
        /// registration. All instances without their own ThemeList share that single object, so
        /// items added through one control appear in all.
        /// </summary>
        public static readonly DependencyProperty ThemeListProperty = DependencyProperty.Register
            (
                nameof(ThemeList),
                typeof(IList<MUITheme>),
                typeof(ConfigGeneralView),
                new PropertyMetadata(new List<MUITheme>(), OnPropertyChanged_ThemeList)
            );
        public IList<MUITheme> ThemeList
        {
            get => (IList<MUITheme>)GetValue(ThemeListProperty);
            set => SetValue(ThemeListProperty, value);
        }
        private static void OnPropertyChanged_ThemeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnThemeListChanged(e); }
        }
        protected virtual void OnThemeListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty CompanyStyleListProperty = DependencyProperty.Register
            (
                nameof(CompanyStyleList),
                typeof(IList<ConfigCompanyStyleItem>),
                typeof(ConfigGeneralView),
                new PropertyMetadata(ConfigCompanyStyleItem.List, OnPropertyChanged_CompanyStyleList)
            );
        public IList<ConfigCompanyStyleItem> CompanyStyleList
        {
            get => (IList<ConfigCompanyStyleItem>)GetValue(CompanyStyleListProperty);
            set => SetValue(CompanyStyleListProperty, value);
        }
        private static void OnPropertyChanged_CompanyStyleList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnCompanyStyleListChanged(e); }
        }
        protected virtual void OnCompanyStyleListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty LayoutStyleListProperty = DependencyProperty.Register
            (
                nameof(LayoutStyleList),
                typeof(IList<ConfigLayoutStyleItem>),
                typeof(ConfigGeneralView),
                new PropertyMetadata(ConfigLayoutStyleItem.List, OnPropertyChanged_LayoutStyleList)
            );
        public IList<ConfigLayoutStyleItem> LayoutStyleList
        {
            get => (IList<ConfigLayoutStyleItem>)GetValue(LayoutStyleListProperty);
            set => SetValue(LayoutStyleListProperty, value);
        }
        private static void OnPropertyChanged_LayoutStyleList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnLayoutStyleListChanged(e); }
        }
        protected virtual void OnLayoutStyleListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The default is the first entry of ConfigLanguageItem.List, fixed once at registration,
        /// or null if that list is empty. It is not refreshed when LanguageList is replaced, so the
        /// default selection need not belong to the current list.
        /// </summary>
        public static readonly DependencyProperty SelectedLanguageProperty = DependencyProperty.Register
            (
                nameof(SelectedLanguage),
                typeof(IConfigLanguageItem),
                typeof(ConfigGeneralView),
                new PropertyMetadata(ConfigLanguageItem.List.FirstOrDefault(), OnPropertyChanged_SelectedLanguage)
            );
        public IConfigLanguageItem SelectedLanguage
        {
            get => (IConfigLanguageItem)GetValue(SelectedLanguageProperty);
            set => SetValue(SelectedLanguageProperty, value);
        }
        private static void OnPropertyChanged_SelectedLanguage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnSelectedLanguageChanged(e); }
        }
        protected virtual void OnSelectedLanguageChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// A null selection reads as the enum's default value. Setting searches LanguageList for
        /// the first item whose E equals the value, so with duplicates the first one wins. With no
        /// match, SelectedLanguage becomes null: setting an absent value and reading it back yields
        /// default, not the value that was set.
        /// </summary>
        Enum_ConfigLanguageItem IConfigGeneralView.Language
        {
            get => SelectedLanguage?.E ?? default;
            set => SelectedLanguage = LanguageList.FirstOrDefault(item => item.E == value);
        }

        /// <summary>
        /// Defaults to the first ConfigAddressingItem.List entry, read once at registration, as
        /// with the language selection.
        /// </summary>
        public static readonly DependencyProperty SelectedAddressingProperty = DependencyProperty.Register
            (
                nameof(SelectedAddressing),
                typeof(IConfigAddressingItem),
                typeof(ConfigGeneralView),
                new PropertyMetadata(ConfigAddressingItem.List.FirstOrDefault(), OnPropertyChanged_SelectedAddressing)
            );
        public IConfigAddressingItem SelectedAddressing
        {
            get => (IConfigAddressingItem)GetValue(SelectedAddressingProperty);
            set => SetValue(SelectedAddressingProperty, value);
        }
        private static void OnPropertyChanged_SelectedAddressing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnSelectedAddressingChanged(e); }
        }
        protected virtual void OnSelectedAddressingChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Uses the same mapping as Language, over AddressingList and SelectedAddressing. The
        /// lookup uses whatever list is current at the moment of the set, so replace AddressingList
        /// before assigning this.
        /// </summary>
        Enum_ConfigAddressingItem IConfigGeneralView.Addressing
        {
            get => SelectedAddressing?.E ?? default;
            set => SelectedAddressing = AddressingList.FirstOrDefault(item => item.E == value);
        }

        /// <summary>
        /// Unlike language and addressing, no default item is taken from ThemeList. Nothing in this
        /// class links the selection to that list.
        /// </summary>
        public static readonly DependencyProperty SelectedThemeProperty = DependencyProperty.Register
            (
                nameof(SelectedTheme),
                typeof(MUITheme),
                typeof(ConfigGeneralView),
                new PropertyMetadata(default(MUITheme), OnPropertyChanged_SelectedTheme)
            );
        public MUITheme SelectedTheme
        {
            get => (MUITheme)GetValue(SelectedThemeProperty);
            set => SetValue(SelectedThemeProperty, value);
        }
        private static void OnPropertyChanged_SelectedTheme(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnSelectedThemeChanged(e); }
        }
        protected virtual void OnSelectedThemeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The default literal is a null object, so no company style is selected until one is
        /// assigned. The property is typed as the concrete item class, not an interface.
        /// </summary>
        public static readonly DependencyProperty SelectedCompanyStyleProperty = DependencyProperty.Register
            (
                nameof(SelectedCompanyStyle),
                typeof(ConfigCompanyStyleItem),
                typeof(ConfigGeneralView),
                new PropertyMetadata(default, OnPropertyChanged_SelectedCompanyStyle)
            );
        public ConfigCompanyStyleItem SelectedCompanyStyle
        {
            get => (ConfigCompanyStyleItem)GetValue(SelectedCompanyStyleProperty);
            set => SetValue(SelectedCompanyStyleProperty, value);
        }
        private static void OnPropertyChanged_SelectedCompanyStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnSelectedCompanyStyleChanged(e); }
        }
        protected virtual void OnSelectedCompanyStyleChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Starts null, like the company style. Only an override of the hook below reacts to a new
        /// layout selection.
        /// </summary>
        public static readonly DependencyProperty SelectedLayoutStyleProperty = DependencyProperty.Register
            (
                nameof(SelectedLayoutStyle),
                typeof(ConfigLayoutStyleItem),
                typeof(ConfigGeneralView),
                new PropertyMetadata(default, OnPropertyChanged_SelectedLayoutStyle)
            );
        public ConfigLayoutStyleItem SelectedLayoutStyle
        {
            get => (ConfigLayoutStyleItem)GetValue(SelectedLayoutStyleProperty);
            set => SetValue(SelectedLayoutStyleProperty, value);
        }
        private static void OnPropertyChanged_SelectedLayoutStyle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigGeneralView control) { control.OnSelectedLayoutStyleChanged(e); }
        }
        protected virtual void OnSelectedLayoutStyleChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion Props.
    }
}
