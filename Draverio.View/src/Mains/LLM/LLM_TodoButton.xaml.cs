/*
 * Shows one to-do item from an LLM answer as a message with a confirm button and a deep-think
 * button. Setting Core moves the PropertyChanged subscription to the new item and picks a resource
 * message from its kind E; only FixILError shows the deep-think panel. When the item's Handled
 * changes, UpdateHandled swaps each button for its text label on the UI thread. Both click
 * handlers raise the same Yes event. For FixILError they first set the static
 * LLM_FixILError_Exec.IsDeepThinking flag, so whoever handles Yes can tell which path was chosen.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.LLM.Gens;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Mains.LLM
{
    public partial class LLM_TodoButton : UserControl
    {
        public LLM_TodoButton()
        {
            InitializeComponent();
        }

        public LLM_AnswerTodo Core
        {
            get => (LLM_AnswerTodo)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(LLM_AnswerTodo), typeof(LLM_TodoButton), new PropertyMetadata(null, OnPropertyChanged_Core));
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_TodoButton control)
                control.OnCoreChanged(e);
        }
        /// <summary>
        /// The old item is unsubscribed first, so a replaced item that later flips Handled no
        /// longer touches this control. When the new value is null only the unsubscribe runs, and
        /// Message and the button states keep what they last showed.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is LLM_AnswerTodo __core_old)
            {
                __core_old.PropertyChanged -= Core_PropertyChanged;
            }
            if (e.NewValue is LLM_AnswerTodo __core_new)
            {
                var todo = __core_new;
                var core = todo.QA.Todo;

                __core_new.PropertyChanged += Core_PropertyChanged;
                // Core already holds the new value here, so an item that arrives already handled
                // shows its labels at once.
                UpdateHandled();
                // The deep-think panel starts collapsed for every kind, and only the FixILError
                // branch makes it visible.
                GD_DeepTh.Visibility = Visibility.Collapsed;

                switch (todo.E)
                {
                    case Enum_AnswerTodo.FixILError:
                        Message = Draverio.Common.Properties.Resources.LLM_ErrorInILNeedToBeFixed;
                        GD_DeepTh.Visibility = Visibility.Visible;
                        break;
                    case Enum_AnswerTodo.GenILProgram:
                        if (core is LLM_GenerateILProgram || core is LLM_ModifyILProgram)
                        {
                            ILadNet network = null;
                            if (core is LLM_GenerateILProgram program1)
                            {
                                network = program1.Network;
                            }
                            else
                            {
                                var program2 = (LLM_ModifyILProgram)core;
                                network = program2.Network;
                            }
                            // A missing network or parent makes lad null, so the switch sees a
                            // null ProgType and takes the default message instead of formatting
                            // with a null name.
                            var lad = network?.Parent;
                            switch (lad?.ProgType)
                            {
                                case Enum_ProgramType.Ladder:
                                    // Each format gets the program name as {0} and the network ID
                                    // as {1}; only the resource string differs between program
                                    // types.
                                    Message = string.Format(Draverio.Common.Properties.Resources.Format_ConvertLAD_0Lad_1NetId, lad.Name, network.ID);
                                    break;
                                case Enum_ProgramType.Stl:
                                    Message = string.Format(Draverio.Common.Properties.Resources.Format_PutIL_0Lad_1NetId, lad.Name, network.ID);
                                    break;
                                case Enum_ProgramType.Fbd:
                                    Message = string.Format(Draverio.Common.Properties.Resources.Format_ConvertFBD_0Lad_1NetId, lad.Name, network.ID);
                                    break;
                                default:
                                    Message = Draverio.Common.Properties.Resources.SelectProgramPlaceToPutIL;
                                    break;
                            }
                        }
                        else
                        {
                            Message = Draverio.Common.Properties.Resources.SelectProgramPlaceToPutIL;
                        }
                        break;
                    case Enum_AnswerTodo.GenValueComments:
                        Message = Draverio.Common.Properties.Resources.GatherValueCommentsOfAIAnswer;
                        break;
                    default:
                        break;
                }
            }
        }
        void Core_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LLM_AnswerTodo.Handled))
            {
                // Invoke runs UpdateHandled on the control's own thread and blocks the raising
                // thread until it finishes, so the item may change Handled from any thread.
                this.Dispatcher.Invoke(UpdateHandled);
            }
        }

        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(LLM_TodoButton), new PropertyMetadata(string.Empty, OnPropertyChanged_Message));
        static void OnPropertyChanged_Message(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LLM_TodoButton control)
                control.OnMessageChanged(e);
        }
        protected virtual void OnMessageChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public event RoutedEventHandler Yes;
        /// <summary>
        /// Needs a non-null Core. Hidden rather than Collapsed keeps each button and its label in
        /// layout, so swapping them does not resize the row.
        /// </summary>
        public void UpdateHandled()
        {
            if (this.Core.Handled)
            {
                BN_Yes.Visibility = Visibility.Hidden;
                TL_Yes.Visibility = Visibility.Visible;
                BN_DeepTh.Visibility = Visibility.Hidden;
                TL_DeepTh.Visibility = Visibility.Visible;
            }
            else
            {
                BN_Yes.Visibility = Visibility.Visible;
                TL_Yes.Visibility = Visibility.Hidden;
                BN_DeepTh.Visibility = Visibility.Visible;
                TL_DeepTh.Visibility = Visibility.Hidden;
            }
        }

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            var core = Core;
            if (core is null)
                return;
            // The static flag is set before Yes fires so the handler sees the chosen path. Greying
            // the other option's label marks it as not picked once Handled brings the labels up.
            if (core.E == Enum_AnswerTodo.FixILError)
            {
                LLM_FixILError_Exec.IsDeepThinking = false;
                TL_DeepTh.Foreground = Brushes.Gray;
            }
            Yes?.Invoke(this, e);
        }
        private void BN_DeepTh_Click(object sender, RoutedEventArgs e)
        {
            var core = Core;
            if (core is null)
                return;
            if (core.E == Enum_AnswerTodo.FixILError)
            {
                // Same as the plain path, but deep thinking is switched on and the plain path's
                // label is greyed instead.
                LLM_FixILError_Exec.IsDeepThinking = true;
                TL_Yes.Foreground = Brushes.Gray;
            }
            Yes?.Invoke(this, e);
        }
    }
}
