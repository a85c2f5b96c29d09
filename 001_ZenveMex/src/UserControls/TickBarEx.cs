/*
 * Draws slider-style tick marks along one edge, mapping values from Minimum to Maximum onto the
 * length left after ReservedSpace. OnRender first derives a start point, an end point, a signed
 * tick length and a signed scale from Placement, and swaps them when IsDirectionReversed is set.
 * It then draws full-length ticks at both ends and the centre, shorter ticks at explicit Ticks or
 * every TickFrequency, and optional triangles marking the selection range. Every line uses a
 * 2-unit pen in Fill, and when SnapsToDevicePixels is set the drawn positions are collected as
 * snapping guidelines.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace ZenveMex.UserControls
{
	/// <summary>
	/// Only OnRender is overridden, so every value it reads (range, placement, frequency,
	/// selection, fill) comes from the base TickBar properties.
	/// </summary>
	public class TickBarEx : System.Windows.Controls.Primitives.TickBar
	{
		protected override void OnRender(DrawingContext dc)
		{
			Size size = new Size(this.ActualWidth, this.ActualHeight);
			// logicalToPhysical later turns a value's offset from Minimum into a signed distance
			// along the bar from startPoint.
			double range = base.Maximum - base.Minimum;
			double tickLen = 0.0;
			double shortTickLen = 0.0;
			double logicalToPhysical = 1.0;
			// progression is the sign of the direction in which values grow along the axis; it
			// only orients the selection triangles.
			double progression = 1.0;
			Point startPoint = new Point(0.0, 0.0);
			Point endPoint = new Point(0.0, 0.0);
			// Half of ReservedSpace is left free at each end, so the tick area sits centred inside
			// the control.
			double halfReservedSpace = this.ReservedSpace * 0.5;
			switch (base.Placement)
			{
			case System.Windows.Controls.Primitives.TickBarPlacement.Top:
				// When the reserved space fills the whole width nothing is drawn, which also keeps
				// size.Width from reaching zero or going negative.
				if (DoubleUtil.GreaterThanOrClose(this.ReservedSpace, size.Width))
				{
					return;
				}
				size.Width -= this.ReservedSpace;
				// A negative length makes ticks rise from the bottom edge. Example: ActualWidth
				// 110, ReservedSpace 10 and range 0 to 10 give width 100, start (5, height), end
				// (105, height) and 10 units per value.
				tickLen = -size.Height;
				startPoint = new Point(halfReservedSpace, size.Height);
				endPoint = new Point(halfReservedSpace + size.Width, size.Height);
				logicalToPhysical = size.Width / range;
				progression = 1.0;
				break;
			case System.Windows.Controls.Primitives.TickBarPlacement.Bottom:
				if (DoubleUtil.GreaterThanOrClose(this.ReservedSpace, size.Width))
				{
					return;
				}
				size.Width -= this.ReservedSpace;
				// Ticks hang down from the top edge, with the same horizontal mapping as Top.
				tickLen = size.Height;
				startPoint = new Point(halfReservedSpace, 0.0);
				endPoint = new Point(halfReservedSpace + size.Width, 0.0);
				logicalToPhysical = size.Width / range;
				progression = 1.0;
				break;
			case System.Windows.Controls.Primitives.TickBarPlacement.Left:
				if (DoubleUtil.GreaterThanOrClose(this.ReservedSpace, size.Height))
				{
					return;
				}
				size.Height -= this.ReservedSpace;
				// Ticks reach left from the right edge; the start is at the bottom and the scale
				// is negative, so larger values lie higher. Example: height 100 after reserve and
				// range 0 to 50 give -2 per value, so value 10 lands 20 units above the start.
				tickLen = -size.Width;
				startPoint = new Point(size.Width, size.Height + halfReservedSpace);
				endPoint = new Point(size.Width, halfReservedSpace);
				logicalToPhysical = size.Height / range * -1.0;
				progression = -1.0;
				break;
			case System.Windows.Controls.Primitives.TickBarPlacement.Right:
				if (DoubleUtil.GreaterThanOrClose(this.ReservedSpace, size.Height))
				{
					return;
				}
				size.Height -= this.ReservedSpace;
				// Ticks reach right from the left edge, with the same vertical mapping as Left.
				tickLen = size.Width;
				startPoint = new Point(0.0, size.Height + halfReservedSpace);
				endPoint = new Point(0.0, halfReservedSpace);
				logicalToPhysical = size.Height / range * -1.0;
				progression = -1.0;
				break;
			}
			// Interior ticks use 66 percent of the full length; the end and centre ticks use the
			// full length.
			shortTickLen = tickLen * 0.66;
			// Swapping the ends and negating both the scale and progression makes Minimum map to
			// the former end point.
			if (base.IsDirectionReversed)
			{
				progression = -progression;
				logicalToPhysical *= -1.0;
				Point swap = startPoint;
				startPoint = endPoint;
				endPoint = swap;
			}
			Pen pen = new Pen(this.Fill, 2.0);
			bool snapsToDevicePixels = this.SnapsToDevicePixels;
			// The guideline lists exist only when snapping is on, and every Add below is guarded
			// by the same flag.
			DoubleCollection xLines = ((!snapsToDevicePixels) ? null : new DoubleCollection());
			DoubleCollection yLines = ((!snapsToDevicePixels) ? null : new DoubleCollection());
			if (base.Placement == System.Windows.Controls.Primitives.TickBarPlacement.Left || base.Placement == System.Windows.Controls.Primitives.TickBarPlacement.Right)
			{
				double tickFrequency = base.TickFrequency;
				if (tickFrequency > 0.0)
				{
					// Spacing is raised to at least one value step per unit of length. Example:
					// range 100 over height 50 gives a minimum of 2, so a TickFrequency of 1
					// becomes 2.
					double minFrequency = (base.Maximum - base.Minimum) / size.Height;
					if (tickFrequency < minFrequency)
					{
						tickFrequency = minFrequency;
					}
				}
				// Full-length ticks at both ends of the bar.
				dc.DrawLine(pen, startPoint, new Point(startPoint.X + tickLen, startPoint.Y));
				dc.DrawLine(pen, new Point(startPoint.X, endPoint.Y), new Point(startPoint.X + tickLen, endPoint.Y));
				if (snapsToDevicePixels)
				{
					xLines.Add(startPoint.X);
					yLines.Add(startPoint.Y - 0.5);
					xLines.Add(startPoint.X + tickLen);
					yLines.Add(endPoint.Y - 0.5);
					xLines.Add(startPoint.X + shortTickLen);
				}
				DoubleCollection ticks = null;
				// Ticks is used only when its value comes from somewhere other than the default,
				// such as a local value, style or binding; otherwise TickFrequency decides
				// placement.
				if (System.Windows.DependencyPropertyHelper.GetValueSource(this, System.Windows.Controls.Primitives.TickBar.TicksProperty).BaseValueSource != System.Windows.BaseValueSource.Default)
				{
					ticks = base.Ticks;
				}
				if (ticks != null && ticks.Count > 0)
				{
					for (int i = 0; i < ticks.Count; i++)
					{
						// Explicit ticks on or very close to Minimum or Maximum are skipped
						// because the end ticks already cover them.
						if (!DoubleUtil.LessThanOrClose(ticks[i], base.Minimum) && !DoubleUtil.GreaterThanOrClose(ticks[i], base.Maximum))
						{
							double y = (ticks[i] - base.Minimum) * logicalToPhysical + startPoint.Y;
							dc.DrawLine(pen, new Point(startPoint.X, y), new Point(startPoint.X + shortTickLen, y));
							if (snapsToDevicePixels)
							{
								yLines.Add(y - 0.5);
							}
						}
					}
				}
				else if (tickFrequency > 0.0)
				{
					// The midpoint is skipped in the loop because a full-length centre tick is
					// drawn at the end.
					double midY = startPoint.Y + (endPoint.Y - startPoint.Y) / 2.0;
					// Values are offsets from Minimum, starting one step in and stopping before
					// the far end. For range 10 and frequency 2, ticks fall at offsets 2, 4, 6 and
					// 8. A frequency of 2.5 would reach the midpoint at 5, and that tick would be
					// skipped.
					for (double value = tickFrequency; value < range; value += tickFrequency)
					{
						double tickY = value * logicalToPhysical + startPoint.Y;
						if (!DoubleUtil.AreClose(tickY, midY))
						{
							dc.DrawLine(pen, new Point(startPoint.X, tickY), new Point(startPoint.X + shortTickLen, tickY));
							if (snapsToDevicePixels)
							{
								yLines.Add(tickY - 0.5);
							}
						}
					}
				}
				// Each selection end gets a right triangle filled with Fill. One side runs along a
				// short tick at that value, and the third corner points into the range: along
				// progression for the start and against it for the end.
				if (base.IsSelectionRangeEnabled)
				{
					double selectionY = (base.SelectionStart - base.Minimum) * logicalToPhysical + startPoint.Y;
					Point basePoint = new Point(startPoint.X, selectionY);
					Point tipPoint = new Point(startPoint.X + shortTickLen, selectionY);
					Point cornerPoint = new Point(startPoint.X + shortTickLen, selectionY + Math.Abs(shortTickLen) * progression);
					PathSegment[] segments = new PathSegment[2]
					{
						new LineSegment(cornerPoint, true),
						new LineSegment(basePoint, true)
					};
					PathGeometry geometry = new PathGeometry(new PathFigure[1]
					{
						new PathFigure(tipPoint, segments, true)
					});
					dc.DrawGeometry(base.Fill, pen, geometry);
					selectionY = (base.SelectionEnd - base.Minimum) * logicalToPhysical + startPoint.Y;
					basePoint = new Point(startPoint.X, selectionY);
					tipPoint = new Point(startPoint.X + shortTickLen, selectionY);
					cornerPoint = new Point(startPoint.X + shortTickLen, selectionY - Math.Abs(shortTickLen) * progression);
					segments = new PathSegment[2]
					{
						new LineSegment(cornerPoint, true),
						new LineSegment(basePoint, true)
					};
					geometry = new PathGeometry(new PathFigure[1]
					{
						new PathFigure(tipPoint, segments, true)
					});
					dc.DrawGeometry(base.Fill, pen, geometry);
				}
				// The centre tick is drawn last and at full length, so it lies over any short tick
				// or marker at the same spot.
				double centerY = startPoint.Y + (endPoint.Y - startPoint.Y) / 2.0;
				dc.DrawLine(pen, new Point(startPoint.X, centerY), new Point(startPoint.X + tickLen, centerY));
			}
			else
			{
				double tickFrequency = base.TickFrequency;
				if (tickFrequency > 0.0)
				{
					// This is the same clamp as the vertical branch, measured against the width.
					double minFrequency = (base.Maximum - base.Minimum) / size.Width;
					if (tickFrequency < minFrequency)
					{
						tickFrequency = minFrequency;
					}
				}
				dc.DrawLine(pen, startPoint, new Point(startPoint.X, startPoint.Y + tickLen));
				dc.DrawLine(pen, new Point(endPoint.X, startPoint.Y), new Point(endPoint.X, startPoint.Y + tickLen));
				if (snapsToDevicePixels)
				{
					xLines.Add(startPoint.X - 0.5);
					yLines.Add(startPoint.Y);
					xLines.Add(startPoint.X - 0.5);
					yLines.Add(endPoint.Y + tickLen);
					yLines.Add(endPoint.Y + shortTickLen);
				}
				DoubleCollection ticks = null;
				if (System.Windows.DependencyPropertyHelper.GetValueSource(this, System.Windows.Controls.Primitives.TickBar.TicksProperty).BaseValueSource != System.Windows.BaseValueSource.Default)
				{
					ticks = base.Ticks;
				}
				if (ticks != null && ticks.Count > 0)
				{
					for (int j = 0; j < ticks.Count; j++)
					{
						if (!DoubleUtil.LessThanOrClose(ticks[j], base.Minimum) && !DoubleUtil.GreaterThanOrClose(ticks[j], base.Maximum))
						{
							double x = (ticks[j] - base.Minimum) * logicalToPhysical + startPoint.X;
							dc.DrawLine(pen, new Point(x, startPoint.Y), new Point(x, startPoint.Y + shortTickLen));
							if (snapsToDevicePixels)
							{
								xLines.Add(x - 0.5);
							}
						}
					}
				}
				else if (tickFrequency > 0.0)
				{
					double midX = startPoint.X + (endPoint.X - startPoint.X) / 2.0;
					for (double value = tickFrequency; value < range; value += tickFrequency)
					{
						double tickX = value * logicalToPhysical + startPoint.X;
						if (!DoubleUtil.AreClose(tickX, midX))
						{
							dc.DrawLine(pen, new Point(tickX, startPoint.Y), new Point(tickX, startPoint.Y + shortTickLen));
							if (snapsToDevicePixels)
							{
								xLines.Add(tickX - 0.5);
							}
						}
					}
				}
				if (base.IsSelectionRangeEnabled)
				{
					// Example for Bottom with start (5, 0), 10 units per value, Minimum 0 and a
					// short tick of 6.6: SelectionStart 2 gives base (25, 0), tip (25, 6.6) and
					// corner (31.6, 6.6).
					double selectionX = (base.SelectionStart - base.Minimum) * logicalToPhysical + startPoint.X;
					Point basePoint = new Point(selectionX, startPoint.Y);
					Point tipPoint = new Point(selectionX, startPoint.Y + shortTickLen);
					Point cornerPoint = new Point(selectionX + Math.Abs(shortTickLen) * progression, startPoint.Y + shortTickLen);
					PathSegment[] segments = new PathSegment[2]
					{
						new LineSegment(cornerPoint, true),
						new LineSegment(basePoint, true)
					};
					PathGeometry geometry = new PathGeometry(new PathFigure[1]
					{
						new PathFigure(tipPoint, segments, true)
					});
					dc.DrawGeometry(base.Fill, pen, geometry);
					selectionX = (base.SelectionEnd - base.Minimum) * logicalToPhysical + startPoint.X;
					basePoint = new Point(selectionX, startPoint.Y);
					tipPoint = new Point(selectionX, startPoint.Y + shortTickLen);
					cornerPoint = new Point(selectionX - Math.Abs(shortTickLen) * progression, startPoint.Y + shortTickLen);
					segments = new PathSegment[2]
					{
						new LineSegment(cornerPoint, true),
						new LineSegment(basePoint, true)
					};
					geometry = new PathGeometry(new PathFigure[1]
					{
						new PathFigure(tipPoint, segments, true)
					});
					dc.DrawGeometry(base.Fill, pen, geometry);
				}
				double centerX = startPoint.X + (endPoint.X - startPoint.X) / 2.0;
				dc.DrawLine(pen, new Point(centerX, startPoint.Y), new Point(centerX, startPoint.Y + tickLen));
			}
			// The control's far edges are added as guidelines before both lists are applied to the
			// visual.
			if (snapsToDevicePixels)
			{
				xLines.Add(base.ActualWidth);
				yLines.Add(base.ActualHeight);
				base.VisualXSnappingGuidelines = xLines;
				base.VisualYSnappingGuidelines = yLines;
			}
		}
	}
}
