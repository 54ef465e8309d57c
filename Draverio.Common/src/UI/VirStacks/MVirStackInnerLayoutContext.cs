/*
 * Holds a set of layout values as dependency properties: alignment, margin, explicit size and size
 * limits, each with a default. There are no change callbacks, validation or coercion, so nothing
 * keeps MinWidth at or below MaxWidth, and a consumer sees exactly what was set. Because it is a
 * DependencyObject, its values can be bound or styled. Each MVirStackAttached creates one instance
 * of it.
 */
using System;
using System.Windows;

namespace Draverio.Common.UI.VirStacks
{
    public class MVirStackInnerLayoutContext : DependencyObject
    {
        /// <summary>
        /// Both alignments default to Stretch.
        /// </summary>
        public static readonly DependencyProperty HorizontalAlignmentProperty =
            DependencyProperty.Register("HorizontalAlignment", typeof(HorizontalAlignment), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(HorizontalAlignment.Stretch));

        public static readonly DependencyProperty VerticalAlignmentProperty =
            DependencyProperty.Register("VerticalAlignment", typeof(VerticalAlignment), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(VerticalAlignment.Stretch));

        /// <summary>
        /// Default is a zero Thickness on all four sides. Thickness is a struct, so each read
        /// returns a copy, and changing a side needs a new Thickness assigned back.
        /// </summary>
        public static readonly DependencyProperty MarginProperty =
            DependencyProperty.Register("Margin", typeof(Thickness), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(new Thickness()));
            
        /// <summary>
        /// Width and Height default to double.NaN rather than 0. NaN means no explicit size has
        /// been set.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(Double.NaN));
        public static readonly DependencyProperty HeightProperty = 
            DependencyProperty.Register("Height",typeof(double),typeof(MVirStackInnerLayoutContext),new PropertyMetadata(double.NaN));
            
        /// <summary>
        /// Minimums default to 0.0, which puts no lower bound on size.
        /// </summary>
        public static readonly DependencyProperty MinWidthProperty =
            DependencyProperty.Register("MinWidth", typeof(double), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(0.0));
        public static readonly DependencyProperty MinHeightProperty = 
            DependencyProperty.Register("MinHeight", typeof(double), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(0.0));
            
        /// <summary>
        /// Maximums default to a finite 10000.0, not infinity. Any size larger than that would
        /// exceed the limit unless MaxWidth or MaxHeight is raised.
        /// </summary>
        public static readonly DependencyProperty MaxWidthProperty =
            DependencyProperty.Register("MaxWidth", typeof(double), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(10000.0));
        public static readonly DependencyProperty MaxHeightProperty =
            DependencyProperty.Register("MaxHeight", typeof(double), typeof(MVirStackInnerLayoutContext), new PropertyMetadata(10000.0));

        /// <summary>
        /// The CLR wrappers below only call GetValue/SetValue. Bindings and styles that set the
        /// dependency property directly skip these setters.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(MVirStackInnerLayoutContext.HorizontalAlignmentProperty); }
            set { SetValue(MVirStackInnerLayoutContext.HorizontalAlignmentProperty, value); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(MVirStackInnerLayoutContext.VerticalAlignmentProperty); }
            set { SetValue(MVirStackInnerLayoutContext.VerticalAlignmentProperty, value); }
        }

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MVirStackInnerLayoutContext.MarginProperty); }
            set { SetValue(MVirStackInnerLayoutContext.MarginProperty, value); }
        }

        public double Width
        {
            get { return (double)GetValue(MVirStackInnerLayoutContext.WidthProperty); }
            set { SetValue(MVirStackInnerLayoutContext.WidthProperty, value); }
        }

        public double Height
        {
            get { return (double)GetValue(MVirStackInnerLayoutContext.HeightProperty); }
            set { SetValue(MVirStackInnerLayoutContext.HeightProperty, value); }
        }

        public double MinWidth
        {
            get { return (double)GetValue(MVirStackInnerLayoutContext.MinWidthProperty); }
            set { SetValue(MVirStackInnerLayoutContext.MinWidthProperty, value); }
        }

        public double MinHeight
        {
            get { return (double)GetValue(MVirStackInnerLayoutContext.MinHeightProperty); }
            set { SetValue(MVirStackInnerLayoutContext.MinHeightProperty, value); }
        }

        public double MaxWidth
        {
            get { return (double)GetValue(MVirStackInnerLayoutContext.MaxWidthProperty); }
            set { SetValue(MVirStackInnerLayoutContext.MaxWidthProperty, value); }
        }

        public double MaxHeight
        {
            get { return (double)GetValue(MVirStackInnerLayoutContext.MaxHeightProperty); }
            set { SetValue(MVirStackInnerLayoutContext.MaxHeightProperty, value); }
        }
    }
}
