/*
 * A tree of toolbar entries, built either as an empty root or recursively from XML. Each node
 * carries a kind, a label, a command and a view. Property setters raise PropertyChanged on the
 * node itself. Inserting or removing a child raises Changed on the parent and then on every
 * ancestor up to the root. A new child's kind is derived from its parent's kind, so callers only
 * choose between a group-style and an item-style insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Draverio.Common.Langs;

namespace Draverio.Common.UI.ToolBars
{
	public class MToolBarTree : INotifyPropertyChanged
	{
		private MToolBarTree parent;
		private List<MToolBarTree> children;
		private Enum_MToolBarTree e;
		private LangText name;
		private ICommand command;
		private object view;
		private bool isshowname;
		public MToolBarTree()
			: this(null, Enum_MToolBarTree.Root)
		{}
		public MToolBarTree( XElement _xe )
			: this(null, _xe)
		{}
		private MToolBarTree( MToolBarTree _parent, Enum_MToolBarTree _e )
		{
			this.parent = _parent;
			this.children = new List<MToolBarTree>();
			this.e = _e;
			this.name = null;
			this.command = null;
			this.view = null;
			this.isshowname = false;
		}
		/// <summary>
		/// Reads the E, Name and Command attributes and recurses into every child element, turning
		/// the whole XML subtree into nodes. If E is missing or unparsable, TryParse leaves e at
		/// the enum's default value. isshowname is not set here and stays false.
		/// </summary>
		private MToolBarTree( MToolBarTree _parent, XElement _xe )
		{
			this.parent = _parent;
			this.children = new List<MToolBarTree>();
			Enum.TryParse( _xe.Attribute("E")?.Value, out this.e );
			this.name = App.LS[ _xe.Attribute("Name")?.Value ];
			this.command = App.CS[ _xe.Attribute("Command")?.Value ];
			this.view = null;
			foreach( XElement x1 in _xe.Elements() )
			{
				MToolBarTree child = new MToolBarTree( this, x1 );
				children.Add(child);
			}
		}
		public MToolBarTree Parent
		{
			get { return parent; }
		}
		public IList<MToolBarTree> Children
		{
			get { return children; }
		}
		public Enum_MToolBarTree E
		{
			get { return e; }
			set { e = value; IvProp("E"); }
		}
		public LangText Name
		{
			get { return _GetName(); }
			set { name = value; IvProp("Name"); }
		}
		public ICommand Command
		{
			get { return command; }
			set { command = value; IvProp("Command"); }
		}
		public object View
		{
			get { return view; }
			set { view = value; IvProp("View"); }
		}
		public bool IsShowName
		{
			get { return isshowname; }
			// Also raises Name, because the Name getter depends on this flag.
			set { isshowname = value; IvProp("IsShowName"); IvProp("Name"); }
		}
		/// <summary>
		/// Returns null unless IsShowName is set. Otherwise an explicit name wins; failing that,
		/// the label comes from the command, directly when it implements IMCommand or through
		/// MCommand.Get for any other command.
		/// </summary>
		protected LangText _GetName()
		{
			IMCommand x1 = null;
			if( !isshowname ) return null;
			if( name != null ) return name;
			if( Command is IMCommand ) x1 = (IMCommand)Command;
			else if( Command != null ) x1 = MCommand.Get(Command);
			if( x1 == null ) return null;
			return x1.LangText;
		}
		/// <summary>
		/// Group-style child kind: Group under a Root, ContextMenu under any other kind.
		/// </summary>
		private Enum_MToolBarTree E2G()
		{
			if( e == Enum_MToolBarTree.Root )return Enum_MToolBarTree.Group;
			return Enum_MToolBarTree.ContextMenu;
		}
		/// <summary>
		/// Item-style child kind: Root or Group gives One; One, ContextMenu or any other kind gives
		/// ContextMenu. Example: AddO on a Group yields One, and AddO on that One yields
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
		/// <summary>
		/// List.Insert throws for an index below 0 or above Count. Changed is raised only after the
		/// child is in the list.
		/// </summary>
		private MToolBarTree Insert( int index, Enum_MToolBarTree _e )
		{
			MToolBarTree child = new MToolBarTree( this, _e );
			children.Insert( index, child );
			IvChanged( child,  Enum_MTreeBarTreeChangedEvent.Insert );
			return child;
		}
		public MToolBarTree InsertG( int index )
		{
			return Insert( index, E2G() );
		}
		public MToolBarTree InsertO( int index )
		{
			return Insert( index, E2O() );
		}
		public MToolBarTree AddG()
		{
			return InsertG( children.Count() );
		}
		public MToolBarTree AddO()
		{
			return InsertO( children.Count() );
		}
		public void Remove( int index )
		{
			// Out-of-range indexes are ignored. Changed is raised before removal, so handlers
			// still find the child in Children.
			if( index < 0 || index >= children.Count() ) return;
			MToolBarTree child = children[ index ];
			IvChanged( child, Enum_MTreeBarTreeChangedEvent.Remove );
			children.RemoveAt(index);
		}
		public void Remove( MToolBarTree tree )
		{
			if( tree == null ) return;
			// A node that is not a direct child is handed to its own parent. A node without a
			// parent is left alone.
			if( this != tree.Parent ) { tree.Parent?.Remove(tree); return; }
			IvChanged( tree, Enum_MTreeBarTreeChangedEvent.Remove );
			children.Remove(tree);
		}
		public event PropertyChangedEventHandler PropertyChanged;
		public event MToolBarTreeChangedEventHandler Changed;
		protected void IvProp( string name )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs(name) );
		}
		/// <summary>
		/// Each level raises Changed with itself as sender and the affected node in the arguments,
		/// so a handler on the root sees every insert and remove in the whole tree.
		/// </summary>
		protected void IvChanged( MToolBarTree tree, Enum_MTreeBarTreeChangedEvent action )
		{
			Changed?.Invoke( this, new MToolBarTreeChangedEventArgs(action, tree) );
			parent?.IvChanged( tree, action );
		}
	}
	public class MToolBarTreeChangedEventArgs
	{
		private Enum_MTreeBarTreeChangedEvent e;
		private MToolBarTree tree;
		public MToolBarTreeChangedEventArgs( 
			Enum_MTreeBarTreeChangedEvent _e, 
			MToolBarTree _tree
		)
		{
			e = _e;
			tree = _tree;
		}
		public Enum_MTreeBarTreeChangedEvent E
		{
			get { return e; }
		}
		public MToolBarTree Tree
		{
			get { return tree; }
		}
	}
}
