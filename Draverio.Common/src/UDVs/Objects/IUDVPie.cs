/*
 * Declares a pie chart as a list of IUDVPieItem slices, edited through Clear, Add and Remove, with
 * an optional palette and its text template. Each slice has a name, a fill brush and an IUDVValue,
 * and reports its share as a double through GetWeight. The generic slice hides Value with an
 * IUDVValue<T> version through new.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using Draverio.Common.Mains.Monitor;
using System.Windows.Controls.Primitives;
using Draverio.Common.UI;
using Draverio.Common.Mains;
using Draverio.Common.Collection;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// 饼状图。
    /// </summary>
    public interface IUDVPie : IUDVObject, IQList<IUDVPieItem>
    {
        #region show palette
        bool ShowPalette { get; set; }
        #endregion
        #region palette text template
        IUDVTextItem PaletteTextTemplate { get; set; }
        #endregion

        void Clear();
        void Add(IUDVPieItem item);
        void Remove(IUDVPieItem item);
        /// <summary>
        /// Render is a plain EventHandler, so handlers get no slice data from its arguments and
        /// read the items themselves.
        /// </summary>
        event EventHandler Render;
    }

    public interface IUDVPieItem : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region name
        string Name { get; set; }
        #endregion
        #region fill
        Brush Fill { get; set; }
        #endregion
        #region value
        IUDVValue Value { get; set; }
        #endregion

        double GetWeight();
        IUDVPieItem Clone();
    }
    public interface IUDVPieItem<T> : IUDVPieItem
    {
        new IUDVValue<T> Value { get; set; }
    }
}
