/*
 * Collects the choices for generating a parameter-setting function for a ladder unit type: which
 * function block receives it (a new one or an existing non-library block), the function name and
 * the name for a new block. Init fills the block choice list, selects the "new block" entry and
 * proposes names made unique against the names that already exist. All values live in dependency
 * properties, and their change hooks do nothing, so setting them only updates bindings. The Yes
 * and No buttons re-raise their clicks as the Yes and No events with this control as sender.
 * LadType should be set before Init, because the suggested function name is built from it.
 */
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// LadUnitParamsFuncDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LadUnitParamsFuncDialog : UserControl, Common.Dialogs.IDialog
    {
        #region 构造方法

        public LadUnitParamsFuncDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region 属性

        /// <summary>
        /// 标题
        /// </summary>
        public object Title
        {
            // Localized dialog title; it does not depend on any property value.
            get { return Common.Properties.Resources.LadUnitParamsFuncDialog_Title; }
        }

        #endregion

        #region 依赖属性

        /// <summary>
        /// LadType
        /// </summary>
        public ILadUnitType LadType
        {
            // Read by Init to build the suggested function name. If it is still null at that
            // point, string.Format inserts an empty string and the suggestion starts as
            // "SetParams".
            get { return (ILadUnitType)GetValue(LadTypeProperty); }
            set { SetValue(LadTypeProperty, value); }
        }
        /// <summary>
        /// LadType
        /// </summary>
        public static readonly DependencyProperty LadTypeProperty =
            DependencyProperty.Register("LadType", typeof(ILadUnitType), typeof(LadUnitParamsFuncDialog),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_LadType))
            );
        /// <summary>
        /// LadType
        /// </summary>
        private static void OnPropertyChanged_LadType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type check guards the cast before forwarding to the instance hook. The same
            // pattern repeats for every property below.
            if (d is LadUnitParamsFuncDialog)
            {
                ((LadUnitParamsFuncDialog)d).OnLadTypeChanged(e);
            }
        }
        /// <summary>
        /// LadType
        /// </summary>
        protected void OnLadTypeChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// FuncName
        /// </summary>
        public string FuncName
        {
            get { return (string)GetValue(FuncNameProperty); }
            set { SetValue(FuncNameProperty, value); }
        }
        /// <summary>
        /// FuncName
        /// </summary>
        public static readonly DependencyProperty FuncNameProperty =
            DependencyProperty.Register("FuncName", typeof(string), typeof(LadUnitParamsFuncDialog),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_FuncName))
            );
        /// <summary>
        /// FuncName
        /// </summary>
        private static void OnPropertyChanged_FuncName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsFuncDialog)
            {
                ((LadUnitParamsFuncDialog)d).OnFuncNameChanged(e);
            }
        }
        /// <summary>
        /// FuncName
        /// </summary>
        protected void OnFuncNameChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// FuncBlockPos
        /// </summary>
        public FuncBlockPosition FuncBlockPos
        {
            // Currently selected target. The metadata default is a FuncBlockPosition with a null
            // FuncBlock, which is the "create a new block" choice.
            get { return (FuncBlockPosition)GetValue(FuncBlockPosProperty); }
            set { SetValue(FuncBlockPosProperty, value); }
        }
        /// <summary>
        /// FuncBlockPos
        /// </summary>
        public static readonly DependencyProperty FuncBlockPosProperty =
            DependencyProperty.Register("FuncBlockPos", typeof(FuncBlockPosition), typeof(LadUnitParamsFuncDialog),
            new PropertyMetadata(new FuncBlockPosition(), new PropertyChangedCallback(OnPropertyChanged_FuncBlockPos))
            );
        /// <summary>
        /// FuncBlockPos
        /// </summary>
        private static void OnPropertyChanged_FuncBlockPos(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsFuncDialog)
            {
                ((LadUnitParamsFuncDialog)d).OnFuncBlockPosChanged(e);
            }
        }
        /// <summary>
        /// FuncBlockPos
        /// </summary>
        protected void OnFuncBlockPosChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// FuncBlockPosList
        /// </summary>
        public IList<FuncBlockPosition> FuncBlockPosList
        {
            // Before Init this is an empty array. After Init it is a List whose entry 0 is always
            // the new-block placeholder, followed by the non-library blocks in input order.
            get { return (IList<FuncBlockPosition>)GetValue(FuncBlockPosListProperty); }
            set { SetValue(FuncBlockPosListProperty, value); }
        }
        /// <summary>
        /// FuncBlockPosList
        /// </summary>
        public static readonly DependencyProperty FuncBlockPosListProperty =
            DependencyProperty.Register("FuncBlockPosList", typeof(IList<FuncBlockPosition>), typeof(LadUnitParamsFuncDialog),
            new PropertyMetadata(new FuncBlockPosition[0], new PropertyChangedCallback(OnPropertyChanged_FuncBlockPosList))
            );
        /// <summary>
        /// FuncBlockPosList
        /// </summary>
        private static void OnPropertyChanged_FuncBlockPosList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsFuncDialog)
            {
                ((LadUnitParamsFuncDialog)d).OnFuncBlockPosListChanged(e);
            }
        }
        /// <summary>
        /// FuncBlockPosList
        /// </summary>
        protected void OnFuncBlockPosListChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// FuncBlockName
        /// </summary>
        public string FuncBlockName
        {
            // Suggested name for the block to create. Init makes it unique among all block names
            // passed in, library blocks included.
            get { return (string)GetValue(FuncBlockNameProperty); }
            set { SetValue(FuncBlockNameProperty, value); }
        }
        /// <summary>
        /// FuncBlockName
        /// </summary>
        public static readonly DependencyProperty FuncBlockNameProperty =
            DependencyProperty.Register("FuncBlockName", typeof(string), typeof(LadUnitParamsFuncDialog),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_FuncBlockName))
            );
        /// <summary>
        /// FuncBlockName
        /// </summary>
        private static void OnPropertyChanged_FuncBlockName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadUnitParamsFuncDialog)
            {
                ((LadUnitParamsFuncDialog)d).OnFuncBlockNameChanged(e);
            }
        }
        /// <summary>
        /// FuncBlockName
        /// </summary>
        protected void OnFuncBlockNameChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region 方法和结构

        /// <summary>
        /// Wraps an optional block, where a null FuncBlock means a new block should be made.
        /// ToString gives the text for a list entry.
        /// </summary>
        public struct FuncBlockPosition
        {
            public IFuncBlock FuncBlock;
            public bool NewFuncBlock { get { return FuncBlock == null; } }
            public override string ToString()
            {
                // The fallback also applies when an existing block's Name is null. Such an entry
                // reads as the new-block label even though NewFuncBlock is false.
                return FuncBlock?.Name
                    ?? Common.Properties.Resources.LadUnitParamsFuncDialog_NewFuncBlock;
            }
        }

        /// <summary>
        /// funcblocks is enumerated several times (the list, the function collection and every pass
        /// of the block-name loop), so it must be re-enumerable and give the same items each time.
        /// </summary>
        public void Init(IEnumerable<IFuncBlock> funcblocks)
        {
            // Library blocks are left out of the choices, but they still count for the name
            // clashes checked below.
            FuncBlockPosList = new FuncBlockPosition[] { new FuncBlockPosition() }
                .Concat(from _fb in funcblocks
                        where !_fb.IsLib
                        select new FuncBlockPosition { FuncBlock = _fb })
                .ToList();
            // Selects the placeholder, so by default the result goes into a new block.
            FuncBlockPos = FuncBlockPosList[0];

            // 创建名称
            List<IFunc> funcs = new List<IFunc>();
            // Each IFuncBlock enumerates its IFunc members. Functions from every block, library
            // ones included, are gathered for the clash check.
            foreach (IFuncBlock _fb in funcblocks) { funcs.AddRange(_fb); }
            string _name = string.Format("Set{0}Params", LadType?.Name);
            string _newname = _name;
            int _index = 0;
            // Suffixes count up until no function has the exact name (case-sensitive). Example:
            // with LadType.Name "Axis", and "SetAxisParams" and "SetAxisParams_1" both taken, the
            // result is "SetAxisParams_2".
            while (funcs.FirstOrDefault(_func => _func.Name == _newname) != null)
                _newname = string.Format("{0}_{1}", _name, ++_index);
            // This sets the bound FuncName, so the FuncName text box shows the suggestion.
            FuncName = _newname;
            // The same suffixing scheme is used for the block name, starting from a localized base
            // and checked against block names instead of function names.
            _name = Common.Properties.Resources.MC_Pulse_Params_Setting; _newname = _name; _index = 0;
            while (funcblocks.FirstOrDefault(_fb => _fb.Name == _newname) != null)
                _newname = string.Format("{0}_{1}", _name, ++_index);
            FuncBlockName = _newname;
        }

        #endregion

        #region 事件

        /// <summary>
        /// Raised by the button handlers with this control as sender and the button's
        /// RoutedEventArgs passed through. Subscribers read the chosen values from this control's
        /// properties.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // A click with no subscriber does nothing.
            if (Yes != null) Yes(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null) No(this, e);
        }

        #endregion
    }
}
