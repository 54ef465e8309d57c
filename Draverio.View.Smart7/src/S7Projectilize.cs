/*
 * Keeps one S7LadCore wrapper per project ladder, kept in step with the project's LadChanged
 * notifications from construction until Dispose unsubscribes. It also sizes units: only outputs
 * get sizes other than 1, taken from their type or counted from their operands. Rebuild re-lays a
 * net row by row. It rebuilds each unit once at its bottom row, inserts enough rows below to fit
 * the largest growth, re-places the resized units, and marks the net and its parent as modified
 * and unaccepted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Smart7;

namespace Draverio.View.Smart7
{
	public class S7Projectilize : IS7Projectilize, IDisposable
	{
		#region [.ctor block.]

		public S7Projectilize( IProject _project )
		{
			project = _project;
			lads = new ObservableCollection<S7LadCore>();
			LadderReset();

			// Subscribing after the initial fill means later changes arrive as incremental updates
			// on the already built list.
			project.LadChanged += OnProjectLadderCollectionChanged;
		}

		public void Dispose()
		{
			project.LadChanged -= OnProjectLadderCollectionChanged;
			project = null;
		}

		#endregion

		#region [.property.]

		public IProject Project { get { return project; } }
		public ObservableCollection<S7LadCore> Lads { get { return lads; } }

		IEnumerable<IS7LadCore> IS7Projectilize.Lads => Lads;

		#endregion

		#region [.public methods.]

		public void LadderReset()
		{
			lads.Clear();

			foreach ( ILad lad in project.Lads )
			{
				S7LadCore s7lad = new S7LadCore( lad );
				lads.Add( s7lad );
			}
		}

		public int GetPreferredWidth( ILadUnit unit )
		{
			// Only outputs get a width other than 1; UNIT-typed outputs take their type's default
			// width.
			if ( unit?.Type?.Shape?.E == Enum_ILadUnitShape.Output )
			{
				if ( unit.Type.E == Enum_ILadUnitType.UNIT )
				{
					return unit.Type.DefaultWidth;
				}
				else
				{
					return 1;
				}
			}
			else
			{
				return 1;
			}
		}

		public int GetPreferredHeight( ILadUnit unit )
		{
			if ( unit?.Type?.Shape?.E == Enum_ILadUnitShape.Output )
			{
				if ( unit.Type.E == Enum_ILadUnitType.UNIT )
				{
					return unit.Type.DefaultHeight;
				}
				else
				{
					// x0 counts the coil operands (shown left of the coil) and x1 the power
					// operands (shown right of it), three per row below its top, as LadSelect
					// places them. The height is sized for the larger group.
					int x0 = 0;
					int x1 = 0;

					for ( int i = 0; i < unit.Count; i++ )
					{
						ILadVal val = unit[i];
						if ( val == null )
						{
							continue;
						}

						if ( val?.Type?.E == Enum_ILadValType.ErrorCoil ||
							 val?.Type?.E == Enum_ILadValType.Coil )
						{
							x0++;
							continue;
						}

						if ( val?.Type?.E == Enum_ILadValType.MaxPower ||
							 val?.Type?.E == Enum_ILadValType.MinPower )
						{
							x1++;
							continue;
						}
					}

					// Three operands fit per row below the top: x0=0 gives (2+0)/3+1=1, x0=3 gives
					// 2, x0=4 gives 3.
					return Math.Max( 1, ( ( 2 + Math.Max( x0, x1 ) ) / 3 ) + 1 );
				}
			}
			else
			{
				return 1;
			}
		}

		public void Rebuild( ILadNet net )
		{
			// A fresh tick marks units already handled in this pass, so a unit spanning several
			// columns of its bottom row is rebuilt only once.
			int t = MC.CreateTick();

			for ( int y = 0; y < net.Height; y++ )
			{
				List<ILadUnit> cursors = new List<ILadUnit>();
				List<int> old_h = new List<int>();
				List<int> new_h = new List<int>();

				int maximum_xh = 0;

				for ( int x = 0; x < net.Width; x++ )
				{
					ILadUnit unit = net.GetU( x, y );
					if ( unit == null ) continue;
					// Units are handled only on their bottom row, so new rows go directly beneath
					// them.
					if ( y != unit.Y + unit.Height - 1 ) continue; // 不是底检查

					if ( unit.Tick0 == t ) continue;
					unit.Tick0 = t; // 去重

					int oh = unit.Height;
					unit.Rebuild();
					int nh = unit.Height;

					if ( oh == nh ) continue;

					cursors.Add( unit );
					old_h.Add( oh );
					new_h.Add( nh );

					if ( oh < nh )
					{
						maximum_xh = Math.Max( maximum_xh, nh - oh );
					}
				}

				for ( int i = 0; i < cursors.Count(); i++ )
				{
					// Old heights are restored before AddR so rows are inserted against the layout
					// the net still holds.
					cursors[i].Height = old_h[i]; // 先临时恢复旧高度
				}

				if ( maximum_xh > 0 )
				{
					// The net grows by the largest increase in this row: units growing 1→3 and 1→2
					// add 2 rows at y+1. Shrinking units add none, and no rows are removed.
					net.AddR( y + 1, maximum_xh );
				}

				for ( int i = 0; i < cursors.Count(); i++ )
				{
					// Each unit is removed under its old height and set again under the new one,
					// so it claims the added rows.
					net.Remove( cursors[i] ); // 先暂时移除
					cursors[i].Height = new_h[i]; // 应用新高度
					net.Set( cursors[i] ); // 恢复原位
				}
			}

			net.IsModified = true;
			net.IsAccepted = false;
			net.IsStructureAccepted = false;

			if ( net.Parent != null )
			{
				net.Parent.IsModified = true;
				net.Parent.IsAccepted = false;
			}
		}

		#endregion

		#region [.private methods.]

		private void OnProjectLadderCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			// A Reset rebuilds the whole list. Otherwise wrappers of removed ladders are dropped
			// by matching Lad, and new ones are appended at the end regardless of their index in
			// the project.
			if ( e.Action == NotifyCollectionChangedAction.Reset )
			{
				LadderReset();
				return;
			}

			if ( e.OldItems != null )
			{
				foreach ( ILad lad in e.OldItems )
				{
					S7LadCore s7_lad = lads.FirstOrDefault( _s7lad => _s7lad.Lad == lad );
					if ( s7_lad != null )
					{
						lads.Remove( s7_lad );
					}
				}
			}

			if ( e.NewItems != null )
			{
				foreach ( ILad lad in e.NewItems )
				{
					S7LadCore s7_lad = new S7LadCore( lad );
					lads.Add( s7_lad );
				}
			}
		}

		#endregion

		#region [.field & propertys.]

		private IProject project;
		private ObservableCollection<S7LadCore> lads;

		#endregion
	}
}
