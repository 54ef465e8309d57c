/*
 * Models a toolbar layout as a tree of nodes, each with a kind, optional label, command and view
 * object. A tree can be built empty from a Root node or loaded recursively from XML. Every node
 * keeps a link to its parent. Insert and remove operations pick the child's kind from the parent's
 * kind and raise `Changed` on the parent and then on each ancestor up to the root, so a listener
 * on the root hears about edits anywhere in the tree. Property setters raise `PropertyChanged` for
 * binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using Draverio.Common.Langs;

namespace Draverio.Common.UI.ToolBars
{
	public class MToolBarTree : INotifyPropertyChanged
	{
		private MToolBarTree parent;
		/// <summary>
		/// Exposed directly through `Children`. Edits made through that list skip parent linking
		/// and `Changed` notification, so changes should go through Insert, Add and Remove.
		/// </summary>
		private List<MToolBarTree> children;

		private Enum_MToolBarTree e;
		private LangText name;
		private ICommand command;
		private Object view;
		private bool isshowname;
		public MToolBarTree() : this( null, Enum_MToolBarTree.Root ) { }
		public MToolBarTree( XElement _xe ) : this( null, _xe ) { }
		private MToolBarTree( MToolBarTree _parent, Enum_MToolBarTree _e )
		{
			parent = _parent;
			children = new List<MToolBarTree>();
			e = _e;
			name = null;
			command = null;
			view = null;
			isshowname = false;
		}
		private MToolBarTree( MToolBarTree _parent, XElement _xe )
		{
			parent = _parent;
			children = new List<MToolBarTree>();
			// If the `E` attribute is missing or unparsable, `TryParse` leaves the default value
			// of the enum.
			Enum.TryParse<Enum_MToolBarTree>( _xe.Attribute( "E" )?.Value, out e );
			// An absent attribute passes null to the lookup. `isshowname` stays false here, so
			// `Name` reads null until `IsShowName` is set.
			name = App.LS[_xe.Attribute( "Name" )?.Value];
			command = App.CS[_xe.Attribute( "Command" )?.Value];
			view = null;
			// Each child element becomes a child node with this node as its parent, so the whole
			// XML subtree is loaded depth-first.
			foreach( XElement child in _xe.Elements() )
			{
				MToolBarTree tree = new MToolBarTree( this, child );
				children.Add( tree );
			}
		}
		public MToolBarTree Parent { get { return parent; } }
		public IList<MToolBarTree> Children { get { return children; } }
		public Enum_MToolBarTree E
		{
			get { return e; }
			set
			{
				e = value;
				IvProp( "E" );
			}
		}
		/// <summary>
		/// The getter may return something other than what was set. It returns null while
		/// `IsShowName` is false, and falls back to the command's text when no name was set.
		/// </summary>
		public LangText Name
		{
			get { return _GetName(); }
			set
			{
				name = value;
				IvProp( "Name" );
			}
		}
		public ICommand Command
		{
			get { return command; }
			set
			{
				command = value;
				IvProp( "Command" );
			}
		}
		public Object View
		{
			get { return view; }
			set
			{
				view = value;
				IvProp( "View" );
			}
		}
		public bool IsShowName
		{
			get { return isshowname; }
			set
			{
				isshowname = value;
				IvProp( "IsShowName" );
				// `Name` depends on `isshowname`, so bindings to it are refreshed too.
				IvProp( "Name" );
			}
		}
		protected LangText _GetName()
		{
			// Precedence: hidden gives null, then the explicit name, then the command's own
			// `LangText`. A command that is not an `IMCommand` is looked up through
			// `MCommand.Get`. When there is no command, or the lookup fails, the result is null.
			IMCommand com = null;
			if( !isshowname ) { return null; }
			if( name != null ) { return name; }
			if( Command is IMCommand ) { com = (IMCommand) Command; }
			else if( Command != null ) { com = MCommand.Get( Command ); }
			if( com == null ) { return null; }
			return com.LangText;
		}
		/// <summary>
		/// A group added under Root is a Group; a group added under any other kind is a
		/// ContextMenu.
		/// </summary>
		private Enum_MToolBarTree E2G()
		{
			if( e == Enum_MToolBarTree.Root ) { return Enum_MToolBarTree.Group; }
			return Enum_MToolBarTree.ContextMenu;
		}
		/// <summary>
		/// Items added under Root or Group are One; items added under One or ContextMenu are
		/// ContextMenu. For example, AddO on a Group yields a One, and AddO on that One yields a
		/// ContextMenu.
		/// </summary>
		private Enum_MToolBarTree E2O()
		{
			switch( e )
			{
			case Enum_MToolBarTree.One:
			case Enum_MToolBarTree.ContextMenu:
				return Enum_MToolBarTree.ContextMenu;
			case Enum_MToolBarTree.Root:
			case Enum_MToolBarTree.Group:
				return Enum_MToolBarTree.One;
			default:
				return Enum_MToolBarTree.ContextMenu;
			}
		}
		private MToolBarTree Insert( int index, Enum_MToolBarTree _e )
		{
			MToolBarTree tree = new MToolBarTree( this, _e );
			children.Insert( index, tree );
			// Raised after insertion, so handlers already see the new node in `Children`.
			IvChanged( tree, Enum_MTreeBarTreeChangedEvent.Insert );
			return tree;
		}
		public MToolBarTree InsertG( int index ) { return Insert( index, E2G() ); }
		public MToolBarTree InsertO( int index ) { return Insert( index, E2O() ); }
		public MToolBarTree AddG() { return InsertG( children.Count() ); }
		public MToolBarTree AddO() { return InsertO( children.Count() ); }
		public void Remove( int index )
		{
			// Out-of-range indexes are ignored silently.
			if( index < 0 || index >= children.Count() ) { return; }
			MToolBarTree tree = children[index];
			// Raised before removal, so handlers can still find the node in `Children`.
			IvChanged( tree, Enum_MTreeBarTreeChangedEvent.Remove );
			children.RemoveAt( index );
		}
		public void Remove( MToolBarTree tree )
		{
			if( tree == null ) { return; }
			// A node that belongs to another parent is handed to that parent; a node with no
			// parent is ignored.
			if( this != tree.Parent )
			{
				tree.Parent?.Remove( tree );
				return;
			}
			IvChanged( tree, Enum_MTreeBarTreeChangedEvent.Remove );
			children.Remove( tree );
		}
		public event PropertyChangedEventHandler PropertyChanged;
		public event MToolBarTreeChangedEventHandler Changed;
		protected void IvProp( string name ) { PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( name ) ); }
		/// <summary>
		/// Bubbles up to the root. Inserting under a grandchild raises `Changed` on the grandchild,
		/// then its parent, then the root. Each raise uses that ancestor as sender and the affected
		/// node as `Tree`.
		/// </summary>
		protected void IvChanged( MToolBarTree tree, Enum_MTreeBarTreeChangedEvent action )
		{
			Changed?.Invoke( this, new MToolBarTreeChangedEventArgs( action, tree ) );
			parent?.IvChanged( tree, action );
		}
	}
	public class MToolBarTreeChangedEventArgs
	{
		private Enum_MTreeBarTreeChangedEvent e;
		private MToolBarTree tree;
		public MToolBarTreeChangedEventArgs( Enum_MTreeBarTreeChangedEvent _e, MToolBarTree _tree )
		{
			e = _e;
			tree = _tree;
		}
		public Enum_MTreeBarTreeChangedEvent E { get { return e; } }
		public MToolBarTree Tree { get { return tree; } }
	}
}
