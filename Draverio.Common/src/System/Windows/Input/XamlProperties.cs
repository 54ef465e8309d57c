/*
 * Forwards keyboard focus between two WPF elements. Setting From or To runs a change callback that
 * moves event handlers from the old element to the new one and sets Focusable on it. Every event
 * that fires (From gaining focus, or either element changing visibility) calls FocusMove, which
 * checks all of its conditions again before focusing To. Dispose clears both properties, so the
 * same callbacks detach the handlers. KeyboardExtension builds a binding with both ends set at
 * once.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Concurrent;
using System.Windows.Markup;

namespace System.Windows.Input
{
    /// <summary>
    /// While From has keyboard focus and both elements are visible and focusable, focus is passed
    /// on to To.
    /// </summary>
    public class KeyboardFocusBinding : DependencyObject, IDisposable
    {
        public void Dispose()
        {
            // Setting null runs the change callbacks, which remove this object's handlers from the
            // old elements.
            this.From = null;
            this.To = null;
        }

        #region From(UIElement)
        public static readonly DependencyProperty FromProperty = DependencyProperty.Register(
            "From", typeof(UIElement), typeof(KeyboardFocusBinding),
            new PropertyMetadata(null, OnPropertyChanged_From));
        public UIElement From
        {
            get { return (UIElement)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }
        private static void OnPropertyChanged_From(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type check keeps the callback from casting another owner of the property.
            if (d is KeyboardFocusBinding)
                ((KeyboardFocusBinding)d).OnFromChanged(e);
        }

        void OnFromChanged(DependencyPropertyChangedEventArgs e)
        {
            // Handlers move from the old element to the new one so a replaced element stops
            // forwarding focus.
            if (e.OldValue is UIElement)
            {
                ((UIElement)e.OldValue).IsVisibleChanged -= this.From_IsVisibleChanged;
                ((UIElement)e.OldValue).GotKeyboardFocus -= this.From_GotKeyboardFocus;
            }
            // FocusMove requires From to be focusable, so it is set to true here; otherwise From
            // could never take focus and nothing would ever be forwarded.
            if(e.NewValue is UIElement)
            {
                ((UIElement)e.NewValue).IsVisibleChanged += this.From_IsVisibleChanged;
                ((UIElement)e.NewValue).GotKeyboardFocus += this.From_GotKeyboardFocus;
                ((UIElement)e.NewValue).Focusable = true;
            }
        }
        #endregion

        #region To(UIElement)
        public static readonly DependencyProperty ToProperty = DependencyProperty.Register(
            "To", typeof(UIElement), typeof(KeyboardFocusBinding),
            new PropertyMetadata(null, OnPropertyChanged_To));
        public UIElement To
        {
            get { return (UIElement)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }
        private static void OnPropertyChanged_To(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is KeyboardFocusBinding)
                ((KeyboardFocusBinding)d).OnToChanged(e);
        }
        void OnToChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is UIElement)
            {
                ((UIElement)e.OldValue).IsVisibleChanged -= this.To_IsVisibleChanged;
            }
            // To only needs its visibility watched, because To becoming visible while From still
            // holds focus is when the move must happen.
            if (e.NewValue is UIElement)
            {
                ((UIElement)e.NewValue).IsVisibleChanged += this.To_IsVisibleChanged;
                ((UIElement)e.NewValue).Focusable = true;
            }
        }
        #endregion
        
        /// <summary>
        /// Re-checked on every trigger because visibility and focus can change in either order.
        /// </summary>
        protected void FocusMove()
        {
            // Comparing with != true makes a null element fail the check, so a half-configured
            // binding moves nothing.
            if (this.From?.IsVisible != true) return;
            if (this.From?.Focusable != true) return;
            if (this.To?.IsVisible != true) return;
            if (this.To?.Focusable != true) return;
            // This is a reference comparison, so focus on a child of From does not count.
            if (Keyboard.FocusedElement != this.From) return;
            Keyboard.Focus(this.To);
        }

        void From_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.FocusMove();
        }

        void From_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.FocusMove();
        }

        void To_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.FocusMove();
        }
    }

    public static class KeyboardExtension
    {
        /// <summary>
        /// The returned binding keeps its handlers on both elements until Dispose is called or its
        /// properties change.
        /// </summary>
        public static KeyboardFocusBinding FocusBinding(this UIElement _from, UIElement _to)
        {
            return new KeyboardFocusBinding { From = _from, To = _to };
        }

    }
}
