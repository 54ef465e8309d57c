/*
 * Edits the pitch list of one joint held in Core, while OldCore keeps the joint it was cloned
 * from; the opener decides whether the clone is loaded into OldCore. Each button checks that Core
 * is set, calls a Pitch method on it and then moves the DG_Pitchs selection to where the affected
 * rows now sit. The CSV import also writes into Core, so when the dialog is opened from the basic
 * view, an import is discarded on No.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;

namespace Draverio.View.MotionControls.CNCs
{
    using BitSet = UInt64;
    using BitLen = Int32;
    using BitDat = UInt64;

    /// <summary> ジョイントのピッチ設定ダイアログです。
    /// </summary>
    public partial class CNCPitchsDialog : UserControl, IDialog
    {
        public CNCPitchsDialog()
        {
            this.InitializeComponent();
        }

        #region Core プロパティ
        public IJointConfig Core
        {
            get { return (IJointConfig)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty =
        DependencyProperty.Register("Core", typeof(IJointConfig), typeof(CNCPitchsDialog),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CNCPitchsDialog)
                ((CNCPitchsDialog)d).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region OldCore プロパティ
        public IJointConfig OldCore
        {
            get { return (IJointConfig)this.GetValue(OldCoreProperty); }
            set { this.SetValue(OldCoreProperty, value); }
        }

        public static readonly DependencyProperty OldCoreProperty =
        DependencyProperty.Register("OldCore", typeof(IJointConfig), typeof(CNCPitchsDialog),
            new PropertyMetadata(null, OnPropertyChanged_OldCore));

        private static void OnPropertyChanged_OldCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CNCPitchsDialog)
                ((CNCPitchsDialog)d).OnOldCoreChanged(e);
        }

        protected virtual void OnOldCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        public object Title { get { return App.LS["MC.CNCs.Pitches"]; } }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }

        private void BN_AddFirst_Click(object sender, RoutedEventArgs e)
        {
            // After PitchAddFirst the new pitch sits at row 0, so the grid selects it; the second
            // argument of Select is the row.
            if (this.Core == null) return;
            this.Core.PitchAddFirst();
            this.DG_Pitchs.Select(1, 0);
        }

        private void BN_AddLast_Click(object sender, RoutedEventArgs e)
        {
            if (this.Core == null) return;
            this.Core.PitchAddLast();
            // The new pitch is the last row, Count() - 1, so with three pitches after adding, row
            // 2 is selected.
            this.DG_Pitchs.Select(1, this.Core.Pitches.Count() - 1);
        }

        private void BN_Insert_Click(object sender, RoutedEventArgs e)
        {
            if (this.Core == null) return;
            if (this.DG_Pitchs.SelectedItem == null) return;
            int row = this.DG_Pitchs.SelectedRow;
            this.Core.PitchInsert(row);
            this.DG_Pitchs.Select(1, row);
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            if (this.Core == null) return;
            if (this.DG_Pitchs.SelectedItem == null) return;
            // Removal takes the whole selected block, with Y as its first row and H as its height,
            // so Y = 2 and H = 3 remove rows 2 to 4; the selection is not reset afterwards.
            int row = this.DG_Pitchs.SelectedRect.Y;
            int count = this.DG_Pitchs.SelectedRect.H;
            this.Core.PitchRemove(row, count);
        }

        private void BN_MoveUp_Click(object sender, RoutedEventArgs e)
        {
            if (this.Core == null) return;
            if (this.DG_Pitchs.SelectedItem == null) return;
            int row = this.DG_Pitchs.SelectedRect.Y;
            int count = this.DG_Pitchs.SelectedRect.H;
            // A block that already starts at row 0 cannot move up.
            if (row <= 0) return;
            this.Core.PitchUp(row, count);
            // The block moves up one row: with row = 3 and count = 2, rows 3–4 become 2–3, so
            // Select starts at row 2 and MultiLine receives 3 (row + count - 2), the block's new
            // last row.
            this.DG_Pitchs.Select(1, row - 1);
            this.DG_Pitchs.MultiLine(row + count - 2);
        }

        private void BN_MoveDown_Click(object sender, RoutedEventArgs e)
        {
            if (this.Core == null) return;
            if (this.DG_Pitchs.SelectedItem == null) return;
            int row = this.DG_Pitchs.SelectedRect.Y;
            int count = this.DG_Pitchs.SelectedRect.H;
            // Stops when the block's last row is already the last pitch: with five pitches, row =
            // 3 and count = 2 give 5 >= 5.
            if (row + count >= this.Core.Pitches.Count()) return;
            this.Core.PitchDown(row, count);
            // With row = 3 and count = 2 in a longer list, rows 3–4 become 4–5, so the selection
            // starts at row + 1 and MultiLine receives row + count, the block's new last row.
            this.DG_Pitchs.Select(1, row + 1);
            this.DG_Pitchs.MultiLine(row + count);
        }

        /// <summary>
        /// Replaces the pitches with those of a CSV file, one "target,forward,backward" a line;
        /// a line that does not hold three numbers (a header) is skipped.
        /// </summary>
        private void BN_Import_Click(object sender, RoutedEventArgs e)
        {
            if (this.Core == null) return;
            // Cancelling the file dialog leaves the pitches untouched.
            var dialog = new OpenFileDialog() { Filter = "CSV (*.csv)|*.csv|*.*|*.*" };
            if (dialog.ShowDialog() != true) return;
            // The whole file is read and parsed before anything is removed, so a failed read
            // leaves the current pitches in place. Numbers use the invariant culture, so the
            // decimal separator is a dot whatever the system locale, and any columns after the
            // third are ignored.
            var rows = System.IO.File.ReadAllLines(dialog.FileName)
                .Select(line => line.Split(','))
                .Where(cells => cells.Length >= 3 && cells.Take(3).All(cell => double.TryParse(cell, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _)))
                .Select(cells => cells.Take(3).Select(cell => double.Parse(cell, System.Globalization.CultureInfo.InvariantCulture)).ToArray())
                .ToList();
            // A file that is empty, or that has no valid lines, leaves the joint with no pitches.
            this.Core.PitchRemove(0, this.Core.Pitches.Count());
            foreach (var row in rows)
            {
                this.Core.PitchAddLast();
                var pitch = this.Core.Pitches.Last();
                pitch.Target = row[0];
                pitch.Forward = row[1];
                pitch.Backward = row[2];
            }
        }
    }
}
