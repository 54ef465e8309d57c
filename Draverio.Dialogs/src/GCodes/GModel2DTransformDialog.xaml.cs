/*
 * A WPF dialog that fits a 2D G-code model into a target rectangle and turns that fit into a
 * transform matrix. Two rectangles are mirrored into editable number fields: Bound (the placement
 * area) into MaxX/Y/W/H, and ModelFinalBound (where the model should end up) into SizX/Y/W/H.
 * Editing any field rebuilds its rectangle, and two flags stop this two-way copying from looping.
 * Whenever ModelOriginBound or ModelFinalBound changes, UpdateModelTransform computes a
 * scale-and-offset matrix that maps the origin rectangle onto the final one. That matrix is handed
 * to the model when the model supports it. The two buttons are passed on to callers as the Yes and
 * No events.
 */
using System;
using Draverio.Common;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Dialogs;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.MotionControls;
using System.Windows.Media;

namespace Draverio.Dialogs.GCodes
{
	/// <summary>
	/// GModel2DTransformDialog.xaml 的交互逻辑
	/// </summary>
	public partial class GModel2DTransformDialog : UserControl, IDialog
	{
		public GModel2DTransformDialog()
		{
			this.InitializeComponent();
		}
		#region properties
		/// <summary>
		/// Localized caption, looked up in App.LS under the dialog's resource key.
		/// </summary>
		public object Title
		{
			get { return App.LS["Dialog.GModel2DTransform"]; }
		}
		#endregion
		#region bounds
		/// <summary>
		/// Area the model is fitted into by ModelBoundMax; defaults to 0,0,1000,1000. A change is
		/// copied into the four Max fields.
		/// </summary>
		public static DependencyProperty BoundProperty =
			DependencyProperty.Register("Bound", typeof(Rect), typeof(GModel2DTransformDialog),
			new PropertyMetadata(new Rect(0.0, 0.0, 1000.0, 1000.0), OnPropertyChanged_Bound)
		);
		public Rect Bound
		{
			get { return (Rect)GetValue(BoundProperty); }
			set { SetValue(BoundProperty, value); }
		}
		static void OnPropertyChanged_Bound(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnBoundChanged(e); }
		/// <summary>
		/// The flag makes each Max field callback return early. Without it, setting MaxX would
		/// rebuild Bound from the new X plus the old Y, W and H, and write that mixed Rect back in
		/// the middle of the copy.
		/// </summary>
		protected void OnBoundChanged(DependencyPropertyChangedEventArgs e)
		{
			this._bound_changing = true;
			this.MaxX = this.Bound.X;
			this.MaxY = this.Bound.Y;
			this.MaxW = this.Bound.Width;
			this.MaxH = this.Bound.Height;
			this._bound_changing = false;
		}
		/// <summary>
		/// Defaults to true. Its change handler does nothing, so only bindings react to this value.
		/// </summary>
		public static DependencyProperty IsBoundEditableProperty =
			DependencyProperty.Register("IsBoundEditable", typeof(bool), typeof(GModel2DTransformDialog),
			new PropertyMetadata(true, OnPropertyChanged_IsBoundEditable)
		);
		public bool IsBoundEditable
		{
			get { return (bool)GetValue(IsBoundEditableProperty); }
			set { SetValue(IsBoundEditableProperty, value); }
		}
		static void OnPropertyChanged_IsBoundEditable(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnIsBoundEditableChanged(e); }
		protected void OnIsBoundEditableChanged(DependencyPropertyChangedEventArgs e) { }
		#endregion
		#region model
		/// <summary>
		/// The change handler is empty, so setting Model alone does not push the current transform
		/// to it. The model only receives one on the next change of ModelOriginBound or
		/// ModelFinalBound.
		/// </summary>
		public static DependencyProperty ModelProperty =
			DependencyProperty.Register("Model", typeof(IGModel2DBuilder), typeof(GModel2DTransformDialog),
			new PropertyMetadata(null, OnPropertyChanged_Model)
		);
		public IGModel2DBuilder Model
		{
			get { return (IGModel2DBuilder)GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}
		static void OnPropertyChanged_Model(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnModelChanged(e); }
		protected void OnModelChanged(DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion
		#region model origin bound
		/// <summary>
		/// Rectangle the model occupies before transforming. Its Width and Height are the divisors
		/// in every ratio and scale computed below.
		/// </summary>
		public static DependencyProperty ModelOriginBoundProperty =
			DependencyProperty.Register("ModelOriginBound", typeof(Rect), typeof(GModel2DTransformDialog),
			new PropertyMetadata(new Rect(0.0, 0.0, 1000.0, 1000.0), OnPropertyChanged_ModelOriginBound)
		);
		public Rect ModelOriginBound
		{
			get { return (Rect)GetValue(ModelOriginBoundProperty); }
			set { SetValue(ModelOriginBoundProperty, value); }
		}
		static void OnPropertyChanged_ModelOriginBound(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnModelOriginBoundChanged(e); }
		/// <summary>
		/// The source rectangle changed, so the mapping onto the final rectangle is recomputed.
		/// </summary>
		protected void OnModelOriginBoundChanged(DependencyPropertyChangedEventArgs e)
		{
			this.UpdateModelTransform();
		}
		#endregion
		#region model final bound
		public static DependencyProperty ModelFinalBoundProperty =
			DependencyProperty.Register("ModelFinalBound", typeof(Rect), typeof(GModel2DTransformDialog),
			new PropertyMetadata(new Rect(0.0, 0.0, 1000.0, 1000.0), OnPropertyChanged_ModelFinalBound)
		);
		public Rect ModelFinalBound
		{
			get { return (Rect)GetValue(ModelFinalBoundProperty); }
			set { SetValue(ModelFinalBoundProperty, value); }
		}
		static void OnPropertyChanged_ModelFinalBound(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnModelFinalBoundChanged(e); }
		/// <summary>
		/// The flag keeps the Siz callbacks from rebuilding the Rect while its four parts are
		/// copied out one at a time. When a Siz edit triggered this handler, the copied values are
		/// the same ones, so no further callbacks fire and the loop ends here.
		/// </summary>
		protected void OnModelFinalBoundChanged(DependencyPropertyChangedEventArgs e)
		{
			this._modelfinalbound_changing = true;
			this.SizX = this.ModelFinalBound.X;
			this.SizY = this.ModelFinalBound.Y;
			this.SizW = this.ModelFinalBound.Width;
			this.SizH = this.ModelFinalBound.Height;
			this._modelfinalbound_changing = false;
			this.UpdateModelTransform();
		}
		#endregion
		#region Max//X,Y,W,H
		public static DependencyProperty MaxXProperty =
			DependencyProperty.Register("MaxX", typeof(double), typeof(GModel2DTransformDialog),
			new PropertyMetadata(0.0, OnPropertyChanged_MaxX)
		);
		public double MaxX
		{
			get { return (double)GetValue(MaxXProperty); }
			set { SetValue(MaxXProperty, value); }
		}
		static void OnPropertyChanged_MaxX(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnMaxXChanged(e); }
		/// <summary>
		/// Each Max field callback rebuilds Bound from all four current fields, unless the change
		/// came from OnBoundChanged. A negative width or height makes the Rect constructor throw.
		/// </summary>
		protected void OnMaxXChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this._bound_changing) { return; }
			this.Bound = new Rect(this.MaxX, this.MaxY, this.MaxW, this.MaxH);
		}
		public static DependencyProperty MaxYProperty =
			DependencyProperty.Register("MaxY", typeof(double), typeof(GModel2DTransformDialog),
			new PropertyMetadata(0.0, OnPropertyChanged_MaxY)
		);
		public double MaxY
		{
			get { return (double)GetValue(MaxYProperty); }
			set { SetValue(MaxYProperty, value); }
		}
		static void OnPropertyChanged_MaxY(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnMaxYChanged(e); }
		protected void OnMaxYChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this._bound_changing) { return; }
			this.Bound = new Rect(this.MaxX, this.MaxY, this.MaxW, this.MaxH);
		}
		public static DependencyProperty MaxWProperty =
			DependencyProperty.Register("MaxW", typeof(double), typeof(GModel2DTransformDialog),
			new PropertyMetadata(1000.0, OnPropertyChanged_MaxW)
		);
		public double MaxW
		{
			get { return (double)GetValue(MaxWProperty); }
			set { SetValue(MaxWProperty, value); }
		}
		static void OnPropertyChanged_MaxW(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnMaxWChanged(e); }
		protected void OnMaxWChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this._bound_changing) { return; }
			this.Bound = new Rect(this.MaxX, this.MaxY, this.MaxW, this.MaxH);
		}
		public static DependencyProperty MaxHProperty =
			DependencyProperty.Register("MaxH", typeof(double), typeof(GModel2DTransformDialog),
			new PropertyMetadata(1000.0, OnPropertyChanged_MaxH)
		);
		public double MaxH
		{
			get { return (double)GetValue(MaxHProperty); }
			set { SetValue(MaxHProperty, value); }
		}
		static void OnPropertyChanged_MaxH(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnMaxHChanged(e); }
		protected void OnMaxHChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this._bound_changing) { return; }
			this.Bound = new Rect(this.MaxX, this.MaxY, this.MaxW, this.MaxH);
		}
		#endregion
		#region Siz//X,Y,W,H
		public static DependencyProperty SizXProperty =
			DependencyProperty.Register("SizX", typeof(double), typeof(GModel2DTransformDialog),
			new PropertyMetadata(0.0, OnPropertyChanged_SizX)
		);
		public double SizX
		{
			get { return (double)GetValue(SizXProperty); }
			set { SetValue(SizXProperty, value); }
		}
		static void OnPropertyChanged_SizX(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnSizXChanged(e); }
		/// <summary>
		/// Same pattern as the Max fields, but it rebuilds ModelFinalBound, which in turn updates
		/// the transform.
		/// </summary>
		protected void OnSizXChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this._modelfinalbound_changing) { return; }
			this.ModelFinalBound = new Rect(this.SizX, this.SizY, this.SizW, this.SizH);
		}
		public static DependencyProperty SizYProperty =
			DependencyProperty.Register("SizY", typeof(double), typeof(GModel2DTransformDialog),
			new PropertyMetadata(0.0, OnPropertyChanged_SizY)
		);
		public double SizY
		{
			get { return (double)GetValue(SizYProperty); }
			set { SetValue(SizYProperty, value); }
		}
		static void OnPropertyChanged_SizY(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnSizYChanged(e); }
		protected void OnSizYChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this._modelfinalbound_changing) { return; }
			this.ModelFinalBound = new Rect(this.SizX, this.SizY, this.SizW, this.SizH);
		}
		public static DependencyProperty SizWProperty =
			DependencyProperty.Register("SizW", typeof(double), typeof(GModel2DTransformDialog),
			new PropertyMetadata(1000.0, OnPropertyChanged_SizW)
		);
		public double SizW
		{
			get { return (double)GetValue(SizWProperty); }
			set { SetValue(SizWProperty, value); }
		}
		static void OnPropertyChanged_SizW(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnSizWChanged(e); }
		/// <summary>
		/// With the ratio kept, the height follows the origin's aspect. For an origin of 200x100,
		/// setting SizW to 50 gives SizH = 100*50/200 = 25. The flag stops the SizH callback from
		/// running its own ratio step and writing the Rect a second time, so the Rect is built
		/// once, below.
		/// </summary>
		protected void OnSizWChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this._modelfinalbound_changing) { return; }
			if (this.KeepWidthHeightScale)
			{
				this._modelfinalbound_changing = true;
				this.SizH = this.ModelOriginBound.Height * this.SizW / this.ModelOriginBound.Width;
				this._modelfinalbound_changing = false;
			}
			this.ModelFinalBound = new Rect(this.SizX, this.SizY, this.SizW, this.SizH);
		}
		public static DependencyProperty SizHProperty =
			DependencyProperty.Register("SizH", typeof(double), typeof(GModel2DTransformDialog),
			new PropertyMetadata(1000.0, OnPropertyChanged_SizH)
		);
		public double SizH
		{
			get { return (double)GetValue(SizHProperty); }
			set { SetValue(SizHProperty, value); }
		}
		static void OnPropertyChanged_SizH(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnSizHChanged(e); }
		/// <summary>
		/// Mirror of the width case. For an origin of 200x100, setting SizH to 40 gives SizW =
		/// 200*40/100 = 80.
		/// </summary>
		protected void OnSizHChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this._modelfinalbound_changing) { return; }
			if (this.KeepWidthHeightScale)
			{
				this._modelfinalbound_changing = true;
				this.SizW = this.ModelOriginBound.Width * this.SizH / this.ModelOriginBound.Height;
				this._modelfinalbound_changing = false;
			}
			this.ModelFinalBound = new Rect(this.SizX, this.SizY, this.SizW, this.SizH);
		}
		#endregion
		public static DependencyProperty KeepWidthHeightScaleProperty =
			DependencyProperty.Register("KeepWidthHeightScale", typeof(bool), typeof(GModel2DTransformDialog),
			new PropertyMetadata(true, OnPropertyChanged_KeepWidthHeightScale)
		);
		public bool KeepWidthHeightScale
		{
			get { return (bool)GetValue(KeepWidthHeightScaleProperty); }
			set { SetValue(KeepWidthHeightScaleProperty, value); }
		}
		static void OnPropertyChanged_KeepWidthHeightScale(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is GModel2DTransformDialog) ((GModel2DTransformDialog)d).OnKeepWidthHeightScaleChanged(e); }
		/// <summary>
		/// Turning the ratio on shrinks both sides to the smaller of the two scale factors, so the
		/// result fits inside the current size. For an origin of 200x100 and a Siz of 100x100: wscl
		/// = 0.5 and hscl = 1, so min = 0.5 and the size becomes 100x50. X and Y are kept. Turning
		/// the ratio off changes nothing.
		/// </summary>
		protected void OnKeepWidthHeightScaleChanged(DependencyPropertyChangedEventArgs e)
		{
			if (this.KeepWidthHeightScale)
			{
				var wscl = this.SizW / this.ModelOriginBound.Width;
				var hscl = this.SizH / this.ModelOriginBound.Height;
				this._modelfinalbound_changing = true;
				this.SizW = Math.Min(wscl, hscl) * this.ModelOriginBound.Width;
				this.SizH = Math.Min(wscl, hscl) * this.ModelOriginBound.Height;
				this._modelfinalbound_changing = false;
				this.ModelFinalBound = new Rect(this.SizX, this.SizY, this.SizW, this.SizH);
			}
		}
		#region update
		/// <summary>
		/// Re-entry guard for the Bound to Max-field copy.
		/// </summary>
		bool _bound_changing; // indicates bound changed by previous bound changed action
		/// <summary>
		/// Re-entry guard for the ModelFinalBound to Siz-field copy, also used while one Siz side
		/// is derived from the other.
		/// </summary>
		bool _modelfinalbound_changing; // indicates model final bound changed by previous model final bound changed action
		/// <summary>
		/// Builds x' = xz*x + xo and y' = yz*y + yo so that the origin rectangle lands exactly on
		/// the final one. For origin (10,20,200,100) and final (0,0,100,50): xz = yz = 0.5, xo =
		/// 0-5 = -5, yo = 0-10 = -10. The corner (10,20) then maps to (0,0).
		/// </summary>
		protected void UpdateModelTransform()
		{
			var mob = this.ModelOriginBound;
			var mfb = this.ModelFinalBound;
			// A zero-sized origin would divide by zero, so in that case the model keeps its
			// previous transform.
			if (MathUtil.IsZero(mob.Width)) { return; }
			if (MathUtil.IsZero(mob.Height)) { return; }
			var xz = mfb.Width / mob.Width;
			var yz = mfb.Height / mob.Height;
			var xo = mfb.X - xz * mob.X;
			var yo = mfb.Y - yz * mob.Y;
			// The Matrix arguments are M11, M12, M21, M22, OffsetX, OffsetY: the two shear terms
			// are zero, so this is only scaling and translation.
			var t = new Matrix(xz, 0, 0, yz, xo, yo);
			// Only models of this interface receive the matrix; for any other model the result is
			// dropped.
			if (this.Model is IGModel2DBuilderFromCAD)
			{
				((IGModel2DBuilderFromCAD)this.Model).Transform = t;
			}
		}
		/// <summary>
		/// Fills Bound with the model. Without the ratio kept, the model is stretched to exactly
		/// Bound. With the ratio kept, the smaller scale is used and the result is centred. For
		/// Bound (0,0,300,300) and an origin of 200x100: wscl = 1.5, hscl = 3, so the size is
		/// 300x150 at X = 0 and Y = (300-150)/2 = 75.
		/// </summary>
		public void ModelBoundMax()
		{
			if (!this.KeepWidthHeightScale)
			{
				this.ModelFinalBound = this.Bound;
				return;
			}
			var wscl = this.Bound.Width / this.ModelOriginBound.Width;
			var hscl = this.Bound.Height / this.ModelOriginBound.Height;
			// All four Siz fields are set under the flag, so ModelFinalBound is written once,
			// after they are all consistent.
			this._modelfinalbound_changing = true;
			this.SizW = Math.Min(wscl, hscl) * this.ModelOriginBound.Width;
			this.SizH = Math.Min(wscl, hscl) * this.ModelOriginBound.Height;
			this.SizX = this.Bound.X + (this.Bound.Width - this.SizW) / 2.0;
			this.SizY = this.Bound.Y + (this.Bound.Height - this.SizH) / 2.0;
			this._modelfinalbound_changing = false;
			this.ModelFinalBound = new Rect(this.SizX, this.SizY, this.SizW, this.SizH);
		}
		#endregion
		#region event
		/// <summary>
		/// Raised by the buttons with this dialog as the sender. The caller decides what confirming
		/// or cancelling does.
		/// </summary>
		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;
		private void BN_Yes_Click(object sender, RoutedEventArgs e) { this.Yes?.Invoke(this, e); }
		private void BN_No_Click(object sender, RoutedEventArgs e) { this.No?.Invoke(this, e); }
		#endregion

		/// <summary>
		/// Clips the grid to its own current size so that content drawn outside it, such as a
		/// scaled preview, does not paint over neighbouring controls.
		/// </summary>
		private void GD_PlatformAndView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			GD_PlatformAndView.Clip = new RectangleGeometry(new Rect(new Point(0.0, 0.0), e.NewSize));
		}
	}
}
