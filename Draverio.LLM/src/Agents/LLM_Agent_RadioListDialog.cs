/*
 * Shows a single-choice dialog: each key/value pair in Choices becomes one radio button labelled
 * with the Value, placed in SP_Choises in list order. GetSelectedChoice maps the checked button
 * back to its Key by position, so the button order and the list order must stay the same.
 * Confirming is blocked with an error message until a choice with a non-empty key is checked.
 * Title, Question and the two button texts are plain dependency properties with fixed English
 * defaults.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Dialogs;
using Draverio.Common.Properties;

namespace Draverio.LLM.Agents
{
    /// <summary>
    /// 只能单项选择
    /// </summary>
    public partial class LLM_Agent_RadioListDialog : UserControl, IDialog
    {
        /// <summary>
        /// Title 属性
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
                nameof(Title),
                typeof(string),
                typeof(LLM_Agent_RadioListDialog),
                new PropertyMetadata(
                    "Clarify"));

        /// <summary>
        /// Title
        /// </summary>
        public string Title {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Title
        /// </summary>
        object IDialog.Title => Title;

        /// <summary>
        /// Question 属性
        /// </summary>
        public static readonly DependencyProperty QuestionProperty =
            DependencyProperty.Register(
                nameof(Question),
                typeof(string),
                typeof(LLM_Agent_RadioListDialog),
                new PropertyMetadata(
                    "Your answer is : "));

        /// <summary>
        /// Question
        /// </summary>
        public string Question {
            get { return (string)GetValue(QuestionProperty); }
            set { SetValue(QuestionProperty, value); }
        }

        /// <summary>
        /// Choises 属性
        /// </summary>
        public static readonly DependencyProperty ChoicesProperty =
            DependencyProperty.Register(
                nameof(Choices),
                typeof(List<KeyValuePair<string, string>>),
                typeof(LLM_Agent_RadioListDialog),
                new PropertyMetadata(
                    default(List<KeyValuePair<string, string>>),
                    new PropertyChangedCallback(OnPropertyChanged_Choices)));

        /// <summary>
        /// 响应属性修改事件，预先调用一下虚属性修改事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertyChanged_Choices(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards the static callback to the virtual instance handler so a subclass can
            // change how the buttons are built.
            if (d is LLM_Agent_RadioListDialog dlg)
                dlg.OnChoicesPropertyChanged(e);
        }

        /// <summary>
        /// 虚属性修改事件，用来重新生成选项
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnChoicesPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Removes the old buttons before the null check, so setting Choices to null leaves an
            // empty panel rather than stale options.
            SP_Choises.Children.Clear();
            if (Choices == null)
                return;

            // One button per pair, added in list order, so child index i always matches
            // Choices[i]. No GroupName is set, so the buttons are mutually exclusive only through
            // WPF's default grouping by their shared parent panel.
            foreach (var i in Choices)
            {
                RadioButton rb = new RadioButton();
                // Only the Value is shown; the Key stays out of the UI and is recovered by index
                // in GetSelectedChoice.
                rb.Content = i.Value;
                rb.IsThreeState = false;
                // All buttons start unchecked, so the user must pick one before Yes is accepted.
                rb.IsChecked = false;
                SP_Choises.Children.Add(rb);
            }
        }

        /// <summary>
        /// Choises
        /// </summary>
        public List<KeyValuePair<string, string>> Choices {
            get { return (List<KeyValuePair<string, string>>)GetValue(ChoicesProperty); }
            set { SetValue(ChoicesProperty, value); }
        }

        /// <summary>
        /// Ok_Text 属性
        /// </summary>
        public static readonly DependencyProperty Ok_TextProperty =
            DependencyProperty.Register(
                nameof(Ok_Text),
                typeof(string),
                typeof(LLM_Agent_RadioListDialog),
                new PropertyMetadata(
                    "Select"));

        /// <summary>
        /// Ok_Text
        /// </summary>
        public string Ok_Text {
            get { return (string)GetValue(Ok_TextProperty); }
            set { SetValue(Ok_TextProperty, value); }
        }

        /// <summary>
        /// Cancel_Text 属性
        /// </summary>
        public static readonly DependencyProperty Cancel_TextProperty =
            DependencyProperty.Register(
                nameof(Cancel_Text),
                typeof(string),
                typeof(LLM_Agent_RadioListDialog),
                new PropertyMetadata(
                    "Cancel"));

        /// <summary>
        /// Cancel_Text
        /// </summary>
        public string Cancel_Text {
            get { return (string)GetValue(Cancel_TextProperty); }
            set { SetValue(Cancel_TextProperty, value); }
        }

        /// <summary>
        /// 获取选中项的键
        /// </summary>
        /// <returns></returns>
        public string GetSelectedChoice()
        {
            // With no Choices there is nothing to map back to, so null means no selection.
            if (Choices == null)
                return null;

            for (int i = 0; i < SP_Choises.Children.Count; i++)
            {
                // If the Choices list was shortened in place without reassigning the property, the
                // buttons are not rebuilt; a button past the end returns null. For example, with 3
                // buttons and 2 pairs, a checked third button gives null.
                if (i >= Choices.Count)
                    return null;

                // IsChecked is a nullable bool, so comparing with true treats the indeterminate
                // null state as unchecked.
                if (SP_Choises.Children[i] is RadioButton rb &&
                    rb.IsChecked == true)
                {
                    // Returns the key of the first checked button found in index order.
                    return Choices[i].Key;
                }
            }

            return null;
        }

        /// <summary>
        /// 构造器
        /// </summary>
        public LLM_Agent_RadioListDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 确认事件
        /// </summary>
        public event RoutedEventHandler Yes;

        /// <summary>
        /// 取消事件
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 响应确认点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // A checked choice whose Key is null or empty counts as no selection, the same as
            // nothing checked.
            if (string.IsNullOrEmpty(GetSelectedChoice()))
            {
                // Shows the localized error through the application's main window and returns
                // without raising Yes, so the dialog stays open.
                Common.App.MW.ShowError(Common.Properties.Resources.LLM_PleaseChoiceAtLeastOne);
                return;
            }

            // Yes is raised only after a non-empty key is confirmed, so handlers can call
            // GetSelectedChoice and expect a key.
            Yes?.Invoke(this, e);
        }

        /// <summary>
        /// 响应取消点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling needs no selection and raises No straight away.
            No?.Invoke(this, e);
        }
    }
}
