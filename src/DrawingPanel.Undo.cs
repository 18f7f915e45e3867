/*
 * Implements the panel's Undo, which works at two levels. While a figure is being drawn and
 * candidate points are buffered, each call drops the newest point and erases the rubber-band
 * previews, leaving the history alone. Otherwise it pops the newest entry of m_UndoStack, whose
 * kind is read from the stack itself. For a figure collection, the live collection goes onto
 * m_RedoStack and the saved one becomes live, takes over the current display settings and gets the
 * panel's change handlers. For a FileName entry, the current drawing is saved to the redo file and
 * the undo file is loaded, and the panel is repainted except for an unrecognized entry kind.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Drawing.Imaging;
using System.Collections.Generic;
using Microsoft.VisualBasic;

namespace SYRALIO
{
    public partial class DrawingPanel : PictureBox
    {
        /// <summary>
        /// Undoメソッド(ソフト固有のメソッド)
        /// </summary>
        public void Undo()
        {
            //候補点が登録されている場合は、その座標を削除(ラバーバンドのみ表示されているとき)
            if (m_PointBuffer.Count > 0)
            {
                //プレビュー(ラバーバンド)を削除し、候補点の座標をひとつ削除し再描画する
                m_LineRubberBand.Erase();
                // Both previews are erased whichever one is on screen, because this branch does
                // not check which drawing tool placed the buffered points.
                m_RectRubberBand.Erase();
                // Remove is called with Count - 1, the position of the newest candidate point, so
                // points are dropped newest first; with three buffered points, three Undo calls
                // empty the buffer and only the fourth reaches m_UndoStack.
                m_PointBuffer.Remove(m_PointBuffer.Count - 1);

                // Queues a repaint so the dropped point and the erased preview disappear from the
                // panel.
                this.Invalidate();
                // Returning here leaves m_UndoStack and m_RedoStack untouched, so undoing an
                // unfinished figure never consumes a history entry.
                return;
            }

            //Undoスタックに値が登録されている場合は、Undoを実行
            if (m_UndoStack.Count > 0)
            {
                // The selection is cleared once per undone entry, before any collection is
                // replaced or any file is loaded.
                ClearSelectedObject();

                //Undoスタックの最新項目を確認し、最新項目の種別をReDoスタックに格納してから
                //オブジェクトを置換し、Undoスタックのアイテムを削除する
                switch (m_UndoStack.GetType(m_UndoStack.Count - 1))
                {
                    // GetType here is the stack's own method, taking an index and returning an
                    // ObjectCollectionEnum, not object.GetType; it tells which field the newest
                    // entry belongs to. Every collection case follows the same order: push the
                    // live collection onto m_RedoStack, make the entry live, copy display settings
                    // from the pushed collection, subscribe handlers, pop the entry. Example: with
                    // 3 undo entries and an empty redo stack, index 2 is read, the old grid lands
                    // at m_RedoStack[0], and Remove(2) leaves 2 entries.
                    case ObjectCollectionEnum.GridLines:
                        // Pushing first matters: the settings copy below reads the replaced
                        // collection back from m_RedoStack[Count - 1], and it stays reachable
                        // there afterwards. The live field is pushed even when it is null.
                        m_RedoStack.Add(m_GridLines);
                        // The explicit cast throws InvalidCastException if the entry is some other
                        // type; a null entry passes the cast and makes the live grid null.
                        m_GridLines = (GridLines)m_UndoStack[m_UndoStack.Count - 1];
                        // With a null entry nothing is copied or subscribed, but the entry is
                        // still popped below.
                        if (m_GridLines != null)
                        {
                            // Only the figures come back from the undo entry. Display settings are
                            // copied from the collection being replaced. For example, if the grid
                            // is red now and was blue when the entry was saved, it stays red after
                            // Undo. If the current collection is null, the restored one keeps its
                            // own settings.
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_GridLines.Color = ((GridLines)m_RedoStack[m_RedoStack.Count - 1]).Color;            //元の値に戻す
                            m_GridLines.ShadowColor = ((GridLines)m_RedoStack[m_RedoStack.Count - 1]).ShadowColor;
                            m_GridLines.Width = ((GridLines)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_GridLines.Style = ((GridLines)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_GridLines.Visible = ((GridLines)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_GridLines.Enabled = ((GridLines)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            }
                            // The panel's BeforeChange and Changed handlers are attached to the
                            // restored collection, so edits made to it after the undo raise events
                            // on this panel.
                            m_GridLines.BeforeChange += new EventHandler(this.m_GridLines_BeforeChange);   //イベント処理関数をデリゲート
                            m_GridLines.Changed += new EventHandler(this.m_GridLines_Changed);
                        }
                        // The entry is popped only after it has been read through index Count - 1;
                        // popping first would make that index point at the next older entry.
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // BaseLines follow the same order as the grid; besides pen settings they carry
                    // Font, FontColor and ShowName over from the replaced collection.
                    case ObjectCollectionEnum.BaseLines:
                        m_RedoStack.Add(m_BaseLines);
                        m_BaseLines = (BaseLines)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_BaseLines != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_BaseLines.Color = ((BaseLines)m_RedoStack[m_RedoStack.Count - 1]).Color;            //元の値に戻す
                            m_BaseLines.Width = ((BaseLines)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_BaseLines.Style = ((BaseLines)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_BaseLines.Font = ((BaseLines)m_RedoStack[m_RedoStack.Count - 1]).Font;
                            m_BaseLines.FontColor = ((BaseLines)m_RedoStack[m_RedoStack.Count - 1]).FontColor;
                            m_BaseLines.Visible = ((BaseLines)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_BaseLines.Enabled = ((BaseLines)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            m_BaseLines.ShowName = ((BaseLines)m_RedoStack[m_RedoStack.Count - 1]).ShowName;
                            }
                            // Handlers are added only inside the null check, because a null
                            // restored collection has nothing to subscribe to.
                            m_BaseLines.BeforeChange += new EventHandler(this.m_BaseLines_BeforeChange);   //イベント処理関数をデリゲート
                            m_BaseLines.Changed += new EventHandler(this.m_BaseLines_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Points carry over their marker settings (Shape, Size, IsFill) and Layer
                    // along with the pen settings, while the points themselves come from the undo
                    // entry.
                    case ObjectCollectionEnum.Points:
                        m_RedoStack.Add(m_Points);
                        m_Points = (Points)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Points != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Points.Shape = ((Points)m_RedoStack[m_RedoStack.Count - 1]).Shape;            //元の値に戻す
                            m_Points.Size = ((Points)m_RedoStack[m_RedoStack.Count - 1]).Size;
                            m_Points.Color = ((Points)m_RedoStack[m_RedoStack.Count - 1]).Color;
                            m_Points.Width = ((Points)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_Points.Style = ((Points)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_Points.IsFill = ((Points)m_RedoStack[m_RedoStack.Count - 1]).IsFill;
                            m_Points.Layer = ((Points)m_RedoStack[m_RedoStack.Count - 1]).Layer;
                            m_Points.Visible = ((Points)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Points.Enabled = ((Points)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            }
                            m_Points.BeforeChange += new EventHandler(this.m_Points_BeforeChange);   //イベント処理関数をデリゲート
                            m_Points.Changed += new EventHandler(this.m_Points_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Lines carry over the largest pen-related set: the MaxLength and MinLength
                    // limits plus shape, size, color, fill and width for both the start and the
                    // end, all taken from the replaced collection.
                    case ObjectCollectionEnum.Lines:
                        m_RedoStack.Add(m_Lines);
                        m_Lines = (Lines)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Lines != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Lines.Color = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).Color;            //元の値に戻す
                            m_Lines.Width = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_Lines.Style = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_Lines.Layer = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).Layer;
                            m_Lines.Visible = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Lines.Enabled = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            m_Lines.MaxLength = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).MaxLength;
                            m_Lines.MinLength = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).MinLength;
                            m_Lines.StartShape = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).StartShape;
                            m_Lines.EndShape = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).EndShape;
                            m_Lines.StartSize = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).StartSize;
                            m_Lines.EndSize = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).EndSize;
                            m_Lines.StartColor = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).StartColor;
                            m_Lines.EndColor = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).EndColor;
                            m_Lines.StartFill = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).StartFill;
                            m_Lines.EndFill = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).EndFill;
                            m_Lines.StartWidth = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).StartWidth;
                            m_Lines.EndWidth = ((Lines)m_RedoStack[m_RedoStack.Count - 1]).EndWidth;
                            }
                            m_Lines.BeforeChange += new EventHandler(this.m_Lines_BeforeChange);   //イベント処理関数をデリゲート
                            m_Lines.Changed += new EventHandler(this.m_Lines_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Polylines copy the same start and end settings as Lines but have no length
                    // limits to carry over.
                    case ObjectCollectionEnum.Polylines:
                        m_RedoStack.Add(m_Polylines);
                        m_Polylines = (Polylines)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Polylines != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Polylines.Color = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).Color;            //元の値に戻す
                            m_Polylines.Width = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_Polylines.Style = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_Polylines.Layer = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).Layer;
                            m_Polylines.Visible = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Polylines.Enabled = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            m_Polylines.StartShape = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).StartShape;
                            m_Polylines.EndShape = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).EndShape;
                            m_Polylines.StartSize = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).StartSize;
                            m_Polylines.EndSize = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).EndSize;
                            m_Polylines.StartColor = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).StartColor;
                            m_Polylines.EndColor = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).EndColor;
                            m_Polylines.StartFill = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).StartFill;
                            m_Polylines.EndFill = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).EndFill;
                            m_Polylines.StartWidth = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).StartWidth;
                            m_Polylines.EndWidth = ((Polylines)m_RedoStack[m_RedoStack.Count - 1]).EndWidth;
                            }
                            m_Polylines.BeforeChange += new EventHandler(this.m_Polylines_BeforeChange);   //イベント処理関数をデリゲート
                            m_Polylines.Changed += new EventHandler(this.m_Polylines_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Circles copy only the six settings common to every figure collection: Color,
                    // Width, Style, Layer, Visible and Enabled.
                    case ObjectCollectionEnum.Circles:
                        m_RedoStack.Add(m_Circles);
                        m_Circles = (Circles)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Circles != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Circles.Color = ((Circles)m_RedoStack[m_RedoStack.Count - 1]).Color;            //元の値に戻す
                            m_Circles.Width = ((Circles)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_Circles.Style = ((Circles)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_Circles.Layer = ((Circles)m_RedoStack[m_RedoStack.Count - 1]).Layer;
                            m_Circles.Visible = ((Circles)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Circles.Enabled = ((Circles)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            }
                            m_Circles.BeforeChange += new EventHandler(this.m_Circles_BeforeChange);   //イベント処理関数をデリゲート
                            m_Circles.Changed += new EventHandler(this.m_Circles_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Same order and same six settings as Circles.
                    case ObjectCollectionEnum.Arcs:
                        m_RedoStack.Add(m_Arcs);
                        m_Arcs = (Arcs)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Arcs != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Arcs.Color = ((Arcs)m_RedoStack[m_RedoStack.Count - 1]).Color;            //元の値に戻す
                            m_Arcs.Width = ((Arcs)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_Arcs.Style = ((Arcs)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_Arcs.Layer = ((Arcs)m_RedoStack[m_RedoStack.Count - 1]).Layer;
                            m_Arcs.Visible = ((Arcs)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Arcs.Enabled = ((Arcs)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            }
                            m_Arcs.BeforeChange += new EventHandler(this.m_Arcs_BeforeChange);   //イベント処理関数をデリゲート
                            m_Arcs.Changed += new EventHandler(this.m_Arcs_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Rectangles carry over size limits, fill, and the color, width and style of
                    // the cross and Testudinal lines plus the upward and downward line switches,
                    // so all of these follow the current collection after Undo.
                    case ObjectCollectionEnum.Rectangles:
                        m_RedoStack.Add(m_Rectangles);
                        m_Rectangles = (Rectangles)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Rectangles != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Rectangles.Color = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).Color;            //元の値に戻す
                            m_Rectangles.Width = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_Rectangles.Style = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_Rectangles.Layer = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).Layer;
                            m_Rectangles.Visible = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Rectangles.Enabled = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            m_Rectangles.MaxSize = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).MaxSize;
                            m_Rectangles.MinSize = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).MinSize;
                            m_Rectangles.IsFill = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).IsFill;
                            m_Rectangles.FillColor = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).FillColor;
                            m_Rectangles.ShowCrossLine = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).ShowCrossLine;
                            m_Rectangles.ShowUpwardLine = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).ShowUpwardLine;
                            m_Rectangles.ShowDownwardLine = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).ShowDownwardLine;
                            m_Rectangles.CrossColor = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).CrossColor;
                            m_Rectangles.CrossWidth = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).CrossWidth;
                            m_Rectangles.CrossStyle = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).CrossStyle;
                            m_Rectangles.ShowTestudinal = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).ShowTestudinal;
                            m_Rectangles.TestudinalColor = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).TestudinalColor;
                            m_Rectangles.TestudinalWidth = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).TestudinalWidth;
                            m_Rectangles.TestudinalStyle = ((Rectangles)m_RedoStack[m_RedoStack.Count - 1]).TestudinalStyle;
                            }
                            m_Rectangles.BeforeChange += new EventHandler(this.m_Rectangles_BeforeChange);   //イベント処理関数をデリゲート
                            m_Rectangles.Changed += new EventHandler(this.m_Rectangles_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Polygons copy fill and cross-line settings like Rectangles, but have no size
                    // limits and no upward, downward or Testudinal lines.
                    case ObjectCollectionEnum.Polygons:
                        m_RedoStack.Add(m_Polygons);
                        m_Polygons = (Polygons)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Polygons != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Polygons.Color = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).Color;            //元の値に戻す
                            m_Polygons.Width = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_Polygons.Style = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_Polygons.Layer = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).Layer;
                            m_Polygons.Visible = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Polygons.Enabled = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            m_Polygons.IsFill = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).IsFill;
                            m_Polygons.FillColor = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).FillColor;
                            m_Polygons.ShowCrossLine = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).ShowCrossLine;
                            m_Polygons.CrossColor = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).CrossColor;
                            m_Polygons.CrossWidth = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).CrossWidth;
                            m_Polygons.CrossStyle = ((Polygons)m_RedoStack[m_RedoStack.Count - 1]).CrossStyle;
                            }
                            m_Polygons.BeforeChange += new EventHandler(this.m_Polygons_BeforeChange);   //イベント処理関数をデリゲート
                            m_Polygons.Changed += new EventHandler(this.m_Polygons_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Strings copy only Font, Color, Layer, Visible and Enabled; there is no pen
                    // width or style to carry over.
                    case ObjectCollectionEnum.Strings:
                        m_RedoStack.Add(m_Strings);
                        m_Strings = (Strings)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Strings != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Strings.Font = ((Strings)m_RedoStack[m_RedoStack.Count - 1]).Font;          //元の値に戻す
                            m_Strings.Color = ((Strings)m_RedoStack[m_RedoStack.Count - 1]).Color;
                            m_Strings.Layer = ((Strings)m_RedoStack[m_RedoStack.Count - 1]).Layer;
                            m_Strings.Visible = ((Strings)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Strings.Enabled = ((Strings)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            }
                            m_Strings.BeforeChange += new EventHandler(this.m_Strings_BeforeChange);    //イベント処理関数をデリゲート
                            m_Strings.Changed += new EventHandler(this.m_Strings_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Dimensions also keep the current Layout, TextLocation, Offset, ExtLength and
                    // Format along with pen and end-shape settings, so restored dimensions are
                    // drawn with the current layout and format.
                    case ObjectCollectionEnum.Dimensions:
                        m_RedoStack.Add(m_Dimensions);
                        m_Dimensions = (Dimensions)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Dimensions != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Dimensions.Layout = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Layout;            //元の値に戻す
                            m_Dimensions.TextLocation = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).TextLocation;
                            m_Dimensions.Offset = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Offset;
                            m_Dimensions.ExtLength = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).ExtLength;
                            m_Dimensions.Layer = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Layer;
                            m_Dimensions.Font = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Font;
                            m_Dimensions.Color = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Color;
                            m_Dimensions.Width = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_Dimensions.Style = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_Dimensions.StartShape = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).StartShape;
                            m_Dimensions.EndShape = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).EndShape;
                            m_Dimensions.StartSize = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).StartSize;
                            m_Dimensions.EndSize = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).EndSize;
                            m_Dimensions.Format = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Format;
                            m_Dimensions.Visible = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Dimensions.Enabled = ((Dimensions)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            }
                            m_Dimensions.BeforeChange += new EventHandler(this.m_Dimensions_BeforeChange);   //イベント処理関数をデリゲート
                            m_Dimensions.Changed += new EventHandler(this.m_Dimensions_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // Tables carry over header and body text alignment, line and text colors,
                    // TextSize and Font in addition to the pen settings.
                    case ObjectCollectionEnum.Tables:
                        m_RedoStack.Add(m_Tables);
                        m_Tables = (Tables)m_UndoStack[m_UndoStack.Count - 1];
                        if (m_Tables != null)
                        {
                            if (m_RedoStack[m_RedoStack.Count - 1] != null)
                            {
                            m_Tables.Layer = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).Layer;             //元の値に戻す
                            m_Tables.HeaderTextAlign = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).HeaderTextAlign;
                            m_Tables.TextAlign = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).TextAlign;
                            m_Tables.Style = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).Style;
                            m_Tables.Width = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).Width;
                            m_Tables.LineColor = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).LineColor;
                            m_Tables.TextColor = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).TextColor;
                            m_Tables.TextSize = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).TextSize;
                            m_Tables.Font = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).Font;
                            m_Tables.Visible = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).Visible;
                            m_Tables.Enabled = ((Tables)m_RedoStack[m_RedoStack.Count - 1]).Enabled;
                            }
                            m_Tables.BeforeChange += new EventHandler(this.m_Tables_BeforeChange);   //イベント処理関数をデリゲート
                            m_Tables.Changed += new EventHandler(this.m_Tables_Changed);
                        }
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // A FileName entry stands for a whole-drawing snapshot held in files rather
                    // than a collection object. Unlike the other cases it never reads the entry's
                    // value; it works from the m_RedoFileName and m_UndoFileName fields.
                    case ObjectCollectionEnum.FileName:
                        // When a redo file name is set, the current drawing is written there
                        // before it is replaced and that name goes onto m_RedoStack; with no name,
                        // nothing is pushed for redo.
                        if (m_RedoFileName != string.Empty)
                        {
                            // Saving has to happen before the Load below, which overwrites the
                            // live drawing.
                            Save(m_RedoFileName, false, false);
                            // The redo stack receives a string here, so m_RedoStack holds
                            // collection objects and file names side by side.
                            m_RedoStack.Add(m_RedoFileName);
                        }
                        // If the undo file does not exist, the drawing stays as it was, yet the
                        // entry is still popped and any redo push above has already happened.
                        if (System.IO.File.Exists(m_UndoFileName)) Load(m_UndoFileName, false, false);
                        // Popped last, after Save and Load, so an exception from either leaves the
                        // entry on the stack.
                        m_UndoStack.Remove(m_UndoStack.Count - 1);
                        break;
                    // An unknown entry kind returns at once: the entry stays on m_UndoStack and no
                    // repaint is requested.
                    default:
                        return;
                }
            }

            // One repaint covers every handled case once the live collection or loaded drawing is
            // in place; it also runs when both the point buffer and the undo stack are empty.
            this.Invalidate();
        }
    }
}
