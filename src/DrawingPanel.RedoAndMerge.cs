/*
 * Provides the drawing panel's redo step, single-item selection, step-back clearing of input
 * buffers, DataTable reports on the system and the drawing, and static geometry helpers. Redo
 * takes the top entry of m_RedoStack, pushes the collection it replaces onto m_UndoStack, installs
 * the stored collection, carries the replaced collection's display settings over to it and hooks
 * its change events to the panel. GetFreeEnd finds the unconnected endpoints of a set of segments,
 * and GetPolyline starts its walk from the first of them. GetMergedLine and GetMergedPolygon
 * shrink the list they are given, while GetPolyline walks a copy.
 */
using Microsoft.VisualBasic;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
namespace SYRALIO 
{
	public partial class DrawingPanel:PictureBox 
	{
		// 操作のやり直し

		public void Redo()
		{
			// An empty redo stack leaves the panel untouched, without even clearing the selection
			// or repainting.
			if(m_RedoStack.Count == 0) return; // データがない

			// The selection is cleared before any collection is swapped out, so nothing stays
			// selected from a collection that is about to be replaced.
			ClearSelectedObject();
			// The stack records which kind of collection its top entry holds, and each case below
			// restores only that one collection, leaving every other collection as it is.
			switch(m_RedoStack.GetType(m_RedoStack.Count - 1)) {
				case ObjectCollectionEnum.GridLines:
					// The current collection, even if null, goes onto the undo stack first, so
					// that undo can bring it back and the lines below can read its settings from
					// the top of that stack.
					m_UndoStack.Add(m_GridLines);
					m_GridLines = (GridLines)m_RedoStack[m_RedoStack.Count - 1];
					// A redo entry may be null, in which case the field simply becomes null and no
					// handlers are attached.
					if(m_GridLines != null) {
						// Only contents travel through redo; display settings are kept from the
						// collection being replaced. For example, if the grid now in use is red
						// and the stored one was blue, the restored grid is drawn red. If the
						// replaced collection was null, the stored one keeps its own settings.
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_GridLines.Color = ((GridLines)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_GridLines.ShadowColor = ((GridLines)m_UndoStack[m_UndoStack.Count - 1]).ShadowColor;
						m_GridLines.Width = ((GridLines)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_GridLines.Style = ((GridLines)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_GridLines.Visible = ((GridLines)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_GridLines.Enabled = ((GridLines)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						}
						// The handlers are attached to the instance now in use, so the panel
						// receives its BeforeChange and Changed events from the restored grid
						// lines.
						m_GridLines.BeforeChange += new EventHandler(m_GridLines_BeforeChange);
						m_GridLines.Changed += new EventHandler(m_GridLines_Changed);
					}
					// The entry is removed only after it has been read and installed, so the top
					// of the stack is what was just restored.
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Same pattern as the grid lines; the copied settings also include the label font,
				// font colour and name display.
				case ObjectCollectionEnum.BaseLines:
					m_UndoStack.Add(m_BaseLines);
					m_BaseLines = (BaseLines)m_RedoStack[m_RedoStack.Count - 1];
					if(m_BaseLines != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_BaseLines.Color = ((BaseLines)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_BaseLines.Width = ((BaseLines)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_BaseLines.Style = ((BaseLines)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_BaseLines.Font = ((BaseLines)m_UndoStack[m_UndoStack.Count - 1]).Font;
						m_BaseLines.FontColor = ((BaseLines)m_UndoStack[m_UndoStack.Count - 1]).FontColor;
						m_BaseLines.Visible = ((BaseLines)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_BaseLines.Enabled = ((BaseLines)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						m_BaseLines.ShowName = ((BaseLines)m_UndoStack[m_UndoStack.Count - 1]).ShowName;
						}
						m_BaseLines.BeforeChange += new EventHandler(m_BaseLines_BeforeChange);
						m_BaseLines.Changed += new EventHandler(m_BaseLines_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Point settings carried over include the marker shape, size and fill as well as
				// the line settings.
				case ObjectCollectionEnum.Points:
					m_UndoStack.Add(m_Points);
					m_Points = (Points)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Points != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Points.Shape = ((Points)m_UndoStack[m_UndoStack.Count - 1]).Shape;
						m_Points.Size = ((Points)m_UndoStack[m_UndoStack.Count - 1]).Size;
						m_Points.Color = ((Points)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_Points.Width = ((Points)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_Points.Style = ((Points)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Points.Style = ((Points)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Points.IsFill = ((Points)m_UndoStack[m_UndoStack.Count - 1]).IsFill;
						m_Points.Visible = ((Points)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Points.Enabled = ((Points)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						}
						m_Points.BeforeChange += new EventHandler(m_Points_BeforeChange);
						m_Points.Changed += new EventHandler(m_Points_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Lines carry over their length limits and the shape, size, colour, fill and width
				// of both end markers in addition to the common line settings.
				case ObjectCollectionEnum.Lines:
					m_UndoStack.Add(m_Lines);
					m_Lines = (Lines)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Lines != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Lines.Color = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_Lines.Width = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_Lines.Style = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Lines.Layer = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).Layer;
						m_Lines.Visible = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Lines.Enabled = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						m_Lines.MaxLength = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).MaxLength;
						m_Lines.MinLength = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).MinLength;
						m_Lines.StartShape = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).StartShape;
						m_Lines.EndShape = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).EndShape;
						m_Lines.StartSize = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).StartSize;
						m_Lines.EndSize = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).EndSize;
						m_Lines.StartColor = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).StartColor;
						m_Lines.EndColor = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).EndColor;
						m_Lines.StartFill = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).StartFill;
						m_Lines.EndFill = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).EndFill;
						m_Lines.StartWidth = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).StartWidth;
						m_Lines.EndWidth = ((Lines)m_UndoStack[m_UndoStack.Count - 1]).EndWidth;
						}
						m_Lines.BeforeChange += new EventHandler(m_Lines_BeforeChange);
						m_Lines.Changed += new EventHandler(m_Lines_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Polylines carry over the same end-marker settings as Lines but no length limits.
				case ObjectCollectionEnum.Polylines:
					m_UndoStack.Add(m_Polylines);
					m_Polylines = (Polylines)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Polylines != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Polylines.Color = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_Polylines.Width = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_Polylines.Style = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Polylines.Layer = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).Layer;
						m_Polylines.Visible = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Polylines.Enabled = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						m_Polylines.StartShape = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).StartShape;
						m_Polylines.EndShape = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).EndShape;
						m_Polylines.StartSize = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).StartSize;
						m_Polylines.EndSize = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).EndSize;
						m_Polylines.StartColor = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).StartColor;
						m_Polylines.EndColor = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).EndColor;
						m_Polylines.StartFill = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).StartFill;
						m_Polylines.EndFill = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).EndFill;
						m_Polylines.StartWidth = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).StartWidth;
						m_Polylines.EndWidth = ((Polylines)m_UndoStack[m_UndoStack.Count - 1]).EndWidth;
						}
						m_Polylines.BeforeChange += new EventHandler(m_Polylines_BeforeChange);
						m_Polylines.Changed += new EventHandler(m_Polylines_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Circles and arcs carry over only the common settings: colour, width, style,
				// layer, visibility and enabled state.
				case ObjectCollectionEnum.Circles:
					m_UndoStack.Add(m_Circles);
					m_Circles = (Circles)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Circles != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Circles.Color = ((Circles)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_Circles.Width = ((Circles)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_Circles.Style = ((Circles)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Circles.Layer = ((Circles)m_UndoStack[m_UndoStack.Count - 1]).Layer;
						m_Circles.Visible = ((Circles)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Circles.Enabled = ((Circles)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						}
						m_Circles.BeforeChange += new EventHandler(m_Circles_BeforeChange);
						m_Circles.Changed += new EventHandler(m_Circles_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				case ObjectCollectionEnum.Arcs:
					m_UndoStack.Add(m_Arcs);
					m_Arcs = (Arcs)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Arcs != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Arcs.Color = ((Arcs)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_Arcs.Width = ((Arcs)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_Arcs.Style = ((Arcs)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Arcs.Layer = ((Arcs)m_UndoStack[m_UndoStack.Count - 1]).Layer;
						m_Arcs.Visible = ((Arcs)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Arcs.Enabled = ((Arcs)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						}
						m_Arcs.BeforeChange += new EventHandler(m_Arcs_BeforeChange);
						m_Arcs.Changed += new EventHandler(m_Arcs_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Rectangles also keep their size limits, fill, cross-line options and Testudinal
				// line settings from the replaced collection.
				case ObjectCollectionEnum.Rectangles:
					m_UndoStack.Add(m_Rectangles);
					m_Rectangles = (Rectangles)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Rectangles != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Rectangles.Color = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_Rectangles.Width = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_Rectangles.Style = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Rectangles.Layer = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).Layer;
						m_Rectangles.Visible = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Rectangles.Enabled = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						m_Rectangles.MaxSize = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).MaxSize;
						m_Rectangles.MinSize = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).MinSize;
						m_Rectangles.IsFill = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).IsFill;
						m_Rectangles.FillColor = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).FillColor;
						m_Rectangles.ShowCrossLine = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).ShowCrossLine;
						m_Rectangles.ShowUpwardLine = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).ShowUpwardLine;
						m_Rectangles.ShowDownwardLine = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).ShowDownwardLine;
						m_Rectangles.CrossColor = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).CrossColor;
						m_Rectangles.CrossWidth = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).CrossWidth;
						m_Rectangles.CrossStyle = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).CrossStyle;
						m_Rectangles.ShowTestudinal = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).ShowTestudinal;
						m_Rectangles.TestudinalColor = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).TestudinalColor;
						m_Rectangles.TestudinalWidth = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).TestudinalWidth;
						m_Rectangles.TestudinalStyle = ((Rectangles)m_UndoStack[m_UndoStack.Count - 1]).TestudinalStyle;
						}
						m_Rectangles.BeforeChange += new EventHandler(m_Rectangles_BeforeChange);
						m_Rectangles.Changed += new EventHandler(m_Rectangles_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Polygons keep fill and cross-line settings but have no upward, downward or
				// Testudinal options.
				case ObjectCollectionEnum.Polygons:
					m_UndoStack.Add(m_Polygons);
					m_Polygons = (Polygons)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Polygons != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Polygons.Color = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_Polygons.Width = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_Polygons.Style = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Polygons.Layer = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).Layer;
						m_Polygons.Visible = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Polygons.Enabled = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						m_Polygons.IsFill = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).IsFill;
						m_Polygons.FillColor = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).FillColor;
						m_Polygons.ShowCrossLine = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).ShowCrossLine;
						m_Polygons.CrossColor = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).CrossColor;
						m_Polygons.CrossWidth = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).CrossWidth;
						m_Polygons.CrossStyle = ((Polygons)m_UndoStack[m_UndoStack.Count - 1]).CrossStyle;
						}
						m_Polygons.BeforeChange += new EventHandler(m_Polygons_BeforeChange);
						m_Polygons.Changed += new EventHandler(m_Polygons_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Strings carry over only font, colour, layer, visibility and enabled state.
				case ObjectCollectionEnum.Strings:
					m_UndoStack.Add(m_Strings);
					m_Strings = (Strings)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Strings != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Strings.Font = ((Strings)m_UndoStack[m_UndoStack.Count - 1]).Font;
						m_Strings.Color = ((Strings)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_Strings.Layer = ((Strings)m_UndoStack[m_UndoStack.Count - 1]).Layer;
						m_Strings.Visible = ((Strings)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Strings.Enabled = ((Strings)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						}
						m_Strings.BeforeChange += new EventHandler(m_Strings_BeforeChange);
						m_Strings.Changed += new EventHandler(m_Strings_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Dimensions also keep their layout, text location, offset, extension length, end
				// shapes and number format.
				case ObjectCollectionEnum.Dimensions:
					m_UndoStack.Add(m_Dimensions);
					m_Dimensions = (Dimensions)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Dimensions != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Dimensions.Layout = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Layout;
						m_Dimensions.TextLocation = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).TextLocation;
						m_Dimensions.Offset = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Offset;
						m_Dimensions.ExtLength = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).ExtLength;
						m_Dimensions.Layer = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Layer;
						m_Dimensions.Font = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Font;
						m_Dimensions.Color = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Color;
						m_Dimensions.Width = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_Dimensions.Style = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Dimensions.StartShape = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).StartShape;
						m_Dimensions.EndShape = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).EndShape;
						m_Dimensions.StartSize = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).StartSize;
						m_Dimensions.EndSize = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).EndSize;
						m_Dimensions.Format = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Format;
						m_Dimensions.Visible = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Dimensions.Enabled = ((Dimensions)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						}
						m_Dimensions.BeforeChange += new EventHandler(m_Dimensions_BeforeChange);
						m_Dimensions.Changed += new EventHandler(m_Dimensions_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// Tables keep text alignment, line and text colours, text size and font.
				case ObjectCollectionEnum.Tables:
					m_UndoStack.Add(m_Tables);
					m_Tables = (Tables)m_RedoStack[m_RedoStack.Count - 1];
					if(m_Tables != null) {
						if(m_UndoStack[m_UndoStack.Count - 1] != null) {
						m_Tables.Layer = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).Layer;
						m_Tables.HeaderTextAlign = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).HeaderTextAlign;
						m_Tables.TextAlign = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).TextAlign;
						m_Tables.Style = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).Style;
						m_Tables.Width = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).Width;
						m_Tables.LineColor = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).LineColor;
						m_Tables.TextColor = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).TextColor;
						m_Tables.TextSize = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).TextSize;
						m_Tables.Font = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).Font;
						m_Tables.Visible = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).Visible;
						m_Tables.Enabled = ((Tables)m_UndoStack[m_UndoStack.Count - 1]).Enabled;
						}
						m_Tables.BeforeChange += new EventHandler(m_Tables_BeforeChange);
						m_Tables.Changed += new EventHandler(m_Tables_Changed);
					}
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// For a whole-drawing entry the current drawing is saved to m_UndoFileName and
				// that file name is pushed as the undo entry. The redo file is then loaded if it
				// exists. If it is missing, the drawing stays as it is, yet the entry is still
				// popped.
				case ObjectCollectionEnum.FileName:
					Save(m_UndoFileName, false, false);
					m_UndoStack.Add(m_UndoFileName);
					if(File.Exists(m_RedoFileName)) Load(m_RedoFileName, false, false);
					m_RedoStack.Remove(m_RedoStack.Count - 1);
					break;
				// An entry of any other kind returns without popping it or repainting, so it stays
				// on top of the stack.
				default:
					return;
			}
			// Redraws the panel once after any handled case so the restored collection appears.
			Invalidate();
		}
		// 点を選択する

		public void SelectPoint(PointObject point)
		{
			// Replaces any existing point selection with this single point; the line selection is
			// not touched.
			m_SelectedPoints.Clear(); // 現在の選択をクリア
			m_SelectedPoints.Add(point); // 選択した点を追加
			Invalidate();
		}
		// 線を選択する

		public void SelectLine(LineObject line)
		{
			// Replaces any existing line selection with this single line; the point selection is
			// not touched.
			m_SelectedLines.Clear(); // 現在の選択をクリア
			m_SelectedLines.Add(line); // 選択した線を追加
			Invalidate();
		}
		// バッファの保存点をクリアする

		public void ClearPointBuffer()
		{
			// Despite the name, each call removes only the most recently buffered point, stepping
			// input back by one; an empty buffer returns without repainting.
			if(m_PointBuffer.Count == 0) return;
			// Both rubber-band previews are erased first so no outline stays drawn from the
			// removed point.
			m_LineRubberBand.Erase();
			m_RectRubberBand.Erase();
			m_PointBuffer.Remove(m_PointBuffer.Count - 1);
			Invalidate();
		}
		// 文字列バッファをクリアする

		public void ClearStringBuffer()
		{
			// Like ClearPointBuffer, this removes only the last buffered string entry per call and
			// skips the repaint when the buffer is empty.
			if(m_StringBuffer.Count == 0) return;
			m_LineRubberBand.Erase();
			m_RectRubberBand.Erase();
			m_StringBuffer.Remove(m_StringBuffer.Count - 1);
			Invalidate();
		}
		// 変形情報を消去する

		public void ClearDeformed()
		{
			// Empties both deform lists; no repaint is requested here.
			m_DeformPolygons.Clear();
			m_DeformSides.Clear();
		}
		// 基本データ情報の取得

		public DataTable GetSystemInfo()
		{
			// Builds a one-row table with six string columns describing the OS, runtime, primary
			// screen, application and the panel's Version property.
			DataTable dt = new DataTable("SystemInfo");
			DataColumn dc = null;

			try {
				dc = new DataColumn("OsVersion", typeof(System.String));
				dt.Columns.Add(dc);
				dc = new DataColumn("FrameworkVersion", typeof(System.String));
				dt.Columns.Add(dc);
				dc = new DataColumn("Resolution", typeof(System.String));
				dt.Columns.Add(dc);
				dc = new DataColumn("ApplicationName", typeof(System.String));
				dt.Columns.Add(dc);
				dc = new DataColumn("ApplicationVersion", typeof(System.String));
				dt.Columns.Add(dc);
				dc = new DataColumn("DrawingPanelVersion", typeof(System.String));
				dt.Columns.Add(dc);

				DataRow dr = dt.NewRow();
				dr["OsVersion"] = Environment.OSVersion.ToString();
				dr["FrameworkVersion"] = Environment.Version.ToString();
				Rectangle R = Screen.PrimaryScreen.Bounds;
				// Resolution is written as width×height of the primary screen bounds, for example
				// "1920×1080".
				dr["Resolution"] = System.Convert.ToString(R.Width) + "×" + System.Convert.ToString(R.Height);
				dr["ApplicationName"] = Application.ProductName;
				dr["ApplicationVersion"] = Application.ProductVersion;
				dr["DrawingPanelVersion"] = Version;
				dt.Rows.Add(dr);

				return dt;
			} catch(Exception ex) {
				string S = ex.Message + "(" + ClassName + ".GetSystemInfo)";
				throw new ConvertDataTableException(S, m_ClassName);
			} finally {
				if(dc != null) dc.Dispose();
			}
		}
		// 図面情報の取得

		public DataTable GetJobInfo()
		{
			// Produces one row per entry of m_JobInfo. Both columns are typed Object, so keys and
			// values keep their own types. An empty m_JobInfo gives a table with columns and no
			// rows.
			DataTable dt = new DataTable("JobInfo");
			DataColumn dc = null;

			try {
				dc = new DataColumn("Key", typeof(System.Object));
				dt.Columns.Add(dc);
				dc = new DataColumn("Value", typeof(System.Object));
				dt.Columns.Add(dc);

				// Entries are enumerated as DictionaryEntry, so the row order follows m_JobInfo's
				// own enumeration order.
				foreach(System.Collections.DictionaryEntry De in m_JobInfo) {
					DataRow dr = dt.NewRow();
					dr["Key"] = De.Key;
					dr["Value"] = De.Value;
					dt.Rows.Add(dr);
				}
				return dt;
			} catch(Exception ex) {
				string S = ex.Message + "(" + ClassName + ".GetJobInfo)";
				throw new ConvertDataTableException(S, m_ClassName);
			} finally {
				if(dc != null) dc.Dispose();
			}
		}
		// 線分リストから重複のない最長の線分を返す

		public static LineObject GetMergedLine(System.Collections.Generic.List<LineObject> lstLine)
		{
			// An empty list gives null, and a single segment is returned as the same instance
			// rather than a copy.
			if(lstLine.Count == 0) return null; // データがない
			if(lstLine.Count == 1) return lstLine[0]; // データが1件

			// Every pair must be parallel; a single non-parallel pair makes the whole merge fail
			// with null before the list is changed.
			for(int i = 0; i < lstLine.Count; i++) {
				for(int j = i + 1; j < lstLine.Count; j++) {
					if(! lstLine[j].IsParallel(lstLine[i])) return null; // 非平行
				}
			}

			// The merge grows outward from the first segment, and the list is emptied as segments
			// are absorbed, so the caller's list is changed.
			LineObject lineNew = lstLine[0];
			lstLine.Remove(lineNew);
			while(lstLine.Count > 0) {
				// Endpoints must match exactly through Equals. A segment whose Right is the
				// current Left extends the result at its Left end; one whose Left is the current
				// Right extends it at the Right end.
				LineObject line = lstLine.Find(l => l.Right.Equals(lineNew.Left));
				LineObject line1 = lstLine.Find(l => l.Left.Equals(lineNew.Right));
				if(line != null) {
					// Worked case: if A.Right equals B.Left and B.Right equals C.Left, starting
					// from A the first pass gives A.Left to B.Right and the second gives A.Left to
					// C.Right. Each step builds a new LineObject.
					lineNew = new LineObject(line.Left, lineNew.Right);
					lstLine.Remove(line);
				} else if(line1 != null) {
					lineNew = new LineObject(lineNew.Left, line1.Right);
					lstLine.Remove(line1);
				} else {
					// 接続する線なしの場合
					if(lstLine.Count > 0) return null; // できるところまでで中止
				}
			}
			return lineNew;
		}
		// 接続する線分をポリラインに変換

		public static PolylineObject GetPolyline(System.Collections.Generic.List<LineObject> lstLine, PointF[] divPoints = null)
		{
			// 中央の点が分岐の場合はdivPointsで指定
			if(lstLine.Count == 0) return null; // データがない
			// A single segment becomes a two-point polyline made from that line.
			if(lstLine.Count == 1) return new PolylineObject(lstLine[0]); // データが1件

			// The walk consumes this copy, so the caller's list keeps all its segments.
			System.Collections.Generic.List<LineObject> lstLine1 = new System.Collections.Generic.List<LineObject>((System.Collections.Generic.IEnumerable<LineObject>)lstLine);
			// The walk starts at the first free end after GetFreeEnd's sort. A set with no free
			// ends, such as a closed loop, returns null.
			PointF[] fn = GetFreeEnd(lstLine);
			if(fn.Length == 0) return null; //接続する線分なら2点を得る
			System.Collections.Generic.List<PointF> l = new System.Collections.Generic.List<PointF>();
			l.Add(fn[0]);
			// fn[0] is an endpoint taken from one of the segments, so a segment touching it is
			// expected here; its other end becomes the second vertex.
			LineObject line = lstLine1.Find(ln => ln.Start.Equals(fn[0]) || ln.End.Equals(fn[0]));
			PointF nx;
			if(line.Start == fn[0]) {
				nx = line.End;
			} else {
				nx = line.Start;
			}
			l.Add(nx);
			lstLine1.Remove(line);
			// If the second vertex is already a division point, the walk ends there, giving a
			// two-point polyline.
			if(divPoints == null || ! divPoints.Contains(nx)) {
				while(lstLine1.Count > 0) {
					// Each step follows a remaining segment that touches the current vertex
					// exactly, and the vertex moves to that segment's far end.
					line = lstLine1.Find(ln => ln.Start.Equals(nx) || ln.End.Equals(nx));
					if(line != null) {
						if(line.Start == nx) {
							nx = line.End;
						} else {
							nx = line.Start;
						}
						// A vertex that is already in the list is not added again, so a chain that
						// returns to an earlier point does not repeat it.
						if(! l.Contains(nx)) l.Add(nx);
						lstLine1.Remove(line);
						// Reaching a division point ends the walk with that point as the last
						// vertex, so a branch can be traced up to where it splits.
						if(divPoints != null && divPoints.Contains(nx)) {
                            break;
                        }
					} else {
						// When no remaining segment touches the current end, the polyline ends
						// there; segments on other branches are left unused.
						break; // できるところまで探索したら終了
					}
				}
			}
			return new PolylineObject(l.ToArray());
		}
		// 線分リストから自由端の点を返す

		public static PointF[] GetFreeEnd(System.Collections.Generic.List<LineObject> lstLine)
		{
			// An empty list returns null rather than an empty array; a single segment gives both
			// of its ends.
			if(lstLine.Count == 0) return null; // データがない
			if(lstLine.Count == 1) return new PointF[2] {lstLine[0].Left, lstLine[0].Right}; // データが1件

			System.Collections.Generic.List<PointF> l = new System.Collections.Generic.List<PointF>();
			foreach(LineObject line in lstLine) {
				// Counts the segments that IsConnect reports as connected to this one. No matches
				// means both ends are free. Exactly one match means only the end away from the
				// crossing point is free. Two or more add nothing.
				System.Collections.Generic.List<LineObject> lst = lstLine.FindAll(l1 => l1.IsConnect(line));
				if(lst.Count == 0) {
					if(! l.Contains(line.Start)) l.Add(line.Start);
					if(! l.Contains(line.End)) l.Add(line.End);
				} else if(lst.Count == 1) {
					// If the crossing with the single match lies at Start, End is the free end;
					// otherwise Start is taken as free.
					if(line.GetCrossPoint(lst[0], false).Equals(line.Start)) {
						if(! l.Contains(line.End)) l.Add(line.End);
					} else {
						if(! l.Contains(line.Start)) l.Add(line.Start);
					}
				}
			}

			// Sorting with PointFSort fixes the order, which decides which free end GetPolyline
			// starts from. Contains checks above keep each point once.
			PointFSort fs = new PointFSort();
			l.Sort(fs);
			return l.ToArray();
		}
		// 重複しているポリゴンを統合したポリゴンを返す

		public static PolygonObject GetMergedPolygon(System.Collections.Generic.List<PolygonObject> lst)
		{
			// The loop is capped at 99 passes and then gives null, which also ends the case where
			// a merge keeps failing for the same pair.
			int loopCnt = 0;
			while(lst.Count > 1) {
				loopCnt++;
				if(loopCnt > 99) return null; // 無限ループ
				PolygonObject polygon = lst[0];
				// ReferenceEquals keeps the first polygon from matching itself; the partner is the
				// first other polygon that IsDuplicate reports as overlapping it.
				PolygonObject polygon1 = lst.Find(p => ! ReferenceEquals(p, polygon) && p.IsDuplicate(polygon));
				if(polygon1 != null) {
					// On success both originals are replaced by the merged result at the end of
					// the list. For example, with [P, Q, R] where P overlaps Q, one pass gives [R,
					// M] and the next compares R with M. A failed merge leaves the list unchanged,
					// and the next pass tries the same pair again.
					PolygonObject polygonMerged = GetMergedPolygon(polygon, polygon1);
					if(polygonMerged != null) {
						lst.Remove(polygon);
						lst.Remove(polygon1);
						lst.Add(polygonMerged);
					}
				} else {
					// When the first polygon overlaps none of the others, merging stops, and more
					// than one polygon remaining gives null.
					break;
				}
			}
			// Success means exactly one polygon is left. An empty list also gives null, and the
			// caller's list is changed in every case where a merge succeeded.
			if(lst.Count == 1) {
				return lst[0];
			} else {
				return null;
			}
		}
	}
}
