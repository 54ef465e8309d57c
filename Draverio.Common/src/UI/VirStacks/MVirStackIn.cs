/*
 * Shows a W by H window of a larger virtual grid using a pool of W*H child views, which are
 * created and disposed through the item provider. The window's origin and size come from the
 * enclosing MVirStack, or are pinned to one cell on each axis that Attached locks. When the
 * parent's X or Y changes, MoveX and MoveY rebind only the columns or rows that scrolled in and
 * rotate the ring offsets sx and sy; size or provider changes go through Reset instead. Measuring
 * records per-column widths and per-row heights in uws and uhs, which arrange, hit testing,
 * viewport and navigation calculations all read. When Attached is set, layout of the children is
 * handed to the parent's inner panel so they share its column widths or row heights.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace Draverio.Common.UI.VirStacks {
	public class MVirStackIn : Panel {

		/// <summary>
		/// Resolved once in OnLoaded by walking up the visual tree; until then every window
		/// property falls back to its default.
		/// </summary>
		private MVirStack parent;

		/// <summary>
		/// Ring offsets: the child at index sy*W+sx holds the top-left visible cell.
		/// InvalidateContext resets both to 0, and MoveX/MoveY rotate them.
		/// </summary>
		private int sx = 0;
		private int sy = 0;
		/// <summary>
		/// Per-column widths and per-row heights from the last measure, indexed by view position.
		/// Measure and arrange grow them to at least W+1 and H+1 entries, and ArrangeOverride may
		/// add stretch slack to one entry, which stays until the next measure.
		/// </summary>
		private List<double> uws;
		private List<double> uhs;

		public MVirStackIn () : base () {
			uws = new List<double>();
			uhs = new List<double>();
			VerticalAlignment = VerticalAlignment.Stretch;
			HorizontalAlignment = HorizontalAlignment.Stretch;
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
			WPFExtends.HighestOptimize(this, true);
		}

		public static readonly DependencyProperty AttachIndexProperty = 
			DependencyProperty.Register(
				"AttachIndex", 
				typeof(int),
				typeof(MVirStackIn),
				new PropertyMetadata(-1, OnPropertyChanged_AttachIndex)
			);

		public int AttachIndex {
			get { return (int)GetValue(AttachIndexProperty); }
			set { SetValue(AttachIndexProperty, value); }
		}

		private static void OnPropertyChanged_AttachIndex (
			DependencyObject d, 
			DependencyPropertyChangedEventArgs e
		) {
			if (d is MVirStackIn) {
				((MVirStackIn)d).OnAttachIndexChanged(e);
			}
		}
		protected virtual void OnAttachIndexChanged (DependencyPropertyChangedEventArgs e) {
		}

		public static readonly DependencyProperty AttachedProperty = 
			DependencyProperty.Register(
				"Attached", 
				typeof(MVirStackAttached),
				typeof(MVirStackIn),
				new PropertyMetadata(null, OnPropertyChanged_Attached)
			);

		internal MVirStackAttached Attached {
			get { return (MVirStackAttached)GetValue(AttachedProperty); }
			set { SetValue(AttachedProperty, value); }
		}

		private static void OnPropertyChanged_Attached (
			DependencyObject d, 
			DependencyPropertyChangedEventArgs e
		) {
			if (d is MVirStackIn) {
				((MVirStackIn)d).OnAttachedChanged(e);
			}
		}
		/// <summary>
		/// The old Attached is unsubscribed first so it can no longer trigger Reset. The children
		/// are then dropped and rebuilt against whatever ItemProvider now resolves to.
		/// </summary>
		protected virtual void OnAttachedChanged (DependencyPropertyChangedEventArgs e) {
			if (e.OldValue is MVirStackAttached) {
				((MVirStackAttached)e.OldValue).ItemProviderChanged -= OnAttachedItemProviderChanged;
			}
			if (e.NewValue is MVirStackAttached) {
				((MVirStackAttached)e.NewValue).ItemProviderChanged += OnAttachedItemProviderChanged;
			}
			Children.Clear();
			Reset();
		}
		/// <summary>
		/// Existing views are cleared only when there was no previous provider; otherwise Reset
		/// keeps the current views and just grows or shrinks the pool and rebinds it.
		/// </summary>
		private void OnAttachedItemProviderChanged (object sender, DependencyPropertyChangedEventArgs e) {
			if (e.OldValue == null) {
				Children.Clear();
			}
			Reset();
		}

		/// <summary>
		/// Each window property follows the same rule: a locked axis pins the origin to 0 and the
		/// size to one cell; otherwise the value mirrors the parent, falling back to origin 0 and
		/// size 1 when no parent is found.
		/// </summary>
		public int X {
			get {
				if (Attached?.LockHorizontal ?? false) {
					return 0;
				}
				return parent?.X ?? 0;
			}
		}
		public int Y {
			get {
				if (Attached?.LockVertical ?? false) {
					return 0;
				}
				return parent?.Y ?? 0;
			}
		}
		public int W {
			get {
				if (Attached?.LockHorizontal ?? false) {
					return 1;
				}
				return parent?.W ?? 1;
			}
		}
		public int H {
			get {
				if (Attached?.LockVertical ?? false) {
					return 1;
				}
				return parent?.H ?? 1;
			}
		}
		public double VX {
			get {
				if (Attached?.LockHorizontal ?? false) {
					return 0;
				}
				return parent?.VX ?? 0;
			}
		}
		public double VY {
			get {
				if (Attached?.LockVertical ?? false) {
					return 0;
				}
				return parent?.VY ?? 0;
			}
		}
		/// <summary>
		/// Unlike H, VH falls back to 0 when there is no parent, which makes the Hit and Overflow
		/// methods return early.
		/// </summary>
		public int VH {
			get {
				if (Attached?.LockVertical ?? false) {
					return 1;
				}
				return parent?.VH ?? 0;
			}
		}
		public int VW {
			get {
				if (Attached?.LockHorizontal ?? false) {
					return 1;
				}
				return parent?.VW ?? 0;
			}
		}
		/// <summary>
		/// -1 means no column receives stretch slack in ArrangeOverride.
		/// </summary>
		public int StretchX {
			get {
				return parent?.StretchX ?? -1;
			}
		}
		public int StretchY {
			get {
				return parent?.StretchY ?? -1;
			}
		}
		/// <summary>
		/// A provider on Attached takes precedence over the parent's.
		/// </summary>
		public IMVirStackItemProvider ItemProvider {
			get {
				return Attached?.ItemProvider ?? parent?.ItemProvider;
			}
		}
		public UIElement this [int ix, int iy] {
			get {
				// Maps a view cell to its child through the ring offsets. Example: W=3, H=2, sx=1,
				// sy=0; cell (2,0) gives 0*3+(3%3)=0, and cell (0,1) gives 1*3+1=4. Results
				// outside the child list, such as from negative coordinates, yield null.
				int id = (sy + iy) % H * W + (sx + ix) % W;
				if (id < 0 || id >= Children.Count) {
					return null;
				}
				return Children[id];
			}
		}

		/// <summary>
		/// Makes the pool hold exactly W*H views, creating them at the end or removing the last
		/// ones. Removed views have their DataContext cleared before DisposeView. Everything is
		/// then rebound and relaid out from scratch.
		/// </summary>
		internal void Reset () {
			if (ItemProvider == null) {
				return;
			}
			int n = W * H;
			while (Children.Count < n) {
				Children.Add(ItemProvider.CreateView());
			}
			while (Children.Count > n) {
				UIElement x = Children[Children.Count - 1];
				if (x is FrameworkElement) {
					((FrameworkElement)x).DataContext = null;
				}
				ItemProvider.DisposeView(x);
				Children.RemoveAt(Children.Count - 1);
			}
			InvalidateContext();
			InvalidateMeasure();
			InvalidateArrange();
			InvalidateZOrder();
		}

		/// <summary>
		/// Binds one child to logical cell (x, y). NotifyView runs for every element, but
		/// DataContext is set only on FrameworkElements; an out-of-range index is ignored.
		/// </summary>
		protected void Target (int i, int x, int y) {
			if (ItemProvider == null) {
				return;
			}
			if (i < 0 || i >= Children.Count) {
				return;
			}
			UIElement el = Children[i];
			ItemProvider.NotifyView(el, x, y);
			if (!(el is FrameworkElement)) {
				return;
			}
			((FrameworkElement)el).DataContext = ItemProvider.GetItem(x, y);
		}
		/// <summary>
		/// Zeroing the ring offsets first makes child i correspond to view cell (i % W, i / W), so
		/// the row-major loop rebinds every child to its cell without rotation.
		/// </summary>
		protected void InvalidateContext () {
			if (ItemProvider == null) {
				return;
			}
			int i = 0;
			sx = 0;
			sy = 0;
			for (int vy = 0; vy < H; vy++) {
				for (int vx = 0; vx < W; vx++) {
					Target(i++, X + vx, Y + vy);
				}
			}
		}
		/// <summary>
		/// Visible cells normally get ZIndex vy*W+vx, so cells further right and down draw on top.
		/// LeftCover negates the column term and UpCover negates the row term. Example with W=3 and
		/// cell (1,2): default 7, LeftCover 5, UpCover -5, both -7.
		/// </summary>
		protected void InvalidateZOrder () {
			if (parent == null) {
				return;
			}
			if (parent.HorizontalPanelZOrder == Enum_HorizontalPanelZOrder.None &&
				parent.VerticalPanelZOrder == Enum_VerticalPanelZOrder.None) {
				return;
			}
			for (int vx = 0; vx < W; vx++) {
				for (int vy = 0; vy < H; vy++) {
					UIElement el = this[vx, vy];
					if (el == null) {
						continue;
					}
					int zindex = vy * W + vx;
					if (parent.HorizontalPanelZOrder == Enum_HorizontalPanelZOrder.LeftCover && 
						parent.VerticalPanelZOrder == Enum_VerticalPanelZOrder.UpCover) {
						zindex = -zindex;
					}
					else if (parent.HorizontalPanelZOrder == Enum_HorizontalPanelZOrder.LeftCover) {
						zindex = vy * W - vx;
					}
					else if (parent.VerticalPanelZOrder == Enum_VerticalPanelZOrder.UpCover) {
						zindex = -vy * W + vx;
					}
					SetZIndex(el, zindex);
				}
			}
		}
		protected void MoveX (int dx) {
			if (ItemProvider == null) {
				return;
			}
			int x0 = 0;
			int x1 = 0;
			// A jump wider than the window shares no columns with the old view, so every child is
			// rebound. A jump of exactly W still takes the incremental path, which rebinds all W
			// columns.
			if (dx > W || dx < -W) {
				InvalidateContext();
				InvalidateZOrder();
				return;
			}
			// X already holds the new value, so the entering columns are the last dx logical
			// columns, X+W-dx through X+W-1. Each one reuses the ring column at sx, which was the
			// leftmost and has just scrolled out. The loop walks down it in steps of W, wrapping
			// modulo W*H, and then advances sx. Example: W=3, H=2, sx=sy=0, X 0 to 1: children 0
			// and 3 get column 3, and sx becomes 1.
			if (dx > 0) {
				x1 = X + W - 1;
				x0 = x1 - dx + 1;
				for (int x = x0; x <= x1; x++) {
					int vy = 0;
					int i = sy * W + sx;
					while (vy < H) {
						Target(i, x, Y + vy);
						if ((i += W) >= W * H) {
							i -= W * H;
						}
						vy++;
					}
					if (++sx >= W) {
						sx = 0;
					}
				}
			}
			else if (dx < 0) {
				// The entering columns are X through X-dx-1 at the left edge. They are filled
				// right to left, and sx is decremented before each one so the old rightmost ring
				// column becomes the new leftmost.
				x0 = X;
				x1 = x0 - dx - 1;
				for (int x = x1; x >= x0; x--) {
					if  (--sx < 0) {
						sx = W - 1;
					}
					int vy = 0;
					int i = sy * W + sx;
					while (vy < H) {
						Target(i, x, Y + vy);
						if ((i += W) >= W * H) {
							i -= W * H;
						}
						vy++;
					}
				}
			}
			InvalidateZOrder();
		}
		protected void MoveY (int dy) {
			if (ItemProvider == null) {
				return;
			}
			int y0 = 0;
			int y1 = 0;
			// Mirrors MoveX for rows: the window is rebound fully when the jump exceeds H.
			if (dy > H || dy < -H) {
				InvalidateContext();
				InvalidateZOrder();
				return;
			}
			if (dy > 0) {
				y1 = Y + H - 1;
				y0 = y1 - dy + 1;
				for (int y = y0; y <= y1; y++) {
					int vx = 0;
					int i = sy * W + sx;
					while (vx < W) {
						Target(i, X + vx, y);
						// Walking across a ring row wraps back to its start after the last column.
						// Example: W=3, sx=2; the first cell uses index sy*3+2, then subtracting W
						// and adding 1 gives sy*3+0.
						if (sx + vx + 1 == W) {
							i -= W;
						}
						vx++;
						i++;
					}
					if (++sy >= H) {
						sy = 0;
					}
				}
			}
			else if (dy < 0) {
				// Rows entering at the top are filled bottom-up. sy is decremented before each one
				// so the old bottom ring row is reused.
				y0 = Y;
				y1 = y0 - dy - 1;
				for (int y = y1; y >= y0; y--) {
					if  (--sy < 0) {
						sy = H - 1;
					}
					int vx = 0;
					int i = sy * W + sx;
					while (vx < W) {
						Target(i, X + vx, y);
						if (sx + vx + 1 == W) {
							i -= W;
						}
						vx++;
						i++;
					}
				}
			}
			InvalidateZOrder();
		}

		protected override Size MeasureOverride (Size sz) {
			double ww = 0;
			double hh = 0;
			bool measuredByParent = false;
			// Zero or negative available space is left to the base Panel measure and leaves uws
			// and uhs untouched.
			if (sz.Width <= 0 || sz.Height <= 0) {
				return base.MeasureOverride(sz);
			}
			while (uws.Count() <= W) {
				uws.Add(0);
			}
			while (uhs.Count() <= H) {
				uhs.Add(0);
			}
			for (int i = 0; i < uws.Count(); i++) {
				uws[i] = 0;
			}
			for (int i = 0; i < uhs.Count(); i++) {
				uhs[i] = 0;
			}
			// With Attached set, the children are measured by the parent's inner panel against its
			// column widths or row heights. With vertical lock each row is measured as a strip,
			// with horizontal lock each column, otherwise the whole grid. The returned size is the
			// one from the last strip. Locking both axes skips delegation.
			if (Attached != null && parent != null) {
				MVirStackIn helper = parent.UI_In;
				if (!Attached.LockHorizontal || !Attached.LockVertical) {
					if (Attached.LockVertical) {
						measuredByParent = true;
						for (int h = 0; h < H; h++) {
							HelperH obj = new HelperH(this, h);
							Size s = helper.MeasureHelpH(obj, sz);
							ww = s.Width;
							hh = s.Height;
						}
					}
					else if (Attached.LockHorizontal) {
						measuredByParent = true;
						for (int v = 0; v < W; v++) {
							HelperV obj = new HelperV(this, v);
							Size s = helper.MeasureHelpV(obj, sz);
							ww = s.Width;
							hh = s.Height;
						}
					}
					else {
						measuredByParent = true;
						Helper2D obj = new Helper2D(this);
						Size s = helper.MeasureHelp2D(obj, sz);
						ww = s.Width;
						hh = s.Height;
					}
				}
			}
			// Column widths and row heights are the largest desired sizes in each column and row.
			// Children get unlimited space only when the parent's helper did not already measure
			// them.
			for (int vy = 0; vy < H; vy++) {
				for (int vx = 0; vx < W; vx++) {
					UIElement el = this[vx, vy];
					if (el != null) {
						if (!measuredByParent) {
							el?.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
						}
						uws[vx] = Math.Max(uws[vx], el.DesiredSize.Width);
						uhs[vy] = Math.Max(uhs[vy], el.DesiredSize.Height);
					}
				}
			}
			// Without delegation, the desired size is the sum of the first W widths and H heights,
			// clamped to the available size on return.
			if (!measuredByParent) {
				for (int vx = 0; vx < W; vx++) {
					if (vx >= uws.Count()) {
						break;
					}
					ww += uws[vx];
				}
				for (int vy = 0; vy < H; vy++) {
					if (vy >= uhs.Count()) {
						break;
					}
					hh += uhs[vy];
				}
			}
			Measured?.Invoke(this, new RoutedEventArgs());
			return new Size(Math.Min(sz.Width, ww), Math.Min(sz.Height, hh));
		}

		protected override Size ArrangeOverride (Size sz) {
			if (sz.Width <= 0 || sz.Height <= 0) {
				return base.ArrangeOverride(sz);
			}
			while (uws.Count() <= W) {
				uws.Add(0);
			}
			while (uhs.Count() <= H) {
				uhs.Add(0);
			}
			// The sum covers every entry, including the zeroed spares past W. Any shortfall
			// against the final width goes to column StretchX. Example: uws=[50,80,0], width 200,
			// StretchX=1 gives uws[1]=150.
			double uww = uws.Sum();
			if (uww < sz.Width && StretchX >= 0 && StretchX < W) {
				uws[StretchX] += sz.Width - uww;
			}
			double uhh = uhs.Sum();
			if (uhh < sz.Height && StretchY >= 0 && StretchY < H) {
				uhs[StretchY] += sz.Height - uhh;
			}
			// Delegated children are placed by the parent's inner panel in the same strip or grid
			// shape used during measure.
			if (Attached != null && parent != null) {
				MVirStackIn helper = parent.UI_In;
				if (!Attached.LockHorizontal || !Attached.LockVertical) {
					if (Attached.LockVertical) {
						for (int h = 0; h < H; h++) {
							HelperH obj = new HelperH(this, h);
							helper.ArrangeHelpH(obj, sz);
						}
					}
					else if (Attached.LockHorizontal) {
						for (int v = 0; v < W; v++) {
							HelperV obj = new HelperV(this, v);
							helper.ArrangeHelpV(obj, sz);
						}
					}
					else {
						Helper2D obj = new Helper2D(this);
						helper.ArrangeHelp2D(obj, sz);
					}
				}
			}
			else {
				// Each child gets its cell rectangle. Left, Right or Center alignment shrinks it
				// to the explicit Width or Height, or to the desired size when that is NaN, and
				// positions it inside the cell. Stretch keeps the full cell.
				double y = 0.0;
				for (int vy = 0; vy < H; vy++) {
					double x = 0.0;
					for (int vx = 0; vx < W; vx++) {
						UIElement el = this[vx, vy];
						if (el != null) {
							Rect rect = new Rect(x, y, uws[vx], uhs[vy]);
							if (el is FrameworkElement) {
								FrameworkElement fel = (FrameworkElement)el;
								switch (fel.HorizontalAlignment) {
									case HorizontalAlignment.Left: {
										if (!double.IsNaN(fel.Width)) {
											rect.Width = Math.Min(rect.Width, fel.Width);
										}
										else {
											rect.Width = Math.Min(rect.Width, fel.DesiredSize.Width);
										}
										break;
									}
									case HorizontalAlignment.Right: {
										if (!double.IsNaN(fel.Width)) {
											rect.Width = Math.Min(rect.Width, fel.Width);
										}
										else {
											rect.Width = Math.Min(rect.Width, fel.DesiredSize.Width);
										}
										rect.X = x + uws[vx] - rect.Width;
										break;
									}
									case HorizontalAlignment.Center: {
										if (!double.IsNaN(fel.Width)) {
											rect.Width = Math.Min(rect.Width, fel.Width);
										}
										else {
											rect.Width = Math.Min(rect.Width, fel.DesiredSize.Width);
										}
										rect.X = x + (uws[vx] - rect.Width) / 2;
										break;
									}
								}
								switch (fel.VerticalAlignment) {
									case VerticalAlignment.Top: {
										if (!double.IsNaN(fel.Height)) {
											rect.Height = Math.Min(rect.Height, fel.Height);
										}
										else {
											rect.Height = Math.Min(rect.Height, fel.DesiredSize.Height);
										}
										break;
									}
									case VerticalAlignment.Bottom: {
										if (!double.IsNaN(fel.Height)) {
											rect.Height = Math.Min(rect.Height, fel.Height);
										}
										else {
											rect.Height = Math.Min(rect.Height, fel.DesiredSize.Height);
										}
										rect.Y = y + uhs[vy] - rect.Height;
										break;
									}
									case VerticalAlignment.Center: {
										if (!double.IsNaN(fel.Height)) {
											rect.Height = Math.Min(rect.Height, fel.Height);
										}
										else {
											rect.Height = Math.Min(rect.Height, fel.DesiredSize.Height);
										}
										rect.Y = y + (uhs[vy] - rect.Height) / 2;
										break;
									}
								}
							}
							el?.Arrange(rect);
							x += uws[vx];
						}
					}
					y += uhs[vy];
				}
			}
			Arranged?.Invoke(this, new RoutedEventArgs());
			return base.ArrangeOverride(sz);
		}

		/// <summary>
		/// Walks the columns, subtracting each width while it is smaller than what remains. A point
		/// exactly on a boundary stays in the earlier cell. Example: uws=[50,80,0], p.X=70 gives
		/// view column 1, hitx=X+1, inx=20/80=0.25. Negative coordinates give view index -1. hitx
		/// and hity are set even when the result is null because the point lies outside the W by H
		/// window.
		/// </summary>
		public UIElement HitTest (Point p, out int hitx, out int hity, out double inx, out double iny) {
			hitx = hity = -1;
			inx = iny = 0;
			double xx = p.X;
			double yy = p.Y;
			int vx = 0;
			int vy = 0;
			if (xx < 0) {
				vx = -1;
			}
			else {
				while (vx < uws.Count() && uws[vx] < xx) {
					xx -= uws[vx++];
				}
			}
			if (yy < 0) {
				vy = -1;
			}
			else {
				while (vy < uhs.Count() && uhs[vy] < yy) {
					yy -= uhs[vy++];
				}
			}
			hitx = X + vx;
			hity = Y + vy;
			inx = (vx < 0 || vx >= uws.Count()) ? 0 : (xx / uws[vx]);
			iny = (vy < 0 || vy >= uhs.Count()) ? 0 : (yy / uhs[vy]);
			if (vx < 0 || vx >= W || vy < 0 || vy >= H) {
				return null;
			}
			else {
				int id = (sy + vy) % H * W + (sx + vx) % W;
				if (id < 0 || id >= Children.Count) {
					return null;
				}
				return Children[id];
			}
		}
		/// <summary>
		/// Returns the pixel position of the left or right edge of view column lx. Before the
		/// window it extrapolates with the first column width, and past VW with the last visible
		/// width. Example: uws=[50,80,...], VW=2: lx=-2 gives -100, or -50 with isright; lx=3 gives
		/// 130+80=210. lx at or beyond uws.Count returns 0.
		/// </summary>
		public double HitActualX (int lx, bool isright) {
			if (VW <= 0) {
				return 0;
			}
			if (lx < 0) {
				return uws[0] * (lx + (isright ? 1 : 0));
			}
			if (lx >= uws.Count()) {
				return 0;
			}
			double ax = 0;
			for (int x = 0; x < lx; x++) {
				if (x >= VW) {
					break;
				}
				ax += uws[x];
			}
			if (lx >= VW) {
				return ax + uws[VW - 1] * (lx - VW + (isright ? 1 : 0));
			}
			if (isright) {
				ax += uws[lx];
			}
			return ax;
		}
		public double HitActualY (int ly, bool isbottom) {
			if (VH <= 0) {
				return 0;
			}
			if (ly < 0) {
				return uhs[0] * (ly + (isbottom ? 1 : 0));
			}
			if (ly >= uhs.Count()) {
				return 0;
			}
			double ay = 0;
			for (int y = 0; y < ly; y++) {
				if (y >= VH) {
					break;
				}
				ay += uhs[y];
			}
			if (ly >= VH) {
				return ay + uhs[VH - 1] * (ly - VH + (isbottom ? 1 : 0));
			}
			if (isbottom) {
				ay += uhs[ly];
			}
			return ay;
		}
		/// <summary>
		/// Subtracts the visible widths and heights from the point. On each axis where the point
		/// lies past the end, it reports how many cells beyond it falls, measured in the last
		/// visible cell's size; otherwise -1. Example: uws=[50,80], VW=2, p.X=200 leaves 70, so
		/// overx=(int)(70/80)+1=1. Any exception yields false with both outputs -1.
		/// </summary>
		public bool OverflowTest (Point p, out int overx, out int overy) {
			try {
				overx = overy = -1;
				double xx = p.X;
				double yy = p.Y;
				for (int vx = 0; vx < VW; vx++) {
					xx -= uws[vx];
				}
				for (int vy = 0; vy < VH; vy++) {
					yy -= uhs[vy];
				}
				if (VW <= 0 || VH <= 0) {
					return false;
				}
				if (xx < 0 && yy < 0) {
					return false;
				}
				if (xx > 0) {
					overx = (int)(xx / uws[VW - 1]) + 1;
				}
				if (yy > 0) {
					overy = (int)(yy / uhs[VH - 1]) + 1;
				}
				return true;
			}
			catch (Exception) {
				overx = overy = -1;
				return false;
			}
		}
		/// <summary>
		/// Same ring mapping as the two-argument indexer.
		/// </summary>
		public UIElement HitLogic (int x, int y) {
			int id = (sy + y) % H * W + (sx + x) % W;
			if (id < 0 || id >= Children.Count) {
				return null;
			}
			return Children[id];
		}

		public double GetFirstWidth () {
			return uws.FirstOrDefault();
		}
		public double GetFirstHeight () {
			return uhs.FirstOrDefault();
		}
		/// <summary>
		/// Sum of the first W column widths, capped at the rendered width.
		/// </summary>
		public double GetActualWidth () {
			double ww = 0;
			for (int vx = 0; vx < uws.Count(); vx++) {
				if (vx + 1 > W) {
					break;
				}
				ww += uws[vx];
			}
			return Math.Min(ww, ActualWidth);
		}
		public double GetActualHeight () {
			double hh = 0;
			for (int vy = 0; vy < uhs.Count(); vy++) {
				if (vy + 1 > H) {
					break;
				}
				hh += uhs[vy];
			}
			return Math.Min(hh, ActualHeight);
		}
		/// <summary>
		/// Counts how many columns are needed to fill ActualWidth. It starts from the part of the
		/// first column scrolled out (VX first-column widths) and stops early at the provider's
		/// XCount. Example: VX=0.5, uws=[40,40,40,40], ActualWidth 100: area runs -20, 20, 60, 100,
		/// so the result is 3.
		/// </summary>
		public int GetVisibleWidth () {
			if (ItemProvider == null) {
				return 0;
			}
			double area = -VX * GetFirstWidth();
			double actual = ActualWidth;
			for (int vx = 0; vx < uws.Count(); vx++) {
				if (X + vx >= ItemProvider.XCount) {
					return vx;
				}
				if (vx + 1 > W) {
					break;
				}
				if ((area += uws[vx]) >= actual) {
					return vx + 1;
				}
			}
			return W;
		}
		public int GetVisibleHeight () {
			if (ItemProvider == null) {
				return 0;
			}
			double area = -VY * GetFirstHeight();
			double actual = ActualHeight;
			for (int vy = 0; vy < uhs.Count(); vy++) {
				if (Y + vy >= ItemProvider.YCount) {
					return vy;
				}
				if (vy + 1 > H) {
					break;
				}
				if ((area += uhs[vy]) >= actual) {
					return vy + 1;
				}
			}
			return H;
		}
		/// <summary>
		/// Total width of the window minus the scrolled-out part. Once the window reaches the
		/// provider's last column, the offset unit becomes the overflow width instead of the first
		/// column width, unless the provider is an IMVirStackActualSizer.
		/// </summary>
		public double GetViewportWidth () {
			if (ItemProvider == null) {
				return 0;
			}
			double area = 0;
			double cell = GetFirstWidth();
			for (int vx = 0; vx < uws.Count(); vx++) {
				if (vx + 1 > W) {
					break;
				}
				area += uws[vx];
			}
			if (!(ItemProvider is IMVirStackActualSizer) && X + VW >= ItemProvider.XCount) {
				cell = GetOverflowWidth();
			}
			return area - VX * cell;
		}
		public double GetViewportHeight () {
			if (ItemProvider == null) {
				return 0;
			}
			double area = 0;
			double cell = GetFirstHeight();
			for (int vy = 0; vy < uhs.Count(); vy++) {
				if (vy + 1 > H) {
					break;
				}
				area += uhs[vy];
			}
			if (!(ItemProvider is IMVirStackActualSizer) && Y + VH >= ItemProvider.YCount) {
				cell = GetOverflowHeight();
			}
			return area - VY * cell;
		}
		/// <summary>
		/// How far the VW visible columns extend past the rendered width, never negative.
		/// </summary>
		public double GetOverflowWidth () {
			double area = 0;
			double actual = ActualWidth;
			for (int vx = 0; vx < VW; vx++) {
				if (vx >= uws.Count()) {
					break;
				}
				area += uws[vx];
			}
			return Math.Max(0, area - actual);
		}
		public double GetOverflowHeight () {
			double area = 0;
			double actual = ActualHeight;
			for (int vy = 0; vy < VH; vy++) {
				if (vy >= uhs.Count()) {
					break;
				}
				area += uhs[vy];
			}
			return Math.Max(0, area - actual);
		}
		/// <summary>
		/// True when nothing is scrolled off the top, or when the offset unit (the first row
		/// height, or the overflow height if smaller at the end of the data) is zero.
		/// </summary>
		public bool IsY0Full () {
			if (VY <= 0) {
				return true;
			}
			double cell = GetFirstHeight();
			if (!(ItemProvider is IMVirStackActualSizer) && Y + VH >= ItemProvider.YCount) {
				cell = Math.Min(cell, GetOverflowHeight());
			}
			if (cell <= 0) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// True when the visible rows, minus the part scrolled off the top, fit within
		/// ActualHeight.
		/// </summary>
		public bool IsY1Full () {
			if (ItemProvider == null) {
				return false;
			}
			double cell = GetFirstHeight();
			if (!(ItemProvider is IMVirStackActualSizer) && Y + VH >= ItemProvider.YCount) {
				cell = Math.Min(cell, GetOverflowHeight());
			}
			double area = -VY * cell;
			double actual = ActualHeight;
			for (int vy = 0; vy < VH; vy++) {
				if (vy >= uhs.Count()) {
					break;
				}
				area += uhs[vy];
			}
			return area <= actual;
		}
		public bool IsX0Full () {
			if (ItemProvider == null) {
				return false;
			}
			if (VX <= 0) {
				return true;
			}
			double cell = GetFirstWidth();
			if (!(ItemProvider is IMVirStackActualSizer) && X + VW >= ItemProvider.XCount) {
				cell = Math.Min(cell, GetOverflowWidth());
			}
			if (cell <= 0) {
				return true;
			}
			return false;
		}
		public bool IsX1Full () {
			if (ItemProvider == null) {
				return false;
			}
			double cell = GetFirstWidth();
			if (!(ItemProvider is IMVirStackActualSizer) && X + VW >= ItemProvider.XCount) {
				cell = Math.Min(cell, GetOverflowWidth());
			}
			double area = -VX * cell;
			double actual = ActualWidth;
			for (int vx = 0; vx < VW; vx++) {
				if (vx >= uws.Count()) {
					break;
				}
				area += uws[vx];
			}
			return area <= actual;
		}
		/// <summary>
		/// Returns the pixel scroll position that puts column di at the left, right or center of
		/// the viewport. Left assumes all columns share the first width. Right and Center sum the
		/// real widths up to di, clamped to the list. Example: VX=0, uws=[40,60,50], ActualWidth
		/// 80, di=2: Right gives 100+50-80=70, Center 100+25-40=85. With no flag set it returns 0.
		/// </summary>
		public double GetNavigateWidth (int di, Enum_MVirStackNavigate e) {
			if ((e & Enum_MVirStackNavigate.HorizontalAlignmentLeft) != 0) {
				return (di - VX) * GetFirstWidth();
			}
			double actual = ActualWidth;
			double area = -VX * GetFirstWidth();
			if (!(ItemProvider is IMVirStackActualSizer) && X + VW >= ItemProvider.XCount) {
				area = -VX * GetOverflowWidth();
			}
			if (di < 0) {
				di = 0;
			}
			if (di >= uws.Count()) {
				di = uws.Count() - 1;
			}
			for (int vx = 0; vx < di; vx++) {
				area += uws[vx];
			}
			if ((e & Enum_MVirStackNavigate.HorizontalAlignmentRight) != 0) {
				return area + uws[di] - actual;
			}
			if ((e & Enum_MVirStackNavigate.HorizontalAlignmentCenter) != 0) {
				return area + uws[di] / 2 - actual / 2;
			}
			return 0;
		}
		public double GetNavigateHeight (int di, Enum_MVirStackNavigate e) {
			if ((e & Enum_MVirStackNavigate.VerticalAlignmentUp) != 0) {
				return (di - VY) * GetFirstHeight();
			}
			double actual = ActualHeight;
			double area = -VY * GetFirstHeight();
			if (!(ItemProvider is IMVirStackActualSizer) && Y + VH >= ItemProvider.YCount) {
				area = -VY * GetOverflowHeight();
			}
			if (di < 0) {
				di = 0;
			}
			if (di >= uhs.Count()) {
				di = uhs.Count() - 1;
			}
			for (int vy = 0; vy < di; vy++) {
				area += uhs[vy];
			}
			if ((e & Enum_MVirStackNavigate.VerticalAlignmentDown) != 0) {
				return area + uhs[di] - actual;
			}
			if ((e & Enum_MVirStackNavigate.VerticalAlignmentCenter) != 0) {
				return area + uhs[di] / 2 - actual / 2;
			}
			return 0;
		}

		/// <summary>
		/// Called on the parent's inner panel to size one row of another panel with this panel's
		/// column widths. Cells past the known columns are measured at zero. The height starts at
		/// the available height and grows to the tallest cell.
		/// </summary>
		public Size MeasureHelpH (IMVirStackHelpObject obj, Size sz) {
			double ww = 0;
			double hh = 0;
			hh = sz.Height;
			for (int i = 0; i < obj.Count; i++) {
				UIElement el = obj[i];
				if (el != null) {
					if (i >= uws.Count()) {
						el.Measure(new Size(0, 0));
					}
					else {
						el.Measure(new Size(uws[i], sz.Height));
						ww += uws[i];
						hh = Math.Max(hh, el.DesiredSize.Height);
					}
				}
			}
			return new Size(ww, hh);
		}
		/// <summary>
		/// Places the row left to right at y 0, using this panel's column widths and the full given
		/// height.
		/// </summary>
		public Size ArrangeHelpH (IMVirStackHelpObject obj, Size sz) {
			double ww = 0;
			double hh = 0;
			hh = sz.Height;
			for (int i = 0; i < obj.Count; i++) {
				UIElement el = obj[i];
				if (el != null) {
					if (i >= uws.Count()) {
						el.Arrange(new Rect(0, 0, 0, 0));
					}
					else {
						Rect rect = new Rect(ww, 0, uws[i], hh);
						el.Arrange(rect);
						ww += uws[i];
					}
				}
			}
			return new Size(ww, hh);
		}
		/// <summary>
		/// Column counterpart of MeasureHelpH, using this panel's row heights.
		/// </summary>
		public Size MeasureHelpV (IMVirStackHelpObject obj, Size sz) {
			double ww = 0;
			double hh = 0;
			ww = sz.Width;
			for (int i = 0; i < obj.Count; i++) {
				UIElement el = obj[i];
				if (el != null) {
					if (i >= uhs.Count()) {
						el.Measure(new Size(0, 0));
					}
					else {
						el.Measure(new Size(sz.Width, uhs[i]));
						hh += uhs[i];
						ww = Math.Max(ww, el.DesiredSize.Width);
					}
				}
			}
			return new Size(ww, hh);
		}
		public Size ArrangeHelpV (IMVirStackHelpObject obj, Size sz) {
			double ww = 0;
			double hh = 0;
			ww = sz.Width;
			for (int i = 0; i < obj.Count; i++) {
				UIElement el = obj[i];
				if (el != null) {
					if (i >= uhs.Count()) {
						el.Arrange(new Rect(0, 0, 0, 0));
					}
					else {
						Rect rect = new Rect(0, hh, ww, uhs[i]);
						el.Arrange(rect);
						hh += uhs[i];
					}
				}
			}
			return new Size(ww, hh);
		}
		/// <summary>
		/// Sizes each cell to this panel's matching column width and row height, or to zero past
		/// them. The result sums the widths and heights that exist.
		/// </summary>
		public Size MeasureHelp2D (IMVirStackHelpObject2D obj, Size sz) {
			double ww = 0;
			double hh = 0;
			for (int vy = 0; vy < obj.Height; vy++) {
				for (int vx = 0; vx < obj.Width; vx++) {
					UIElement el = obj[vx, vy];
					if (vx >= uws.Count() || vy >= uhs.Count()) {
						el.Measure(new Size(0, 0));
					}
					else {
						el.Measure(new Size(uws[vx], uhs[vy]));
					}
				}
			}
			for (int vx = 0; vx < obj.Width; vx++) {
				if (vx >= uws.Count()) {
					break;
				}
				ww += uws[vx];
			}
			for (int vy = 0; vy < obj.Height; vy++) {
				if (vy >= uhs.Count()) {
					break;
				}
				hh += uhs[vy];
			}
			return new Size(ww, hh);
		}
		/// <summary>
		/// Row-major placement: x restarts at 0 for each row, and y advances by that row's height.
		/// </summary>
		public Size ArrangeHelp2D (IMVirStackHelpObject2D obj, Size sz) {
			double ww = 0;
			double hh = 0;
			for (int vy = 0; vy < obj.Height; vy++) {
				for (int vx = 0; vx < obj.Width; vx++) {
					UIElement el = obj[vx, vy];
					if (vx >= uws.Count() || vy >= uhs.Count()) {
						el.Arrange(new Rect(0, 0, 0, 0));
					}
					else {
						Rect rect = new Rect(ww, hh, uws[vx], uhs[vy]);
						el.Arrange(rect);
						ww += uws[vx];
					}
				}
				if (vy < uhs.Count()) {
					hh += uhs[vy];
				}
				ww = 0;
			}
			ww = 0;
			hh = 0;
			for (int vx = 0; vx < obj.Width; vx++) {
				if (vx >= uws.Count()) {
					break;
				}
				ww += uws[vx];
			}
			for (int vy = 0; vy < obj.Height; vy++) {
				if (vy >= uhs.Count()) {
					break;
				}
				hh += uhs[vy];
			}
			return new Size(ww, hh);
		}
		/// <summary>
		/// Presents one view row of the inner panel as a list of W cells for the parent's helper
		/// methods.
		/// </summary>
		private class HelperH : IMVirStackHelpObject {
			private MVirStackIn inner;
			private int y;
			public HelperH (MVirStackIn _inner, int _y) {
				inner = _inner;
				y = _y;
			}
			public int Count {
				get {
					return inner.W;
				}
			}
			public UIElement this[int id] {
				get {
					return inner[id, y];
				}
			}
		}
		/// <summary>
		/// Presents one view column of the inner panel as a list of H cells.
		/// </summary>
		private class HelperV : IMVirStackHelpObject {
			private MVirStackIn inner;
			private int x;
			public HelperV (MVirStackIn _inner, int _x) {
				inner = _inner;
				x = _x;
			}
			public int Count {
				get {
					return inner.H;
				}
			}
			public UIElement this[int id] {
				get {
					return inner[x, id];
				}
			}
		}
		/// <summary>
		/// Presents the whole W by H view grid of the inner panel.
		/// </summary>
		private class Helper2D : IMVirStackHelpObject2D {
			private MVirStackIn inner;
			public Helper2D (MVirStackIn _inner) {
				inner = _inner;
			}
			public int Width {
				get {
					return inner.W;
				}
			}
			public int Height {
				get {
					return inner.H;
				}
			}
			public UIElement this[int x, int y] {
				get {
					return inner[x, y];
				}
			}
		}

		/* UI Events */

		public event RoutedEventHandler Measured;
		/// <summary>
		/// Measured fires at the end of each measure that has positive space, and Arranged at the
		/// end of each such arrange.
		/// </summary>
		public event RoutedEventHandler Arranged;

		/* Event Listeners */

		private void OnLoaded (object sender, RoutedEventArgs e) {
			// The ancestor lookup needs the panel to be in the visual tree, which holds once
			// Loaded fires. The early return keeps repeated Loaded events from subscribing twice.
			if (parent != null) {
				return;
			}
			parent = this.FindAncestor<MVirStack>();
			if (parent != null) {
				parent.DependencyPropertyChanged += OnParentDependencyPropertyChanged;
				if (parent.ItemProvider != null) {
					// The subscription goes to ItemProvider, which may resolve to Attached's
					// provider rather than the parent's.
					ItemProvider.Changed += OnItemProviderChanged;
				}
			}
			Reset();
		}
		private void OnUnloaded (object sender, RoutedEventArgs e) {
		}
		private void OnItemProviderChanged (object sender, MVirStackEventArgs e) {
			Reset();
		}
		private void OnParentDependencyPropertyChanged (object sender, DependencyPropertyChangedEventArgs e) {
			/* ItemProvider */
			if (e.Property == MVirStack.ItemProviderProperty) {
				// The old provider's views are disposed and cleared before Reset builds the new
				// pool from the new provider.
				if (e.OldValue is IMVirStackItemProvider) {
					IMVirStackItemProvider itemProvider = (IMVirStackItemProvider)e.OldValue;
					itemProvider.Changed -= OnItemProviderChanged;
					foreach (UIElement el in Children) {
						itemProvider.DisposeView(el);
					}
					Children.Clear();
				}
				if (e.NewValue is IMVirStackItemProvider) {
					((IMVirStackItemProvider)e.NewValue).Changed += OnItemProviderChanged;
					Reset();
				}
			}

			// Provider switches are handled above, but X, Y, W and H changes are ignored while the
			// parent reports that it is resetting or resizing.
			if (parent == null || parent.IsReseting || parent.IsResizing)  {
				return;
			}

			/* X, Y */

			if (e.Property == MVirStack.XProperty) {
				if (Attached?.LockHorizontal ?? false) {
					return;
				}
				// The old-to-new difference lets MoveX rebind only the columns that entered. A
				// locked axis ignores the change entirely.
				MoveX((int)e.NewValue - (int)e.OldValue);
				InvalidateMeasure();
				InvalidateArrange();
			}
			if (e.Property == MVirStack.YProperty) {
				if (Attached?.LockVertical ?? false) {
					return;
				}
				MoveY((int)e.NewValue - (int)e.OldValue);
				InvalidateMeasure();
				InvalidateArrange();
			}
			// A change in window size alters the pool size and the ring layout, so the whole pool
			// is rebuilt.
			if (e.Property == MVirStack.WProperty ||
				e.Property == MVirStack.HProperty) {
				Reset();
			}
		}
		protected override void OnRenderSizeChanged (SizeChangedInfo sizeInfo) {
			base.OnRenderSizeChanged(sizeInfo);
		}
	}
}
