/*
 * Handles pointer movement over the ladder view, and what it does depends on the current
 * MouseStatus. While selecting, it extends the selection through Lad.Select to the cell or net
 * under the pointer. While resizing a table, it stores a clamped column width and redraws the
 * affected rows. While idle, it works out whether the pointer sits on a single comment line of an
 * output and records that hit in hit0.Tag, MouseStatus and MouseData. Enter and move events both
 * run IvMouseBase first and then IvMouseMove.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.View.Programs.Ladders.Comments;
using Draverio.View.Programs.STLs;
using Draverio.View.Programs.FBDs;

namespace Draverio.View.Programs.Ladders
{
	/// <summary>
	/// LadView.xaml の相互作用ロジック
	/// </summary>
	public partial class LadView : UserControl, ILadView
	{
		#region ● OnInput

		/// <summary>
		/// Reads the hit fields (hititem0, hitstlitem0, hitfbditem0, hit0, tablecolumn) together
		/// with MouseStatus and MouseData. Only one hit field is used per call, checked in the
		/// order ladder, STL, FBD.
		/// </summary>
		protected void IvMouseMove(MouseEventArgs e)
		{
			// The status is read once, so when the idle branch changes MouseStatus to MouseLeftIn
			// or Free, no other branch runs during the same call.
			var _status = this.MouseStatus;
			if (_status == Enum_LadViewMouseStatus.Selecting)
			{
				if (this.hititem0 != null)
				{
					switch (this.hititem0?.E)
					{
						// Input and output cells extend the selection to a single grid cell, while
						// a net header extends it to the whole net.
						case Enum_ILadScanItem.Input:
						case Enum_ILadScanItem.Output:
							this.Lad?.Select?.Shift(this.hititem0.Net,
								this.hititem0.X,
								this.hititem0.Y);
							break;
						case Enum_ILadScanItem.NetH:
							this.Lad?.Select?.Shift(this.hititem0.Net);
							break;
						case Enum_ILadScanItem.TableNetH:
							// A negative tablecolumn means no table column was hit, so the
							// selection is left unchanged.
							if (this.tablecolumn >= 0)
							{
								this.Lad?.Select?.TableShift(this.hititem0.Net,
									this.tablecolumn,
									this.hititem0.Y);
							}
							break;
					}
				}
				else if (this.hitstlitem0 != null)
				{
					switch (this.hitstlitem0?.E)
					{
						case Enum_IStlScanItem.Input:
						case Enum_IStlScanItem.Output:
							// STL and FBD items are mapped back to their underlying LadNet, so all
							// three editors share one selection model.
							this.Lad?.Select?.Shift(this.hitstlitem0.StlNet.LadNet,
								this.hitstlitem0.X,
								this.hitstlitem0.Y);
							break;
						case Enum_IStlScanItem.NetH:
							this.Lad?.Select?.Shift(this.hitstlitem0.StlNet.LadNet);
							break;
						case Enum_IStlScanItem.TableNetH:
							if (this.tablecolumn >= 0)
							{
								this.Lad?.Select?.TableShift(this.hitstlitem0.StlNet.LadNet,
									this.tablecolumn,
									this.hitstlitem0.Y);
							}
							break;
					}
				}
				else if (this.hitfbditem0 != null)
				{
					switch (this.hitfbditem0?.E)
					{
						case Enum_IFbdScanItem.Input:
						case Enum_IFbdScanItem.Output:
							this.Lad?.Select?.Shift(this.hitfbditem0.FbdNet.LadNet,
								this.hitfbditem0.X,
								this.hitfbditem0.Y);
							break;
						case Enum_IFbdScanItem.NetH:
							this.Lad?.Select?.Shift(this.hitfbditem0.FbdNet.LadNet);
							break;
						case Enum_IFbdScanItem.TableNetH:
							if (this.tablecolumn >= 0)
							{
								this.Lad?.Select?.TableShift(this.hitfbditem0.FbdNet.LadNet,
									this.tablecolumn,
									this.hitfbditem0.Y);
							}
							break;
					}
				}
			}
			else if (_status == Enum_LadViewMouseStatus.TableResizing)
			{
				// The drag width is the old width plus the horizontal pointer travel, clamped to
				// the range 64 to 600. For example, with OldWidth 100, a start X of 50 and a new X
				// of 30, the width becomes 80. If the new X were -100 instead, the raw value of
				// -50 is raised to 64.
				if (this.MouseData is TableResizeContext cx)
				{
					var _new = e.GetPosition(this);
					var _w = Math.Min(Math.Max(cx.OldWidth + (_new.X - cx.StartPoint.X), 64d), 600d);
					// TableWidths is indexed by column ID and read by every LadViewItem, so
					// changing it affects all table rows.
					LadViewItem.TableWidths[cx.ID] = _w;

					// Only column 0 of the visible output range is checked. A row is redrawn when
					// each of its three scans is either absent or a table net header.
					for (var _y = this.UI_Out.Y;
						_y < this.UI_Out.Y + this.UI_Out.H;
						_y++)
					{
						if (this.UI_Out[0, _y] is LadViewItem _item)
						{
							if ((_item.LadScan == null || _item.LadScan.E == Enum_ILadScanItem.TableNetH) &&
								(_item.StlScan == null || _item.StlScan.E == Enum_IStlScanItem.TableNetH) &&
								(_item.FbdScan == null || _item.FbdScan.E == Enum_IFbdScanItem.TableNetH))
							{
								_item.InvalidateVisual();
							}
						}
					}
				}
			}
			else if (_status == Enum_LadViewMouseStatus.Free || _status == Enum_LadViewMouseStatus.MouseLeftIn)
			{
				if (this.hititem0 != null)
				{
					var _net = this.hititem0.Net;
					// These are the units immediately left and right of the hit cell. They decide
					// whether the cell sits at the outer edge of a rectangular box.
					var _lefu = _net?.GetU(this.hititem0.X - 1, this.hititem0.Y);
					var _rigu = _net?.GetU(this.hititem0.X + 1, this.hititem0.Y);
					// This branch applies when the hit output cell is just right of the box's last
					// column, on the box's bottom row.
					if (Draverio.Common.App.MC.S7Pro != null &&
						this.hititem0.E == Enum_ILadScanItem.Output &&
						this.hititem0.Row != null &&
						_lefu != null &&
						this.hititem0.Y == _lefu.Y + _lefu.Height - 1 &&
						this.hititem0.X == _lefu.X + _lefu.Width &&
						_lefu.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
					{
						var _row = this.hititem0.Row;
						ILadVal _comment = null;

						// The vertical offset into the comment column is hit0.VY scaled by the
						// row's CommentHeight. The loop then subtracts each child's comment height
						// until the offset falls inside one, while _hy accumulates that comment's
						// top. For example, with an offset of 20 and heights of 12 and 12, the
						// first child leaves 8 with a top of 12, and the second child is hit.
						double _y = this.hit0.VY * _row.CommentHeight;
						var _hy = 0d;
						FormattedText _ft = null;

						foreach (var _c in _lefu.CommentableChildren)
						{
							// On this side, children of type En, In and InOut are skipped and
							// take no part in the offset.
							if (_c.Type.E != Enum_ILadValType.En && _c.Type.E != Enum_ILadValType.In && _c.Type.E != Enum_ILadValType.InOut)
							{
								if (_y < 0d)
								{
									break;
								}

								_ft = this.GetComment(_c);
								if (_y < _ft.Height)
								{
									_comment = _c;
									break;
								}

								_y -= _ft.Height;
								_hy += _ft.Height;
							}
						}

						// If a child is found, its ID is stored in the Tag and a LadCommentHit
						// records the comment's rectangle. Otherwise the Tag is set to -1, meaning
						// no comment.
						if (_comment != null)
						{
							this.hit0.Tag = _comment.ID;
							this.MouseStatus = Enum_LadViewMouseStatus.MouseLeftIn;
							this.MouseData = new LadCommentHit(this.hititem0, this.hit0, _comment, new Rect(new System.Windows.Point(0d, _hy), new Size(_ft.Width, _ft.Height)));
						}
						else
						{
							this.hit0.Tag = -1;
							this.MouseStatus = Enum_LadViewMouseStatus.Free;
							this.MouseData = this.hit0;
						}
					}
					else if (Draverio.Common.App.MC.S7Pro != null &&
						this.hititem0.E == Enum_ILadScanItem.Output &&
						this.hititem0.Row != null &&
						_rigu != null &&
						this.hititem0.Y == _rigu.Y + _rigu.Height - 1 &&
						this.hititem0.X == _rigu.X - 1 &&
						_rigu.Type.Shape.E == Enum_ILadUnitShape.OutputRect)
					{
						// Mirror case: the output cell just left of the box's bottom row. On this
						// side, Out, Eno and OPTIONAL_OUTPUT children are skipped.
						var _row = this.hititem0.Row;
						ILadVal _comment = null;

						double _y = this.hit0.VY * _row.CommentHeight;
						var _hy = 0d;
						FormattedText _ft = null;

						foreach (var _c in _rigu.CommentableChildren)
						{
							if (_c.Type.E != Enum_ILadValType.Out && _c.Type.E != Enum_ILadValType.Eno && _c.Type.E != Enum_ILadValType.OPTIONAL_OUTPUT)
							{
								if (_y < 0d)
								{
									break;
								}

								_ft = this.GetComment(_c);
								if (_y < _ft.Height)
								{
									_comment = _c;
									break;
								}

								_y -= _ft.Height;
								_hy += _ft.Height;
							}
						}

						if (_comment != null)
						{
							this.hit0.Tag = _comment.ID;
							this.MouseStatus = Enum_LadViewMouseStatus.MouseLeftIn;
							this.MouseData = new LadCommentHit(this.hititem0, this.hit0, _comment, new Rect(new System.Windows.Point(0d, _hy), new Size(_ft.Width, _ft.Height)));
						}
						else
						{
							this.hit0.Tag = -1;
							this.MouseStatus = Enum_LadViewMouseStatus.Free;
							this.MouseData = this.hit0;
						}
					}
					else if (this.hititem0 is LadScanItem _hitem && _hitem.E == Enum_ILadScanItem.Output &&
						this.hititem0.Unit != null &&
						this.hititem0.Row != null)
					{
						// Units that are not rectangular boxes, and any unit when S7Pro is null,
						// test every commentable child with no type filter.
						if (Draverio.Common.App.MC.S7Pro == null ||
							this.hititem0.Unit.Type.Shape.E != Enum_ILadUnitShape.OutputRect)
						{
							// A unit with no commentable children cannot have a comment hit.
							if (this.hititem0.Unit.CommentableChildren.Count() > 0)
							{
								var _unit = this.hititem0.Unit;
								var _row = this.hititem0.Row;
								ILadVal _comment = null;

								double _y = this.hit0.VY * _row.CommentHeight;
								var _hy = 0d;
								FormattedText _ft = null;

								foreach (var _c in _unit.CommentableChildren)
								{
									if (_y < 0d)
									{
										break;
									}

									_ft = this.GetComment(_c);
									if (_y < _ft.Height)
									{
										_comment = _c;
										break;
									}

									_y -= _ft.Height;
									_hy += _ft.Height;
								}

								if (_comment != null)
								{
									this.hit0.Tag = _comment.ID;
									this.MouseStatus = Enum_LadViewMouseStatus.MouseLeftIn;
									this.MouseData = new LadCommentHit(this.hititem0, this.hit0, _comment, new Rect(new System.Windows.Point(0d, _hy), new Size(_ft.Width, _ft.Height)));
								}
								else
								{
									this.hit0.Tag = -1;
									this.MouseStatus = Enum_LadViewMouseStatus.Free;
									this.MouseData = this.hit0;
								}
							}
							else if (this.hit0 != null)
							{
								this.hit0.Tag = -1;
								this.MouseStatus = Enum_LadViewMouseStatus.Free;
								this.MouseData = this.hit0;
							}
							else
							{
								// hit0 is null here, so MouseData is cleared and no Tag is
								// written.
								this.MouseStatus = Enum_LadViewMouseStatus.Free;
								this.MouseData = this.hit0;
							}
						}
						else if (this.hit0 != null)
						{
							this.hit0.Tag = -1;
							this.MouseStatus = Enum_LadViewMouseStatus.Free;
							this.MouseData = this.hit0;
						}
						else
						{
							this.MouseStatus = Enum_LadViewMouseStatus.Free;
							this.MouseData = this.hit0;
						}
					}
					else if (this.hit0 != null)
					{
						this.hit0.Tag = -1;
						this.MouseStatus = Enum_LadViewMouseStatus.Free;
						this.MouseData = this.hit0;
					}
					else
					{
						this.MouseStatus = Enum_LadViewMouseStatus.Free;
						this.MouseData = this.hit0;
					}
				}
				else if (this.hitstlitem0 != null)
				{
					var _net = this.hitstlitem0.StlNet;
					var _unit = this.hitstlitem0.Unit;
					// The STL comment is taken from the unit entry one column left of the hit
					// cell.
					var _himoji = _unit != null ? _unit[this.hitstlitem0.X - 1] : null;
					if (this.hitstlitem0.E == Enum_IStlScanItem.Output)
					{
						if (_himoji != null)
						{
							this.hit0.Tag = _himoji.ID;
							this.MouseStatus = Enum_LadViewMouseStatus.MouseLeftIn;
							// The hit rectangle starts at the origin and takes the size of the
							// scan item itself, not the size of a single comment line.
							this.MouseData = new StlCommentHit(this.hitstlitem0, this.hit0, _himoji, new Rect(new System.Windows.Point(0d, 0d), this.hitstlitem0.GetSize(false)));
						}
						else
						{
							this.hit0.Tag = -1;
							this.MouseStatus = Enum_LadViewMouseStatus.Free;
							this.MouseData = this.hit0;
						}
					}
					else if (this.hit0 != null)
					{
						this.hit0.Tag = -1;
						this.MouseStatus = Enum_LadViewMouseStatus.Free;
						this.MouseData = this.hit0;
					}
					else
					{
						this.MouseStatus = Enum_LadViewMouseStatus.Free;
						this.MouseData = this.hit0;
					}
				}
				else if (this.hitfbditem0 != null)
				{
					var _net = this.hitfbditem0.FbdNet;
					// GetVal2 is used as a second lookup only when GetVal finds nothing at the
					// same coordinates.
					var _val = _net != null ? _net.GetVal(this.hitfbditem0.X, this.hitfbditem0.Y) : null;
					if (_val == null)
					{
						_val = _net != null ? _net.GetVal2(this.hitfbditem0.X, this.hitfbditem0.Y) : null;
					}

					var _himoji = _val;
					// A value that has a route gets no comment hit.
					if (this.hitfbditem0.E == Enum_IFbdScanItem.Output &&
						_himoji != null && !_himoji.HasRoute)
					{
						this.hit0.Tag = _himoji.ID;
						this.MouseStatus = Enum_LadViewMouseStatus.MouseLeftIn;
						this.MouseData = new FbdCommentHit(this.hitfbditem0, this.hit0, _himoji, new Rect(new System.Windows.Point(0d, 0d), this.hitfbditem0.GetSize(false)));
					}
					else if (this.hit0 != null)
					{
						this.hit0.Tag = -1;
						this.MouseStatus = Enum_LadViewMouseStatus.Free;
						this.MouseData = this.hit0;
					}
					else
					{
						this.MouseStatus = Enum_LadViewMouseStatus.Free;
						this.MouseData = this.hit0;
					}
				}
				else
				{
					// Nothing was hit, so MouseData is cleared but MouseStatus is left as it was.
					this.MouseData = null;
				}
			}
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			// IvMouseBase runs before IvMouseMove on the same event, in the same order used by
			// OnMouseMove.
			this.IvMouseBase(e);
			this.IvMouseMove(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			// Leaving the view runs no hit testing and hands off directly to IvMouseLeave.
			this.IvMouseLeave(e);
		}


		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			this.IvMouseBase(e);
			this.IvMouseMove(e);
		}

		#endregion
	}
}
