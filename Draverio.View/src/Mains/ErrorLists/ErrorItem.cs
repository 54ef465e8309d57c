/*
 * Wraps one error or warning from a ladder, STL, FBD, function block, G-code program, Modbus table
 * or SFC into a bindable list entry that has a message, an icon and location text. Each
 * constructor stores its source object through a property setter. Several of these setters follow
 * parent links (value to unit to net to ladder), so the location can be formatted from whichever
 * level was supplied. The message comes from the source's error object when there is one, or from
 * a resource format string. Initialize has to run once before Icon is read, because the static
 * icons stay null until then.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Draverio.Common.Compile;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Common.Programs.STLs;

namespace Draverio.View.Mains.ErrorLists
{
    /// <summary>
    /// エラー情報
    /// </summary>
    public class ErrorItem : IErrorItem , IDisposable , INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every instance and assigned only in Initialize.
        /// </summary>
        static ImageSource Icon_Error;
        static ImageSource Icon_Warning;
        static ImageSource Icon_Info;

        private ILad lad;
        private ILadNet net;
        private ILadUnit ladunit;
        private IStlUnit stlunit;
        private IFbdUnit fbdunit;
        private ILadVal ladval;
        private IFbdVal fbdval;
        private IFuncBlock fbk;
        private IGProgram gprogram;
        private IGObject gobject;
        /// <summary>
        /// Stored position, returned by Line and Column only while no G-code object is set.
        /// </summary>
        private int line;
        private int column;
        private IModbusItem modbus;
        private ISDOModbusItem sdo_modbus;
        private ISfcError sfcerror;
        private string message;

        #region 初期化

        public static void Initialize()
        {
            // Pack URIs load the images from resources of the Draverio.View assembly.
            Icon_Error = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/ErrorList/Error.png"));
            Icon_Warning = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/ErrorList/Warning.png"));
            Icon_Info = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/ErrorList/Info.png"));
            // Freezing makes the bitmaps immutable, so one instance can be shared by every item
            // and used from threads other than the one that created it.
            Icon_Error.Freeze();
            Icon_Warning.Freeze();
            Icon_Info.Freeze();
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ネットの情報作成
        /// </summary>
        /// <param name="_net"></param>
        public ErrorItem(ILadNet _net)
        {
            // Assigning through Net rather than the field lets _SetNet also fill Lad from the
            // net's parent. When the net is null or has no LogicError, Message stays null.
            this.Net = _net;
            if (this.Net?.LogicError != null)
            {
                this.Message = this.Net.LogicError.ToString();
            }
        }

        /// <summary>
        /// ラダーユニットの情報作成
        /// </summary>
        /// <param name="_ladunit"></param>
        public ErrorItem(ILadUnit _ladunit)
        {
            // The LadUnit setter sets Net from the unit's parent, and that setter in turn sets
            // Lad, so one unit gives the full ladder location.
            this.LadUnit = _ladunit;
            if (this.LadUnit?.Error != null)
            {
                this.Message = this.LadUnit.Error.ToString();
            }
        }

        /// <summary>
        /// STLユニットの情報作成
        /// </summary>
        /// <param name="_stlunit"></param>
        public ErrorItem(IStlUnit _stlunit)
        {
            this.StlUnit = _stlunit;
            if (this.StlUnit?.Error != null)
            {
                this.Message = this.StlUnit.Error.ToString();
            }
            else if (this.StlUnit?.LadUnit?.Error != null)
            {
                this.Message = this.StlUnit.LadUnit.Error.ToString();
            }
        }

        /// <summary>
        /// FBDユニットの情報作成
        /// </summary>
        /// <param name="_fbdunit"></param>
        public ErrorItem(IFbdUnit _fbdunit)
        {
            this.FbdUnit = _fbdunit;
            if (this.FbdUnit?.Error != null)
            {
                this.Message = this.FbdUnit.Error.ToString();
            }
            else if (this.FbdUnit?.LadUnit?.Error != null)
            {
                this.Message = this.FbdUnit.LadUnit.Error.ToString();
            }
        }

        /// <summary>
        /// ラダー値の情報作成
        /// </summary>
        /// <param name="_ladval"></param>
        public ErrorItem(ILadVal _ladval)
        {
            // The LadVal setter climbs to LadUnit, then Net, then Lad.
            this.LadVal = _ladval;
            if (this.LadVal?.Error != null)
            {
                this.Message = this.LadVal.Error.ToString();
            }
        }

        /// <summary>
        /// Fbd値の情報作成
        /// </summary>
        /// <param name="_fbdval"></param>
        public ErrorItem(IFbdVal _fbdval)
        {
            // The FbdVal setter climbs to FbdUnit and then to the net through the unit's parent.
            this.FbdVal = _fbdval;
            if (this.FbdVal?.Error != null)
            {
                this.Message = this.FbdVal.Error.ToString();
            }
        }

        /// <summary>
        /// ファンクションブロックの情報作成
        /// </summary>
        /// <param name="_fbk"></param>
        /// <param name="_line"></param>
        /// <param name="_column"></param>
        public ErrorItem(IFuncBlock _fbk, int _line, int _column)
        {
            // No message is set here, so Message stays null unless it is assigned later.
            this.Fbk = _fbk;
            this.Line = _line;
            this.Column = _column;
        }

        /// <summary>
        /// システム関数使用不可情報作成
        /// </summary>
        /// <param name="_relinkfailed"></param>
        public ErrorItem(ISysFuncRelinkFailed _relinkfailed)
        {
            // Only Message is set. With no source object, Location falls through to an empty
            // string.
            this.Message = string.Format(Common.Properties.Resources.Format_FuncCannotUsed_0Name , _relinkfailed.FunctionName);
        }

        /// <summary>
        /// システム関数使用不可情報作成
        /// </summary>
        /// <param name="_relinkfailed"></param>
        /// <param name="_fbk"></param>
        /// <param name="_line"></param>
        /// <param name="_column"></param>
        public ErrorItem(ISysFuncRelinkFailed _relinkfailed , IFuncBlock _fbk, int _line, int _column)
        {
            this.Fbk = _fbk;
            this.Line = _line;
            this.Column = _column;
            this.Message = string.Format(Common.Properties.Resources.Format_FuncCannotUsed_0Name, _relinkfailed.FunctionName);
        }

        /// <summary>
        /// Gプログラムの情報作成
        /// </summary>
        /// <param name="_gprogram"></param>
        /// <param name="_gobject"></param>
        public ErrorItem(IGProgram _gprogram, IGObject _gobject)
        {
            this.GProgram = _gprogram;
            // Once GObject is set, the Line and Column getters return its position instead of the
            // stored fields.
            this.GObject = _gobject;
            // Only syntax and grammar errors provide a message. Any other G-code object leaves
            // Message null.
            if (_gobject is IGSyntaxError _syntaxerror)
            {
                this.Message = _syntaxerror.GetMessage();
            }
            else if (_gobject is IGGrammerError _grammerror)
            {
                this.Message = _grammerror.GetMessage();
            }
        }

        /// <summary>
        /// Modbusアイテムの情報作成
        /// </summary>
        /// <param name="_modbus"></param>
        public ErrorItem(IModbusItem _modbus)
        {
            this.Modbus = _modbus;
            this.Message = string.Format(Common.Properties.Resources.Format_ModbusItemError_0TableName_1Line, this.Modbus.Parent.Name, this.Modbus.ID + 1);
        }

        /// <summary>
        /// SDO・Modbusアイテムの情報作成
        /// </summary>
        /// <param name="_modbus"></param>
        public ErrorItem(ISDOModbusItem _modbus)
        {
            this.SDO_Modbus = _modbus;
            // The same ID + 1 row rule applies. _GetLocation has no SDO branch, so an item built
            // only from this constructor gets an empty Location.
            this.Message = string.Format(Common.Properties.Resources.Format_SDOModbusItemError_0TableName_1Line, this.SDO_Modbus.Parent.Name, this.SDO_Modbus.ID + 1);
        }

        /// <summary>
        /// SFCエラーの情報作成
        /// </summary>
        /// <param name="_error"></param>
        public ErrorItem(ISfcError _error)
        {
            this.SfcError = _error;
            // A null error still stores null in SfcError and leaves Message null.
            if (_error != null)
            {
                this.Message = _error.ToString();
            }
        }

        /// <summary>
        /// ロジックエラーの情報作成
        /// </summary>
        /// <param name="_error"></param>
        public ErrorItem(ILogicError _error)
        {
            // A null error gives an item with every property null and an empty Location.
            if (_error == null)
            {
                return;
            }
            // Each setter below also climbs parents, so the order matters. If both a ladder unit
            // and an STL unit are present, Net ends up from the STL unit's parent LadNet when that
            // is non-null.
            if (_error.LadUnit != null)
            {
                this.LadUnit = _error.LadUnit;
            }
            if (_error.StlUnit != null)
            {
                this.StlUnit = _error.StlUnit;
            }
            if (_error.FbdUnit != null)
            {
                this.FbdUnit = _error.FbdUnit;
            }
            // Once the error is non-null, the message always comes from the error itself, not from
            // any of the units.
            this.Message = _error.ToString();
        }

        /// <summary>
        /// ロジックエラーの情報作成
        /// </summary>
        /// <param name="_error"></param>
        public ErrorItem(ILogicError _error, ILadNet _net)
            : this(_error)
        {
            // This runs after the chained constructor, including when _error is null and that
            // constructor returned early. An explicit net therefore overrides any Net derived from
            // a unit, and it also replaces Lad when the net has a parent.
            this.Net = _net;
        }

        #endregion

        /// <summary>
        /// Clears the listed references through their setters, so each one raises PropertyChanged.
        /// Null values skip the parent climbing, so no other property is set as a side effect.
        /// </summary>
        public void Dispose()
        {
            this.Lad = null;
            this.Net = null;
            this.LadUnit = null;
            this.StlUnit = null;
            this.FbdUnit = null;
            this.LadVal = null;
            this.FbdVal = null;
            this.Fbk = null;
            this.Modbus = null;
        }

        #region プロパティ

        /// <summary>
        /// ラダー情報
        /// </summary>
        public ILad Lad
        {
            get { return this.lad; }
            set { this._SetLad(value); }
        }


        /// <summary>
        /// ネット情報
        /// </summary>
        public ILadNet Net
        {
            get { return this.net; }
            set { this._SetNet(value); }
        }


        /// <summary>
        /// ラダーユニット情報
        /// </summary>
        public ILadUnit LadUnit
        {
            get { return this.ladunit; }
            set { this._SetLadUnit(value); }
        }

        /// <summary>
        /// STLユニット情報
        /// </summary>
        public IStlUnit StlUnit
        {
            get { return this.stlunit; }
            set { this._SetStlUnit(value); }
        }

        /// <summary>
        /// FBDファンクション情報
        /// </summary>
        public IFbdUnit FbdUnit
        {
            get { return this.fbdunit; }
            set { this._SetFbdUnit(value); }
        }

        /// <summary>
        /// ラダー値情報
        /// </summary>
        public ILadVal LadVal
        {
            get { return this.ladval; }
            set { this._SetLadVal(value); }
        }

        /// <summary>
        /// FBDファンクション値情報
        /// </summary>
        public IFbdVal FbdVal
        {
            get { return this.fbdval; }
            set { this._SetFbdVal(value); }
        }

        /// <summary>
        /// ファンクションブロック情報
        /// </summary>
        public IFuncBlock Fbk
        {
            get { return this.fbk; }
            set { this._SetFbk(value); }
        }

        /// <summary>
        /// Gプログラム情報
        /// </summary>
        public IGProgram GProgram
        {
            get { return this.gprogram; }
            set { this._SetGProgram(value); }
        }

        /// <summary>
        /// Gコード情報
        /// </summary>
        public IGObject GObject
        {
            get { return this.gobject; }
            set { this._SetGObject(value); }
        }

        /// <summary>
        /// 行のインデックス
        /// </summary>
        public int Line
        {
            // A G-code object's line takes precedence. Setting Line on such an item stores a value
            // that this getter does not return.
            get
            {
                if (this.gobject != null)
                {
                    return this.gobject.Line;
                }
                return this.line;
            }
            set { this._SetLine(value); }
        }

        /// <summary>
        /// 列のインデックス
        /// </summary>
        public int Column
        {
            // Same precedence as Line: the G-code object's column wins over the stored field.
            get
            {
                if (this.gobject != null)
                {
                    return this.gobject.Column;
                }
                return this.column;
            }
            set { this._SetColumn(value); }
        }

        /// <summary>
        /// Modbus情報
        /// </summary>
        public IModbusItem Modbus
        {
            get { return this.modbus; }
            set { this._SetModbus(value); }
        }

        /// <summary>
        /// SDO・Modbus情報
        /// </summary>
        public ISDOModbusItem SDO_Modbus
        {
            get { return this.sdo_modbus; }
            set { this._Set_SDO_Modbus(value); }
        }

        /// <summary>
        /// SFCエラー情報
        /// </summary>
        public ISfcError SfcError
        {
            get { return this.sfcerror; }
            set { this._SetSfcError(value); }
        }


        /// <summary>
        /// 警告であるか
        /// </summary>
        public virtual bool IsWarning
        {
            // Always false here. _GetIcon reads it, so a subclass that overrides it to return true
            // switches the icon to the warning image.
            get { return false; }
        }

        /// <summary>
        /// メッセージ
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set { this._SetMessage(value); }
        }

        /// <summary>
        /// アイコン
        /// </summary>
        public ImageSource Icon
        {
            // Computed on every read. No PropertyChanged is raised for Icon.
            get { return this._GetIcon(); }
        }

        /// <summary>
        /// 場所
        /// </summary>
        public string Location
        {
            // Rebuilt from the current properties on every read. Nothing raises PropertyChanged
            // for Location, so bound views do not refresh it when the underlying properties
            // change.
            get { return this._GetLocation(); }
        }

        #endregion

        #region シード

        protected void _SetLad(ILad value)
        {
            this.lad = value;
            // Reports the property name, so WPF bindings on Lad refresh.
            this.IvProp("Lad");
        }

        protected void _SetNet(ILadNet value)
        {
            this.net = value;
            this.IvProp("Net");
            // The notification is raised before the parent is copied. A net without a parent keeps
            // whatever Lad was set before.
            if (this.net?.Parent != null)
            {
                this.Lad = this.net.Parent;
            }
        }

        protected void _SetLadUnit(ILadUnit value)
        {
            this.ladunit = value;
            this.IvProp("LadUnit");
            // Chain step from unit to net. The Net setter then continues to Lad.
            if (this.ladunit?.Parent != null)
            {
                this.Net = this.ladunit.Parent;
            }
        }

        protected void _SetStlUnit(IStlUnit value)
        {
            this.stlunit = value;
            this.IvProp("StlUnit");
            // STL units reach their net through Parent.LadNet, not through Parent directly.
            if (this.stlunit?.Parent?.LadNet != null)
            {
                this.Net = this.stlunit.Parent.LadNet;
            }
        }

        protected void _SetFbdUnit(IFbdUnit value)
        {
            this.fbdunit = value;
            this.IvProp("FbdUnit");
            // FBD units use the same Parent.LadNet path as STL units.
            if (this.fbdunit?.Parent?.LadNet != null)
            {
                this.Net = this.fbdunit.Parent.LadNet;
            }
        }

        protected void _SetLadVal(ILadVal value)
        {
            this.ladval = value;
            this.IvProp("LadVal");
            if (this.ladval?.Parent != null)
            {
                // Chain step from value to unit. The LadUnit setter then continues to Net and Lad.
                this.LadUnit = this.ladval.Parent;
            }
        }

        protected void _SetFbdVal(IFbdVal value)
        {
            this.fbdval = value;
            this.IvProp("FbdVal");
            if (this.fbdval?.Parent != null)
            {
                // Chain step from FBD value to FBD unit, which continues to Net and Lad.
                this.FbdUnit = this.fbdval.Parent;
            }
        }

        protected void _SetFbk(IFuncBlock value)
        {
            this.fbk = value;
            this.IvProp("Fbk");
        }

        protected void _SetGProgram(IGProgram value)
        {
            this.gprogram = value;
            this.IvProp("GProgram");
        }

        protected void _SetGObject(IGObject value)
        {
            this.gobject = value;
            this.IvProp("GObject");
        }

        protected void _SetLine(int value)
        {
            // This stored value is ignored by the Line getter while a G-code object is set.
            this.line = value;
            this.IvProp("Line");
        }

        protected void _SetColumn(int value)
        {
            this.column = value;
            this.IvProp("Column");
        }

        protected void _SetModbus(IModbusItem value)
        {
            this.modbus = value;
            this.IvProp("Modbus");
        }

        protected void _Set_SDO_Modbus(ISDOModbusItem value)
        {
            this.sdo_modbus = value;
            this.IvProp("SDO_Modbus");
        }

        protected void _SetSfcError(ISfcError value)
        {
            this.sfcerror = value;
            this.IvProp("SfcError");
        }

        protected void _SetMessage(string value)
        {
            this.message = value;
            this.IvProp("Message");
        }

        /// <summary>
        /// Returns the warning icon when IsWarning is true and the error icon otherwise. Both are
        /// null until Initialize has run.
        /// </summary>
        protected ImageSource _GetIcon()
        {
            if (this.IsWarning)
            {
                return Icon_Warning;
            }
            return Icon_Error;
        }

        /// <summary>
        /// The first matching branch wins, in this order: LadUnit, StlUnit, FbdUnit, Net, Fbk,
        /// Modbus with a parent, SfcError, GProgram. Otherwise the result is empty. The
        /// ladder-based branches dereference Lad and Net, so they depend on the setter chain having
        /// filled both.
        /// </summary>
        protected string _GetLocation()
        {
            if (this.LadUnit != null)
            {
                // For example, a unit at X 3, Y 5 in net 2 of ladder "Main" formats with the
                // arguments "Main", 2, 3, 5.
                return string.Format(Common.Properties.Resources.Format_ErrorLocation_0Lad_1Net_2X_3Y
                    , this.Lad.Name
                    , this.Net.ID
                    , this.LadUnit.X
                    , this.LadUnit.Y
                    );
            }
            else if (this.StlUnit != null)
            {
                // STL places its unit's ID in the format's Y slot.
                return string.Format(Common.Properties.Resources.Format_ErrorLocation_0Stl_1Net_2Y
                    , this.Lad.Name
                    , this.Net.ID
                    , this.StlUnit.ID
                    );
            }
            else if (this.FbdUnit != null)
            {
                return string.Format(Common.Properties.Resources.Format_ErrorLocation_0Fbd_1Net_2X_3Y
                    , this.Lad.Name
                    , this.Net.ID
                    , this.FbdUnit.X
                    , this.FbdUnit.Y
                    );
            }
            else if (this.Net != null)
            {
                return string.Format(Common.Properties.Resources.Format_ErrorLocation_0Lad_1Net
                    , this.Lad.Name
                    , this.Net.ID
                    );
            }
            else if (this.Fbk != null)
            {
                return string.Format(Common.Properties.Resources.Format_ErrorLocation_0Fbk_1Line_2Column
                    , this.Fbk.Name
                    , this.Line
                    , this.Column
                    );
            }
            else if (this.Modbus != null && this.Modbus.Parent != null)
            {
                // Uses the same one-based row (ID + 1) as the Modbus message.
                return string.Format(Common.Properties.Resources.Format_ErrorLocation_0Modbus_1Line
                    , this.Modbus.Parent.Name
                    , this.Modbus.ID + 1
                    );
            }
            else if (this.SfcError != null)
            {
                // The SFC format takes Y before X, and the ladder name comes from the error's Sfc.
                return string.Format(Common.Properties.Resources.Format_ErrorLocation_0Sfc_1Y_2X
                    , this.SfcError.Sfc.Lad.Name
                    , this.SfcError.Point.Y
                    , this.SfcError.Point.X
                    );
            }
            else if (this.GProgram != null)
            {
                // G programs reuse the function block format, with the program name and the Line
                // and Column taken from the G-code object.
                return string.Format(Common.Properties.Resources.Format_ErrorLocation_0Fbk_1Line_2Column
                    , this.GProgram.Name
                    , this.Line
                    , this.Column
                    );
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name. It does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void IvProp(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

    }
}
