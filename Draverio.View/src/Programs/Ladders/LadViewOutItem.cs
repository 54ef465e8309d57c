/*
 * A Canvas element that reads an ILadScanItem from its DataContext. Read-only properties expose
 * that item's ladder, network, row, unit, vertical line and the ladder's selection, and each is
 * null when the data context is not a scan item. Whenever the data context changes, handlers are
 * removed from the old item's ladder, network, row, unit and selection and added to the new
 * item's. As a result, only the current item's events reach this element.
 */
using System;
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// 梯形图绘制
    /// </summary>
    public class LadViewOutItem : Canvas
    {
        /// <summary>
        /// 梯形图扫描
        /// </summary>
        public ILadScanItem LadScan
        {
            get
            {
                // The pattern match returns null for a null or non-matching context, so every
                // derived property below yields null through the ?. chain instead of throwing.
                if (this.DataContext is ILadScanItem _v)
                    return _v;
                return null;
            }
        }
        /// <summary>
        /// 梯形图
        /// </summary>
        public ILad Lad
        {
            // A null scan item, or a null ladder inside it, gives null.
            get => this.LadScan?.Lad;
        }
        /// <summary>
        /// 梯形图网络
        /// </summary>
        public ILadNet LadNet
        {
            get => this.LadScan?.Net;
        }
        /// <summary>
        /// 梯形图行
        /// </summary>
        public ILadRow LadRow
        {
            get => this.LadScan?.Row;
        }
        /// <summary>
        /// 梯形图单元
        /// </summary>
        public ILadUnit LadUnit
        {
            get => this.LadScan?.Unit;
        }
        /// <summary>
        /// 梯形图垂直线
        /// </summary>
        public ILadUnit LadVLine
        {
            get => this.LadScan?.VLine;
        }
        /// <summary>
        /// 背景链表单元
        /// </summary>
        private LadViewOutItem freenext;
        /// <summary>
        /// 选择项
        /// </summary>
        public ILadSelect LadSelect { get => this.LadScan?.Lad?.Select; }

        public LadViewOutItem() : base()
        {

        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                // Each part is checked on its own because any of them may be null. Removing
                // handlers from the old item keeps its objects from calling into an element that
                // no longer shows them.
                if (e.OldValue is ILadScanItem _v_old)
                {
                    if (_v_old.Lad is not null)
                        _v_old.Lad.PropertyChanged -= this.OnLadPropertyChanged;
                    if (_v_old.Net is not null)
                        _v_old.Net.PropertyChanged -= this.OnLadNetPropertyChanged;
                    if (_v_old.Row is not null)
                        _v_old.Row.PropertyChanged -= this.OnLadRowPropertyChanged;
                    if (_v_old.Unit is not null)
                        _v_old.Unit.PropertyChanged -= this.OnLadUnitPropertyChanged;
                    // The selection is reached through the ladder, so it is detached only when the
                    // old item still has a ladder with a selection.
                    if (_v_old.Lad?.Select is not null)
                        _v_old.Lad.Select.SelectChanged -= this.OnLadSelectChanged;
                }
                // Subscribes to the new item's parts, skipping each one that is null. The vertical
                // line is not watched.
                if (e.NewValue is ILadScanItem _v_new)
                {
                    if (_v_new.Lad is not null)
                        _v_new.Lad.PropertyChanged += this.OnLadPropertyChanged;
                    if (_v_new.Net is not null)
                        _v_new.Net.PropertyChanged += this.OnLadNetPropertyChanged;
                    if (_v_new.Row is not null)
                        _v_new.Row.PropertyChanged += this.OnLadRowPropertyChanged;
                    if (_v_new.Unit is not null)
                        _v_new.Unit.PropertyChanged += this.OnLadUnitPropertyChanged;
                    if (_v_new.Lad?.Select is not null)
                        _v_new.Lad.Select.SelectChanged += this.OnLadSelectChanged;
                }
            }
        }
        private void OnLadSelectChanged(object sender, EventArgs e)
        {
        }
        private void OnLadPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        private void OnLadNetPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        private void OnLadRowPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        private void OnLadUnitPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
    }
}
