/*
 * Offers one radio button per value of SelectedLanguage. InitializeLanguages creates the buttons
 * at construction time and tags each one with its enum value. CanNext and GetSelectedLanguage both
 * scan the panel for the checked button. Checking a button raises change notification for CanNext
 * and forwards the Checked event as RequestNext. Adding a member to the enum adds a button
 * automatically.
 */
namespace Draverio.Startup.Starters
{
    using Draverio.Common;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

	/// <summary>
	/// LanguageSelectingPage.xaml 的交互逻辑
	/// </summary>
	public partial class LanguageSelectingPage : UserControl, IStarterPage, INotifyPropertyChanged
    {
        public LanguageSelectingPage()
        {
            InitializeComponent();
            this.InitializeLanguages();
        }

        /// <summary>
        /// Unlike the other pages, the title is a fixed string, since no language has been chosen
        /// yet at this point.
        /// </summary>
        public string Title => "Welcome!";

        public bool CanNext
        {
            get
            {
                foreach(var child in this.SP_Langs.Children)
                {
                    if (child is RadioButton check)
                    {
                        if (check.IsChecked == true)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        protected void InitializeLanguages()
        {
            // Buttons appear in enum declaration order. They are added to the same panel with no
            // GroupName set, so WPF makes them mutually exclusive.
            foreach(var lang in Enum.GetValues(typeof(SelectedLanguage)))
            {
                string str = lang.ToString();
                // Only Chinese gets a display name; every other value shows its enum identifier as
                // text.
                if ((SelectedLanguage)lang == SelectedLanguage.Chinese) str = "简体中文";
                var radio = new RadioButton();
                radio.Tag = lang;
                radio.Content = str;
                radio.Checked += RB_Lang_Checked;
                this.SP_Langs.Children.Add(radio);
            }
        }

        public SelectedLanguage GetSelectedLanguage()
        {
            foreach(var child in this.SP_Langs.Children)
            {
                if (child is RadioButton check)
                {
                    // The Tag check skips any radio button in the panel that was not created by
                    // InitializeLanguages.
                    if (check.Tag is SelectedLanguage lang)
                    {
                        if (check.IsChecked == true)
                        {
                            return lang;
                        }
                    }
                }
            }
            // Chinese is the fallback when nothing is checked, matching the first branch of
            // FinishPage's language switch.
            return SelectedLanguage.Chinese;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event RoutedEventHandler RequestNext;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void RB_Lang_Checked(object sender, RoutedEventArgs e)
        {
            IvProp(nameof(CanNext));
            // The original routed args are forwarded, so listeners see the RadioButton as the
            // event source.
            RequestNext?.Invoke(this, e);
        }
    }
}
