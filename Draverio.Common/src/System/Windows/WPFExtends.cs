/*
 * Collects WPF helpers: text formatting, searches up and down the visual and logical trees,
 * detaching an element from its parent, copying bindings, looking up visual-state groups, deferred
 * keyboard focus, colour and brush interpolation, and conversions between element, screen and
 * device-pixel coordinates. Most coordinate helpers call PresentationSource.FromVisual first. When
 * the element is not connected to one, they fall back to identity scaling or untransformed sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Markup;

using Draverio.Common;

namespace System.Windows
{
    public static class WPFExtends
    {
        /// <summary>
        /// The text laid out in one run, left to right, in the current culture at 96 dpi.
        /// </summary>
        public static FormattedText GetFormattedText(this string text, Typeface typeface, double size, Brush foreground)
        {
            return new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, size, foreground, 1.0);
        }
        public static T FindAncestor<T>(this DependencyObject obj) where T : DependencyObject
        {
            return obj.FindAncestor(typeof(T)) as T;
        }
        public static T FindChild<T>(this DependencyObject obj) where T : DependencyObject
        {
            return obj.FindChild(typeof(T)) as T;
        }

        /// <summary>
        /// Tests obj itself first. It steps through the visual parent for Visual and Visual3D and
        /// through the logical Parent for FrameworkContentElement. Any other node ends the walk, so
        /// null comes back when no ancestor matches.
        /// </summary>
        public static DependencyObject FindAncestor(this DependencyObject obj, Type t)
        {
            while (obj != null)
            {
                if (t.IsAssignableFrom(obj.GetType()))
                    break;

                if (obj is System.Windows.Media.Visual || obj is System.Windows.Media.Media3D.Visual3D)
                    obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
                else if (obj is FrameworkContentElement)
                    obj = ((FrameworkContentElement)obj).Parent;
                else
                    obj = null;
            }

            return obj;
        }
        /// <summary>
        /// Breadth-first search that also tests obj itself, so shallower matches win over deeper
        /// ones. VisualTreeHelper throws for nodes that are not visuals; the catch skips such a
        /// node and carries on with the queue.
        /// </summary>
        public static DependencyObject FindChild(this DependencyObject obj, Type t)
        {
            System.Collections.Generic.Queue<DependencyObject> queue
            = new System.Collections.Generic.Queue<DependencyObject>();

            int childs;

            queue.Enqueue(obj);
            while (queue.Count() > 0)
            {
                try
                {
                    obj = queue.Dequeue();

                    if (t.IsAssignableFrom(obj.GetType()))
                        break;

                    childs = System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj);
                    for (int i = 0; i < childs; i++)
                        queue.Enqueue(System.Windows.Media.VisualTreeHelper.GetChild(obj, i));
                }
                catch (Exception) { }
            }
            return obj;
        }
        /// <summary>
        /// Handles only Panel, ContentControl and Decorator parents. With any other parent, or
        /// none, the element stays attached.
        /// </summary>
        public static void ClearParent(this FrameworkElement fe)
        {
            if (fe.Parent is Panel)
                ((Panel)fe.Parent).Children.Remove(fe);
            else if (fe.Parent is ContentControl)
                ((ContentControl)fe.Parent).Content = null;
            else if (fe.Parent is Decorator)
                ((Decorator)fe.Parent).Child = null;
        }
        /// <summary>
        /// Only a Binding is copied; any other BindingBase comes back as the same instance.
        /// </summary>
        public static BindingBase Clone(this BindingBase _this)
        {
            if (_this is Binding) return ((Binding)_this).Clone();
            return _this;
        }
        /// <summary>
        /// Copies into a fresh Binding because a Binding that has been used can no longer be
        /// modified. The copy can then be changed and applied elsewhere.
        /// </summary>
        public static Binding Clone(this Binding _this)
        {
            Binding ret = new Binding();
            ret.Load(_this);
            return ret;
        }
        public static void Load(this BindingBase _this, BindingBase _that)
        {
            _this.BindingGroupName = _that.BindingGroupName;
            _this.Delay = _that.Delay;
            _this.FallbackValue = _that.FallbackValue;
            _this.StringFormat = _that.StringFormat;
            _this.TargetNullValue = _that.TargetNullValue;
        }
        /// <summary>
        /// Copies the shared BindingBase settings first, then the listed Binding properties. Any
        /// property not listed, such as Source or RelativeSource, keeps the new Binding's default.
        /// </summary>
        public static void Load(this Binding _this, Binding _that)
        {
            _this.Load((BindingBase)_that);
            _this.AsyncState = _that.AsyncState;
            _this.Converter = _that.Converter;
            _this.ConverterCulture = _that.ConverterCulture;
            _this.ConverterParameter = _that.ConverterParameter;
            _this.ElementName = _that.ElementName;
            _this.IsAsync = _that.IsAsync;
            _this.Mode = _that.Mode;
            _this.NotifyOnSourceUpdated = _that.NotifyOnSourceUpdated;
            _this.NotifyOnTargetUpdated = _that.NotifyOnTargetUpdated;
            _this.NotifyOnValidationError = _that.NotifyOnValidationError;
            _this.Path = _that.Path;
            _this.UpdateSourceExceptionFilter = _that.UpdateSourceExceptionFilter;
            _this.UpdateSourceTrigger = _that.UpdateSourceTrigger;
            _this.ValidatesOnDataErrors = _that.ValidatesOnDataErrors;
            _this.ValidatesOnExceptions = _that.ValidatesOnExceptions;
            _this.ValidatesOnNotifyDataErrors = _that.ValidatesOnNotifyDataErrors;
            _this.XPath = _that.XPath;
        }
        /// <summary>
        /// Helper to lookup a visual state group with the given name. It is the caller's responsibility to invoke
        /// VisualStateManager.RegisterVisualStateGroup prior to calling this method.
        /// </summary>
        /// <param name="dependencyObject">Control that provides the visual state groups.</param>
        /// <param name="groupName">Name of the visual state group to look for.</param>
        /// <returns>VisualStateGroup instance on success. Null otherwise.</returns>
        public static VisualStateGroup TryGetVisualStateGroup(this DependencyObject dependencyObject, string groupName)
        {
            FrameworkElement implementationRoot;
            implementationRoot = GetImplementationRoot(dependencyObject);
            if (implementationRoot == null)
            {
                return null;
            }

            // Group names are compared ordinally, so case must match. The first matching group
            // wins, and null comes back when none matches.
            return VisualStateManager.GetVisualStateGroups(implementationRoot)
                .OfType<VisualStateGroup>()
                .Where((VisualStateGroup group) => string.CompareOrdinal(groupName, group.Name) == 0)
                .FirstOrDefault();
        }

        /// <summary>
        /// Treats the single visual child as the template root. Zero or several children, or a
        /// child that is not a FrameworkElement, give null.
        /// </summary>
        public static FrameworkElement GetImplementationRoot(DependencyObject dependencyObject)
        {
			if (1 != VisualTreeHelper.GetChildrenCount(dependencyObject))
			{
				return null;
			}

			return VisualTreeHelper.GetChild(dependencyObject, 0) as FrameworkElement;
        }


        /// <summary>
        /// Keyboard.Focus is queued at Input priority on the current thread's dispatcher, so focus
        /// moves after this call returns. Because the method is async void, the caller cannot await
        /// or catch its failures. Without force, an element that already has focus is left alone.
        /// </summary>
        public static async void KeyboardFocusAsync(this IInputElement element, bool force = false)
        {
            if (force == false && Keyboard.FocusedElement == element) return;
            await Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input,
            new System.Threading.ThreadStart(
            delegate {
                Keyboard.Focus(element);
            }
            ));
        }

        /// <summary>
        /// Interpolates each ARGB channel linearly and truncates to byte: red going from 0 to 255
        /// at rate 0.5 gives 127.
        /// </summary>
        public static Color ColorGradientTransform(Color from, Color to, double rate)
        {
            return Color.FromArgb((byte)(from.A + ((to.A - from.A) * rate)), (byte)(from.R + ((to.R - from.R) * rate)), (byte)(from.G + ((to.G - from.G) * rate)), (byte)(from.B + ((to.B - from.B) * rate)));
        }

        /// <summary>
        /// Returns the brush tick/tickmax of the way from from to to, as a gradient built from both
        /// brushes' stops. Both stop lists are merged in offset order so that each offset gets a
        /// pair of colours. When one list has the next stop, the other list's colour at that offset
        /// is interpolated from its neighbouring stops. Once a list runs out, its last stop is
        /// repeated. Each pair is then blended by tick/tickmax.
        /// </summary>
        public static Brush BrushGradientTransform(this Brush from, Brush to, int tick, int tickmax)
        {
            if (tick <= 0) return from;
            if (tick >= tickmax) return to;

            IList<GradientStop> fs = GetBrushEquivalentGradientStopList(from);
            IList<GradientStop> ts = GetBrushEquivalentGradientStopList(to);


            // A brush with no equivalent stops, such as an image brush, leaves nothing to blend,
            // so the other brush is returned as is.
            if (fs.Count() == 0) return to;
            if (ts.Count() == 0) return from;

            IList<GradientStop> nfs = new List<GradientStop>();
            IList<GradientStop> nts = new List<GradientStop>();

            // Example: solid red (red stops at 0 and 1) to a linear brush with blue at 0 and green
            // at 1 yields the pairs (red, blue) at 0 twice and (red, green) at 1. At tick 5 of 10,
            // the stops at 0 become (127, 0, 127), and the stop at 1 lies halfway from red to
            // green.
            int fi = 0, ti = 0;
            while (fi < fs.Count() || ti < ts.Count())
            {
                GradientStop f = null;
                GradientStop t = null;
                if (fi >= fs.Count())
                {
                    f = fs.LastOrDefault().Clone();
                    t = ts[ti++].Clone();
                    f.Offset = t.Offset;
                }
                else if (ti >= ts.Count())
                {
                    f = fs[fi++].Clone();
                    t = ts.LastOrDefault().Clone();
                    t.Offset = f.Offset;
                }
                else if (fs[fi].Offset <= ts[ti].Offset)
                {
                    f = fs[fi++].Clone();
                    t = ts[ti].Clone();
                    if (ti > 0)
                    {
                        t.Color = WPFExtends.ColorGradientTransform(ts[ti - 1].Color, t.Color, (f.Offset - ts[ti - 1].Offset) / (t.Offset - ts[ti - 1].Offset));
                    }
                    t.Offset = f.Offset;
                }
                else
                {
                    f = fs[fi].Clone();
                    t = ts[ti++].Clone();
                    if (fi > 0)
                    {
                        f.Color = WPFExtends.ColorGradientTransform(fs[fi - 1].Color, f.Color, (t.Offset - fs[fi - 1].Offset) / (f.Offset - fs[fi - 1].Offset));
                    }
                    f.Offset = t.Offset;
                }

                nfs.Add(f);
                nts.Add(t);
            }

            // Blending overwrites colours in nts, which already holds cloned stops, so neither
            // source brush is changed.
            for (int i = 0; i < nts.Count(); i++)
            {
                GradientStop f = nfs[i];
                GradientStop t = nts[i];
                t.Color = WPFExtends.ColorGradientTransform(f.Color, t.Color, (double)tick / tickmax);
            }

            // The result keeps to's gradient type and geometry if it has one, then from's. Only
            // two non-gradient brushes get a new left-to-right linear brush. The template is
            // cloned before its stops are replaced.
            LinearGradientBrush linearbrush = null;
            RadialGradientBrush radialbrush = null;
            if (to is RadialGradientBrush) radialbrush = (RadialGradientBrush)to;
            else if (to is LinearGradientBrush) linearbrush = (LinearGradientBrush)to;
            else if (from is RadialGradientBrush) radialbrush = (RadialGradientBrush)from;
            else if (from is LinearGradientBrush) linearbrush = (LinearGradientBrush)from;
            else linearbrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(1, 0) };

            if (radialbrush != null)
            {
                radialbrush = radialbrush.Clone();
                radialbrush.GradientStops = new GradientStopCollection(nts);
                return radialbrush;
            }
            else if (linearbrush != null)
            {
                linearbrush = linearbrush.Clone();
                linearbrush.GradientStops = new GradientStopCollection(nts);
                return linearbrush;
            }
            return from;
        }


        /// <summary>
        /// A solid colour counts as two stops of that colour at 0 and 1. A gradient brush gives its
        /// own stops, and any other brush gives an empty list.
        /// </summary>
        public static IList<GradientStop> GetBrushEquivalentGradientStopList(Brush brush)
        {
            if (brush is SolidColorBrush)
            {
                SolidColorBrush bcolor = (SolidColorBrush)brush;
                return new List<GradientStop> { new GradientStop(bcolor.Color, 0), new GradientStop(bcolor.Color, 1) };
            }
            else if (brush is GradientBrush)
            {
                return ((GradientBrush)brush).GradientStops.ToList();
            }
            else return new List<GradientStop>();
        }

        /// <summary>
        /// Converts to screen through PointToScreen, then multiplies the result by the device
        /// transform's scale factors.
        /// </summary>
        public static Point PointToScreenDPI(this Visual visual, Point pt)
        {
            Point _pt = visual.PointToScreen(pt);
            return visual.TransformToDeviceDPI(_pt);
        }
        /// <summary>
        /// In RightToLeft flow, X is mirrored across the element's width as seen from the root:
        /// with a width of 100, an X of 30 becomes 70.
        /// </summary>
        public static Point PointToScreenDPIWithoutFlowDirection(this FrameworkElement element, Point point)
        {
            if(FrameworkElement.GetFlowDirection(element) == FlowDirection.RightToLeft)
            {
                Size size = element.TransformActualSizeToAncestor();
                Point _pt = new Point(size.Width - point.X, point.Y);
                return element.PointToScreenDPI(_pt);
            }
            else
            {
                return element.PointToScreenDPI(point);
            }
        }
        /// <summary>
        /// In RightToLeft flow the local origin sits at the element's right edge, so the rectangle
        /// starts one width to the left of it.
        /// </summary>
        public static Rect GetScreenArea(this FrameworkElement element)
        {
            Point loc = element.PointToScreenDPI(new Point());
            if(FrameworkElement.GetFlowDirection(element) == FlowDirection.RightToLeft)
            {
                Size size = element.TransformActualSizeToAncestor();
                return new Rect(new Point(loc.X - size.Width, loc.Y), size);
            }
            return new Rect(loc, element.TransformActualSizeToAncestor());
        }
        /// <summary>
        /// Only the scale factors M11 and M22 are applied. With no presentation source the matrix
        /// is identity and the point is unchanged. At a scale of 1.5, (10, 20) becomes (15, 30).
        /// </summary>
        public static Point TransformToDeviceDPI(this Visual visual, Point pt)
        {
            Matrix matrix = (PresentationSource.FromVisual(visual)?.CompositionTarget?.TransformToDevice).GetValueOrDefault(Matrix.Identity);
            return new Point(pt.X * matrix.M11, pt.Y * matrix.M22);
        }
        /// <summary>
        /// Divides by the same scale factors that TransformToDeviceDPI multiplies by, so at 1.5 a
        /// width of 15 becomes 10.
        /// </summary>
        public static Size TransformFromDeviceDPI(this Visual visual, Size size)
        {
            Matrix matrix = (PresentationSource.FromVisual(visual)?.CompositionTarget?.TransformToDevice).GetValueOrDefault(Matrix.Identity);
            return new Size(size.Width / matrix.M11, size.Height / matrix.M22);
        }
        public static Point TransformFromDeviceDPI(this Visual visual, Point pt)
        {
            Matrix matrix = (PresentationSource.FromVisual(visual)?.CompositionTarget?.TransformToDevice).GetValueOrDefault(Matrix.Identity);
            return new Point(pt.X / matrix.M11, pt.Y / matrix.M22);
        }

        /// <summary>
        /// PointToScreen and PointFromScreen throw for a visual that is not connected to a
        /// presentation source; this reports whether one is present.
        /// </summary>
        public static bool CanTransform(this Visual visual)
        {
            return PresentationSource.FromVisual(visual) != null;
        }

        /// <summary>
        /// Measures the bounding box of the element's actual size after all ancestor transforms up
        /// to the root visual, so a rotation or scale on an ancestor changes the result. An
        /// unconnected element reports ActualWidth and ActualHeight as they are.
        /// </summary>
        public static Size TransformActualSizeToAncestor(this FrameworkElement element)
        {
            if (PresentationSource.FromVisual(element) == null) return new Size(element.ActualWidth, element.ActualHeight);
            Visual visual = PresentationSource.FromVisual(element).RootVisual;
            return element.TransformToAncestor(visual).TransformBounds(new Rect(0, 0, element.ActualWidth, element.ActualHeight)).Size;
        }

        public static Size TransformSizeToAncestor(this FrameworkElement element, Size sizeToTransform)
        {
            if (PresentationSource.FromVisual(element) == null) return sizeToTransform;
            Visual visual = PresentationSource.FromVisual(element).RootVisual;
            return element.TransformToAncestor(visual).TransformBounds(new Rect(0, 0, sizeToTransform.Width, sizeToTransform.Height)).Size;
        }

        /// <summary>
        /// Returns identity when the element is not connected, so callers can apply the transform
        /// without checking first.
        /// </summary>
        public static GeneralTransform TansformToAncestor(this FrameworkElement element)
        {
            if (PresentationSource.FromVisual(element) == null) return new MatrixTransform(Matrix.Identity);
            Visual visual = PresentationSource.FromVisual(element).RootVisual;
            return element.TransformToAncestor(visual);
        }

        /// <summary>
        /// Climbs visual parents for Visual and Visual3D and logical parents otherwise, returning
        /// the last non-null node. An element without a parent is its own root.
        /// </summary>
        public static DependencyObject FindVisualTreeRoot(this DependencyObject initial)
        {
            DependencyObject current = initial;
            DependencyObject result = initial;

            while (current != null)
            {
                result = current;

                if (current is Visual || current is Visual3D)
                    current = VisualTreeHelper.GetParent(current);
                else
                    current = LogicalTreeHelper.GetParent(current);
            }

            return result;
        }

        /// <summary>
        /// Returns the first rectangle that contains p, so among overlapping rectangles the
        /// earliest wins. Returns -1 when none does.
        /// </summary>
        public static int FindIndex(this IList<Rect> bounds, Point p)
        {
            for (int i = 0; i < bounds.Count; i++)
            {
                if (bounds[i].Contains(p))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// PointFromScreen turns the screen point from Win32Helper.GetMousePosition into
        /// coordinates relative to fe.
        /// </summary>
        public static Point GetMousePointFromApi(this Visual fe)
        {
            return fe.PointFromScreen(Draverio.Common.Win32Helper.GetMousePosition());
        }
        /// <summary>
        /// Unlike GetMousePointFromApi, this only divides the screen point by the device scale,
        /// with no offset to fe's position.
        /// </summary>
        public static Point GetMouseWorldPointFromApi(this Visual fe)
        {
            Point pt = Draverio.Common.Win32Helper.GetMousePosition();
            pt = fe.TransformFromDeviceDPI(pt);

            return pt;
        }
        /// <summary>
        /// Trades rendering quality for speed by using low-quality bitmap scaling and aliased
        /// edges.
        /// </summary>
        public static void HighestOptimize(this DependencyObject obj, bool cached = true)
        {
            RenderOptions.SetBitmapScalingMode(obj, BitmapScalingMode.LowQuality);
            RenderOptions.SetEdgeMode(obj, EdgeMode.Aliased);
        }
    }
}
