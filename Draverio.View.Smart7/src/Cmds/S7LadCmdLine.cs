/*
 * Command that draws or erases one wire segment at cell (x, y) in direction dir, then moves the
 * editor selection there. Redo checks the neighbouring cells and queues sub-commands in a
 * LadCmdGroup. These are a LadCmdUnit that adds or removes a LadH or LadV, an optional
 * S7LadCmdLink that fills horizontal lines leftwards, and a LadCmdColumn when an output sits in
 * the next column. An existing line at the target is removed instead of added, so repeating the
 * same gesture toggles it.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;

namespace Draverio.View.Smart7.Cmds
{
	public class S7LadCmdLine : LadCmd
	{
		#region [.ctor block.]

		public S7LadCmdLine( S7LadCore _s7_parent, LadNet _net, int _x, int _y, Enum_ILadDirect _dir )
			: base(_net?.Parent)
		{
			s7_parent = _s7_parent;
			net = _net;

			x = _x;
			y = _y;
			dir = _dir;
		}

		#endregion

		#region [.property.]

		public S7LadCore S7_Parent { get { return s7_parent; } }
		public LadNet Net { get { return net; } }
		public int X { get { return x; } }
		public int Y { get { return y; } }
		public Enum_ILadDirect Dir { get { return dir; } }

		#endregion

		#region [.override methods.]

		public override ILadCmd Redo()
		{
			// parent comes from the net's Parent; with a null net there is no program to edit, so
			// no command is produced.
			if ( parent == null )
			{
				return null;
			}

			ILadUnit ev = null; // 被删除 V 的目标
			ILadUnit lu0 = null; // 左方挡路的 U
			ILadUnit ru1 = null; // 右方挡路的 U

			bool a0 = false; // 为了检查右R非ID 的 U 而设置

			LadCmdGroup group = new LadCmdGroup( parent );
			LadCmdUnit t0 = new LadCmdUnit( net );
			// Default leftward fill starts at x-1, the cell before a rightward segment; the
			// RRight, Up and Down cases replace it.
			S7LadCmdLink t1 = new S7LadCmdLink( s7_parent, net, x - 1, y );

			switch ( dir )
			{
				// →→→

				case Enum_ILadDirect.Right:
					ev = net.GetU( x, y );
					lu0 = net.GetU( x - 1, y );
					ru1 = net.GetU( x + 1, y );

					// The segment is refused when the unit to its left or right is an output whose
					// top row is above y, since the new line would cut into a multi-row output.
					if ( !( lu0 != null && lu0.Type.Shape.E == Enum_ILadUnitShape.Output && lu0.Y < y ) &&
						 !( ru1 != null && ru1.Type.Shape.E == Enum_ILadUnitShape.Output && ru1.Y < y ) )
					{
						// Empty target: add a LadH and link leftwards so it joins the run. An
						// existing horizontal line is removed. Any other unit is left untouched.
						if ( ev == null )
						{
							t0.LadAdds.Add( new LadH( net ) { X = x, Y = y } );
							group.Cmds.Add( t0 );
							group.Cmds.Add( t1 );
						}
						else if ( ev.IsHLine )
						{
							t0.LadRemoves.Add( ev as LadUnit );
							group.Cmds.Add( t0 );
						}
					}

					break;

				// +->+ 添加和自动补偿两种状态

				case Enum_ILadDirect.RRight:
					ev = net.GetU( x + 1, y );
					lu0 = net.GetU( x, y );
					ru1 = net.GetU( x + 2, y );

					if ( !( lu0 != null && lu0.Type.Shape.E == Enum_ILadUnitShape.Output && lu0.Y < y ) &&
						 !( ru1 != null && ru1.Type.Shape.E == Enum_ILadUnitShape.Output && ru1.Y < y ) )
					{
						if ( ev == null )
						{
							t0.LadAdds.Add( new LadH( net ) { X = x + 1, Y = y } );
							// The new line sits at x+1 here, so the leftward fill starts from x.
							t1 = new S7LadCmdLink( s7_parent, net, x, y ); // 可能只有一种状态change了
							group.Cmds.Add( t0 );
							group.Cmds.Add( t1 );
						}
						else if ( ev.IsHLine )
						{
							t0.LadRemoves.Add( ev as LadUnit );
							group.Cmds.Add( t0 );
						}
					}

					break;

				// 向上添加时，若上方或当前位置为线圈则无效

				case Enum_ILadDirect.Up:

					// Row 0 has no row above, so an upward line needs y > 0; the vertical line is
					// stored at row y-1.
					if ( x >= 0 && y > 0 )
					{
						ev = net.GetV( x, y - 1 );
						lu0 = net.GetU( x, y - 1 );

						if ( !( lu0 != null && lu0.Type.Shape.E == Enum_ILadUnitShape.Output ) )
						{
							lu0 = net.GetU( x, y );
							if ( !( lu0 != null && lu0.Type.Shape.E == Enum_ILadUnitShape.Output ) )
							{
								ru1 = net.GetU( x + 1, y - 1 );
								// a0 notes an output in column x+1 on either row. In that case a
								// LadCmdColumn at x+1 with count 1 is queued before the vertical
								// line.
								a0 = ru1 != null && ru1.Type.Shape.E == Enum_ILadUnitShape.Output;
								ru1 = net.GetU( x + 1, y );
								a0 |= ru1 != null && ru1.Type.Shape.E == Enum_ILadUnitShape.Output;

								// 1 A
								// 0 BC
								if ( ev == null )
								{
									// The upper row is linked from x only when no vertical line
									// already comes down into it from row y-2.
									if ( net.GetV( x, y - 2 ) == null )
									{
										t1 = new S7LadCmdLink( s7_parent, net, x, y - 1 );
										group.Cmds.Add( t1 );
									}

									if ( a0 )
									{
										LadCmdColumn t2 = new LadCmdColumn( net, x + 1, 1 );
										group.Cmds.Add( t2 );
									}

									t0.LadAdds.Add( new LadV( net ) { X = x, Y = y - 1 } );
									group.Cmds.Add( t0 );
								}
								else
								{
									t0.LadRemoves.Add( ev as LadUnit );
									group.Cmds.Add( t0 );
								}
							}
						}
					}

					break;

				// 向下添加时，若当前或目标位置为线圈，则无效

				case Enum_ILadDirect.Down:

					if ( x >= 0 )
					{
						ev = net.GetV( x, y );
						lu0 = net.GetU( x, y );

						if ( !( lu0 != null && lu0.Type.Shape.E == Enum_ILadUnitShape.Output ) )
						{
							lu0 = net.GetU( x, y + 1 );
							if ( !( lu0 != null && lu0.Type.Shape.E == Enum_ILadUnitShape.Output ) )
							{
								ru1 = net.GetU( x + 1, y );
								a0 = ru1 != null && ru1.Type.Shape.E == Enum_ILadUnitShape.Output;
								ru1 = net.GetU( x + 1, y + 1 );
								a0 |= ru1 != null && ru1.Type.Shape.E == Enum_ILadUnitShape.Output;

								// 0 BC
								// 1 A
								if ( ev == null )
								{
									// This mirrors the Up case: row y is linked from x only when
									// no vertical line comes down into it from row y-1.
									if ( net.GetV( x, y - 1 ) == null )
									{
										t1 = new S7LadCmdLink( s7_parent, net, x, y ); // 状态与 Dir.UP 一致
										group.Cmds.Add( t1 );
									}

									if ( a0 )
									{
										LadCmdColumn t2 = new LadCmdColumn( net, x + 1, 1 );
										group.Cmds.Add( t2 );
									}

									t0.LadAdds.Add( new LadV( net ) { X = x, Y = y } );
									group.Cmds.Add( t0 );
								}
								else
								{
									t0.LadRemoves.Add( ev as LadUnit );
									group.Cmds.Add( t0 );
								}
							}
						}
					}

					break;

				// →→|

				case Enum_ILadDirect.End:

					// End and any other direction queue nothing; only the selection move below
					// takes effect.
					break;

				default:

					break;
			}

			// The selection update runs through MW.DispatcherInvoke for every direction, including
			// when the group is empty.
			MW.DispatcherInvoke( () =>
			{
				// 将选择区域设置到目标位置
				parent.Select.Enter( net, x, y );

				// 在目标位置将坐标重定向到指定方向
				parent.Select.Move( dir );

				// 聚焦并定位自定义的组件控件
				parent.View?.SelectIntoView();
			} );


			return group.Redo();
		}

		#endregion

		#region [.field & property.]
		protected S7LadCore s7_parent;
		protected LadNet net;
		private int x;
		private int y;
		private Enum_ILadDirect dir;
		#endregion
	}
}
