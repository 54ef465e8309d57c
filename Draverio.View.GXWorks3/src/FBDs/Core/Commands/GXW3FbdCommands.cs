/*
 * Undoable edit commands for a grid-based diagram: each command's Redo applies a change to the
 * parent core and returns the command to keep for a later Undo, which may be a different object
 * from the one redone. Adding a rectangle makes room by pushing overlapping rectangles right or
 * down in a breadth-first cascade, tears down the routes it touches and redraws them from stored
 * offsets. It then packs removals, position shifts and additions into one group. Editing runs a
 * removal, a text change and a re-add in that order. Groups redo in order and undo in reverse.
 */
using Draverio.View.GXWorks3.FBDs.Core.Objects;
using Draverio.View.GXWorks3.FBDs.View;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.View.GXWorks3.FBDs.Core.Commands
{
	/// <summary>
	/// Redo places obj in the core and returns a separate exchange or group command that holds the
	/// undo state, so it is that returned command, not this one, that must be kept for Undo.
	/// </summary>
	public class GXW3FbdAddObject : GXW3FbdCommand
	{
		private GXW3FbdObject obj;
		/// <summary>
		/// Route contexts supplied by the caller, as GXW3FbdEdit does, so that routes attached
		/// before obj was removed are redrawn after it is placed again; they are merged with routes
		/// found during placement.
		/// </summary>
		private List<GXW3FbdRouteCtx> obj_routes;

		public GXW3FbdObject Object { get { return obj; } }
		public IList<GXW3FbdRouteCtx> ObjectRoutes { get { return obj_routes; } }

		public GXW3FbdAddObject(GXW3FbdCore _parent, GXW3FbdObject _object) : base(_parent)
		{
			obj = _object;
			obj_routes = new List<GXW3FbdRouteCtx>();
		}
		public override GXW3FbdCommand Redo()
		{
			// Only a GXW3FbdRoute is routed; the route is then added through an exchange, whose
			// result is returned for undo.
			if (obj.IsRoute())
			{
				if (obj is GXW3FbdRoute) parent.Route(obj as GXW3FbdRoute);
				return new GXW3FbdExchangeObjects(parent) { Adds = { obj } }.Redo();
			}
			else if (obj is GXW3FbdRectObject)
			{
				var last = obj as GXW3FbdRectObject;
				var remove = new GXW3FbdExchangeObjects(parent);
				var add = new GXW3FbdExchangeObjects(parent);
				var queue = new Queue<GXW3FbdRectObject>();
				var changes = new List<GXW3FbdChangePos>();
				var routes = new List<GXW3FbdRouteCtx>();

				// Breadth-first cascade: each dequeued rectangle is placed, and any rectangle
				// under its footprint is removed and queued to be pushed in turn.
				queue.Enqueue(last); routes.AddRange(obj_routes);
				while (queue.Count() > 0)
				{
					last = queue.Dequeue();
					var ctx = parent.GetObjectRouteContext(last);
					// cx and cy start one cell left of and above the rectangle, meaning nothing
					// was found; a value at or past X or Y marks a hit inside the footprint.
					int cx = last.X - 1;
					int cy = last.Y - 1;
					int shiftx = 0, shifty = 0;
					// Attached routes are torn down and their contexts kept so they can be redrawn
					// from the rectangle's final position.
					foreach (var rt in ctx.RouteFroms) { remove.Removes.Add(rt.Route); parent.Remove(rt.Route); routes.Add(rt); }
					foreach (var rt in ctx.RouteTos) { remove.Removes.Add(rt.Route); parent.Remove(rt.Route); routes.Add(rt); }
					// Scans columns from the right edge leftward and stops at the first column
					// holding an occupied cell, so cx becomes the rightmost occupied column in the
					// footprint.
					for (int x = last.X + last.Width - 1; x >= last.X; x--)
					{
						for (int y = last.Y + last.Height - 1; y >= last.Y; y--)
						{
							if (parent.GetU(x, y) != null) cx = x;
							if (cx >= last.X) break;
						}
						if (cx >= last.X) break;
					}
					// Same scan by rows from the bottom edge upward, so cy becomes the lowest
					// occupied row.
					for (int y = last.Y + last.Height - 1; y >= last.Y; y--)
					{
						for (int x = last.X + last.Width - 1; x >= last.X; x--)
						{
							if (parent.GetU(x, y) != null) cy = y;
							if (cy >= last.Y) break;
						}
						if (cy >= last.Y) break;
					}
					// Picks the smaller push. A 7x4 rectangle at (10,5) with cx=11 and cy=8
					// compares 1 with 3, so shiftx = 2 and the rectangle moves two cells right,
					// just past the occupied column. When only one axis has a hit, that axis is
					// used.
					if (cx >= last.X || cy >= last.Y)
					{
						if (cx < last.X) shifty = cy - last.Y + 1;
						else if (cy < last.Y) shiftx = cx - last.X + 1;
						else if (cx - last.X <= cy - last.Y) shiftx = cx - last.X + 1;
						else shifty = cy - last.Y + 1;
					}
					// The shift is applied at once so the clearing loop below works on the new
					// position; the ChangePos is kept so the group can revert it.
					if (shiftx > 0)
					{
						var change = new GXW3FbdChangePos(parent, last, shiftx, 0);
						change.Redo(); changes.Add(change);
					}
					else if (shifty > 0)
					{
						var change = new GXW3FbdChangePos(parent, last, 0, shifty);
						change.Redo(); changes.Add(change);
					}
					// Clears everything under the shifted footprint: route cells found through
					// GetU or GetV are removed with their context saved, and rectangles are
					// removed and queued to be pushed next.
					for (int j = last.Y; j < last.Y + last.Height; j++)
					{
						for (int i = last.X; i < last.X + last.Width; i++)
						{
							var r = parent.GetU(i, j);
							if (r != null)
							{
								if (r.IsRoute())
								{
									var rc = parent.GetRouteContext(r as GXW3FbdRoute);
									remove.Removes.Add(r);
									parent.Remove(rc.Route); routes.Add(rc);									
								}
								else if (r is GXW3FbdRectObject)
								{
									var rct = r as GXW3FbdRectObject;
									remove.Removes.Add(rct);
									parent.Remove(rct);
									queue.Enqueue(rct);
								}
							}
							var rf = parent.GetV(i, j);
							if (rf != null)
							{
								var rc = parent.GetRouteContext(rf as GXW3FbdRoute);
								remove.Removes.Add(rc.Route);
								parent.Remove(rc.Route); routes.Add(rc);
							}
						}
					}
					parent.Add(last);
					add.Adds.Add(last);
				}
				// Each saved route is rebuilt as a new GXW3FbdRoute whose endpoints are the stored
				// offsets added to the source and target rectangles' current positions, so
				// endpoints follow any shift. For example, a source at X=12 with SX=6 gives X0=18.
				// An endpoint whose object is not a rectangle is not set here.
				foreach (var rt in routes)
				{
					var route = new GXW3FbdRoute();
					if (rt.Source is GXW3FbdRectObject)
					{
						last = (GXW3FbdRectObject)rt.Source;
						route.X0 = last.X + rt.SX;
						route.Y0 = last.Y + rt.SY;
					}
					if (rt.Target is GXW3FbdRectObject)
					{
						last = (GXW3FbdRectObject)rt.Target;
						route.X1 = last.X + rt.TX;
						route.Y1 = last.Y + rt.TY;
					}
					parent.Route(route);
					parent.Add(route);
					add.Adds.Add(route);
				}
				// Undo runs in reverse: the added objects are removed, then the shifts are
				// reverted, then the removed objects are restored at their original positions.
				var result = new GXW3FbdCommandGroup(parent);
				result.Commands.Add(remove);
				foreach (var chg in changes)
					result.Commands.Add(chg);
				result.Commands.Add(add);
				return result;
			}
			return base.Redo();
		}
	}
	/// <summary>
	/// Moves a rectangle by (dx,dy). Redo and Undo change only its X and Y, so callers remove and
	/// re-add it around the move.
	/// </summary>
	public class GXW3FbdChangePos : GXW3FbdCommand
	{
		private GXW3FbdRectObject unit;
		private int dx;
		private int dy;

		public GXW3FbdRectObject Unit { get { return unit; } }
		public int DX { get { return dx; } }
		public int DY { get { return dy; } }

		public GXW3FbdChangePos(GXW3FbdCore _parent, GXW3FbdRectObject _unit, int _dx, int _dy) : base(_parent)
		{
			unit = _unit; dx = _dx; dy = _dy;
		}
		public override GXW3FbdCommand Redo()
		{
			unit.X += dx; unit.Y += dy;
			return this;
		}
		public override GXW3FbdCommand Undo()
		{
			unit.X -= dx; unit.Y -= dy;
			return this;
		}
	}
	public class GXW3FbdChangeText : GXW3FbdCommand
	{
		private GXW3FbdObject obj;
		private int textindex;
		private string oldtext;
		private string newtext;

		public GXW3FbdObject Object { get { return obj; } }
		public int TextIndex { get { return textindex; } }
		public string OldText { get { return oldtext; } }
		public string NewText { get { return newtext; } }

		public GXW3FbdChangeText(GXW3FbdCore _parent, GXW3FbdObject _object, int _textindex, string _newtext) : base(_parent)
		{
			// The old text is read at construction, so the command must be built before the text
			// changes.
			obj = _object; textindex = _textindex; oldtext = GetText(); newtext = _newtext;
		}
		/// <summary>
		/// Objects that are not GXW3FbdRectIncludeText have no text: reads give an empty string and
		/// writes are ignored.
		/// </summary>
		public string GetText()
		{
			if (obj is GXW3FbdRectIncludeText) return ((GXW3FbdRectIncludeText)obj).Text;
			else return string.Empty;
		}
		public void SetText(string text)
		{
			if (obj is GXW3FbdRectIncludeText)
			{
				GXW3FbdRectIncludeText rct = (GXW3FbdRectIncludeText)obj;
				// Resize recomputes the size from the new text, which is why GXW3FbdEdit places
				// the object again afterwards.
				rct.Text = text; rct.Resize();
			}
		}

		public override GXW3FbdCommand Redo()
		{
			SetText(NewText);
			return this;
		}

		public override GXW3FbdCommand Undo()
		{
			SetText(OldText);
			return this;
		}
	}
	/// <summary>
	/// The base command does nothing; Redo and Undo return the command to keep for the opposite
	/// operation.
	/// </summary>
	public class GXW3FbdCommand
	{
		protected GXW3FbdCore parent;

		public GXW3FbdCore Parent { get { return parent; } }

		public GXW3FbdCommand(GXW3FbdCore _parent)
		{
			parent = _parent;
		}
		public virtual GXW3FbdCommand Redo()
		{
			return this;
		}
		public virtual GXW3FbdCommand Undo()
		{
			return this;
		}
	}
	public class GXW3FbdCommandGroup : GXW3FbdCommand
	{
		private List<GXW3FbdCommand> commands = new List<GXW3FbdCommand>();

		public IList<GXW3FbdCommand> Commands { get { return commands; } }

		public GXW3FbdCommandGroup(GXW3FbdCore _parent) : base(_parent)
		{ }
		public override GXW3FbdCommand Redo()
		{
			// Each slot is replaced by what its Redo returns, so a builder such as
			// GXW3FbdAddObject gives way to the command it produced, and a later Undo reaches the
			// real state.
			for (int i = 0; i < commands.Count(); i++)
				commands[i] = commands[i].Redo();
			return this;
		}
		public override GXW3FbdCommand Undo()
		{
			for (int i = commands.Count() - 1; i >= 0; i--)
				commands[i] = commands[i].Undo();
			return this;
		}
	}
	public class GXW3FbdEdit : GXW3FbdCommand
	{
		private GXW3FbdObject obj;
		private int textindex;
		private string newtext;

		public GXW3FbdObject Object { get { return obj; } }
		public int TextIndex { get { return textindex; } }
		public string NewText { get { return newtext; } }

		public GXW3FbdEdit(GXW3FbdCore _parent, GXW3FbdObject _object, int _textindex, string _newtext) : base(_parent)
		{
			obj = _object; textindex = _textindex; newtext = _newtext;
		}
		/// <summary>
		/// Removes obj, changes its text (which resizes it), then re-adds it through
		/// GXW3FbdAddObject, so its new size pushes aside anything it now overlaps.
		/// </summary>
		public override GXW3FbdCommand Redo()
		{
			var result = new GXW3FbdCommandGroup(parent);
			var remove = new GXW3FbdExchangeObjects(parent);
			var edit = new GXW3FbdChangeText(parent, obj, textindex, newtext);
			var reload = new GXW3FbdAddObject(parent, obj);
			// Route contexts are read before the removal, while obj is still in the core.
			var ctx = parent.GetObjectRouteContext(obj);

			remove.Removes.Add(obj);
			result.Commands.Add(remove.Redo()); 
			result.Commands.Add(edit.Redo());
			if (obj is GXW3FbdRectObject)
			{
				var rct = (GXW3FbdRectObject)obj;
				foreach (var item in ctx.RouteFroms)
					item.SX = rct.Width - 1;
				foreach (var item in ctx.RouteFroms) reload.ObjectRoutes.Add(item);
				foreach (var item in ctx.RouteTos) reload.ObjectRoutes.Add(item);
			}
			result.Commands.Add(reload.Redo());
			return result;
		}
	}
	/// <summary>
	/// Redo removes, then adds; Undo removes the adds, then restores the removes, so one exchange
	/// swaps between two sets of objects.
	/// </summary>
	public class GXW3FbdExchangeObjects : GXW3FbdCommand
	{
		private List<GXW3FbdObject> adds = new List<GXW3FbdObject>();
		private List<GXW3FbdObject> removes = new List<GXW3FbdObject>();

		public IList<GXW3FbdObject> Adds { get { return adds; } }
		public IList<GXW3FbdObject> Removes { get { return removes; } }

		public GXW3FbdExchangeObjects(GXW3FbdCore _parent) : base(_parent)
		{ }
		public override GXW3FbdCommand Redo()
		{
			foreach (var item in removes) Parent.Remove(item);
			foreach (var item in adds) Parent.Add(item);
			return this;
		}
		public override GXW3FbdCommand Undo()
		{
			foreach (var item in adds) Parent.Remove(item);
			foreach (var item in removes) Parent.Add(item);
			return this;
		}
	}
}
