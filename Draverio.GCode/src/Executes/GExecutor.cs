/*
 * Walks a parsed G-code program tree and turns it into an execution media of timed line, arc and
 * dwell motions. Along the way it keeps the machine's modal state (feed, units, plane, absolute or
 * incremental mode) and a table of named numeric variables. Execute drives an explicit stack of
 * GStackItem objects instead of recursing: each turn pops the top item, lets it yield the next
 * program object, then dispatches on that object's kind. Control blocks and Call, Exit, Continue
 * and Return only reshape the stack, assignments change variables, and action groups that leave
 * motion parameters add a motion. While Execute runs, every write through SetValueAndRecord is
 * also logged into the media against the running duration, and GetValue<T> evaluates conditions,
 * counts, names and arguments against the same variable table.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Media3D;

namespace Draverio.GCode.Executes
{
    /// <summary>
    /// Each Execute rebuilds the subroutine table, the stack, the motion parameters, the duration
    /// and the current position. Modal values such as FeedRate, WorkPlane and LocateMode, and the
    /// variable table, keep whatever they held before the call; only Reset puts the modal values
    /// back to their defaults.
    /// </summary>
    public class GExecutor : IGExecutor, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Names of the system variables the executor writes into the variable table. They are
        /// already lower case, which matters because GetValue and SetValue lower-case every name
        /// before using it as a key.
        /// </summary>
        internal const string _SYMBOL_Line = "_line";
        internal const string _SYMBOL_Motion_mode = "_motion_mode";
        internal const string _SYMBOL_Plane = "_plane";
        internal const string _SYMBOL_Ccomp = "_ccomp";
        internal const string _SYMBOL_Metric = "_metric";
        internal const string _SYMBOL_Imperial = "_imperial";
        internal const string _SYMBOL_Absolute = "_absolute";
        internal const string _SYMBOL_Incremental = "_incremental";
        internal const string _SYMBOL_Inverse_time = "_inverse_time";
        internal const string _SYMBOL_Units_per_minute = "_units_per_minute";
        internal const string _SYMBOL_Units_per_rev = "_units_per_rev";
        internal const string _SYMBOL_Coord_system = "_coord_system";
        internal const string _SYMBOL_Tool_offset = "_tool_offset";
        internal const string _SYMBOL_Retract_r_plane = "_retract_r_plane";
        internal const string _SYMBOL_Retract_old_z = "_retract_old_z";
        internal const string _SYMBOL_Spindle_rpm_mode = "_spindle_rpm_mode";
        internal const string _SYMBOL_Spindle_css_mode = "_spindle_css_mode";
        internal const string _SYMBOL_IJK_absolute_mode = "_ijk_absolute_mode";
        internal const string _SYMBOL_Lathe_diameter_mode = "_lathe_diameter_mode";
        internal const string _SYMBOL_Lathe_radius_mode = "_lathe_radius_mode";
        internal const string _SYMBOL_Spindle_on = "_spindle_on";
        internal const string _SYMBOL_Spindle_cw = "_spindle_cw";
        internal const string _SYMBOL_Mist = "_mist";
        internal const string _SYMBOL_Flood = "_flood";
        internal const string _SYMBOL_Speed_override = "_speed_override";
        internal const string _SYMBOL_Feed_override = "_feed_override";
        internal const string _SYMBOL_Adaptive_feed = "_adaptive_feed";
        internal const string _SYMBOL_Feed_hold = "_feed_hold";
        internal const string _SYMBOL_Feed = "_feed";
        internal const string _SYMBOL_Rpm = "_rpm";
        internal const string _SYMBOL_X = "_x";
        internal const string _SYMBOL_Y = "_y";
        internal const string _SYMBOL_Z = "_z";
        internal const string _SYMBOL_A = "_a";
        internal const string _SYMBOL_B = "_b";
        internal const string _SYMBOL_C = "_c";
        internal const string _SYMBOL_U = "_u";
        internal const string _SYMBOL_V = "_v";
        internal const string _SYMBOL_W = "_w";
        internal const string _SYMBOL_Current_tool = "_current_tool";
        internal const string _SYMBOL_Current_pocket = "_current_pocket";

        /// <summary>
        /// Variable table. Every key is lower case because all access goes through ToLower. A
        /// missing key reads back as null from GetValue(string) and as the type default from
        /// GetValue&lt;T&gt;.
        /// </summary>
        Dictionary<string, double> varvalues = new Dictionary<string, double>();
        /// <summary>
        /// Subroutine blocks found by FindSubs, keyed by the integer value of each Begin block's
        /// name; cleared and refilled at the start of each Execute.
        /// </summary>
        Dictionary<int, IGBlock> subs = new Dictionary<int, IGBlock>();

        /// <summary>
        /// Explicit execution stack whose last element is the top, popped once per turn of the
        /// Execute loop. Exit, Continue and Return cut it back to the nearest item whose CanBreak
        /// is true.
        /// </summary>
        List<GStackItem> stack = new List<GStackItem>();
        List<IGExternExecutor> externs = new List<IGExternExecutor>();

        /// <summary>
        /// The parameter and position objects must exist before Reset, because Reset reads
        /// initposition and its setters write system variables. No media is being filled yet, so
        /// those writes only set values in the table and log nothing.
        /// </summary>
        public GExecutor()
        {
            this.motionparams = new GMotionParams();
            this.initposition = new GPosition();
            this.currentposition = new GPosition();
            Reset();
        }
        /// <summary>
        /// Empties the variable table, the subroutine table and the stack.
        /// </summary>
        public void Dispose()
        {
            varvalues?.Clear();
            subs?.Clear();
            stack?.Clear();
        }

        public IList<IGExternExecutor> Externs { get => externs; }

        #region 参数、属性
        /// <summary>
        /// Running time at which the next motion starts; each motion adds its own time to it, and
        /// Execute sets it back to zero.
        /// </summary>
        double duration = 0;
        /// <summary>
        /// Media being filled by Execute, assigned before its loop and set back to null before it
        /// returns the media; while it is null, SetValueAndRecord changes values without logging
        /// them.
        /// </summary>
        IGExecutionMedia replaymedia;

        /// <summary>
        /// Motion parameters of the current action group; Execute replaces it with a fresh object
        /// before the loop and reads it after each group runs.
        /// </summary>
        GMotionParams motionparams;
        public GMotionParams MotionParams { get => motionparams; }
        IGMotionParams IGExecutor.MotionParams { get => MotionParams; }

        GPosition initposition;
        /// <summary>
        /// Start position for every Execute run, which works on a clone of it rather than on this
        /// object.
        /// </summary>
        public GPosition InitPosition { get => initposition; set { initposition = value; this.IvProp("InitPosition"); } }
        /// <summary>
        /// The interface setter casts, so assigning any IGPosition that is not a GPosition through
        /// IGExecutor throws an InvalidCastException.
        /// </summary>
        IGPosition IGExecutor.InitPosition { get => InitPosition; set => InitPosition = (GPosition)value; }

        /// <summary>
        /// Position the next motion starts from; after each accepted line or arc it takes that
        /// motion's end point through Load.
        /// </summary>
        GPosition currentposition;
        public GPosition CurrentPosition { get => currentposition; set { currentposition = value; this.IvProp("CurrentPosition"); } }
        IGPosition IGExecutor.CurrentPosition { get => CurrentPosition; set => CurrentPosition = (GPosition)value; }

        double feedrate;
        /// <summary>
        /// Setting the feed also writes it into _feed, so program expressions can read it and,
        /// during a run, the change is logged.
        /// </summary>
        public double FeedRate { get => feedrate; set => _SetFeedRate(value); }
        protected void _SetFeedRate(double value)
        {
            feedrate = value;
            SetValueAndRecord(_SYMBOL_Feed, value);
            this.IvProp("FeedRate");
        }

        double spindlespeed;
        public double SpindleSpeed { get => spindlespeed; set => _SetSpindleSpeed(value); }
        /// <summary>
        /// Unlike the other modal setters, this writes no system variable; it only updates the
        /// field and raises the change notice.
        /// </summary>
        protected void _SetSpindleSpeed(double value)
        {
            spindlespeed = value;
            this.IvProp("SpindleSpeed");
        }

        Enum_CoordinateUnit coodiunit;
        public Enum_CoordinateUnit CoodiUnit { get => coodiunit; set => _SetCoordUnit(value); }
        /// <summary>
        /// Keeps _imperial and _metric as a pair of flags with exactly one of them 1; any value
        /// other than Imperial counts as metric.
        /// </summary>
        protected void _SetCoordUnit(Enum_CoordinateUnit value)
        {
            coodiunit = value;
            if (coodiunit == Enum_CoordinateUnit.Imperial)
            {
                SetValueAndRecord(_SYMBOL_Imperial, 1);
                SetValueAndRecord(_SYMBOL_Metric, 0);
            }
            else
            {
                SetValueAndRecord(_SYMBOL_Imperial, 0);
                SetValueAndRecord(_SYMBOL_Metric, 1);
            }
            this.IvProp("CoordUnit");
        }

        Enum_MotionState state;
        /// <summary>
        /// Motion mode that decides how Execute turns an action group's parameters into a motion:
        /// rapid or feed line, clockwise or counterclockwise arc. Any other value adds no motion.
        /// </summary>
        public Enum_MotionState State { get => state; set { state = value; this.IvProp("State"); } }

        Enum_WorkPlane workplane;
        public Enum_WorkPlane WorkPlane { get => workplane; set => _SetWorkPlane(value); }
        /// <summary>
        /// Stores the plane in _plane as one of three fixed codes; a value outside the three cases
        /// updates the field but leaves _plane as it was.
        /// </summary>
        protected void _SetWorkPlane(Enum_WorkPlane value)
        {
            workplane = value;
            switch (workplane)
            {
                case Enum_WorkPlane.XY:
                    SetValueAndRecord(_SYMBOL_Plane, 170);
                    break;
                case Enum_WorkPlane.XZ:
                    SetValueAndRecord(_SYMBOL_Plane, 180);
                    break;
                case Enum_WorkPlane.YZ:
                    SetValueAndRecord(_SYMBOL_Plane, 190);
                    break;
            }
            this.IvProp("WorkPlane");
        }

        Enum_AbsOrRel locatemode;
        public Enum_AbsOrRel LocateMode { get => locatemode; set => _SetLocateMode(value); }
        /// <summary>
        /// Keeps _absolute and _incremental as exclusive 1/0 flags; any value other than Absolute
        /// selects incremental.
        /// </summary>
        protected void _SetLocateMode(Enum_AbsOrRel value)
        {
            locatemode = value;
            if (locatemode == Enum_AbsOrRel.Absolute)
            {
                SetValueAndRecord(_SYMBOL_Absolute, 1);
                SetValueAndRecord(_SYMBOL_Incremental, 0);
            }
            else
            {
                SetValueAndRecord(_SYMBOL_Absolute, 0);
                SetValueAndRecord(_SYMBOL_Incremental, 1);
            }
            this.IvProp("LocateMode");
        }

        Enum_AbsOrRel centerlocatemode;
        public Enum_AbsOrRel CenterLocateMode { get => centerlocatemode; set => _SetCenterLocateMode(value); }
        /// <summary>
        /// Only the single flag _ijk_absolute_mode is kept: 0 for Relative, 1 for anything else.
        /// Execute's arc code reads CenterLocateMode to decide whether I, J and K are added to the
        /// current position or taken as the center itself.
        /// </summary>
        protected void _SetCenterLocateMode(Enum_AbsOrRel value)
        {
            centerlocatemode = value;
            if (centerlocatemode == Enum_AbsOrRel.Relative)
            {
                SetValueAndRecord(_SYMBOL_IJK_absolute_mode, 0);
            }
            else
            {
                SetValueAndRecord(_SYMBOL_IJK_absolute_mode, 1);
            }
            this.IvProp("CenterLocateMode");
        }

        bool isdwell;
        /// <summary>
        /// When true as an action group with parameters finishes, Execute handles that group as a
        /// dwell and clears the flag, so it applies to one such group only.
        /// </summary>
        public bool IsDwell { get => isdwell; set { isdwell = value; this.IvProp("IsDwell"); } }

        bool? movemode;
        /// <summary>
        /// Tri-state, where only false changes output: it marks linear feed moves as rapid. Null
        /// and true leave them as feed moves.
        /// </summary>
        public bool? MoveMode { get => movemode; set { movemode = value; this.IvProp("MoveMode"); } }
        #endregion
        #region 方法
        /// <summary>
        /// Restores the modal defaults: feed 50, spindle 0, metric units, motion state Invalid, XY
        /// plane, absolute positions, relative arc centers, no dwell and no move mode. Each setter
        /// writes its system variables and raises PropertyChanged; other variables in the table are
        /// kept.
        /// </summary>
        public void Reset()
        {
            this.CurrentPosition = initposition;
            this.FeedRate = 50;
            this.SpindleSpeed = 0;
            this.CoodiUnit = Enum_CoordinateUnit.Metric;
            this.State = Enum_MotionState.Invalid;
            this.WorkPlane = Enum_WorkPlane.XY;
            this.LocateMode = Enum_AbsOrRel.Absolute;
            this.CenterLocateMode = Enum_AbsOrRel.Relative;
            this.IsDwell = false;
            this.MoveMode = null;

        }
        /// <summary>
        /// Reads a variable by case-insensitive name. Null, empty or blank names and unknown names
        /// give null rather than throwing.
        /// </summary>
        public double? GetValue(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return default;
            }
            name = name.ToLower();
            double tempvalue;
            if (varvalues.TryGetValue(name, out tempvalue))
            {
                return tempvalue;
            }
            return default;
        }
        /// <summary>
        /// A null value deletes the variable, and deleting one that is missing does nothing; any
        /// other value adds or overwrites. For example, SetValue("Foo", 2) followed by
        /// GetValue("FOO") gives 2.
        /// </summary>
        public void SetValue(string name, double? value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            name = name.ToLower();

            if (!value.HasValue)
            {
                if (varvalues.ContainsKey(name))
                {
                    varvalues.Remove(name);
                    return;
                }
            }
            else
            {
                if (varvalues.ContainsKey(name))
                {
                    varvalues[name] = value.Value;
                    return;
                }
                varvalues.Add(name, value.Value);
            }

        }
        /// <summary>
        /// Does the same write as SetValue. While Execute is filling a media, it then appends a
        /// change entry with the current duration, the value and the causing motion (null for plain
        /// assignments) to that variable's list, creating the list on first use. Deletions through
        /// a null value change the table but are never logged.
        /// </summary>
        public void SetValueAndRecord(string name, double? value, IGMotion motion = null)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            // Lower-casing here keeps the record key equal to the table key that SetValue uses.
            name = name.ToLower();
            SetValue(name, value);
            if (replaymedia is not null && value is not null)
            {
                GVariableChange vc = new GVariableChange(duration, value.Value, motion);
                IList<IGVariableChange> listchanges = null;
                if (!replaymedia.VariableRecords.TryGetValue(name, out listchanges))
                {
                    listchanges = new List<IGVariableChange>();
                    replaymedia.VariableRecords.Add(name, listchanges);
                }
                listchanges.Add(vc);
            }
        }
        /// <summary>
        /// Logs the end point P1 of a motion into the six axis variables _x, _y, _z, _a, _b and _c,
        /// each entry tagged with the motion. Execute calls this after adding the motion's time, so
        /// the entries carry the motion's end time.
        /// </summary>
        public void MotionRecord(IGMotion motion)
        {
            SetValueAndRecord(_SYMBOL_X, motion.P1.X, motion);
            SetValueAndRecord(_SYMBOL_Y, motion.P1.Y, motion);
            SetValueAndRecord(_SYMBOL_Z, motion.P1.Z, motion);

            SetValueAndRecord(_SYMBOL_A, motion.P1.A, motion);
            SetValueAndRecord(_SYMBOL_B, motion.P1.B, motion);
            SetValueAndRecord(_SYMBOL_C, motion.P1.C, motion);
        }
        /// <summary>获取一个值</summary>
        /// <typeparam name="T">所获取值的类型</typeparam>
        public T GetValue<T>(IGObject obj)
        {
            // Evaluates an expression tree recursively. Only double, int and bool are produced.
            // Any other T, an operator with an empty operand list, an operator not listed, or an
            // object of another kind falls through to default at the end.
            if (obj is IGExpr expr)
            {
                switch (expr.Operator)
                {
                    // Logical operators fold left over all operands, each first turned into bool,
                    // where non-zero is true. XOr over three true operands gives true, since
                    // true^true^true is true.
                    case Enum_GOperator.And:
                    case Enum_GOperator.Or:
                    case Enum_GOperator.XOr:
                        {
                            if (expr.Count > 0)
                            {
                                bool value = GetValue<bool>(expr[0]);
                                for (int i = 1; i < expr.Count; i++)
                                {
                                    bool tempvalue = GetValue<bool>(expr[i]);
                                    switch (expr.Operator)
                                    {
                                        case Enum_GOperator.And:
                                            value &= tempvalue;
                                            break;
                                        case Enum_GOperator.Or:
                                            value |= tempvalue;
                                            break;
                                        case Enum_GOperator.XOr:
                                            value ^= tempvalue;
                                            break;
                                    }
                                }
                                if (typeof(T) == typeof(double))
                                {
                                    return (T)(object)(value ? 1.0 : 0.0);
                                }
                                if (typeof(T) == typeof(int))
                                {
                                    return (T)(object)(value ? 1 : 0);
                                }
                                if (typeof(T) == typeof(bool))
                                {
                                    return (T)(object)value;
                                }
                            }
                        }
                        break;
                    case Enum_GOperator.Equal:
                    case Enum_GOperator.NotEqual:
                    case Enum_GOperator.LessThan:
                    case Enum_GOperator.GreaterThan:
                    case Enum_GOperator.LessThanOrEqual:
                    case Enum_GOperator.GreaterThanOrEqual:
                        // Comparisons use only the first two operands, compared as doubles with
                        // exact equality; fewer than two operands yields default.
                        if (expr.Count >= 2)
                        {
                            double value = GetValue<double>(expr[0]);
                            double tempvalue = GetValue<double>(expr[1]);
                            bool rtn = false;
                            switch (expr.Operator)
                            {
                                case Enum_GOperator.Equal:
                                    rtn = value == tempvalue;
                                    break;
                                case Enum_GOperator.NotEqual:
                                    rtn = value != tempvalue;
                                    break;
                                case Enum_GOperator.LessThan:
                                    rtn = value < tempvalue;
                                    break;
                                case Enum_GOperator.LessThanOrEqual:
                                    rtn = value <= tempvalue;
                                    break;
                                case Enum_GOperator.GreaterThan:
                                    rtn = value > tempvalue;
                                    break;
                                case Enum_GOperator.GreaterThanOrEqual:
                                    rtn = value >= tempvalue;
                                    break;
                            }
                            if (typeof(T) == typeof(double))
                            {
                                return (T)(object)(rtn ? 1.0 : 0.0);
                            }
                            if (typeof(T) == typeof(int))
                            {
                                return (T)(object)(rtn ? 1 : 0);
                            }
                            if (typeof(T) == typeof(bool))
                            {
                                return (T)(object)rtn;
                            }
                        }
                        break;
                    // Arithmetic folds left in double: Subtraction on 10, 3, 2 gives 5, and Power
                    // on 2, 3, 2 gives (2^3)^2 = 64. A single operand returns itself. Division by
                    // zero follows IEEE rules and gives infinity or NaN rather than throwing.
                    case Enum_GOperator.Add:
                    case Enum_GOperator.Subtraction:
                    case Enum_GOperator.Multiply:
                    case Enum_GOperator.Divide:
                    case Enum_GOperator.Power:
                        {
                            if (expr.Count > 0)
                            {
                                double value = GetValue<double>(expr[0]);
                                for (int i = 1; i < expr.Count; i++)
                                {
                                    double tempvalue = GetValue<double>(expr[i]);
                                    switch (expr.Operator)
                                    {
                                        case Enum_GOperator.Add:
                                            value += tempvalue;
                                            break;
                                        case Enum_GOperator.Subtraction:
                                            value -= tempvalue;
                                            break;
                                        case Enum_GOperator.Multiply:
                                            value *= tempvalue;
                                            break;
                                        case Enum_GOperator.Divide:
                                            value /= tempvalue;
                                            break;
                                        case Enum_GOperator.Power:
                                            value = Math.Pow(value, tempvalue);
                                            break;
                                    }
                                }
                                if (typeof(T) == typeof(double))
                                {
                                    return (T)(object)(value);
                                }
                                if (typeof(T) == typeof(int))
                                {
                                    // The cast to int truncates toward zero, so 2.9 becomes 2 and
                                    // -2.9 becomes -2.
                                    return (T)(object)((int)value);
                                }
                                if (typeof(T) == typeof(bool))
                                {
                                    return (T)(object)(value != 0);
                                }
                            }
                        }
                        break;
                    // Modulo works on operands already truncated to int and skips any zero
                    // divisor. So 17, 5 gives 2, 7, 0 gives 7, and 7.9, 2 is taken as 7, 2 and
                    // gives 1.
                    case Enum_GOperator.Module:
                        {
                            if (expr.Count > 0)
                            {
                                int value = GetValue<int>(expr[0]);
                                for (int i = 1; i < expr.Count; i++)
                                {
                                    int tempvalue = GetValue<int>(expr[i]);
                                    switch (expr.Operator)
                                    {
                                        case Enum_GOperator.Module:
                                            if (tempvalue != 0)
                                            {
                                                value %= tempvalue;
                                            }
                                            break;
                                    }
                                }
                                if (typeof(T) == typeof(double))
                                {
                                    return (T)(object)((double)value);
                                }
                                if (typeof(T) == typeof(int))
                                {
                                    return (T)(object)(value);
                                }
                                if (typeof(T) == typeof(bool))
                                {
                                    return (T)(object)(value != 0);
                                }
                            }
                        }
                        break;
                }
            }
            else if (obj is IGConst con)
            {
                // A constant is read as double and converted the same way as the results above; as
                // bool it is true for any non-zero value.
                if (typeof(T) == typeof(double))
                {
                    return (T)(object)(con.GetDouble());
                }
                if (typeof(T) == typeof(int))
                {
                    return (T)(object)((int)con.GetDouble());
                }
                if (typeof(T) == typeof(bool))
                {
                    return (T)(object)(con.GetDouble() != 0);
                }
            }
            else if (obj is IGIntConst iintcon)
            {
                // An integer constant is widened to double or passed through unchanged as int.
                if (typeof(T) == typeof(double))
                {
                    return (T)(object)((double)iintcon.GetInt());
                }
                if (typeof(T) == typeof(int))
                {
                    return (T)(object)(iintcon.GetInt());
                }
                if (typeof(T) == typeof(bool))
                {
                    return (T)(object)(iintcon.GetInt() != 0);
                }
            }
            else if (obj is IGSymbol sym)
            {
                // A symbol looks its name up in the variable table; an unset variable yields
                // default, that is 0 or false, rather than an error.
                double? result = GetValue(sym.Symbol);
                if (!result.HasValue)
                {
                    return default;
                }
                if (typeof(T) == typeof(double))
                {
                    return (T)(object)(result.Value);
                }
                if (typeof(T) == typeof(int))
                {
                    return (T)(object)((int)result.Value);
                }
                if (typeof(T) == typeof(bool))
                {
                    return (T)(object)(result.Value != 0);
                }
            }
            else if (obj is IGNegative neg)
            {
                // Negation always goes through double, so an int result is the negated value
                // truncated, as in -(2.5) giving -2.
                double value = -GetValue<double>(neg.Value);
                if (typeof(T) == typeof(double))
                {
                    return (T)(object)(value);
                }
                if (typeof(T) == typeof(int))
                {
                    return (T)(object)((int)value);
                }
                if (typeof(T) == typeof(bool))
                {
                    return (T)(object)(value != 0);
                }
            }
            return default;
        }
        /// <summary>判断两个double是否相等</summary>
        public bool IsEqual(double d0, double d1) => IsEqual(d0, d1, 0.0001);
        /// <summary>判断两个double是否相等</summary>
        public bool IsEqual(double d0, double d1, double eplison)
        {
            // The tolerance is inclusive: with the default 0.0001, two values exactly 0.0001 apart
            // still count as equal.
            return Math.Abs(d1 - d0) <= eplison;
        }

        /// <summary>
        /// Runs a program from the start and returns a new media with the motions it produces; a
        /// program whose root is not a block gives that media back empty.
        /// </summary>
        public IGExecutionMedia Execute(IGProgram prog, bool is2d)
        {
            IGExecutionMedia rtn = new GExecutionMedia(false, is2d);
            List<int> spindics = new List<int>();
            IGBlock rootblock = prog.Root as IGBlock;
            IGObject obj = rootblock;
            if (rootblock is null)
            {
                return rtn;
            }
            int indexbeg = 0;

            replaymedia = rtn;
            // When the root's direct children include at least two start/end markers, execution
            // begins just after the first one; otherwise it begins at child 0. Either way,
            // reaching any start/end object ends the run.
            for (int i = 0; i < rootblock.Count; i++)
            {
                if (rootblock[i] is IGStartAndEnd)
                {
                    spindics.Add(i);
                }
            }
            if (spindics.Count() >= 2)
            {
                indexbeg = spindics[0] + 1;
            }
            // Subroutines are collected before anything runs, so a Call can reach a Begin block
            // that appears later in the program.
            subs.Clear();
            this.FindSubs(rootblock);

            stack.Clear();
            stack.Add(new GBlockNext(rootblock, indexbeg));
            // Fresh motion parameters, zero time and a clone of the initial position. These are
            // assigned to the fields directly, so no PropertyChanged is raised for them.
            motionparams = new GMotionParams();
            duration = 0;
            currentposition = initposition.Clone();
            // Each turn pops the top item, lets Next place the next program object in obj and
            // After work on the remaining stack, then handles obj. The loop ends when the stack is
            // empty, when Next yields null or a start/end marker, or when Stop clears the stack.
            while (stack.Count() > 0)
            {
                var bt = stack.LastOrDefault();
                stack.RemoveAt(stack.Count() - 1);
                bt.Next(this, ref obj);
                bt.After(this, stack);
                if (obj is null || obj is IGStartAndEnd)
                {
                    break;
                }
                // Comments produce nothing and only advance the walk.
                if (obj is IGComment)
                {
                    continue;
                }
                // A block whose head is a control word pushes a GBlockNext from index 1, past the
                // head, when its body should run; other blocks push one from index 0.
                if (obj is IGBlock block)// 块
                {
                    var gcode = block.Head?.E;
                    if (gcode.HasValue)
                    {
                        switch (gcode.Value)
                        {
                            case Enum_GO.If:
                                {
                                    // The true branch spans index 1 up to the child before the
                                    // first entry of SpIndics, or up to the last child when there
                                    // is none. The range is used only to avoid pushing an empty
                                    // branch; the GBlockNext receives just its start. Example:
                                    // Count 6 with SpIndics [3] gives the range 1..2.
                                    if (GetValue<bool>(block.Head.Operand))
                                    {
                                        int index1 = 1;
                                        int index2 = block.Count - 1;
                                        if (block.SpIndics.Count() > 0)
                                        {
                                            index2 = block.SpIndics[0] - 1;
                                        }
                                        if (index1 <= index2)
                                        {
                                            stack.Add(new GBlockNext(block, index1));
                                        }
                                    }
                                    else
                                    {
                                        // When the If condition is false, the markers are tried in
                                        // order. The first Else, or the first ElseIf whose
                                        // condition holds, starts its branch at the child after
                                        // the marker, and no later condition is evaluated. With
                                        // Count 6 and an Else at 3, the branch starts at 4 and
                                        // ends at 5.
                                        for (int i = 0; i < block.SpIndics.Count(); i++)
                                        {
                                            int index = block.SpIndics[i];
                                            int branchbeg = index + 1;
                                            int indexend = block.Count - 1;
                                            if (i + 1 < block.SpIndics.Count())
                                            {
                                                indexend = block.SpIndics[i + 1] - 1;
                                            }

                                            // A marker that is not an IGO, or an ElseIf whose
                                            // condition is false, is passed over; if none matches,
                                            // nothing is pushed and the block is skipped.
                                            if (block[index] is IGO go0)
                                            {
                                                if (go0.E == Enum_GO.Else ||
                                               go0.E == Enum_GO.ElseIf && GetValue<bool>(go0.Operand))
                                                {
                                                    if (branchbeg <= indexend)
                                                    {
                                                        stack.Add(new GBlockNext(block, branchbeg));
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case Enum_GO.While:
                                {
                                    // The body is entered only when the condition holds at this
                                    // point and the block has more than two children; otherwise
                                    // the whole block is skipped.
                                    if (GetValue<bool>(block.Head.Operand))
                                    {
                                        if (block.Count > 2) // 有内部块、能进入循环
                                        {
                                            stack.Add(new GBlockNext(block, 1));
                                        }
                                    }
                                }
                                break;
                            case Enum_GO.Do:
                                {
                                    // Unlike While, the body is entered without evaluating the
                                    // head operand at all, as long as the block has more than two
                                    // children.
                                    if (block.Count > 2) // 有内部块、能进入循环
                                    {
                                        stack.Add(new GBlockNext(block, 1));
                                    }
                                }
                                break;
                            case Enum_GO.Repeat:
                                {
                                    // The count is the head operand truncated to int, so 0 or a
                                    // negative count skips the body. A count of 3 pushes a GRepeat
                                    // with tick 0 and maximum 3 around a GBlockNext from index 1.
                                    // Here two children are enough, one fewer than While and Do
                                    // require.
                                    if (block.Count >= 2) // 有内部块
                                    {
                                        int count = GetValue<int>(block.Head.Operand);
                                        if (count > 0)
                                        {
                                            stack.Add(new GRepeat(new GBlockNext(block, 1), 0, count));
                                        }
                                    }
                                }
                                break;
                            // A Begin block met in the normal flow runs its body inline from index
                            // 1; it is also reachable through subs by Call.
                            case Enum_GO.Begin:
                                {
                                    if (block.Count > 2)
                                    {
                                        stack.Add(new GBlockNext(block, 1));
                                    }
                                }
                                break;
                            // Other heads, and blocks without a head below, push the whole block
                            // from index 0 whenever it has any children.
                            default:
                                if (block.Count > 0)
                                {
                                    stack.Add(new GBlockNext(block, 0));
                                }
                                break;
                        }
                    }
                    else
                    {
                        if (block.Count > 0)
                        {
                            stack.Add(new GBlockNext(block, 0));
                        }
                    }
                }
                else if (obj is IGO go)
                {
                    // An IGO without a code value is ignored.
                    var gcode = go?.E;
                    if (!gcode.HasValue)
                    {
                        continue;
                    }
                    switch (gcode.Value)
                    {
                        case Enum_GO.Call:
                            {
                                // Arguments become numbered variables "1", "2" and so on,
                                // evaluated and stored one at a time. An argument that reads
                                // variable 1 therefore already sees the value just given to the
                                // first argument. The previous values, null for unset ones, are
                                // kept in oldvalues.
                                if (go.Operand is IGArguments ags)
                                {
                                    List<double?> oldvalues = new List<double?>();
                                    List<double> values = new List<double>();
                                    for (int i = 0; i < ags.Count; i++)
                                    {
                                        oldvalues.Add(GetValue($"{i + 1}"));
                                        values.Add(GetValue<double>(ags[i]));
                                        SetValueAndRecord($"{i + 1}", values[i]);
                                    }
                                    // The item currently on top of the stack is wrapped in a
                                    // GCallRestore holding those previous values. A GRepeat keeps
                                    // its tick and maximum and stays outermost, with the wrapper
                                    // going around its inner item. With an empty stack, no wrapper
                                    // is made.
                                    if (stack.Count() > 0)
                                    {
                                        GStackItem lastitem = stack.LastOrDefault();
                                        if (lastitem is GRepeat rep)
                                        {
                                            stack[stack.Count() - 1] = new GRepeat(new GCallRestore(rep.BaseItem, oldvalues), rep.Tick, rep.TickMax);
                                        }
                                        else
                                        {
                                            stack[stack.Count() - 1] = new GCallRestore(lastitem, oldvalues);
                                        }
                                    }
                                }
                                // The subroutine is looked up by the integer value of the call
                                // name; an unknown name pushes nothing further.
                                int hashcode = GetValue<int>(go.Name);
                                IGBlock subblock = null;
                                if (!subs.TryGetValue(hashcode, out subblock))
                                {
                                    break;
                                }
                                // GBlockReturn goes above the wrapped item, so it is popped before
                                // that item.
                                stack.Add(new GBlockReturn(subblock));
                            }
                            break;
                        case Enum_GO.Exit:
                            {
                                // Finds the nearest item from the top whose CanBreak is true and
                                // removes it together with everything above it; with no such item,
                                // the stack is left alone. For a stack [root, loop, inner] where
                                // only loop can break, only root remains.
                                int i = stack.Count() - 1;
                                for (; i >= 0; i--)
                                {
                                    if (stack[i].CanBreak())
                                    {
                                        break;
                                    }
                                }
                                if (i < 0)
                                {
                                    break;
                                }
                                stack.RemoveRange(i, stack.Count() - i);
                            }
                            break;
                        case Enum_GO.Continue:
                            {
                                // Uses the same search as Exit, but first asks the found item for
                                // its continuation through Continue. That result then replaces the
                                // found item and everything above it as the new top.
                                int i = stack.Count() - 1;
                                for (; i >= 0; i--)
                                {
                                    if (stack[i].CanBreak())
                                    {
                                        break;
                                    }
                                }
                                if (i < 0)
                                {
                                    break;
                                }
                                GStackItem item = stack[i].Continue(this);
                                stack.RemoveRange(i, stack.Count() - i);
                                stack.Add(item);
                            }
                            break;
                        case Enum_GO.Return:
                            {
                                // Uses the same search again, but with no breakable item the index
                                // falls back to 0. That empties the whole stack and so ends the
                                // run.
                                int i = stack.Count() - 1;
                                for (; i >= 0; i--)
                                {
                                    if (stack[i].CanBreak())
                                    {
                                        break;
                                    }
                                }
                                if (i < 0)
                                {
                                    i = 0;
                                }
                                stack.RemoveRange(i, stack.Count() - i);
                            }
                            break;
                    }
                }
                else if (obj is IGAssign iassign)
                {
                    // The right side is evaluated as double first. A symbol target is stored under
                    // its name and an integer-constant target under its Text; any other target is
                    // evaluated but stores nothing.
                    double value = GetValue<double>(iassign.Value);
                    if (iassign.Variable is IGSymbol symbol)
                    {
                        SetValueAndRecord(symbol.Symbol, value);
                    }
                    if (iassign.Variable is IGIntConst iintcon)
                    {
                        SetValueAndRecord(iintcon.Text, value);
                    }
                }
                else if (obj is IGActionGroup ag)
                {
                    // The group runs against this executor and may change modal state and the
                    // motion parameters; a motion is considered only when the parameters are not
                    // empty afterwards.
                    ag.Execute(this);
                    if (!this.motionparams.IsEmpty)
                    {
                        // The end point is a normalized copy of the current position loaded with
                        // the parameters, so the current position stays untouched until a motion
                        // is accepted.
                        motionparams.Normalize(this);
                        GPosition nextposition = this.currentposition.Clone();
                        nextposition.Load(this.motionparams);
                        // A dwell needs a P value and an end point equal to the current position;
                        // P times 1000 is added to the time, so P 2 adds 2000. A dwell that also
                        // moves, or has no positive P, adds nothing and leaves the position where
                        // it was.
                        if (IsDwell)
                        {
                            IsDwell = false;
                            if (motionparams.P.HasValue && nextposition == currentposition)
                            {
                                double duradelt = motionparams.P.Value * 1000.0;
                                if (duradelt > 0.0)
                                {
                                    GDwellMotion dm = new GDwellMotion(ag, duration, duration + duradelt, nextposition);
                                    rtn.Motions.Add(dm);
                                    duration += duradelt;
                                    MotionRecord(dm);
                                }
                            }
                        }
                        else
                        {
                            // Rapid moves ignore FeedRate and use the fixed rate 5000/60, about
                            // 83.33; every other state uses FeedRate. The zero check runs before
                            // the state is looked at, so a feed within 0.0001 of zero throws in
                            // any state.
                            double feedrate = State == Enum_MotionState.RapidMove ? 5000.0 / 60.0 : this.FeedRate;
                            if (IsEqual(feedrate, 0))
                            {
                                throw new GCodeException(GCodeErrorCode.FeedRate_Zero);
                            }
                            switch (this.State)
                            {
                                case Enum_MotionState.RapidMove:
                                case Enum_MotionState.LinearFeed:
                                    {
                                        // A line needs at least one of X, Y or Z in the parameters
                                        // and a non-zero distance, else nothing is added. Time is
                                        // distance * 1000 / rate: 10 units at feed 50 take 200,
                                        // and as a rapid 10 * 1000 / 83.33 = 120.
                                        if (!motionparams.HasXYZ)
                                        {
                                            break;
                                        }
                                        double dist = nextposition.DistanceFrom(currentposition);
                                        if (dist == 0)
                                        {
                                            break;
                                        }
                                        double duradelt = dist * 1000 / feedrate;
                                        GLineMotion m = new GLineMotion(ag, duration, duration + duradelt, currentposition, nextposition);
                                        // A feed move is flagged rapid as well when MoveMode is
                                        // exactly false.
                                        if (State == Enum_MotionState.RapidMove)
                                        {
                                            m.IsRapidMove = true;
                                        }
                                        else if (MoveMode == false)
                                        {
                                            m.IsRapidMove = true;
                                        }
                                        rtn.Motions.Add(m);
                                        // The position advances and the duration grows before
                                        // MotionRecord, so the logged axis values carry the
                                        // motion's end time.
                                        currentposition.Load(nextposition);
                                        duration += duradelt;
                                        MotionRecord(m);
                                    }
                                    break;
                                case Enum_MotionState.ArcCW:
                                case Enum_MotionState.ArcCCW:
                                    {
                                        // The arc geometry uses Point3D copies, with the end point
                                        // set to the start's level along the plane normal.
                                        // nextposition keeps its given value, so the motion and
                                        // the new current position can still change that
                                        // coordinate.
                                        double anglegap = 0;
                                        Point3D center = new Point3D();
                                        Vector3D normalvector = new Vector3D();
                                        Point3D curpoint = currentposition.ToPoint3D();
                                        Point3D nextpoint = nextposition.ToPoint3D();
                                        bool valid = false;
                                        // For clockwise arcs, the normal is the negative axis
                                        // across the plane, such as (0,0,-1) in XY; it is flipped
                                        // for counterclockwise ones. Both the long-way test and
                                        // the R center depend on it.
                                        switch (WorkPlane)
                                        {
                                            case Enum_WorkPlane.XY:
                                                normalvector = new Vector3D(0, 0, -1);
                                                nextpoint.Z = curpoint.Z;
                                                break;
                                            case Enum_WorkPlane.XZ:
                                                normalvector = new Vector3D(0, -1, 0);
                                                nextpoint.Y = curpoint.Y;
                                                break;
                                            case Enum_WorkPlane.YZ:
                                                normalvector = new Vector3D(-1, 0, 0);
                                                nextpoint.X = curpoint.X;
                                                break;
                                        }
                                        if (this.State == Enum_MotionState.ArcCCW)
                                        {
                                            normalvector = -normalvector;
                                        }
                                        if (motionparams.HasOffsets)
                                        {
                                            if (!(motionparams.I.HasValue && WorkPlane == Enum_WorkPlane.YZ || // I不为空、工作平面为YZ
                                                 motionparams.J.HasValue && WorkPlane == Enum_WorkPlane.XZ || // J不为空、工作平面为XZ
                                                 motionparams.K.HasValue && WorkPlane == Enum_WorkPlane.XY))  // K不为空、工作平面为XY
                                            {
                                                valid = true;
                                                if (CenterLocateMode == Enum_AbsOrRel.Relative)
                                                {
                                                    center.X = this.currentposition.X + (motionparams.I.GetValueOrDefault()); // 圆心相对坐标，加法
                                                    center.Y = this.currentposition.Y + (motionparams.J.GetValueOrDefault());
                                                    center.Z = this.currentposition.Z + (motionparams.K.GetValueOrDefault());
                                                }
                                                else
                                                {
                                                    center.X = (motionparams.I.GetValueOrDefault()); // 圆心绝对坐标
                                                    center.Y = (motionparams.J.GetValueOrDefault());
                                                    center.Z = (motionparams.K.GetValueOrDefault());
                                                }
                                                // No X, Y or Z at all, both in-plane axes missing,
                                                // or an end equal to the start gives a full circle
                                                // of 360 degrees.
                                                if (!motionparams.HasXYZ || (
                                                    !motionparams.X.HasValue && !motionparams.Y.HasValue && WorkPlane == Enum_WorkPlane.XY || // X和Y为空、工作平面为XY 
                                                    !motionparams.X.HasValue && !motionparams.Z.HasValue && WorkPlane == Enum_WorkPlane.XZ || // X和Z为空、工作平面为XZ
                                                    !motionparams.Y.HasValue && !motionparams.Z.HasValue && WorkPlane == Enum_WorkPlane.YZ))
                                                {// 闭环
                                                    anglegap = 360;
                                                }
                                                else if (curpoint == nextpoint)
                                                {// 闭环
                                                    anglegap = 360;
                                                }
                                                else
                                                {
                                                    // AngleBetween gives 0 to 180 degrees, and the cross
                                                    // of v2+v1 and v1-v2 equals twice v2 x v1; when it
                                                    // points with the normal, the long way round is
                                                    // taken. Example: XY clockwise, center (0,0), start
                                                    // (1,0), end (0,1). The gap is 90 and the cross
                                                    // (0,0,-2) matches (0,0,-1), so the gap becomes 270;
                                                    // counterclockwise it stays 90.
                                                    Vector3D v1 = curpoint - center;
                                                    Vector3D v2 = nextpoint - center;
                                                    anglegap = Vector3D.AngleBetween(v1, v2);
                                                    Vector3D v = Vector3D.CrossProduct(v2 + v1, v1 - v2);
                                                    if (v.X * normalvector.X >= 0 && v.Y * normalvector.Y >= 0 && v.Z * normalvector.Z >= 0)
                                                    {
                                                        anglegap = 360 - anglegap;
                                                    }
                                                }
                                            }
                                        }
                                        else if (motionparams.HasR && motionparams.HasXYZ)// R不为空
                                        {
                                            // An R arc needs some X, Y or Z and at least one
                                            // in-plane axis for the current plane, as checked by
                                            // the three nested tests, plus an end that differs
                                            // from the start. A full circle therefore cannot be
                                            // given through R.
                                            if (motionparams.X.HasValue || motionparams.Y.HasValue || WorkPlane != Enum_WorkPlane.XY) //X和Y不同时为空，或者，工作平面不为XY
                                            {
                                                if (motionparams.X.HasValue || motionparams.Z.HasValue || WorkPlane != Enum_WorkPlane.XZ)
                                                {
                                                    if (motionparams.Y.HasValue || motionparams.Z.HasValue || WorkPlane != Enum_WorkPlane.YZ)
                                                    {
                                                        if (curpoint != nextpoint)
                                                        {
                                                            Vector3D vc = nextpoint - curpoint;
                                                            Vector3D cross = Vector3D.CrossProduct(vc, normalvector);
                                                            cross.Normalize();
                                                            double dist = Math.Sqrt(motionparams.R.Value * motionparams.R.Value - vc.LengthSquared / 4.0);
                                                            // The center lies on the chord's perpendicular
                                                            // bisector, dist from the midpoint, opposite the
                                                            // cross of chord and normal for a positive R and
                                                            // along it for a negative R. Example: XY clockwise
                                                            // from (0,0) to (2,0) with R 1.4142 gives dist 1,
                                                            // cross direction (0,1,0), center (1,-1) and a gap
                                                            // of 90 degrees.
                                                            center = curpoint + vc / 2 - (Math.Sign(motionparams.R.Value) * dist * cross);
                                                            anglegap = Vector3D.AngleBetween(curpoint - center, nextpoint - center);
                                                            // A negative R puts the center on the other side and
                                                            // takes the long arc. In the example above, R
                                                            // -1.4142 gives center (1,1) and a gap of 270
                                                            // degrees.
                                                            if (motionparams.R.Value < 0)
                                                            {
                                                                anglegap = 360 - anglegap;
                                                            }
                                                            valid = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // An arc whose geometry was rejected adds no motion, no
                                        // time and no log entries, and leaves the position
                                        // unchanged.
                                        if (valid)
                                        {
                                            // An integer P adds P-1 extra full turns, so P 3 adds
                                            // 720 degrees and P 1 adds none.
                                            if (motionparams.PIsInteger)
                                            {
                                                int p = (int)(motionparams.P.Value) - 1;
                                                anglegap += p * 360;
                                            }
                                            // Length is the angle in radians times the radius,
                                            // measured from the flattened end point. For example,
                                            // 90 degrees at radius 1.4142 is about 2.2214, which
                                            // takes about 44.43 at feed 50.
                                            double len = anglegap * Math.PI / 180.0 * (nextpoint - center).Length;
                                            double duradelt = len * 1000 / feedrate;
                                            GArcMotion m = new GArcMotion(ag, duration, duration + duradelt, currentposition, nextposition, anglegap, center, normalvector);
                                            rtn.Motions.Add(m);
                                            currentposition.Load(nextposition);
                                            duration += duradelt;
                                            MotionRecord(m);
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            // Clearing the media ends logging, so setters used after the run only change values.
            this.replaymedia = null;
            return rtn;
        }

        /// <summary>
        /// Empties the stack. If called during a run, for example from inside an action group, the
        /// Execute loop finds the stack empty at its next test and ends once the current object is
        /// handled.
        /// </summary>
        public void Stop()
        {
            stack.Clear();
        }

        /// <summary>
        /// Walks the whole block tree depth-first, including Begin blocks nested inside other
        /// blocks. Names are evaluated with GetValue&lt;int&gt;, so a name expression sees the
        /// variable table as it stands before the run. When two blocks share a value, the first one
        /// met in tree order is kept.
        /// </summary>
        protected void FindSubs(IGBlock block)
        {
            if (block.Head?.E == Enum_GO.Begin)
            {
                int name = GetValue<int>(block.Head.Name);
                if (!subs.ContainsKey(name))
                {
                    subs.Add(name, block);
                }
            }
            for (int i = 0; i < block.Count; i++)
            {
                IGBlock iblock = block[i] as IGBlock;
                if (iblock is not null)
                {
                    FindSubs(iblock);
                }
            }
        }
        #endregion

        #region 图形相关
        /// <summary>
        /// Maps a route tool description to a knife object. Null or unused input, or a shape other
        /// than Cube or Squire, gives null; only size and center are copied across.
        /// </summary>
        public IGKnife CreateKnife(IGExecutionMedia media, IUDVRouteKnife udvknife)
        {
            if (udvknife is null)
            {
                return null;
            }
            if (!udvknife.IsUsed)
            {
                return null;
            }
            switch (udvknife.Shape?.E)
            {
                case Enum_UDVRouteKnifeShape.Cube:
                    return new GCubeKnife() { Size = udvknife.Size, Center = udvknife.Center };
                case Enum_UDVRouteKnifeShape.Squire:
                    return new GSquireKnife() { Size = udvknife.Size, Center = udvknife.Center };
                default:
                    return null;
            }
        }
        /// <summary>
        /// Maps a route material description the same way, copying location and center, with null
        /// for null, unused or unknown shapes.
        /// </summary>
        public IGMaterial CreateMaterial(IGExecutionMedia media, IUDVRouteMaterial udvmaterial)
        {
            if (udvmaterial is null)
            {
                return null;
            }
            if (!udvmaterial.IsUsed)
            {
                return null;
            }
            switch (udvmaterial.Shape?.E)
            {
                case Enum_UDVRouteMaterialShape.Cube:
                    return new GCubeMaterial() { Location = udvmaterial.Location, Center = udvmaterial.Center };
                case Enum_UDVRouteMaterialShape.Squire:
                    return new GSquireMaterial() { Location = udvmaterial.Location, Center = udvmaterial.Center };
                default:
                    return null;
            }
        }
        #endregion

        #region 绑定、变化通知等
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name; the default empty name is the standard signal
        /// that all properties may have changed.
        /// </summary>
        protected void IvProp(string name = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

    }
}
