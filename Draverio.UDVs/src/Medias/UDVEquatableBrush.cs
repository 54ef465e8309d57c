/*
 * Wraps a WPF Brush in a struct whose Equals and GetHashCode compare brushes by their settings
 * instead of by reference, so two separate brushes with the same color, gradient or image setup
 * count as equal. Both methods copy the brush into a local and run the whole comparison through
 * App.MW.Dispatcher.Invoke, so the brush properties are read on that dispatcher's thread while the
 * caller blocks until the result comes back. Solid, linear, radial and image brushes are compared,
 * and Equals returns false for any other brush type. Image brushes are matched through the image
 * resources of the project being loaded, or else of App.MC.UDV.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Draverio.UDVs.Medias
{
    public struct UDVEquatableBrush
    {
        // ====================================================================================================

        private Brush brush;

        // ====================================================================================================

        public UDVEquatableBrush(Brush _brush)
        {
            // The brush is stored as given and may be null; two wrappers around null compare equal
            // and hash to 0.
            brush = _brush;
        }

        // ====================================================================================================

        public Brush Brush { get { return brush; } }

        // ====================================================================================================

        public override bool Equals(object obj)
        {
            // A null or boxed value of any other type is never equal.
            if(obj is UDVEquatableBrush == false)
                return false;

            UDVEquatableBrush other = (UDVEquatableBrush)obj;
            // A lambda inside a struct cannot capture this, so the field and the other value are
            // held in locals the delegate can use.
            Brush brush = this.brush;

            // WPF brushes that are not frozen can only be read on the thread that owns them, so
            // the checks run synchronously on the main window's dispatcher.
            return App.MW.Dispatcher.Invoke<bool>(
                ()=>
                {
                    // The three null checks cover every mix of null and non-null, so each branch
                    // below can assume both brushes exist.
                    if(brush == null && other.brush == null)
                        return true;

                    if(brush == null && other.brush != null)
                        return false;

                    if(brush != null && other.brush == null)
                        return false;

                    // Only the Color is compared for solid brushes.
                    if(brush is SolidColorBrush)
                    {
                        if(other.brush is SolidColorBrush == false)
                            return false;

                        SolidColorBrush _this = (SolidColorBrush)brush;
                        SolidColorBrush that = (SolidColorBrush)other.brush;

                        return _this.Color == that.Color;
                    }

                    // Linear gradients match on start and end points and on each stop in order, so
                    // the same stops listed in a different order are unequal.
                    if(brush is LinearGradientBrush)
                    {
                        if(other.brush is LinearGradientBrush == false)
                            return false;

                        LinearGradientBrush _this = (LinearGradientBrush)brush;
                        LinearGradientBrush that = (LinearGradientBrush)other.brush;

                        if(_this.StartPoint != that.StartPoint)
                            return false;

                        if(_this.EndPoint != that.EndPoint)
                            return false;

                        // The count check runs first so that indexing that.GradientStops[i] in the
                        // loop stays in range.
                        if(_this.GradientStops.Count != that.GradientStops.Count)
                            return false;

                        for(int i = 0 ; i < _this.GradientStops.Count ; i++)
                        {
                            GradientStop _gsthis = _this.GradientStops[i];
                            GradientStop _gsthat = that.GradientStops[i];

                            if(_gsthis.Offset != _gsthat.Offset)
                                return false;

                            if(_gsthis.Color != _gsthat.Color)
                                return false;
                        }
                        return true;
                    }

                    // Radial gradients match on both radii, center and gradient origin, then stop
                    // by stop as for linear gradients.
                    if(brush is RadialGradientBrush)
                    {
                        if(other.brush is RadialGradientBrush == false)
                            return false;

                        RadialGradientBrush _this = (RadialGradientBrush)brush;
                        RadialGradientBrush that = (RadialGradientBrush)other.brush;

                        if(_this.RadiusX != that.RadiusX)
                            return false;

                        if(_this.RadiusY != that.RadiusY)
                            return false;

                        if(_this.Center != that.Center)
                            return false;

                        if(_this.GradientOrigin != that.GradientOrigin)
                            return false;

                        if(_this.GradientStops.Count != that.GradientStops.Count)
                            return false;

                        for(int i = 0 ; i < _this.GradientStops.Count ; i++)
                        {
                            GradientStop _gsthis = _this.GradientStops[i];
                            GradientStop _gsthat = that.GradientStops[i];

                            if(_gsthis.Offset != _gsthat.Offset)
                                return false;

                            if(_gsthis.Color != _gsthat.Color)
                                return false;
                        }

                        return true;
                    }

                    if(brush is ImageBrush)
                    {
                        // The project being loaded takes priority, so brushes can be compared
                        // while a file is still being read in.
                        UDVProject border = UDVFileStored.Loading?.LoadingProject ?? (UDVProject)App.MC.UDV;

                        // With no project there is nothing to resolve image sources against, and
                        // the brushes are treated as unequal.
                        if(border == null)
                            return false;

                        if(other.brush is ImageBrush == false)
                            return false;

                        ImageBrush _this = (ImageBrush)brush;
                        ImageBrush that = (ImageBrush)other.brush;

                        // Two different ImageSource objects count as the same image when Find maps
                        // both to the same resource entry; if neither is found both sides are null
                        // and the comparison goes on.
                        if(border.ImageResources.Find(_this.ImageSource) != border.ImageResources.Find(that.ImageSource))
                            return false;

                        // The remaining checks cover alignment, stretch, tiling and the viewbox
                        // and viewport rectangles with their units.
                        if(_this.AlignmentX != that.AlignmentX)
                            return false;

                        if(_this.AlignmentY != that.AlignmentY)
                            return false;

                        if(_this.Stretch != that.Stretch)
                            return false;

                        if(_this.TileMode != that.TileMode)
                            return false;

                        if(_this.Viewbox != that.Viewbox)
                            return false;

                        if(_this.ViewboxUnits != that.ViewboxUnits)
                            return false;

                        if(_this.Viewport != that.Viewport)
                            return false;

                        if(_this.ViewportUnits != that.ViewportUnits)
                            return false;

                        return true;
                    }

                    return false;
                });
        }

        /// <summary>
        /// Hashes the same fields Equals compares, combined with XOR, so brushes that Equals treats
        /// as equal get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            // Copied into a local for the same reason as in Equals.
            Brush brush = this.brush;

            return App.MW.Dispatcher.Invoke<int>(
                ()=>
                {
                    if(brush is SolidColorBrush)
                    {
                        SolidColorBrush sb = (SolidColorBrush)brush;
                        Color color = sb.Color;
                        return color.GetHashCode();
                    }
                    
                    if(brush is LinearGradientBrush)
                    {
                        LinearGradientBrush gb = (LinearGradientBrush)brush;
                        // XOR does not depend on order, so reordered stops give the same hash;
                        // this only adds collisions, which Equals then separates.
                        int hash = 0;
                        hash ^= gb.StartPoint.GetHashCode();
                        hash ^= gb.EndPoint.GetHashCode();
                        foreach(GradientStop gs in gb.GradientStops)
                        {
                            hash ^= gs.Offset.GetHashCode();
                            hash ^= gs.Color.GetHashCode();
                        }
                        return hash;
                    }

                    if(brush is RadialGradientBrush)
                    {
                        RadialGradientBrush gb = (RadialGradientBrush)brush;
                        int hash = 0;
                        hash ^= gb.RadiusX.GetHashCode();
                        hash ^= gb.RadiusY.GetHashCode();
                        hash ^= gb.Center.GetHashCode();
                        hash ^= gb.GradientOrigin.GetHashCode();
                        foreach(GradientStop gs in gb.GradientStops)
                        {
                            hash ^= gs.Offset.GetHashCode();
                            hash ^= gs.Color.GetHashCode();
                        }
                        return hash;
                    }

                    if(brush is ImageBrush)
                    {
                        // Unlike Equals, a missing project does not stop the hash; the resource
                        // term is simply left out.
                        UDVProject border = UDVFileStored.Loading?.LoadingProject ?? (UDVProject)App.MC.UDV;

                        ImageBrush ib = (ImageBrush)brush;
                        int hash = 0;
                        IUDVImageResourcesTree resource = border?.ImageResources?.Find(ib.ImageSource);
                        hash ^= ib.AlignmentX.GetHashCode();
                        hash ^= ib.AlignmentY.GetHashCode();
                        hash ^= ib.Stretch.GetHashCode();
                        hash ^= ib.TileMode.GetHashCode();
                        hash ^= ib.Viewbox.GetHashCode();
                        hash ^= ib.ViewboxUnits.GetHashCode();
                        hash ^= ib.Viewport.GetHashCode();
                        hash ^= ib.ViewportUnits.GetHashCode();
                        // The resource entry joins the hash only when found, matching Equals,
                        // which treats brushes as equal only when Find returns the same entry for
                        // both.
                        if(resource != null)
                            hash ^= resource.GetHashCode();
                        return hash;
                    }

                    // Null brushes and unsupported brush types all hash to 0.
                    return 0;
                });
        }
        
        // ====================================================================================================
    }
}
