/*
 * Implements the application settings dialog, whose general, font, color and key pages are child
 * controls (UI_General, UI_Font, UI_Color, UI_Key) that this class fills and reads. LoadThemes
 * fills the general page's option lists first. Assigning Core then selects the matching items in
 * those lists, builds the font, color and key lists and refreshes the demo previews. After the
 * user confirms, the caller reads the edited values back through the Is…, Get… and GetNew…
 * methods. The Yes and No events report which button was pressed.
 */
namespace Draverio.Dialogs.Configs
{
	using System.Collections.Generic;
    using System.Linq;
    
    using System.Windows;
    using System.Windows.Controls;
	
	using Draverio.Common;
	using Draverio.Common.Dialogs;
	using Draverio.Common.UI.Colors;
	using Draverio.Common.UI.Fonts;
	using Draverio.Common.Configs;
	using Draverio.Common.Configs.Colors;
	using Draverio.Common.Configs.Fonts;
	using Draverio.Common.Configs.Generals;
	using Draverio.Common.Configs.Keys;

	using Draverio.Dialogs.Configs.Colors;
	using Draverio.Dialogs.Configs.Generals;
	using Draverio.Dialogs.Configs.Fonts;
	using Draverio.Dialogs.Configs.Keys;
	using Draverio.Dialogs.Configs.MenuBars;
	using Draverio.Dialogs.Configs.Views;
	
    using Draverio.Common.UI.Themes;
    public partial class AppConfigDialog : UserControl, IDialog, IAppConfig, IDialogWithMaxSize
    {
        public AppConfigDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Registers Core with a change callback, so each new settings object reloads the whole
        /// dialog.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(GlobalSetting), typeof(AppConfigDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        public GlobalSetting Core { get { return (GlobalSetting)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        /// <summary>
        /// The static callback only forwards to the instance method, so subclasses can override
        /// OnCoreChanged.
        /// </summary>
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AppConfigDialog)
            {
                ((AppConfigDialog)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// A null or non-GlobalSetting value is ignored, and the dialog keeps its current state.
        /// The selections below look up items in lists that LoadThemes fills, so LoadThemes needs
        /// to run before Core is assigned for those items to be found.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is GlobalSetting)
            {
                var core = (GlobalSetting)e.NewValue;
                // A ShowValueMode outside these three cases leaves the addressing selection
                // unchanged.
                switch (core.ShowValueMode)
                {
                    case Draverio.Common.Programs.Ladders.Enum_ShowValueMode.Label:
                        SetLabel();
                        break;
                    case Draverio.Common.Programs.Ladders.Enum_ShowValueMode.Address:
                        SetAddress();
                        break;
                    case Draverio.Common.Programs.Ladders.Enum_ShowValueMode.AddrAndLabel:
                        SetLabelAndAddress();
                        break;
                }
                SetCompanyStyle(core.CompanyStyle);
                SetLayoutStyle(core.LayoutStyle);
                this.UI_Font.UsageList = App.FS.Usages.Select(usage => new ConfigFontUsage(usage)).Cast<IConfigFontUsage>().ToList();
                this.UI_Color.UsageList = App.RS.Usages.Select(usage => new ConfigColorUsage(usage)).Cast<IConfigColorUsage>().ToList();
                // Only commands that are used, can take a hot key and are not groups get an
                // editable key row.
                this.UI_Key.Modifies = App.MC.GetCommands().Where(cmd => cmd.IsUsed && cmd.CanHotKey && !cmd.IsGroup).Select(cmd => new ConfigKeyItem(cmd)).ToList();
                // Runs last, so the previews are drawn from the font and color lists built just
                // above.
                this.UpdateDemo();
            }
        }
        public static readonly DependencyProperty MenuBarTreeProperty = DependencyProperty.Register("MenuBarTree", typeof(DemoMenuBarTree), typeof(AppConfigDialog), new PropertyMetadata(null));
        public DemoMenuBarTree MenuBarTree { get { return (DemoMenuBarTree)GetValue(MenuBarTreeProperty); } set { SetValue(MenuBarTreeProperty, value); } }

        /// <summary>
        /// Passes the dialog itself to each preview, which then reads fonts and colors back through
        /// GetFont and GetColor.
        /// </summary>
        public void UpdateDemo()
        {
            this.UI_Font.UI_DemoSuit.Update(this);
            this.UI_Color.UI_DemoSuit.Update(this);
        }
        public void SetEnglish()
        {
            // FirstOrDefault yields null when the language list has no matching entry, which
            // leaves no language selected.
            this.UI_General.SelectedLanguage = UI_General.LanguageList.FirstOrDefault(_lang => _lang.E == Enum_ConfigLanguageItem.English);
        }
        public void SetSimplifyChinese()
        {
            this.UI_General.SelectedLanguage = UI_General.LanguageList.FirstOrDefault(_lang => _lang.E == Enum_ConfigLanguageItem.SimplifyChinese);
        }
        public void SetRussian()
        {
        }
        /// <summary>
        /// Clears the selection before assigning it. The final assignment is then a change from
        /// null, so a setter that only notifies on change still reports it when the same item was
        /// already selected.
        /// </summary>
        public void SetLabel()
        {
            this.UI_General.SelectedAddressing = null;
            this.UI_General.SelectedAddressing = UI_General.AddressingList.FirstOrDefault(_addr => _addr.E == Enum_ConfigAddressingItem.Label);
        }
        public void SetAddress()
        {
            this.UI_General.SelectedAddressing = null;
            this.UI_General.SelectedAddressing = UI_General.AddressingList.FirstOrDefault(_addr => _addr.E == Enum_ConfigAddressingItem.Address);
        }
        public void SetLabelAndAddress()
        {
            this.UI_General.SelectedAddressing = null;
            this.UI_General.SelectedAddressing = UI_General.AddressingList.FirstOrDefault(_addr => _addr.E == Enum_ConfigAddressingItem.LabelAndAddress);
        }
        /// <summary>
        /// Fills the general page's lists. The theme is cleared and then set to the current theme
        /// so the selection is reported again.
        /// </summary>
        public void LoadThemes()
        {
            this.UI_General.ThemeList = MUITheme.ThemeList.ToList();
            this.UI_General.SelectedTheme = null;
            this.UI_General.SelectedTheme = MUITheme.Now;
            this.UI_General.LayoutStyleList = new System.Collections.ObjectModel.ObservableCollection<ConfigLayoutStyleItem>(ConfigLayoutStyleItem.List);
            this.UI_General.CompanyStyleList = new System.Collections.ObjectModel.ObservableCollection<ConfigCompanyStyleItem>(ConfigCompanyStyleItem.List);
            this.UI_General.AddressingList = new System.Collections.ObjectModel.ObservableCollection<ConfigAddressingItem>(ConfigAddressingItem.List);
        }
        /// <summary>
        /// Returns false while no language is selected. The other Is… checks treat an empty
        /// selection the same way.
        /// </summary>
        public bool IsEnglish()
        {
            var suit = this.UI_General.SelectedLanguage;
            if (suit == null) return false;
            return suit.E == Enum_ConfigLanguageItem.English;
        }
        public bool IsSimplifyChinese()
        {
            var suit = this.UI_General.SelectedLanguage;
            if (suit == null) return false;
            return suit.E == Enum_ConfigLanguageItem.SimplifyChinese;
        }
        public bool IsRussian()
        {
            return false;
        }
        public bool IsLabel()
        {
            var suit = this.UI_General.SelectedAddressing;
            if (suit == null) return false;
            return suit.E == Enum_ConfigAddressingItem.Label;
        }
        public bool IsAddress()
        {
            var suit = this.UI_General.SelectedAddressing;
            if (suit == null) return false;
            return suit.E == Enum_ConfigAddressingItem.Address;
        }
        public bool IsLabelAndAddress()
        {
            var suit = this.UI_General.SelectedAddressing;
            if (suit == null) return false;
            return suit.E == Enum_ConfigAddressingItem.LabelAndAddress;
        }
        /// <summary>
        /// ToList returns a separate list, so later edits to the page do not change what the caller
        /// is enumerating.
        /// </summary>
        public IEnumerable<IConfigFontModify> GetFontModifies()
        {
            return this.UI_Font.Modifies.ToList();
        }
        public IEnumerable<IConfigColorModify> GetColorModifies()
        {
            return this.UI_Color.Modifies.ToList();
        }
        /// <summary>
        /// Returns only the rows the user changed. A row with a new key or marked for removal is
        /// kept, and an untouched row with no new key and IsRemoveKey false is dropped.
        /// </summary>
        public IEnumerable<IConfigKeyItem> GetKeyModifies()
        {
            return this.UI_Key.Modifies.Where(_modify =>  _modify.NewKey!=null || _modify.IsRemoveKey).Cast<IConfigKeyItem>().ToList();
        }
        public MUITheme GetNewTheme()
        {
            return this.UI_General.SelectedTheme;
        }
        public void SetCompanyStyle(Draverio.Common.Programs.Ladders.Enum_CompanyStyle e)
        {
            this.UI_General.SelectedCompanyStyle = null;
            this.UI_General.SelectedCompanyStyle = this.UI_General.CompanyStyleList.FirstOrDefault(_item => _item.E == e);
        }
        public void SetLayoutStyle(Draverio.Common.Programs.Ladders.Enum_LayoutStyle e)
        {
            this.UI_General.SelectedLayoutStyle = null;
            this.UI_General.SelectedLayoutStyle = this.UI_General.LayoutStyleList.FirstOrDefault(_item => _item.E == e);
        }

        /// <summary>
        /// Returns null when no company style is selected, so the caller can tell no choice from a
        /// real value.
        /// </summary>
        public Draverio.Common.Programs.Ladders.Enum_CompanyStyle? GetNewCompanyStyle()
        {
            return this.UI_General.SelectedCompanyStyle == null ? null : this.UI_General.SelectedCompanyStyle.E;
        }
        public Draverio.Common.Programs.Ladders.Enum_LayoutStyle? GetNewLayoutStyle()
        {
            return this.UI_General.SelectedLayoutStyle == null ? null : this.UI_General.SelectedLayoutStyle.E;
        }
        /// <summary>
        /// The index follows the order of the tabs declared in the dialog's markup.
        /// </summary>
        public void TabToInitialize()
        {
            this.UI_TabControl.SelectedIndex = 5;
        }

        public object Title { get { return App.LS["Dialog.AppSetting"]; } }
        /// <summary>
        /// Implemented explicitly so these fixed limits do not hide the MaxWidth and MaxHeight that
        /// the control inherits from FrameworkElement.
        /// </summary>
        double IDialogWithMaxSize.MaxWidth { get { return 800; } }
        double IDialogWithMaxSize.MaxHeight { get { return 600; } }
        

        public void ResetFontAndColor()
        {
            this.UI_Font.Reset();
            this.UI_Color.Reset();
        }

        /// <summary>
        /// Uses the Normal status. The color overload below does the same.
        /// </summary>
        public FontUnit GetFont(Enum_FontUsage eusage)
        {
            return this.UI_Font.GetFont(eusage, Enum_FontStatus.Normal);
        }
        public FontUnit GetFont(Enum_FontUsage eusage, Enum_FontStatus estatus)
        {
            return this.UI_Font.GetFont(eusage, estatus);
        }
        public ColorUnit GetColor(Enum_ColorUsage eusage)
        {
           return this.UI_Color.GetColor(eusage, Enum_ColorStatus.Normal);
        }
        public ColorUnit GetColor(Enum_ColorUsage eusage, Enum_ColorStatus estatus)
        {
            return this.UI_Color.GetColor(eusage, estatus);
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// Raises Yes with the dialog as sender and passes on the button's event args.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (this.Yes != null) this.Yes(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (this.No != null) this.No(this, e);
        }
    }
}
