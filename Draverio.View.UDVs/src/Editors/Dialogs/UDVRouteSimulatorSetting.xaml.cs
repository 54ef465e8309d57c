/*
 * A WPF user control that exposes the knife and material geometry of a simulator object as fifteen
 * double dependency properties that the XAML can bind to for editing, and copies them to and from
 * that object. Assigning Core drives everything: OnCoreChanged first writes the current property
 * values back into the outgoing object through SaveCore, then pulls the incoming object's values
 * in through LoadCore. Visibility follows whether Core holds a route or robot simulator. Knife and
 * material are only reachable on route simulators, so a robot simulator shows the control without
 * copying any geometry.
 */
using Draverio.Common.UDVs.Objects;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVRouteSimulatorSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UDVRouteSimulatorSetting : UserControl
    {
        public UDVRouteSimulatorSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The object whose geometry is being edited. Assigning it is the only path here that loads
        /// or saves values automatically; edits to the other properties stay in the control until
        /// SaveCore runs.
        /// </summary>
        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// Defaults to null. WPF only raises the callback when the new value differs from the old
        /// one, so reassigning the same instance does not reload its values.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVRouteSimulatorSetting),new PropertyMetadata(null,OnPropertyChanged_Core));

        /// <summary>
        /// Static entry point required by the registration; it forwards to the overridable instance
        /// handler. The type test only lets the callback act when the owner is this control type.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// The old value is saved before the new one is loaded because all objects share one set of
        /// property values. With the steps swapped, the outgoing object would receive the incoming
        /// object's geometry. When neither value is a simulator, both branches are skipped and
        /// Visibility is left unchanged.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVRouteSimulator || e.OldValue is IUDVRobotSimulator)
            {
                // The outgoing object is passed explicitly because Core already returns the new
                // value inside this handler.
                SaveCore((IUDVObject)e.OldValue);
                // If the new value is also a simulator, the next block makes the control visible
                // again, so it stays visible overall. It ends up hidden only when Core moves from
                // a simulator to null or to another kind of object.
                this.Visibility = Visibility.Hidden;
            }
            if (e.NewValue is IUDVRouteSimulator || e.NewValue is IUDVRobotSimulator)
            {
                // LoadCore reads Core, which at this point already holds the new value.
                LoadCore();
                this.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// X component of the knife's Size3D. Like the other fourteen geometry properties, it
        /// defaults to 0, so saving before any load writes zeros.
        /// </summary>
        public double KnifeSizeX
        {
            get { return (double)GetValue(KnifeSizeXProperty); }
            set { SetValue(KnifeSizeXProperty, value); }
        }
        /// <summary>
        /// Each geometry property is registered the same way, with a double default of 0 and a
        /// static callback that forwards to an empty virtual hook.
        /// </summary>
        public static readonly DependencyProperty KnifeSizeXProperty =
            DependencyProperty.Register("KnifeSizeX", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_KnifeSizeX));

        /// <summary>
        /// Same forwarding pattern as the Core callback. It only reaches the instance when the
        /// owner is this control type.
        /// </summary>
        private static void OnPropertyChanged_KnifeSizeX(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnKnifeSizeXChanged(e);
            }
        }
        /// <summary>
        /// Empty extension point. Changing the value here does not reach the knife until SaveCore
        /// runs.
        /// </summary>
        protected virtual void OnKnifeSizeXChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double KnifeSizeY
        {
            get { return (double)GetValue(KnifeSizeYProperty); }
            set { SetValue(KnifeSizeYProperty, value); }
        }
        public static readonly DependencyProperty KnifeSizeYProperty =
            DependencyProperty.Register("KnifeSizeY", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_KnifeSizeY));

        private static void OnPropertyChanged_KnifeSizeY(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnKnifeSizeYChanged(e);
            }
        }
        protected virtual void OnKnifeSizeYChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double KnifeSizeZ
        {
            get { return (double)GetValue(KnifeSizeZProperty); }
            set { SetValue(KnifeSizeZProperty, value); }
        }
        public static readonly DependencyProperty KnifeSizeZProperty =
            DependencyProperty.Register("KnifeSizeZ", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_KnifeSizeZ));

        private static void OnPropertyChanged_KnifeSizeZ(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnKnifeSizeZChanged(e);
            }
        }
        protected virtual void OnKnifeSizeZChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The knife's Center is stored separately from its Size. The two are written and read as
        /// independent triples.
        /// </summary>
        public double KnifeCenterX
        {
            get { return (double)GetValue(KnifeCenterXProperty); }
            set { SetValue(KnifeCenterXProperty, value); }
        }
        public static readonly DependencyProperty KnifeCenterXProperty =
            DependencyProperty.Register("KnifeCenterX", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_KnifeCenterX));

        private static void OnPropertyChanged_KnifeCenterX(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnKnifeCenterXChanged(e);
            }
        }
        protected virtual void OnKnifeCenterXChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double KnifeCenterY
        {
            get { return (double)GetValue(KnifeCenterYProperty); }
            set { SetValue(KnifeCenterYProperty, value); }
        }
        public static readonly DependencyProperty KnifeCenterYProperty =
            DependencyProperty.Register("KnifeCenterY", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_KnifeCenterY));

        private static void OnPropertyChanged_KnifeCenterY(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnKnifeCenterYChanged(e);
            }
        }
        protected virtual void OnKnifeCenterYChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double KnifeCenterZ
        {
            get { return (double)GetValue(KnifeCenterZProperty); }
            set { SetValue(KnifeCenterZProperty, value); }
        }
        public static readonly DependencyProperty KnifeCenterZProperty =
            DependencyProperty.Register("KnifeCenterZ", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_KnifeCenterZ));

        private static void OnPropertyChanged_KnifeCenterZ(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnKnifeCenterZChanged(e);
            }
        }
        protected virtual void OnKnifeCenterZChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// MaterialX, MaterialY and MaterialZ are the corner position of the material's Location
        /// Rect3D, not its center.
        /// </summary>
        public double MaterialX
        {
            get { return (double)GetValue(MaterialXProperty); }
            set { SetValue(MaterialXProperty, value); }
        }
        public static readonly DependencyProperty MaterialXProperty =
            DependencyProperty.Register("MaterialX", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_MaterialX));

        private static void OnPropertyChanged_MaterialX(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnMaterialXChanged(e);
            }
        }
        protected virtual void OnMaterialXChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double MaterialY
        {
            get { return (double)GetValue(MaterialYProperty); }
            set { SetValue(MaterialYProperty, value); }
        }
        public static readonly DependencyProperty MaterialYProperty =
            DependencyProperty.Register("MaterialY", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_MaterialY));

        private static void OnPropertyChanged_MaterialY(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnMaterialYChanged(e);
            }
        }
        protected virtual void OnMaterialYChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double MaterialZ
        {
            get { return (double)GetValue(MaterialZProperty); }
            set { SetValue(MaterialZProperty, value); }
        }
        public static readonly DependencyProperty MaterialZProperty =
            DependencyProperty.Register("MaterialZ", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_MaterialZ));

        private static void OnPropertyChanged_MaterialZ(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnMaterialZChanged(e);
            }
        }
        protected virtual void OnMaterialZChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// MaterialSizeX, MaterialSizeY and MaterialSizeZ are the extent of the material's Location
        /// Rect3D.
        /// </summary>
        public double MaterialSizeX
        {
            get { return (double)GetValue(MaterialSizeXProperty); }
            set { SetValue(MaterialSizeXProperty, value); }
        }
        public static readonly DependencyProperty MaterialSizeXProperty =
            DependencyProperty.Register("MaterialSizeX", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_MaterialSizeX));

        private static void OnPropertyChanged_MaterialSizeX(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnMaterialSizeXChanged(e);
            }
        }
        /// <summary>
        /// Empty extension point, like the other geometry hooks.
        /// </summary>
        protected virtual void OnMaterialSizeXChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double MaterialSizeY
        {
            get { return (double)GetValue(MaterialSizeYProperty); }
            set { SetValue(MaterialSizeYProperty, value); }
        }
        public static readonly DependencyProperty MaterialSizeYProperty =
            DependencyProperty.Register("MaterialSizeY", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_MaterialSizeY));

        private static void OnPropertyChanged_MaterialSizeY(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnMaterialSizeYChanged(e);
            }
        }
        protected virtual void OnMaterialSizeYChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double MaterialSizeZ
        {
            get { return (double)GetValue(MaterialSizeZProperty); }
            set { SetValue(MaterialSizeZProperty, value); }
        }
        public static readonly DependencyProperty MaterialSizeZProperty =
            DependencyProperty.Register("MaterialSizeZ", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_MaterialSizeZ));

        private static void OnPropertyChanged_MaterialSizeZ(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnMaterialSizeZChanged(e);
            }
        }
        protected virtual void OnMaterialSizeZChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The material's Center is kept independently of Location. For example, a Location at X=10
        /// with SizeX=100 does not force MaterialCenterX to 60; whatever value is held here is
        /// written as it is.
        /// </summary>
        public double MaterialCenterX
        {
            get { return (double)GetValue(MaterialCenterXProperty); }
            set { SetValue(MaterialCenterXProperty, value); }
        }
        public static readonly DependencyProperty MaterialCenterXProperty =
            DependencyProperty.Register("MaterialCenterX", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_MaterialCenterX));

        private static void OnPropertyChanged_MaterialCenterX(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnMaterialCenterXChanged(e);
            }
        }
        /// <summary>
        /// Empty extension point, like the other geometry hooks.
        /// </summary>
        protected virtual void OnMaterialCenterXChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double MaterialCenterY
        {
            get { return (double)GetValue(MaterialCenterYProperty); }
            set { SetValue(MaterialCenterYProperty, value); }
        }
        public static readonly DependencyProperty MaterialCenterYProperty =
            DependencyProperty.Register("MaterialCenterY", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_MaterialCenterY));

        private static void OnPropertyChanged_MaterialCenterY(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnMaterialCenterYChanged(e);
            }
        }
        protected virtual void OnMaterialCenterYChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public double MaterialCenterZ
        {
            get { return (double)GetValue(MaterialCenterZProperty); }
            set { SetValue(MaterialCenterZProperty, value); }
        }
        public static readonly DependencyProperty MaterialCenterZProperty =
            DependencyProperty.Register("MaterialCenterZ", typeof(double), typeof(UDVRouteSimulatorSetting), new PropertyMetadata((double)0,OnPropertyChanged_MaterialCenterZ));

        private static void OnPropertyChanged_MaterialCenterZ(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulatorSetting)
            {
                ((UDVRouteSimulatorSetting)(object)d).OnMaterialCenterZChanged(e);
            }
        }
        protected virtual void OnMaterialCenterZChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the knife only for route simulators. A robot simulator, or any other object,
        /// yields null, which makes SaveCore and LoadCore skip the knife values.
        /// </summary>
        protected IUDVRouteKnife GetKnife(IUDVObject core)
        {
            if(core is IUDVRouteSimulator)
            {
                return ((IUDVRouteSimulator)core).Knife;
            }
            return null;
        }
        /// <summary>
        /// Follows the same rule as GetKnife. Only a route simulator yields a material, so anything
        /// else gets null.
        /// </summary>
        protected IUDVRouteMaterial GetMaterial(IUDVObject core)
        {
            if(core is IUDVRouteSimulator)
            {
                return ((IUDVRouteSimulator)core).Material;
            }
            return null;
        }
        /// <summary>
        /// Writes the fifteen property values into the knife and material of the given object, or
        /// of Core when the argument is null. An object that is not a route simulator passes the
        /// null checks but has nothing written to it.
        /// </summary>
        public void SaveCore(IUDVObject core)
        {
            // The null fallback lets callers save the current object without naming it.
            // OnCoreChanged always passes a non-null old value, so this fallback does not apply
            // there.
            if(core == null)
            {
                core = this.Core;
            }
            if(core == null)
            {
                return;
            }
            // Knife and material are resolved independently, so either one can be written without
            // the other.
            IUDVRouteKnife knife = GetKnife(core);
            IUDVRouteMaterial material = GetMaterial(core);
            if(knife != null)
            {
                // WPF's Size3D constructor throws an ArgumentException for negative components. A
                // negative KnifeSize value therefore makes SaveCore throw here, which also
                // surfaces when Core is reassigned.
                knife.Size = new System.Windows.Media.Media3D.Size3D(KnifeSizeX, KnifeSizeY, KnifeSizeZ);
                knife.Center = new System.Windows.Media.Media3D.Point3D(KnifeCenterX, KnifeCenterY, KnifeCenterZ);
            }
            if(material != null)
            {
                // Rect3D takes position first, then size. For example, MaterialX=10, MaterialY=20,
                // MaterialZ=0 with sizes 100, 50 and 5 gives a box from (10,20,0) to (110,70,5).
                // Negative sizes make the constructor throw, like Size3D does.
                material.Location = new System.Windows.Media.Media3D.Rect3D(MaterialX, MaterialY, MaterialZ, MaterialSizeX, MaterialSizeY, MaterialSizeZ);
                material.Center = new System.Windows.Media.Media3D.Point3D(MaterialCenterX, MaterialCenterY, MaterialCenterZ);
            }
        }
        /// <summary>
        /// Copies the knife and material geometry of Core into the properties, which refreshes
        /// anything bound to them. Nothing happens when Core is null.
        /// </summary>
        public void LoadCore()
        {
            IUDVObject core = this.Core;
            if(core == null)
            {
                return;
            }
            IUDVRouteKnife knife = GetKnife(core);
            IUDVRouteMaterial material = GetMaterial(core);
            // When there is no knife, as with a robot simulator, the knife properties keep
            // whatever values they held before, possibly from a previously edited object.
            if(knife != null)
            {
                KnifeSizeX = knife.Size.X;
                KnifeSizeY = knife.Size.Y;
                KnifeSizeZ = knife.Size.Z;
                KnifeCenterX = knife.Center.X;
                KnifeCenterY = knife.Center.Y;
                KnifeCenterZ = knife.Center.Z;
            }
            if(material != null)
            {
                // This reverses the Rect3D construction in SaveCore. A Location of
                // (10,20,0,100,50,5) loads MaterialX=10, MaterialY=20, MaterialZ=0 and
                // MaterialSizeX=100, MaterialSizeY=50, MaterialSizeZ=5, so an unedited save
                // rebuilds the same box. If Location is Rect3D.Empty, this loads positive
                // infinities for the position and negative infinities for the sizes.
                MaterialX = material.Location.X;
                MaterialY = material.Location.Y;
                MaterialZ = material.Location.Z;
                MaterialSizeX = material.Location.SizeX;
                MaterialSizeY = material.Location.SizeY;
                MaterialSizeZ = material.Location.SizeZ;
                // The center comes from its own property on the material and is not computed from
                // Location.
                MaterialCenterX = material.Center.X;
                MaterialCenterY = material.Center.Y;
                MaterialCenterZ = material.Center.Z;
            }
        }
    }
}
