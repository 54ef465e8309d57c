/*
 * Draws a function block as a Grid of text. Row 0 holds the type name centred across all three
 * columns. Row 1 holds EN on the left and ENO on the right, and each later row holds one input on
 * the left and one output on the right. Assigning a new Core reruns Update, which rebuilds the row
 * and column definitions each time. The text blocks are created lazily, kept in fields, and reused
 * on later calls, while surplus pin blocks are collapsed instead of removed.
 */
using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.UI.Fonts;
using Draverio.View.GXWorks3.FBDs.Core;
using Draverio.View.GXWorks3.FBDs.Core.Objects;

namespace Draverio.View.GXWorks3.FBDs.View
{
	public partial class GXW3FbdRectView : UserControl, IGXW3FbdObjectView
	{
		public GXW3FbdRectView()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(GXW3FbdRect), typeof(GXW3FbdRectView), new PropertyMetadata(null, OnPropertyChanged_Core));
		public GXW3FbdRect Core { get => (GXW3FbdRect)GetValue(CoreProperty); set => SetValue(CoreProperty, value); }

		/// <summary>
		/// The `as` cast turns any object that is not a GXW3FbdRect into null, and Update then
		/// collapses the view.
		/// </summary>
		GXW3FbdObject IGXW3FbdObjectView.Core { get => Core; set => Core = value as GXW3FbdRect; }

		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is GXW3FbdRectView sender)
			{
				sender.OnCoreChanged(e);
			}
		}

		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			this.Update();
		}

		/// <summary>
		/// These are pools indexed by pin position: entry i shows input or output i. Entries beyond
		/// the current pin count stay in GD_Main but are collapsed.
		/// </summary>
		private List<TextBlock> tl_val_ins = new List<TextBlock>();
		private List<TextBlock> tl_val_outs = new List<TextBlock>();
		/// <summary>
		/// Each of these is created and added to GD_Main on the first Update with a non-null Core,
		/// then reused on later calls.
		/// </summary>
		private TextBlock tl_name;
		private TextBlock tl_en;
		private TextBlock tl_eno;

		/// <summary>
		/// The font is cloned and scaled on every call, so the text size follows the value of
		/// GXW3FbdView.Scale at the time of this Update.
		/// </summary>
		protected void ApplyText(TextBlock tl, string text, int grid_row, int grid_column)
		{
			var font = App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Normal].Clone();
			font.FontSize *= GXW3FbdView.Scale;
			font.Apply(tl);
			tl.Text = text;
			Grid.SetRow(tl, grid_row);
			Grid.SetColumn(tl, grid_column);
		}
		public void Update()
		{
			var coreValue = this.Core;
			// The definitions are cleared before the null check, so a null Core also leaves the
			// grid with no rows or columns.
			GD_Main.RowDefinitions.Clear();
			GD_Main.ColumnDefinitions.Clear();
			if (coreValue == null)
			{
				this.Visibility = Visibility.Collapsed;
				return;
			}
			var vs_in = coreValue.GetInputs();
			var vs_out = coreValue.GetOutputs();
			this.Width = GXW3FbdView.UnitWidth * coreValue.Width;
			this.Height = GXW3FbdView.UnitHeight * coreValue.Height;
			this.SetValue(Canvas.LeftProperty, GXW3FbdView.UnitWidth * coreValue.X);
			this.SetValue(Canvas.TopProperty, GXW3FbdView.UnitHeight * coreValue.Y);
			GD_Main.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(GXW3FbdView.UnitHeight, GridUnitType.Pixel) });
			GD_Main.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(GXW3FbdView.UnitHeight, GridUnitType.Pixel) });
			// The grid has 2 + max(inputs, outputs) rows. For example, 3 inputs and 1 output give
			// 5 rows, and rows 3 and 4 hold only inputs.
			for (int i = 0; i < Math.Max(vs_in.Count(), vs_out.Count()); i++)
			{
				GD_Main.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(GXW3FbdView.UnitHeight, GridUnitType.Pixel) });
			}
			// The middle column is one unit wide and separates the pin names. The left and right
			// column widths come from Core in units.
			GD_Main.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(GXW3FbdView.UnitWidth * coreValue.LeftWidth, GridUnitType.Pixel) });
			GD_Main.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(GXW3FbdView.UnitWidth, GridUnitType.Pixel) });
			GD_Main.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(GXW3FbdView.UnitWidth * coreValue.RightWidth, GridUnitType.Pixel) });
			if (this.tl_name == null)
			{
				tl_name = new TextBlock();
				GD_Main.Children.Add(tl_name);
			}
			if (this.tl_en == null)
			{
				tl_en = new TextBlock();
				GD_Main.Children.Add(tl_en);
			}
			if (this.tl_eno == null)
			{
				tl_eno = new TextBlock();
				GD_Main.Children.Add(tl_eno);
			}
			// A null Type shows an empty name rather than failing.
			this.ApplyText(tl_name, coreValue.Type?.Name ?? string.Empty, 0, 0);
			this.ApplyText(tl_en, "EN", 1, 0);
			this.ApplyText(tl_eno, "ENO", 1, 2);
			Grid.SetColumnSpan(tl_name, 3);
			tl_name.Visibility = Visibility.Visible;
			tl_name.HorizontalAlignment = HorizontalAlignment.Center;
			tl_en.Visibility = Visibility.Visible;
			tl_eno.Visibility = Visibility.Visible;
			for (int i = 0; i < vs_in.Count(); i++)
			{
				var v = vs_in[i];
				TextBlock tx = null;
				// The pool grows until index i exists. Because i rises by one each pass, this adds
				// at most one block per iteration.
				while (i >= tl_val_ins.Count())
				{
					tx = new TextBlock();
					tl_val_ins.Add(tx);
					GD_Main.Children.Add(tx);
				}
				tx = tl_val_ins[i];
				tx.Visibility = Visibility.Visible;
				// Pins start at row 2, below the name and EN rows. Inputs use column 0 and outputs
				// use column 2.
				this.ApplyText(tx, v.Name, 2 + i, 0);
			}
			for (int i = 0; i < vs_out.Count(); i++)
			{
				var v = vs_out[i];
				TextBlock tx = null;
				while (i >= tl_val_outs.Count())
				{
					tx = new TextBlock();
					tl_val_outs.Add(tx);
					GD_Main.Children.Add(tx);
				}
				tx = tl_val_outs[i];
				tx.Visibility = Visibility.Visible;
				this.ApplyText(tx, v.Name, 2 + i, 2);
			}
			// Blocks left over from an earlier Core with more pins are hidden here rather than
			// removed, so they can be reused later.
			for(int i = vs_in.Count(); i < tl_val_ins.Count(); i++)
			{
				tl_val_ins[i].Visibility = Visibility.Collapsed;
			}
			for (int i = vs_out.Count(); i < tl_val_outs.Count(); i++)
			{
				tl_val_outs[i].Visibility = Visibility.Collapsed;
			}
			this.Visibility = Visibility.Visible;
		}
	}
}
