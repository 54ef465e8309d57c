/*
 * Defines the contracts shared by a plug-in host and its plug-ins, the robot model interfaces with
 * their change events, and two concrete helpers: MatrixMxN, a dense matrix struct, and
 * RobotHelper, which does angle and pose math. A plug-in exposes IPluginObject items by key and
 * receives an INorrotorApplication through SetNorrotorApplication, from which it reaches IPlc and
 * IConfig. Robots are built from IRobotJoint and IRobotArm nodes that point to each other through
 * AttachedArm, AttachedJoint and Attachs. Their axes carry input and output values, ranges and an
 * IRobotValueExpr converter. RobotHelper.Calibration builds a least-squares system, solves it with
 * MatrixMxN Transpose, Multiply and Inverse, and turns two probe poses into ZXZ angles through
 * CalcABC_ZXZ.
 */
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// Marker attribute with no members or arguments; PluginCreatorExample shows the method shape
    /// it is placed on.
    /// </summary>
    public class PluginCreatorAttribute : System.Attribute
    {
        public PluginCreatorAttribute()
        {

        }
    }

    /// <summary>
    /// Shows the expected factory shape: a public static, parameterless method returning IPlugin
    /// and carrying [PluginCreator].
    /// </summary>
    public class PluginCreatorExample
    {
        [PluginCreator]
        public static IPlugin Create()
        {
            // IPlugin is an interface, so default(IPlugin) is null and this example produces no
            // plug-in.
            return default(IPlugin);
        }
    }
}
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// Values are fetched by name, and the caller chooses the result type through T; how names map
    /// and convert is left to the implementation.
    /// </summary>
    public interface IConfig
    {
        T Get<T>(string name);
    }
}
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// PLC access by variable name, with typed and raw-byte reads and writes, plus execution of IL
    /// or ST text or a named routine.
    /// </summary>
    public interface IPlc
    {
        bool Run
        {
            get;
            set;
        }

        T Read<T>(string name);
        /// <summary>
        /// The async variants return nothing and hand the result to the callback as (name, value),
        /// so one callback can tell apart several pending reads by name.
        /// </summary>
        void ReadAsync<T>(string name, System.Action<string, T> callback);
        void Write<T>(string name, T value);
        /// <summary>
        /// bytecount states how many raw bytes to read from the named variable.
        /// </summary>
        byte[] ReadBytes(string name, int bytecount);
        void ReadBytesAsync(string name, int bytecount, System.Action<string, byte[]> callback);
        void WriteBytes(string name, byte[] bytes);
        void ExecuteIL(string il);
        void ExecuteST(string st);
        void ExecuteRoutine(string routinename);
    }
}
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// Top-level plug-in contract: a stable Key, a culture-dependent display name, and a keyed set
    /// of IPluginObject items.
    /// </summary>
    public interface IPlugin
    {
        string Key
        {
            get;
        }

        string GetName(System.Globalization.CultureInfo cultureinfo);
        /// <summary>
        /// Gives the plug-in the host object; through its Plc and Config properties the plug-in
        /// reaches the PLC and configuration.
        /// </summary>
        void SetNorrotorApplication(INorrotorApplication norrotorapp);
        System.Collections.Generic.IList<IPluginObject> GetObjects();
        /// <summary>
        /// Returns a single object by key, the same string that IPluginObject.Key exposes;
        /// GetObjects returns the whole list.
        /// </summary>
        IPluginObject GetObject(string key);
    }
}
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// Combines a keyed plug-in object with the WPF ICommand contract, so it can be used wherever
    /// WPF expects a command, and adds a localized tooltip and icon.
    /// </summary>
    public interface IPluginCommand : IPluginObject, System.Windows.Input.ICommand
    {
        string GetToolTip(System.Globalization.CultureInfo cultureinfo);
        System.Windows.Media.ImageSource GetIcon(System.Globalization.CultureInfo cultureinfo);
    }
}
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// Base for every plug-in object: an identifying Key plus a name resolved for a given
    /// CultureInfo.
    /// </summary>
    public interface IPluginObject
    {
        string Key
        {
            get;
        }

        string GetName(System.Globalization.CultureInfo cultureinfo);
    }
}
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// A plug-in object that supplies a robot; GetRobot takes an existing IRobot as mothor and
    /// returns an IRobot.
    /// </summary>
    public interface IPluginRobot : IPluginObject
    {
        Robots.IRobot GetRobot(Robots.IRobot mothor);
    }
}
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// Each call to Create returns a WPF UIElement for the host to place.
    /// </summary>
    public interface IPluginUIProvider : IPluginObject
    {
        System.Windows.UIElement Create();
    }
}
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// The host surface handed to plug-ins; it exposes read-only PLC and configuration access.
    /// </summary>
    public interface INorrotorApplication
    {
        IPlc Plc
        {
            get;
        }

        IConfig Config
        {
            get;
        }

    }
}
namespace Draverio.UDVs.Interfaces
{
    /// <summary>
    /// Marker attribute with no members or arguments.
    /// </summary>
    public class PluginPropertyPublicAttribute : System.Attribute
    {
        public PluginPropertyPublicAttribute()
        {

        }
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Five members with the implicit values 0 through 4.
    /// </summary>
    public enum Enum_RobotArmAxis
    {
        Size0, Size1, Size2, Size3, Size4
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    public enum Enum_RobotArmShape
    {
        /// <summary>
        /// Box = Cube gives both names the value 1, so Box and Cube compare equal and Enum.ToString
        /// for that value yields only one of the two names.
        /// </summary>
        Ball, Cube, Cylinder, Box = Cube
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Kinds of joint axis; GetJointAxis, CreateJointAxis and RemoveJointAxis on IRobot take one of
    /// these to pick the axis on a joint.
    /// </summary>
    public enum Enum_RobotJointAxis
    {
        Rotate, Spiral, MoveX, MoveY, MoveZ
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Operator kinds with values 0 through 4, read through IRobotOperExpr.Oper.
    /// </summary>
    public enum Enum_RobotOper
    {
        Inv, Add, Sub, Mul, Div
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Whole-robot contract: naming, cloning, the joint and arm tree, its transform, the pen-aim
    /// joint and controller, and per-joint and per-arm axes.
    /// </summary>
    public interface IRobot
    {
        string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Born and Clone both return a new IRobot; the interface does not say how the two differ.
        /// </summary>
        IRobot Born();
        IRobot Clone();
        /// <summary>
        /// GetRootJoint and GetBody are the entry points into the joint and arm tree.
        /// </summary>
        IRobotJoint GetRootJoint();
        IRobotArm GetBody();
        /// <summary>
        /// Joints and arms are created against an existing owner with a point and two direction
        /// vectors, then removed or attached through the matching Remove and Attach methods.
        /// </summary>
        IRobotJoint CreateJoint(IRobotArm arm, System.Windows.Media.Media3D.Point3D p,
            System.Windows.Media.Media3D.Vector3D v0, System.Windows.Media.Media3D.Vector3D v1);
        IRobotArm CreateArm(IRobotJoint joint, System.Windows.Media.Media3D.Point3D p,
            System.Windows.Media.Media3D.Vector3D v0, System.Windows.Media.Media3D.Vector3D v1);
        void RemoveJoint(IRobotJoint joint);
        void RemoveArm(IRobotArm arm);
        void AttachJoint(IRobotArm arm, IRobotJoint joint);
        void AttachArm(IRobotJoint joint, IRobotArm arm);
        /// <summary>
        /// Structural changes are reported through these events, whose args carry the changed node
        /// and a RobotChangedAction.
        /// </summary>
        event RobotJointChangedEventHandler JointChanged;
        event RobotArmChangedEventHandler ArmChanged;
        System.Windows.Media.Media3D.Matrix3D Transform
        {
            get;
            set;
        }

        IRobotJoint PenAim
        {
            get;
            set;
        }

        IRobotPenAimController PenAimController
        {
            get;
            set;
        }

        double[] GetABCFromMatrix(System.Windows.Media.Media3D.Matrix3D mat);
        System.Collections.Generic.IEnumerable<IRobotAxis> GetAxes();
        /// <summary>
        /// Axes are addressed by their owner plus an enum kind, each with a Get, Create and Remove
        /// method, separately for joints and for arms.
        /// </summary>
        IRobotJointAxis GetJointAxis(IRobotJoint joint,
            Enum_RobotJointAxis enum_axis);
        void CreateJointAxis(IRobotJoint joint,
            Enum_RobotJointAxis enum_axis);
        void RemoveJointAxis(IRobotJoint joint,
            Enum_RobotJointAxis enum_axis);
        IRobotArmAxis GetArmAxis(IRobotArm arm, Enum_RobotArmAxis enum_axis);
        void CreateArmAxis(IRobotArm arm, Enum_RobotArmAxis enum_axis);
        void RemoveArmAxis(IRobotArm arm, Enum_RobotArmAxis enum_axis);
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// An arm node with its placement, joint axis vectors, look, size slots and features; it raises
    /// PropertyChanged for property changes.
    /// </summary>
    public interface IRobotArm : System.ComponentModel.INotifyPropertyChanged
    {
        string Name
        {
            get;
            set;
        }

        bool IsVisible
        {
            get;
            set;
        }

        IRobot Robot
        {
            get;
        }

        /// <summary>
        /// AttachedJoint is the one joint this arm hangs from, while Attachs lists the joints hung
        /// on it.
        /// </summary>
        IRobotJoint AttachedJoint
        {
            get;
        }

        System.Collections.Generic.IEnumerable<IRobotJoint> Attachs
        {
            get;
        }

        System.Windows.Media.Media3D.Point3D PlacedOfArm
        {
            get;
            set;
        }

        System.Windows.Media.Media3D.Vector3D AxisZOfJoint
        {
            get;
            set;
        }

        System.Windows.Media.Media3D.Vector3D AxisXOfJoint
        {
            get;
            set;
        }

        System.Windows.Media.Brush Fill
        {
            get;
            set;
        }

        Enum_RobotArmShape Shape
        {
            get;
            set;
        }

        /// <summary>
        /// Sizes are addressed by an integer id; CreateVariableSize gives an id a min and max
        /// range, read back through GetVariableSize.
        /// </summary>
        double GetSize(int id);
        void SetSize(int id, double sz);
        void CreateVariableSize(int id, double min, double max);
        void DeleteVariableSize(int id);
        IRobotArmVariableSize GetVariableSize(int id);
        /// <summary>
        /// Raised with RobotArmSizeChangedEventArgs carrying the size index and its old and new
        /// values.
        /// </summary>
        event RobotArmSizeChangedEventHandler SizeChanged;
        System.Collections.Generic.IEnumerable<Features.IRobotFeature> Features
        {
            get;
        }

        /// <summary>
        /// Features and AccessableFeatures are two separate sequences.
        /// </summary>
        System.Collections.Generic.IEnumerable<Features.IRobotFeature> AccessableFeatures
        {
            get;
        }

        /// <summary>
        /// Features are added and removed by a type-name string; AddFeature returns the feature it
        /// added.
        /// </summary>
        Features.IRobotFeature AddFeature(string typename);
        void RemoveFeature(string typename);
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Immutable event args: the arm and action are fixed in the constructor and exposed only
    /// through getters.
    /// </summary>
    public class RobotArmChangedEventArgs : System.EventArgs
    {
        private IRobotArm changedarm;
        private RobotChangedAction action;
        public RobotArmChangedEventArgs(IRobotArm _changedarm, RobotChangedAction _action)
        {
            changedarm = _changedarm;
            action = _action;
        }

        public IRobotArm ChangedArm
        {
            get
            {
                return changedarm;
            }
        }

        public RobotChangedAction Action
        {
            get
            {
                return action;
            }
        }
    }
    /// <summary>
    /// Same read-only pattern as RobotArmChangedEventArgs, carrying a joint instead of an arm.
    /// </summary>
    public class RobotJointChangedEventArgs : System.EventArgs
    {
        private IRobotJoint changedjoint;
        private RobotChangedAction action;
        public RobotJointChangedEventArgs(IRobotJoint _changedjoint, RobotChangedAction _action)
        {
            changedjoint = _changedjoint;
            action = _action;
        }

        public IRobotJoint ChangedJoint
        {
            get
            {
                return changedjoint;
            }
        }

        public RobotChangedAction Action
        {
            get
            {
                return action;
            }
        }
    }
    /// <summary>
    /// Read-only args for a size change; index is the size id, matching GetSize and SetSize on
    /// IRobotArm.
    /// </summary>
    public class RobotArmSizeChangedEventArgs : System.EventArgs
    {
        private int index;
        private double oldsize; // 改变前的size
        private double newsize; // 改变后的size
        public RobotArmSizeChangedEventArgs(int _index, double _oldsize, double _newsize)
        {
            index = _index;
            oldsize = _oldsize;
            newsize = _newsize;
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        public double OldSize
        {
            get
            {
                return oldsize;
            }
        }

        public double NewSize
        {
            get
            {
                return newsize;
            }
        }
    }

    /// <summary>
    /// Handler signatures for the arm structure and arm size events declared on IRobot and
    /// IRobotArm.
    /// </summary>
    public delegate void RobotArmChangedEventHandler(object sender, RobotArmChangedEventArgs e);
    public delegate void RobotArmSizeChangedEventHandler(object sender, RobotArmSizeChangedEventArgs e);
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// An axis bound to one arm; E names which arm axis kind it is.
    /// </summary>
    public interface IRobotArmAxis : IRobotAxis, System.ComponentModel.INotifyPropertyChanged
    {
        Enum_RobotArmAxis E
        {
            get;
        }

        IRobotArm Arm
        {
            get;
        }

    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Describes one variable size slot: its ID and allowed range, independent of any particular
    /// arm.
    /// </summary>
    public interface IRobotArmVariableSize
    {
        int ID
        {
            get;
        }

        double Mininum
        {
            get;
        }

        double Maxinum
        {
            get;
        }

        /// <summary>
        /// Binds this slot to a given arm and returns an IRobotVariableRange, whose Value can then
        /// be read or set.
        /// </summary>
        IRobotArmVariableSizeHandleObject ToHandleObject(IRobotArm arm);
    }
    /// <summary>
    /// Pairs an arm with a variable-size descriptor and exposes them through the common Mininum,
    /// Maxinum and Value range contract.
    /// </summary>
    public interface IRobotArmVariableSizeHandleObject : IRobotVariableRange
    {
        IRobotArm Arm
        {
            get;
        }

        IRobotArmVariableSize VarSize
        {
            get;
        }

    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Common axis contract: a settable input with its default, a read-only output, input and
    /// output ranges, and a Converter expression.
    /// </summary>
    public interface IRobotAxis : System.ComponentModel.INotifyPropertyChanged
    {
        string Name
        {
            get;
            set;
        }

        double DefaultInputValue
        {
            get;
            set;
        }
        double InputValue
        {
            get;
            set;
        }
        double OutputValue
        {
            get;
        }
        double InputMininum
        {
            get;
        }
        double InputMaxinum
        {
            get;
        }
        double OutputMininum
        {
            get;
        }
        double OutputMaxinum
        {
            get;
        }
        IRobotValueExpr Converter
        {
            get;
            set;
        }
        /// <summary>
        /// ParseConverter takes the converter as text, while the Converter setter takes an already
        /// built IRobotValueExpr.
        /// </summary>
        void ParseConverter(string text);
        void ApplyInput();
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// A leaf expression with a fixed Value.
    /// </summary>
    public interface IRobotConstExpr : IRobotValueExpr
    {
        double Value
        {
            get;
        }

    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// A joint node that raises both PropertyChanging and PropertyChanged, so listeners can see a
    /// value before and after it changes.
    /// </summary>
    public interface IRobotJoint : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        string Name
        {
            get;
            set;
        }

        IRobot Robot
        {
            get;
        }

        /// <summary>
        /// AttachedArm is the one arm this joint sits on, while Attachs lists the arms driven from
        /// it.
        /// </summary>
        IRobotArm AttachedArm
        {
            get;
        }

        System.Collections.Generic.IEnumerable<IRobotArm> Attachs
        {
            get;
        }

        System.Windows.Media.Media3D.Point3D PlacedOfArm
        {
            get;
            set;
        }

        System.Windows.Media.Media3D.Vector3D AxisZOfArm
        {
            get;
            set;
        }

        System.Windows.Media.Media3D.Vector3D AxisXOfArm
        {
            get;
            set;
        }

        /// <summary>
        /// RotateLimit and SpiralLimit only have getters; they are set up through CreateRotateLimit
        /// and CreateSpiralLimit and cleared with the Delete methods.
        /// </summary>
        IRobotJointRotateLimit RotateLimit
        {
            get;
        }

        IRobotJointSpiralLimit SpiralLimit
        {
            get;
        }

        void CreateRotateLimit(System.Windows.Media.Media3D.Vector3D _lawer, double _angle0, double _angle1);
        void DeleteRotateLimit();
        void CreateSpiralLimit(double _angle0, double _angle1);
        void DeleteSpiralLimit();
        /// <summary>
        /// Variable places are keyed by an XYZ value, so each key has its own min and max range.
        /// </summary>
        void CreateVariablePlace(XYZ _xyz, double _min, double _max);
        void DeleteVariablePlace(XYZ _xyz);
        IRobotJointVariablePlace GetVariablePlace(XYZ _xyz);
        System.Collections.Generic.IEnumerable<Features.IRobotFeature> Features
        {
            get;
        }

        System.Collections.Generic.IEnumerable<Features.IRobotFeature> AccessableFeatures
        {
            get;
        }

        Features.IRobotFeature AddFeature(string typename);
        void RemoveFeature(string typename);
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// An axis bound to one joint; E names which joint axis kind it is.
    /// </summary>
    public interface IRobotJointAxis : IRobotAxis, System.ComponentModel.INotifyPropertyChanged
    {
        Enum_RobotJointAxis E
        {
            get;
        }

        IRobotJoint Joint
        {
            get;
        }

    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// A rotation limit with a fixed Lawer vector and angle bounds; Angle is the settable current
    /// value.
    /// </summary>
    public interface IRobotJointRotateLimit : IRobotVariableRange, System.ComponentModel.INotifyPropertyChanged
    {
        System.Windows.Media.Media3D.Vector3D Lawer
        {
            get;
        }

        double AngleMininum
        {
            get;
        }

        double AngleMaxinum
        {
            get;
        }

        double Angle
        {
            get;
            set;
        }

    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Like IRobotJointRotateLimit but without a vector: only angle bounds and a settable Angle.
    /// </summary>
    public interface IRobotJointSpiralLimit : IRobotVariableRange, System.ComponentModel.INotifyPropertyChanged
    {
        double AngleMininum
        {
            get;
        }

        double AngleMaxinum
        {
            get;
        }

        double Angle
        {
            get;
            set;
        }

    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Describes one variable place: which XYZ it applies to, its range, and the jog scale and
    /// offset used for display.
    /// </summary>
    public interface IRobotJointVariablePlace
    {
        XYZ XYZ
        {
            get;
        }

        double Mininum
        {
            get;
        }

        double Maxinum
        {
            get;
        }

        /// <summary>
        /// The joint value the plug-ins show is JogMultiply × place + JogAddition.
        /// </summary>
        double JogAddition
        {
            get;
        }

        double JogMultiply
        {
            get;
        }

        /// <summary>
        /// Binds this descriptor to a given joint and returns an IRobotVariableRange handle, in the
        /// same way as IRobotArmVariableSize.ToHandleObject.
        /// </summary>
        IRobotJointVariablePlaceHandleObject ToHandleObject(IRobotJoint joint);
    }
    public interface IRobotJointVariablePlaceHandleObject : IRobotVariableRange
    {
        IRobotJoint Joint
        {
            get;
        }

        IRobotJointVariablePlace VarPlace
        {
            get;
        }

    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// An operator node: Oper is applied over the Subs list, so expressions form a tree whose
    /// leaves can be IRobotConstExpr.
    /// </summary>
    public interface IRobotOperExpr : IRobotValueExpr
    {
        Enum_RobotOper Oper
        {
            get;
        }

        System.Collections.Generic.IList<IRobotValueExpr> Subs
        {
            get;
        }

    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Pen-aim positions are passed as double arrays; GetPenAimAbs takes flags by ref, so it can
    /// both read and replace them.
    /// </summary>
    public interface IRobotPenAimController
    {
        double[] GetInitPosition();
        double[] GetPenAimAbs(ref int flags);
        void SetPenAimAbs(double[] pts, int flags);
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// GetValue and GetValueBack both map one double to another; GetInputCount reports an integer
    /// count of inputs.
    /// </summary>
    public interface IRobotValueExpr
    {
        double GetValue(double value);
        double GetValueBack(double value);
        int GetInputCount();
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Shared range contract: read-only bounds and a settable Value.
    /// </summary>
    public interface IRobotVariableRange
    {
        double Mininum
        {
            get;
        }

        double Maxinum
        {
            get;
        }

        double Value
        {
            get;
            set;
        }

    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Dense rectangular matrix of doubles; Transpose, Add, Subtract, Multiply and Inverse return
    /// new matrices, while the Exchange and Transform methods change the data in place.
    /// </summary>
    public struct MatrixMxN
    {
        /// <summary>
        /// A struct that holds only an array reference: copying a MatrixMxN shares the array, so
        /// in-place row or column changes through one copy are seen by all copies until Clone is
        /// used.
        /// </summary>
        private double[,] _innerData;
        /// <summary>
        /// Wraps the caller's array without copying it, so later writes to that array show through
        /// this matrix.
        /// </summary>
        public MatrixMxN(double[,] data)
        {
            _innerData = data;
        }

        /// <summary>
        /// Allocates an m-by-n zero matrix; a zero or negative dimension throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public MatrixMxN(int m, int n)
        {
            if (m <= 0 || n <= 0)
            {
                throw new System.ArgumentOutOfRangeException("m and n must be not less than zero!");
            }

            _innerData = new double[m, n];
        }

        /// <summary>
        /// Zero-based access by row m and column n; an index outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public double this[int m, int n]
        {
            get
            {
                return _innerData[m, n];
            }

            set
            {
                _innerData[m, n] = value;
            }

        }

        public int M
        {
            get
            {
                return _innerData.GetLength(0);
            }
        }

        public int N
        {
            get
            {
                return _innerData.GetLength(1);
            }
        }

        /// <summary>
        /// Builds an N-by-M result where data[i,j] = source[j,i]; at 200000 elements or more it
        /// switches to nested Parallel.For.
        /// </summary>
        public static MatrixMxN Transpose(MatrixMxN matrix)
        {
            int m = matrix.M, n = matrix.N;
            double[,] data = new double[n, m];
            double[,] innerData = matrix._innerData;
            if (innerData.Length < 200000)
            {
                for (int i = 0; i < n; i++)
                {
                    for (int j = 0; j < m; j++)
                    {
                        data[i, j] = innerData[j, i];
                    }
                }
            }
            else
            {
                // Each (i, j) pair writes its own cell and only reads the source, so the parallel
                // iterations need no locking.
                System.Threading.Tasks.Parallel.For(0, n, i =>
                {
                    System.Threading.Tasks.Parallel.For(0, m, j =>
                    {
                        data[i, j] = innerData[j, i];
                    });
                });
            }

            return new MatrixMxN(data);
        }

        /// <summary>
        /// Element-wise sum; both operands must have equal M and N, otherwise ArgumentException is
        /// thrown before any work.
        /// </summary>
        public static MatrixMxN Add(MatrixMxN left, MatrixMxN right)
        {
            int m = left.M, n = left.N;
            if (m != right.M || n != right.N)
            {
                throw new System.ArgumentException("the structure of matrix is error!");
            }

            double[,] data = new double[m, n];
            double[,] leftData = left._innerData;
            double[,] rightData = right._innerData;
            if (leftData.Length < 200000)
            {
                for (int i = 0; i < m; i++)
                {
                    for (int j = 0; j < n; j++)
                    {
                        data[i, j] = leftData[i, j] + rightData[i, j];
                    }
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, m, i =>
                {
                    System.Threading.Tasks.Parallel.For(0, n, j =>
                    {
                        data[i, j] = leftData[i, j] + rightData[i, j];
                    });
                });
            }

            return new MatrixMxN(data);
        }

        /// <summary>
        /// Element-wise left minus right, with the same shape check and size threshold as Add.
        /// </summary>
        public static MatrixMxN Subtract(MatrixMxN left, MatrixMxN right)
        {
            int m = left.M, n = left.N;
            if (m != right.M || n != right.N)
            {
                throw new System.ArgumentException("the structure of matrix is error!");
            }

            double[,] data = new double[m, n];
            double[,] leftData = left._innerData;
            double[,] rightData = right._innerData;
            if (leftData.Length < 200000)
            {
                for (int i = 0; i < m; i++)
                {
                    for (int j = 0; j < n; j++)
                    {
                        data[i, j] = leftData[i, j] - rightData[i, j];
                    }
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, m, i =>
                {
                    System.Threading.Tasks.Parallel.For(0, n, j =>
                    {
                        data[i, j] = leftData[i, j] - rightData[i, j];
                    });
                });
            }

            return new MatrixMxN(data);
        }

        /// <summary>
        /// Scales every element by number into a new matrix; at 100000 elements or more it runs in
        /// parallel.
        /// </summary>
        public static MatrixMxN Multiply(MatrixMxN mat, double number)
        {
            int m = mat.M, n = mat.N;
            double[,] data = new double[m, n];
            double[,] matData = mat._innerData;
            if (matData.Length < 100000)
            {
                for (int i = 0; i < m; i++)
                {
                    for (int j = 0; j < n; j++)
                    {
                        data[i, j] = matData[i, j] * number;
                    }
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, m, i =>
                {
                    System.Threading.Tasks.Parallel.For(0, n, j =>
                    {
                        data[i, j] = matData[i, j] * number;
                    });
                });
            }

            return new MatrixMxN(data);
        }

        /// <summary>
        /// Standard product: left is M-by-len and right is len-by-N, giving M-by-N; for example a
        /// 3x2 times a 2x4 gives a 3x4 result, and a 3x2 times a 3x4 throws.
        /// </summary>
        public static MatrixMxN Multiply(MatrixMxN left, MatrixMxN right)
        {
            int m = left.M, n = right.N, len = left.N;
            if (len != right.M)
            {
                throw new System.ArgumentException("the structure of matrix is error!");
            }

            double[,] data = new double[m, n];
            double[,] leftData = left._innerData;
            double[,] rightData = right._innerData;
            // The sequential-or-parallel choice looks only at the size of the left operand.
            if (leftData.Length < 100000)
            {
                for (int i = 0; i < m; i++)
                {
                    for (int j = 0; j < n; j++)
                    {
                        for (int k = 0; k < len; k++)
                        {
                            // Accumulating with += relies on the new array starting at zero.
                            data[i, j] += leftData[i, k] * rightData[k, j];
                        }
                    }
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, m, i =>
                {
                    System.Threading.Tasks.Parallel.For(0, n, j =>
                    {
                        // The parallel path assigns each cell once from a recursive dot product
                        // instead of accumulating.
                        data[i, j] = _ParallelCompute(leftData, rightData, i, j, 0, len);
                    });
                });
            }

            return new MatrixMxN(data);
        }

        /// <summary>
        /// Dot product of row i of left and column j of right over [start, end), computed by
        /// halving the range and running both halves with Parallel.Invoke; for len 4 it splits into
        /// [0,2) and [2,4), then into single terms.
        /// </summary>
        private static double _ParallelCompute(double[,] leftData, double[,] rightData, int i, int j, int start, int end)
        {
            double ret = 0;
            if (start < end - 1)
            {
                int mid = (start + end) / 2;
                double leftValue = 0, rightValue = 0;
                System.Threading.Tasks.Parallel.Invoke(() =>
                {
                    leftValue = _ParallelCompute(leftData, rightData, i, j, start, mid);
                }, () =>
                {
                    rightValue = _ParallelCompute(leftData, rightData, i, j, mid, end);
                });
                ret += leftValue;
                ret += rightValue;
            }
            else
            {
                // Base case for a one-element range: the single product for index start.
                ret += leftData[i, start] * rightData[start, j];
            }

            return ret;
        }

        public static MatrixMxN operator +(MatrixMxN left, MatrixMxN right)
        {
            return Add(left, right);
        }

        public static MatrixMxN operator -(MatrixMxN left, MatrixMxN right)
        {
            return Subtract(left, right);
        }

        public static MatrixMxN operator *(MatrixMxN left, MatrixMxN right)
        {
            return Multiply(left, right);
        }

        public static MatrixMxN operator *(MatrixMxN mat, double number)
        {
            return Multiply(mat, number);
        }

        public static MatrixMxN operator *(double number, MatrixMxN mat)
        {
            return Multiply(mat, number);
        }

        /// <summary>
        /// Division is done as multiplication by the reciprocal; dividing by 4 scales every element
        /// by 0.25.
        /// </summary>
        public static MatrixMxN operator /(MatrixMxN mat, double number)
        {
            return Multiply(mat, 1.0 / number);
        }

        public static MatrixMxN Inverse(MatrixMxN matrix)
        {
            int n = matrix.N;
            // Only square matrices are accepted.
            if (n != matrix.M)
            {
                throw new System.ArgumentException("the structure of matrix is error!");
            }

            double[,] data = new double[n, n];
            // Starts the result as the identity; the other cells are already zero in the new
            // array.
            System.Threading.Tasks.Parallel.For(0, n, i => { data[i, i] = 1; });
            MatrixMxN retMat = new MatrixMxN(data);
            // Works on a clone so the caller's matrix, which shares its array by value copy, is
            // left unchanged.
            MatrixMxN transMat = matrix.Clone();
            for (int i = 0; i < n;)
            {
                // A zero pivot is replaced by swapping in the first lower row with a nonzero entry
                // in this column; if there is none, the matrix is reported as singular.
                if (transMat._innerData[i, i] == 0)
                {
                    int k = -1;
                    for (int j = i + 1; j < n; j++)
                    {
                        if (transMat._innerData[j, i] != 0d)
                        {
                            k = j;
                            break;
                        }
                    }

                    if (k < 0)
                    {
                        throw new System.ArgumentException("the matrix is singular!");
                    }
                    // 交换k与i
                    transMat.ExchangeRow(i, k);
                    retMat.ExchangeRow(i, k);
                }

                if (transMat._innerData[i, i] != 1)
                {
                    // Scales the pivot row so the pivot becomes 1, applying the same scale to the
                    // result row.
                    double ratio = 1 / transMat._innerData[i, i];
                    transMat.TransformRow(i, ratio);
                    retMat.TransformRow(i, ratio);
                }
                // 向上向下消
                System.Threading.Tasks.Parallel.For(0, n, j =>
                {
                    // Clears column i in every other row by adding -value times the pivot row.
                    // Each iteration writes only its own row j and reads row i, which is never
                    // written here, so the rows can be processed in parallel.
                    if (transMat._innerData[j, i] != 0 && j != i)
                    {
                        double ratio = -transMat._innerData[j, i];
                        transMat.TransformRow(j, i, ratio);
                        retMat.TransformRow(j, i, ratio);
                    }
                });
                i++;
            }

            return retMat;
        }

        /// <summary>
        /// Swaps two rows in place across all N columns, and in parallel at 20000 columns or more.
        /// </summary>
        public void ExchangeRow(int row1, int row2)
        {
            double[,] innerData = _innerData;
            int n = this.N;
            if (n < 20000)
            {
                for (int i = 0; i < n; i++)
                {
                    double temp = innerData[row1, i];
                    innerData[row1, i] = innerData[row2, i];
                    innerData[row2, i] = temp;
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, N, column =>
                {
                    double temp = innerData[row1, column];
                    innerData[row1, column] = innerData[row2, column];
                    innerData[row2, column] = temp;
                });
            }
        }

        /// <summary>
        /// Swaps two columns in place across all M rows, and in parallel at 20000 rows or more.
        /// </summary>
        public void ExchangeColumn(int column1, int column2)
        {
            double[,] innerData = _innerData;
            int m = this.M;
            if (m < 20000)
            {
                for (int i = 0; i < m; i++)
                {
                    double temp = innerData[i, column1];
                    innerData[i, column1] = innerData[i, column2];
                    innerData[i, column2] = temp;
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, m, row =>
                {
                    double temp = innerData[row, column1];
                    innerData[row, column1] = innerData[row, column2];
                    innerData[row, column2] = temp;
                });
            }
        }

        /// <summary>
        /// Adds ratio times row2 to row1 in place; row2 itself is not changed unless it is the same
        /// row as row1.
        /// </summary>
        public void TransformRow(int row1, int row2, double ratio)
        {
            double[,] innerData = _innerData;
            int n = this.N;
            if (n < 10000)
            {
                for (int i = 0; i < n; i++)
                {
                    innerData[row1, i] += innerData[row2, i] * ratio;
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, n, column =>
                {
                    innerData[row1, column] += innerData[row2, column] * ratio;
                });
            }
        }

        /// <summary>
        /// Column version of the row operation: column1 += column2 * ratio, in place.
        /// </summary>
        public void TransformColumn(int column1, int column2, double ratio)
        {
            double[,] innerData = _innerData;
            int m = this.M;
            if (m < 10000)
            {
                for (int i = 0; i < m; i++)
                {
                    innerData[i, column1] += innerData[i, column2] * ratio;
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, m, row =>
                {
                    innerData[row, column1] += innerData[row, column2] * ratio;
                });
            }
        }

        /// <summary>
        /// Multiplies every element of one row by ratio in place; Inverse uses this to normalize
        /// the pivot row.
        /// </summary>
        public void TransformRow(int row, double ratio)
        {
            double[,] innerData = _innerData;
            int n = this.N;
            if (n < 10000)
            {
                for (int i = 0; i < n; i++)
                {
                    innerData[row, i] *= ratio;
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, n, column =>
                {
                    innerData[row, column] *= ratio;
                });
            }
        }

        /// <summary>
        /// Multiplies every element of one column by ratio in place.
        /// </summary>
        public void TransformColumn(int column, double ratio)
        {
            double[,] innerData = _innerData;
            int m = this.M;
            if (m < 10000)
            {
                for (int i = 0; i < m; i++)
                {
                    innerData[i, column] *= ratio;
                }
            }
            else
            {
                System.Threading.Tasks.Parallel.For(0, m, row =>
                {
                    innerData[row, column] *= ratio;
                });
            }
        }

        /// <summary>
        /// Returns a matrix with its own array, so changes to the copy do not affect this matrix.
        /// </summary>
        public MatrixMxN Clone()
        {
            double[,] array = new double[M, N];
            // Array.Copy works across these same-shaped rank-2 arrays, copying all M*N elements in
            // row-major order.
            System.Array.Copy(_innerData, array, _innerData.Length);
            return new MatrixMxN(array);
        }
    }
}
namespace Draverio.UDVs.Interfaces.Robots
{
    /// <summary>
    /// Stateless numeric helpers for tolerance comparison, angle wrapping and conversion, ZXZ Euler
    /// angle math, and pose calibration.
    /// </summary>
    public static class RobotHelper
    {
        /// <summary>
        /// Treats any magnitude below the fixed 2.220446049250313E-15 tolerance as zero.
        /// </summary>
        public static bool IsZero(double value)
        {
            return System.Math.Abs(value) < 2.220446049250313E-15;
        }

        /// <summary>
        /// Moves a (in degrees) by whole turns into [a0, a1] and, within that range, to the turn
        /// nearest an, returning false if no turn lands inside the range. For a=-50, a0=-360,
        /// a1=360 and an=300, a becomes 310; for a=200, a0=0 and a1=90, the result is false.
        /// </summary>
        public static bool KeptDegreeIncludedAndNearestTo(ref double a, double a0, double a1, double an)
        {
            // 首先将a归到[a0, a1]之中
            while (a < a0)
            {
                a += 360;
            }

            while (a > a1)
            {
                a -= 360;
            }

            // The first loop leaves a >= a0, but the second can push it below a0 when the range is
            // narrower than 360, so the final range test is still needed.
            if (a < a0 || a > a1)
            {
                return false;
            }

            // Each step up by 360 is taken only while it brings a strictly closer to an; on a tie
            // a stays where it is.
            while (a + 360 <= a1)
            {
                // 还有更大的值，是否更接近a
                if (System.Math.Abs(a + 360 - an) < System.Math.Abs(a - an))
                {
                    a += 360;
                }
                else
                {
                    break;
                }
            }

            while (a - 360 >= a0)
            {
                // 还有更小的值，是否更接近a
                if (System.Math.Abs(a - 360 - an) < System.Math.Abs(a - an))
                {
                    a -= 360;
                }
                else
                {
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// True when the difference value - target falls within the IsZero tolerance.
        /// </summary>
        public static bool IsClose(double value, double target)
        {
            return IsZero(value - target);
        }
        /// <summary>
        /// 弧度转角度
        /// </summary>
        /// <param name="radian"></param>
        /// <returns></returns>
        public static double RadianToDegree(double radian)
        {
            return radian * 180.0 / System.Math.PI;
        }

        /// <summary>
        /// 角度转弧度
        /// </summary>
        /// <param name="degree"></param>
        /// <returns></returns>
        public static double DegreeToRadian(double degree)
        {
            return degree * System.Math.PI / 180.0;
        }

        /// <summary>
        /// Extracts ZXZ angles, written in degrees into values[0..2], from the rotation part of
        /// mat; values must hold at least three elements. Applied to the output of
        /// GenMatrixByABC_ZXZ, it gives back A, B and C up to equivalent angles.
        /// </summary>
        public static void CalcABC_ZXZ(System.Windows.Media.Media3D.Matrix3D mat,
           double[] values, bool invert)
        {
            /* ZXZ角系 */

            // invert = true 时取 sinB 为负的解
            double sinbSigned = System.Math.Sqrt(mat.M13 * mat.M13 + mat.M23 * mat.M23);
            if (invert)
            {
                sinbSigned = -sinbSigned;
            }

            // With the sign chosen above, B lies in [0, 180] degrees when invert is false and in
            // [-180, 0] when it is true.
            values[1] = System.Math.Atan2(sinbSigned, mat.M33);
            double sinb = System.Math.Sin(values[1]);
            // At sin B = 0, A and C cannot be told apart, since M11 = cos(A+C) and M21 =
            // -sin(A+C); so A is fixed at 0 and the whole angle is put into C.
            if (IsZero(sinb))
            {
                values[0] = 0;
                values[2] = System.Math.Atan2(-mat.M21, mat.M11);
            }
            else
            {
                // Matches GenMatrixByABC_ZXZ: M31 = sA*sB and M32 = -cA*sB give A, while M13 =
                // sB*sC and M23 = sB*cC give C; dividing by sin B keeps the signs right for
                // negative B.
                values[0] = System.Math.Atan2(mat.M31 / sinb, -mat.M32 / sinb);
                values[2] = System.Math.Atan2(mat.M13 / sinb, mat.M23 / sinb);
            }

            values[0] = RadianToDegree(values[0]);
            values[1] = RadianToDegree(values[1]);
            values[2] = RadianToDegree(values[2]);
        }

        /// <summary>
        /// Builds the rotation part of a Matrix3D from ZXZ angles given in radians in abc[0..2];
        /// the offsets keep their default values.
        /// </summary>
        public static System.Windows.Media.Media3D.Matrix3D GenMatrixByABC_ZXZ(double[] abc)
        {
            System.Windows.Media.Media3D.Matrix3D r0; r0 = new System.Windows.Media.Media3D.Matrix3D();
            double c0 = System.Math.Cos(abc[0]), c1 = System.Math.Cos(abc[1]), c2 = System.Math.Cos(abc[2]);
            double s0 = System.Math.Sin(abc[0]), s1 = System.Math.Sin(abc[1]), s2 = System.Math.Sin(abc[2]);
            double s1s2 = s1 * s2, s1c2 = s1 * c2;
            // Each row holds the image of one axis, following Matrix3D's row-vector layout, where
            // the third row is (sA*sB, -cA*sB, cB).
            r0.M11 = c0 * c2 - s0 * c1 * s2;
            r0.M12 = s0 * c2 + c0 * c1 * s2;
            r0.M13 = s1s2;
            r0.M21 = -c0 * s2 - s0 * c1 * c2;
            r0.M22 = -s0 * s2 + c0 * c1 * c2;
            r0.M23 = s1c2;
            r0.M31 = s0 * s1;
            r0.M32 = -c0 * s1;
            r0.M33 = c1;
            return r0;
        }

        /// <summary>
        /// position is [x, y, z, A, B, C] with angles in degrees; the angles are converted to
        /// radians for the rotation, and x, y, z become the matrix offsets.
        /// </summary>
        public static System.Windows.Media.Media3D.Matrix3D GenMatrix(double[] position)
        {
            System.Windows.Media.Media3D.Matrix3D mat3d = GenMatrixByABC_ZXZ(new double[] {
                DegreeToRadian(position[3]), DegreeToRadian(position[4]),
                DegreeToRadian(position[5])});
            mat3d.OffsetX = position[0];
            mat3d.OffsetY = position[1];
            mat3d.OffsetZ = position[2];
            return mat3d;
        }
        /// <summary>
        /// 选择和target更近的值
        /// </summary>
        /// <param name="target"></param>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static double SelectClose(double target, double v1, double v2)
        {
            // On equal distances v1 is kept, because only a strictly smaller dis2 replaces it.
            double dis1 = System.Math.Abs(v1 - target);
            double dis2 = System.Math.Abs(v2 - target);
            double ret = v1; double retDis = dis1;
            if (dis2 < retDis)
            {
                ret = v2;
                retDis = dis2;
            }

            return ret;
        }

        /// <summary>
        /// 校准函数
        /// </summary>
        /// <param name="mats"></param>
        /// <param name="deltaX"></param>
        /// <param name="deltaZ"></param>
        /// <returns></returns>
        public static double[] Calibration(
            System.Collections.Generic.List<System.Windows.Media.Media3D.Matrix3D> mats,
            System.Windows.Media.Media3D.Matrix3D mat1, System.Windows.Media.Media3D.Matrix3D mat2,
            double deltaX, double deltaZ, bool abcFlag)
        {
            // Finds a fixed tool point p, with the same world position under every pose in mats,
            // by least squares, then derives tool axes from mat1 and mat2. Returns [x, y, z, A, B,
            // C] with angles in degrees, or null on any exception, such as fewer than three poses,
            // a null list or a singular system.
            try
            {
                double[] ret = new double[6];
                if (mats.Count < 3)
                {
                    throw new System.ArgumentException("the number of mats at least 3");
                } // 用最小二乘法校对

                // Each consecutive pair of poses adds three equations (R_pre - R_item) p = t_item
                // - t_pre, so k poses give 3(k-1) rows; for example 4 poses give a 9x3 system.
                double[,] leftMat = new double[3 * (mats.Count - 1), 3]; // 系数矩阵
                double[,] rightMat = new double[3 * (mats.Count - 1), 1]; // 常数矩阵

                // Starting n at -3 makes the first pose only seed pre; from the second pose on, n
                // is 0, 3, 6 and so on.
                int n = -3;
                System.Windows.Media.Media3D.Matrix3D pre; pre = new System.Windows.Media.Media3D.Matrix3D();
                foreach (var item in mats)
                {
                    // Rotation entries are read transposed (M11, M21, M31 form one equation row),
                    // which turns Matrix3D's row-vector layout into the column form R*p.
                    if (n >= 0)
                    {
                        leftMat[n, 0] = pre.M11 - item.M11;
                        leftMat[n, 1] = pre.M21 - item.M21;
                        leftMat[n, 2] = pre.M31 - item.M31;
                        leftMat[n + 1, 0] = pre.M12 - item.M12;
                        leftMat[n + 1, 1] = pre.M22 - item.M22;
                        leftMat[n + 1, 2] = pre.M32 - item.M32;
                        leftMat[n + 2, 0] = pre.M13 - item.M13;
                        leftMat[n + 2, 1] = pre.M23 - item.M23;
                        leftMat[n + 2, 2] = pre.M33 - item.M33;
                        rightMat[n, 0] = item.OffsetX - pre.OffsetX;
                        rightMat[n + 1, 0] = item.OffsetY - pre.OffsetY;
                        rightMat[n + 2, 0] = item.OffsetZ - pre.OffsetZ;
                    }

                    // After the loop pre holds the last pose, which later serves as the reference
                    // pose for the axis directions.
                    pre = item;
                    n += 3;
                }

                MatrixMxN matSrc = new MatrixMxN(leftMat);
                MatrixMxN matTarget = new MatrixMxN(rightMat);
                // Normal-equation solution p = (A^T A)^-1 A^T b; the product groups left to right,
                // so a 3x3 times 3xR result is then multiplied by the Rx1 column.
                MatrixMxN matSrcTrans = MatrixMxN.Transpose(matSrc); // matSrc(trans)
                MatrixMxN matSrc2Trans = MatrixMxN.Inverse(matSrcTrans * matSrc); // ( matSrc(trans) * matSrc )^-1
                MatrixMxN matRel = matSrc2Trans * matSrcTrans * matTarget; // 关系矩阵
                ret[0] = matRel[0, 0];
                ret[1] = matRel[1, 0];
                ret[2] = matRel[2, 0];

                // The solved point as a 3x1 column, reused to place it under the reference pose
                // and under mat1 and mat2.
                var xyz = new MatrixMxN(new double[,] { { ret[0] }, { ret[1] }, { ret[2] } });
                var rotate = new MatrixMxN(new double[,] { { pre.M11, pre.M21, pre.M31 }, { pre.M12, pre.M22, pre.M32 }, { pre.M13, pre.M23, pre.M33 } });
                // The world position of p under the last pose, built the same way as in _GetPtcp.
                var pp0 = rotate * xyz + new MatrixMxN(new double[,] { { pre.OffsetX }, { pre.OffsetY }, { pre.OffsetZ } });
                var p1 = _GetPtcp(mat1, xyz);
                var p2 = _GetPtcp(mat2, xyz);
                rotate = MatrixMxN.Inverse(rotate);
                // The move from the reference point to the mat1 point, expressed in the reference
                // pose's frame and divided by deltaX, gives the x direction; mat2 and deltaZ give
                // z in the same way.
                MatrixMxN dx = rotate * (p1 - pp0) / deltaX;
                MatrixMxN dz = rotate * (p2 - pp0) / deltaZ;
                System.Windows.Media.Media3D.Vector3D vx = new System.Windows.Media.Media3D.Vector3D(dx[0, 0], dx[1, 0], dx[2, 0]);
                System.Windows.Media.Media3D.Vector3D vz = new System.Windows.Media.Media3D.Vector3D(dz[0, 0], dz[1, 0], dz[2, 0]);
                // y is z cross x, so x, y and z form a right-handed set.
                var vy = System.Windows.Media.Media3D.Vector3D.CrossProduct(vz, vx);
                // The three directions become the matrix rows, the same layout GenMatrixByABC_ZXZ
                // produces, so CalcABC_ZXZ can read angles from it.
                System.Windows.Media.Media3D.Matrix3D matAxis = new System.Windows.Media.Media3D.Matrix3D(
                  vx.X, vx.Y, vx.Z, 0,
                  vy.X, vy.Y, vy.Z, 0,
                  vz.X, vz.Y, vz.Z, 0,
                  0, 0, 0, 1);
                double[] abc = new double[3];
                // abcFlag selects the negative sin B solution, matching the invert argument of
                // CalcABC_ZXZ.
                CalcABC_ZXZ(matAxis, abc, abcFlag);
                ret[3] = abc[0];
                ret[4] = abc[1];
                ret[5] = abc[2];
                return ret;
            }
            catch (System.Exception) { return null; }
        }

        /// <summary>
        /// Maps a 3x1 point through a pose as R*p + offset, with R read transposed, which equals
        /// Matrix3D's row-vector transform x' = x*M11 + y*M21 + z*M31 + OffsetX.
        /// </summary>
        private static MatrixMxN _GetPtcp(System.Windows.Media.Media3D.Matrix3D mat, MatrixMxN p)
        {
            var rotate = new MatrixMxN(new double[,] { { mat.M11, mat.M21, mat.M31 }, { mat.M12, mat.M22, mat.M32 }, { mat.M13, mat.M23, mat.M33 } });
            var move = new MatrixMxN(new double[,] { { mat.OffsetX }, { mat.OffsetY }, { mat.OffsetZ } });
            return rotate * p + move;
        }
    }
}
