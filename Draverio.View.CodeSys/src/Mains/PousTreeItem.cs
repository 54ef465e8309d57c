/*
 * Wraps one entry of a program-organisation tree (a folder, a POU in one of several languages, or
 * an operator) so a generic tree control can show, sort, drag and rename it. The kind held in E
 * picks the icon; the object held in Data supplies the header text, and the item subscribes to a
 * POU's name changes so its header stays current. Parent is found through the attached view node,
 * so drag, folder rename and the parent lookup depend on View being set by the tree. Sorting puts
 * folders first and then orders by header text.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.UI.TreeViews;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Controls;

namespace Draverio.View.CodeSys.Mains
{
    public class PousTreeItem
        : IPousTreeItem
    {
        // --------
        // 画像
        // --------

        public static ImageSource Icon_Folder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Folder.png"));
        public static ImageSource Icon_Program = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Program.png"));
        public static ImageSource Icon_IL = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/IL.png"));
        public static ImageSource Icon_ST = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/ST.png"));
        public static ImageSource Icon_FBD = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/FBD.png"));
        public static ImageSource Icon_SFC = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/SFC.png"));
        public static ImageSource Icon_Operator = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Operator.png"));

        /// <summary>
        /// Freezing makes the shared static icons read-only, so one instance can serve every tree
        /// item and be used from any thread.
        /// </summary>
        static PousTreeItem()
        {
            Icon_Folder.Freeze();
            Icon_Program.Freeze();
            Icon_IL.Freeze();
            Icon_ST.Freeze();
            Icon_FBD.Freeze();
            Icon_SFC.Freeze();
            Icon_Operator.Freeze();
        }

        // --------
        // メンバ
        // --------

        private Enum_PousTreeItem   e;
        private Object              data;

        /// <summary>
        /// Tree node that shows this item; the parent lookup and the ancestor and child checks all
        /// go through it, and give null or false while it is unset.
        /// </summary>
        private MTreeCore           view;

        // --------
        // プロパティ
        // --------

        public PousTreeItem( Enum_PousTreeItem _e, Object _data )
        {
            e           = _e;
            Data        = _data;
        }

        public Enum_PousTreeItem E => e;
        public Object Data
        {
            get { return data; }
            set { _SetData( value );  }
        }

        public MTreeCore View
        {
            get { return view; }
            set { _SetView( value ); }
        }

        Object IMTreeCoreData.          Header          => _GetHeader();
        ImageSource IMTreeCoreData.     Icon            => _GetIcon();
        Object IMTreeCoreData.          ToolTipPreview  => null;
        Object IMTreeCoreData.          ToolTip         => null;

        /// <summary>
        /// Returns the item behind the parent node, or null at the root or when no view is attached
        /// yet.
        /// </summary>
        public IPousTreeItem Parent =>
            View?.Parent?.Data is IPousTreeItem
                ? (IPousTreeItem)View.Parent.Data
                : null;

        // --------
        // メソッド
        // --------

        protected Object _GetHeader()
        {
            // Checked in this order: a POU's name, then an operator's type name, then an operator
            // type's name; anything else, such as the plain string of a folder, is returned as it
            // is.
            if ( Data is IPou )
                return ((IPou)Data).Name;

            if ( Data is ICsOperator )
                return ((ICsOperator)Data).Type.Name;

            if ( Data is ICsOperatorType )
                return ((ICsOperatorType)Data).Name;

            return Data;
        }

        protected ImageSource _GetIcon()
        {
            switch ( e )
            {
            case Enum_PousTreeItem.Folder: return Icon_Folder;
            // LD programs share the generic program icon, which is also the fallback for any other
            // kind.
            case Enum_PousTreeItem.LD: return Icon_Program;
            case Enum_PousTreeItem.IL: return Icon_IL;
            case Enum_PousTreeItem.ST: return Icon_ST;
            case Enum_PousTreeItem.FBD: return Icon_FBD;
            case Enum_PousTreeItem.SFC: return Icon_SFC;
            case Enum_PousTreeItem.Operator: return Icon_Operator;
            default: return Icon_Program;
            }
        }
        protected void _SetData( Object value )
        {
            // The handler is removed from the old POU before the swap, so a replaced POU no longer
            // raises header changes on this item or keeps a reference to it.
            if ( data is IPou )
                ((IPou)data).PropertyChanged -= OnPouPropertyChanged;

            data = value;

            if ( data is IPou )
                ((IPou)data).PropertyChanged += OnPouPropertyChanged;

            // Header is raised as well because it is derived from Data.
            IvProp( "Data" );
            IvProp( "Header" );
        }

        protected void _SetView( MTreeCore value )
        {
            view = value;
            IvProp( "View" );
        }

        protected Boolean IsAncestorOf( PousTreeItem that )
        {
            return this.view?.IsAncestorOf( that?.view ) ?? false;
        }

        protected Boolean IsChildOf( PousTreeItem that )
        {
            return this.view?.IsChildOf( that?.view ) ?? false;
        }

        Boolean IMTreeCoreData.CanSelectWith( IMTreeCoreData _that )
        {
            return false;
        }

        Boolean IMTreeCoreData.CanDrag()
        {
            // Root items, which have no parent item, cannot be dragged.
            return Parent != null;
        }

        Boolean IMTreeCoreData.CanDrop( IMTreeCoreData _that )
        {
            if ( !( _that is PousTreeItem ) )
                return false;

            PousTreeItem that = (PousTreeItem)_that;
            // Refuses the drop when this target's node is a child of the dragged item's node; any
            // other item that is not a PousTreeItem is refused too.
            if ( IsChildOf( that ) )
                return false;

            return true;
        }

        Boolean IMTreeCoreData.CanDrop( String filename )
        {
            return false;
        }

        Boolean IMTreeCoreData.CanDropRange( IEnumerable<IMTreeCoreData> thats )
        {
            // Only the first dragged item is checked; an empty range gives null, which fails the
            // type test, so the result is false.
            return ((IMTreeCoreData)this).CanDrop( thats.FirstOrDefault() );
        }

        void IMTreeCoreData.Drop( IMTreeCoreData _that )
        {
            ((IMTreeCoreData)this).DropRange( new[] { _that } );
        }

        void IMTreeCoreData.Drop( String filename )
        {
        }

        void IMTreeCoreData.DropRange( IEnumerable<IMTreeCoreData> thats )
        {
        }

        Boolean IMTreeCoreData.CanContextMenu()
        {
            return true;
        }

        IList<ICommand> IMTreeCoreData.GetCommands()
        {
            return new List<ICommand>();
        }

        public Int32 CompareTo( IPousTreeItem that )
        {
            // フォルダを先,アプリを後に。
            Int32 v;

            // Folders sort before every other kind: Folder against ST gives -1, ST against Folder
            // gives 1.
            if ( this.E == Enum_PousTreeItem.Folder
                 && that.E != Enum_PousTreeItem.Folder )
                return -1;

            if ( this.E != Enum_PousTreeItem.Folder
                 && that.E == Enum_PousTreeItem.Folder )
                return 1;


            // Items of the same group are then ordered by header text, so the folders "A" and "B"
            // give a negative value.
            if ( (v = this._GetHeader().ToString().CompareTo( that.Header.ToString() )) != 0 )
                return v;

            return 0;
        }

        Int32 IComparable<IMTreeCoreData>.CompareTo( IMTreeCoreData other )
        {
            // Null sorts before this item.
            if ( other == null )
                return 1;

            if ( !( other is IPousTreeItem ) ) // 特殊なノード
                return GetType().GUID.CompareTo( other.GetType().GUID );

            return CompareTo( (IPousTreeItem)other );
        }

        // --------
        // IF
        // --------

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp( string name )
        {
            PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( name ) );
        }

        private void OnPouPropertyChanged( Object sender, PropertyChangedEventArgs e )
        {
            // Only a name change alters the header, so other POU property changes are ignored.
            if ( e.PropertyName.Equals( "Name" ) )
                IvProp( "Header" );
        }

        public void IvSelect()
        {

        }

        public void IvDoubleClick()
        {
            if ( Data is IPou )
            {
                IPou data = (IPou)Data;
                // Opens the POU's Origin in the main tab; folders and operators do nothing on
                // double-click.
                Draverio.Common.App.MW.MainTab.Item_Show( data.Origin );
            }
        }

        public void IvKeyEnter()
        {
            // Enter behaves exactly like a double-click.
            IvDoubleClick();
        }

        public void IvRename( string newname )
        {
            if ( Data is IPou )
            {
                // プログラムリネーム
                IPou data = (IPou)Data;

                // The name is not used as given: it is passed to GetUniqueName together with a
                // selector for POU names and the POU itself.
                data.Name = Draverio.Common.App.MC.Pro.CodeSys.Pous.GetUniqueName(
                            newname, _pou => _pou.Name, data );
            }
            else if ( E == Enum_PousTreeItem.Folder )
            {
                // フォルダリネーム
                Data = Parent == null
                    ? newname
                    : Parent.View.Children.GetUniqueName( newname, t => t.Data.Header.ToString(), View );
            }
        }
    }
}
