/*
 * Handles cursor choice, undo snapshots, change notifications and painting for a PictureBox-based
 * drawing panel. Before any shape collection changes, its handler pushes a clone of that
 * collection onto the undo stack and drops the redo history. After the change, the matching
 * handler queues a repaint and sets m_Changed. Every handler here returns early while
 * m_IgnoreChangeEvent is set, and AddGridLines sets that flag while it rebuilds the grid.
 * DrawMarker paints the center, corner and midpoint markers and records each one's rectangle in
 * m_MarkerRect. DrawGridLines and DrawBaseLines turn drawing coordinates into screen points
 * through ConvertToUcs before drawing.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.IO.Compression;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;

namespace SYRALIO
{
    /// <summary>
    /// 그리기판
    /// </summary>
    public partial class DrawingPanel : PictureBox
    {
        /// <summary>
        /// 테두리에 따른 커서 종류를 결정하는 함수
        /// </summary>
        /// <param name="x">마우스 X 좌표</param>
        /// <param name="y">마우스 Y 좌표</param>
        /// <returns></returns>
        private Cursor GetCursor(int x, int y)
        {
            // While m_IsResizable is true, the stored m_Cursor is returned without any edge test,
            // and m_MousePos keeps whatever value it had before.
            if (m_IsResizable) return m_Cursor;

            // x and y are client pixels, and each edge band reaches d pixels to both sides of the
            // edge. With Width 200 and x = 195, bRight is true because 190 <= 195 <= 210. A point
            // a few pixels outside the panel, such as x = -5, still counts as left.
            int d = 10;  // 테두리 범위

            bool bLeft = -d <= x && x <= d;
            bool bRight = Width - d <= x && x <= Width + d;
            bool bBottom = Height - d <= y && y <= Height + d;
            bool bTop = -d <= y && y <= d;

            // Corners are tested before single edges, so a point inside two bands gets a diagonal
            // cursor. For example, x = 5 and y = 5 gives LeftTop with SizeNWSE. On a panel 20 or
            // fewer pixels wide a point can fall in both the left and right bands, and left wins
            // because it is tested first.
            if (bLeft && bTop)
            {
                m_MousePos = "LeftTop";
                return Cursors.SizeNWSE;
            }
            else if (bLeft && bBottom)
            {
                m_MousePos = "LeftBottom";
                return Cursors.SizeNESW;
            }
            else if (bRight && bTop)
            {
                m_MousePos = "RightTop";
                return Cursors.SizeNESW;
            }
            else if (bRight && bBottom)
            {
                m_MousePos = "RightBottom";
                return Cursors.SizeNWSE;
            }
            else if (bLeft)
            {
                m_MousePos = "Left";
                return Cursors.SizeWE;
            }
            else if (bRight)
            {
                m_MousePos = "Right";
                return Cursors.SizeWE;
            }
            else if (bTop)
            {
                m_MousePos = "Top";
                return Cursors.SizeNS;
            }
            else if (bBottom)
            {
                m_MousePos = "Bottom";
                return Cursors.SizeNS;
            }
            else
            {
                // An empty m_MousePos means the pointer is on no edge. The hand cursor appears
                // only when m_IsMoving is true, and otherwise the default cursor is returned.
                m_MousePos = string.Empty;
                if (m_IsMoving) return Cursors.Hand;
            }
            return Cursors.Default;
        }
                    
        /// <summary>
        /// 수평, 수직 보드선의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_GridLines_BeforeChange(object sender, EventArgs e)
        {
            // No snapshot is taken while either stack is null.
            if (m_RedoStack == null || m_UndoStack == null) return;
            // m_AvoidUndo blocks only the snapshot. The Changed handlers do not check it, so the
            // edit still repaints and sets m_Changed.
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            // A new edit after an undo clears the redo history. The undo history stays.
            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The clone is taken before the edit, so the stored object holds the earlier state.
            // The undo stack receives clones of many different collection types, so whatever takes
            // items off it has to tell them apart by type.
            GridLines pStore = m_GridLines.Clone() as GridLines;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 방사형, 수평, 수직 기준선의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_BaseLines_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            // Any new base-line edit clears the redo history, in the same way as the grid handler.
            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The base-line snapshot follows the same guards and order as every other BeforeChange
            // handler in this file.
            BaseLines pStore = m_BaseLines.Clone() as BaseLines;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 점들의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Points_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // Cloning the whole point collection stores a full copy of it on each edit, not just
            // the difference.
            Points pStore = m_Points.Clone() as Points;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 선분들의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Lines_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The full line collection is copied before the change.
            Lines pStore = m_Lines.Clone() as Lines;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 폴리라인들의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Polylines_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The full polyline collection is copied before the change.
            Polylines pStore = m_Polylines.Clone() as Polylines;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 원들의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Circles_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The full circle collection is copied before the change.
            Circles pStore = m_Circles.Clone() as Circles;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 호들의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Arcs_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The full arc collection is copied before the change.
            Arcs pStore = m_Arcs.Clone() as Arcs;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 직사각형들의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Rectangles_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The full rectangle collection is copied before the change.
            Rectangles pStore = m_Rectangles.Clone() as Rectangles;
            m_UndoStack.Add(pStore);
        }
                    
        /// <summary>
        /// 다각형들의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Polygons_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The full polygon collection is copied before the change.
            Polygons pStore = m_Polygons.Clone() as Polygons;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 문자열의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Strings_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The full string collection is copied before the change.
            Strings pStore = m_Strings.Clone() as Strings;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 치수선의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Dimensions_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The full dimension collection is copied before the change.
            Dimensions pStore = m_Dimensions.Clone() as Dimensions;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 표들의 변경에 앞서 Undo 스택에 저장
        /// </summary>
        private void m_Tables_BeforeChange(object sender, EventArgs e)
        {
            if (m_RedoStack == null || m_UndoStack == null) return;
            if (m_IgnoreChangeEvent || m_AvoidUndo) return;

            if (m_RedoStack.Count > 0)
            {
                m_RedoStack.Clear();
            }

            // The full table collection is copied before the change.
            Tables pStore = m_Tables.Clone() as Tables;
            m_UndoStack.Add(pStore);
        }

        /// <summary>
        /// 수평, 수직 보조선의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_GridLines_Changed(object sender, EventArgs e)
        {
            // While the flag is set, a change neither repaints the panel nor marks the drawing as
            // modified.
            if (m_IgnoreChangeEvent) return;

            // Invalidate only queues a repaint, so several changes in a row lead to a single later
            // paint.
            Invalidate();
            // m_Changed is set on every unsuppressed change and is never cleared here.
            m_Changed = true;
        }

        /// <summary>
        /// 방사형, 수평, 수직 기준선의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_BaseLines_Changed(object sender, EventArgs e)
        {
            // This follows the same rule as the grid handler: it is silent under
            // m_IgnoreChangeEvent and ignores m_AvoidUndo.
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 점들의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Points_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            // The panel repaints and is marked modified after a point edit.
            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 선분들의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Lines_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 폴리라인들의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Polylines_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 원들의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Circles_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 호들의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Arcs_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 직사각형들의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Rectangles_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 다각형들의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Polygons_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 문자열의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Strings_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 치수선의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Dimensions_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 표들의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_Tables_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;

            Invalidate();
            m_Changed = true;
        }

        /// <summary>
        /// 점들의 변경에 따른 이벤트 처리 함수
        /// </summary>
        private void m_PointBuffer_Changed(object sender, EventArgs e)
        {
            // A point-buffer change neither repaints nor sets m_Changed. It only raises the same
            // undo-stack notification that m_Undo_Changed raises.
            if (m_IgnoreChangeEvent) return;
            OnUndoStackChanged();
        }

        /// <summary>
        /// Undo 스택에 대한 처리
        /// </summary>
        private void m_Undo_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;
            // The undo-stack notification is raised only while change events are not suppressed.
            OnUndoStackChanged();
        }

        /// <summary>
        /// Redo 스택에 대한 처리
        /// </summary>
        private void m_Redo_Changed(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;
            // The redo-stack notification is raised only while change events are not suppressed.
            OnRedoStackChanged();
        }

        /// <summary>
        /// 레이어 표시에 대한 처리
        /// </summary>
        private void LayerStatusChanged(object sender, EventArgs e)
        {
            if (m_IgnoreChangeEvent) return;
            // A layer visibility change repaints the panel but does not set m_Changed, so it does
            // not count as an edit to the drawing.
            Invalidate();
        }

        /// <summary>
        /// 격자 선을 그리기 위해 간격 정보를 케이스의 인덱스로 화면에 그리기 위한 좌표계 구축
        /// </summary>
        private void AddGridLines()
        {
            if (m_GridLines == null) return;

            // The flag is raised before Clear and the Adds, so any change events those calls raise
            // push no undo snapshot, trigger no repaint and do not set m_Changed.
            m_IgnoreChangeEvent = true;

            m_GridLines.Clear();

            PointF pt1, pt2;
            pt1 = new PointF();
            pt2 = new PointF();

            // One horizontal line is made for each row index from -m_MinusYGrid to m_YGrid
            // inclusive, and each spans x from -m_MinusXGrid*m_XPitch to m_XGrid*m_XPitch. For
            // example, m_MinusYGrid 2 and m_YGrid 10 give 13 lines at y = -2p through 10p.
            for (int i = -m_MinusYGrid; i <= m_YGrid; i++)
            {
                pt1 = new PointF(-m_MinusXGrid * m_XPitch, i * m_YPitch);
                pt2 = new PointF(m_XGrid * m_XPitch, pt1.Y);
                m_GridLines.Add(pt1, pt2);
            }
            // One vertical line is made for each column index over the same inclusive range, and
            // each spans the full y extent. The line count is therefore (m_MinusYGrid + m_YGrid +
            // 1) + (m_MinusXGrid + m_XGrid + 1).
            for (int i = -m_MinusXGrid; i <= m_XGrid; i++)
            {
                pt1 = new PointF(i * m_XPitch, -m_MinusYGrid * m_YPitch);
                pt2 = new PointF(pt1.X, m_YGrid * m_YPitch);
                m_GridLines.Add(pt1, pt2);
            }

            // Only the positive extent is stored. The negative side of the grid is not recorded in
            // m_XMax or m_YMax.
            m_XMax = m_XGrid * m_XPitch;
            m_YMax = m_YGrid * m_YPitch;

            m_IgnoreChangeEvent = false;
        }

        /// <summary>
        /// 테두리를 그리기 위한 일련의 좌표 정의
        /// </summary>
        public void DrawMarker(Graphics g)
        {
            // A zero width or height skips every marker, and m_MarkerRect keeps its rectangles
            // from the previous paint.
            if (m_MarkerSize.Width == 0 || m_MarkerSize.Height == 0) return;

            if (m_ShowCenterMarker)
            {
                Pen pen = new Pen(m_MarkerColor, m_MarkerWidth);
                SolidBrush br = new SolidBrush(m_MarkerColor);
                int cx = m_MarkerSize.Width;  // 마커 가로 길이
                int cy = m_MarkerSize.Height;  // 마커 세로 길이
                // The center marker sits at the middle of the panel in client pixels, not at the
                // drawing origin.
                Point pt = new Point(Width / 2, Height / 2);

                if (m_MarkerShape == PointShapeEnum.Square ||
                    m_MarkerShape == PointShapeEnum.SquareX ||
                    m_MarkerShape == PointShapeEnum.SquareCross)  // "□", "☒", "田"
                {
                    Point[] pts = new Point[4];
                    // Integer halving is used here. With cx = 9, cx/2 = 4, so the square spans 8
                    // pixels while the stored rectangle uses the full 9.
                    pts[0] = new Point(pt.X - cx / 2, pt.Y - cy / 2);
                    pts[1] = new Point(pt.X - cx / 2, pt.Y + cy / 2);
                    pts[2] = new Point(pt.X + cx / 2, pt.Y + cy / 2);
                    pts[3] = new Point(pt.X + cx / 2, pt.Y - cy / 2);

                    if (!m_MarkerFill)
                    {
                        g.DrawPolygon(pen, pts);
                        if (m_MarkerShape == PointShapeEnum.SquareX)
                        {
                            g.DrawLine(pen, pts[0], pts[2]);
                            g.DrawLine(pen, pts[1], pts[3]);
                        }
                        else if (m_MarkerShape == PointShapeEnum.SquareCross)
                        {
                            Point pt1 = new Point(pt.X - cx / 2, pt.Y);
                            Point pt2 = new Point(pt.X + cx / 2, pt.Y);
                            g.DrawLine(pen, pt1, pt2);
                            pt1 = new Point(pt.X, pt.Y - cy / 2);
                            pt2 = new Point(pt.X, pt.Y + cy / 2);
                            g.DrawLine(pen, pt1, pt2);
                        }
                    }
                    else
                    {
                        g.FillPolygon(br, pts);
                    }
                    // Slot 0 of m_MarkerRect receives the center marker's rectangle, built from
                    // the square's top-left corner and the full marker size. If m_MarkerShape is
                    // none of the six handled shapes, nothing is drawn and the slot is left
                    // unchanged.
                    m_MarkerRect[0] = new Rectangle(pts[0], m_MarkerSize);
                }
                else if (m_MarkerShape == PointShapeEnum.Circle ||
                    m_MarkerShape == PointShapeEnum.CircleX ||
                    m_MarkerShape == PointShapeEnum.CircleCross)  // "○", "◎", "⊕"
                {
                    Point pt2 = new Point(pt.X - cx / 2, pt.Y - cy / 2);
                    Rectangle r2 = new Rectangle(pt2, m_MarkerSize);

                    if (!m_MarkerFill)
                    {
                        g.DrawEllipse(pen, r2);
                        if (m_MarkerShape == PointShapeEnum.CircleX)
                        {
                            // R is about the half-width times cos 45°, so the X strokes end near
                            // the circle's outline. With cx = 20, R = (int)7.07 = 7. Only the
                            // width is used, so on a non-square marker size the strokes do not
                            // meet the ellipse.
                            int R = (int)(0.707f * (cx / 2));
                            Point pa = new Point(pt.X - R, pt.Y + R);
                            Point pb = new Point(pt.X + R, pt.Y - R);
                            g.DrawLine(pen, pa, pb);
                            pa = new Point(pt.X - R, pt.Y - R);
                            pb = new Point(pt.X + R, pt.Y + R);
                            g.DrawLine(pen, pa, pb);
                        }
                        else if (m_MarkerShape == PointShapeEnum.CircleCross)
                        {
                            Point pt1 = new Point(pt.X - cx / 2, pt.Y);
                            Point pt3 = new Point(pt.X + cx / 2, pt.Y);
                            g.DrawLine(pen, pt1, pt3);
                            pt1 = new Point(pt.X, pt.Y - cy / 2);
                            pt3 = new Point(pt.X, pt.Y + cy / 2);
                            g.DrawLine(pen, pt1, pt3);
                        }
                    }
                    else
                    {
                        g.FillEllipse(br, r2);
                    }
                    // For circle shapes, slot 0 receives the ellipse's bounding rectangle.
                    m_MarkerRect[0] = r2;
                }
                pen.Dispose();
            }

            if (m_ShowCornerMarker)
            {
                Pen pen = new Pen(m_MarkerColor, m_MarkerWidth);
                SolidBrush br = new SolidBrush(m_MarkerColor);
                int cx = m_MarkerSize.Width;  // 마커 가로 길이
                int cy = m_MarkerSize.Height;  // 마커 세로 길이

                Point[] pta = new Point[4];
                // Each corner center is inset by half the marker size so the marker lies inside
                // the panel. The right and bottom corners are pulled in 2 more pixels. With Width
                // 300 and cx 10, the right-hand centers sit at x = 293, and the marker spans 288
                // to 298.
                pta[0] = new Point(cx / 2, cy / 2);
                pta[1] = new Point(cx / 2, Height - cy / 2 - 2);
                pta[2] = new Point(Width - cx / 2 - 2, Height - cy / 2 - 2);
                pta[3] = new Point(Width - cx / 2 - 2, cy / 2);

                if (m_MarkerShape == PointShapeEnum.Square ||
                    m_MarkerShape == PointShapeEnum.SquareX ||
                    m_MarkerShape == PointShapeEnum.SquareCross)  // "□", "☒", "田"
                {
                    // The pta order is top-left, bottom-left, bottom-right, then top-right, and it
                    // maps to slots 1 to 4 of m_MarkerRect through i + 1.
                    for (int i = 0; i < pta.Length; i++)
                    {
                        Point[] pts = new Point[4];
                        pts[0] = new Point(pta[i].X - cx / 2, pta[i].Y - cy / 2);
                        pts[1] = new Point(pta[i].X - cx / 2, pta[i].Y + cy / 2);
                        pts[2] = new Point(pta[i].X + cx / 2, pta[i].Y + cy / 2);
                        pts[3] = new Point(pta[i].X + cx / 2, pta[i].Y - cy / 2);

                        if (!m_MarkerFill)
                        {
                            g.DrawPolygon(pen, pts);
                            if (m_MarkerShape == PointShapeEnum.SquareX)
                            {
                                g.DrawLine(pen, pts[0], pts[2]);
                                g.DrawLine(pen, pts[1], pts[3]);
                            }
                            else if (m_MarkerShape == PointShapeEnum.SquareCross)
                            {
                                Point pt1 = new Point(pta[i].X - cx / 2, pta[i].Y);
                                Point pt2 = new Point(pta[i].X + cx / 2, pta[i].Y);
                                g.DrawLine(pen, pt1, pt2);
                                pt1 = new Point(pta[i].X, pta[i].Y - cy / 2);
                                pt2 = new Point(pta[i].X, pta[i].Y + cy / 2);
                                g.DrawLine(pen, pt1, pt2);
                            }
                        }
                        else
                        {
                            g.FillPolygon(br, pts);
                        }
                        m_MarkerRect[i + 1] = new Rectangle(pts[0], m_MarkerSize);
                    }
                }
                else if (m_MarkerShape == PointShapeEnum.Circle ||
                    m_MarkerShape == PointShapeEnum.CircleX ||
                    m_MarkerShape == PointShapeEnum.CircleCross)  // "○", "◎", "⊕"
                {
                    // R depends only on the marker width, so it is computed once for all four
                    // corners.
                    int R = (int)(0.707f * (cx / 2));
                    for (int i = 0; i < pta.Length; i++)
                    {
                        Point pt1 = new Point(pta[i].X - cx / 2, pta[i].Y - cy / 2);
                        Rectangle r1 = new Rectangle(pt1, m_MarkerSize);

                        if (!m_MarkerFill)
                        {
                            g.DrawEllipse(pen, r1);
                            if (m_MarkerShape == PointShapeEnum.CircleX)
                            {
                                Point pa = new Point(pta[i].X - R, pta[i].Y + R);
                                Point pb = new Point(pta[i].X + R, pta[i].Y - R);
                                g.DrawLine(pen, pa, pb);
                                pa = new Point(pta[i].X - R, pta[i].Y - R);
                                pb = new Point(pta[i].X + R, pta[i].Y + R);
                                g.DrawLine(pen, pa, pb);
                            }
                            else if (m_MarkerShape == PointShapeEnum.CircleCross)
                            {
                                Point pt2 = new Point(pta[i].X - cx / 2, pta[i].Y);
                                Point pt3 = new Point(pta[i].X + cx / 2, pta[i].Y);
                                g.DrawLine(pen, pt2, pt3);
                                pt2 = new Point(pta[i].X, pta[i].Y - cy / 2);
                                pt3 = new Point(pta[i].X, pta[i].Y + cy / 2);
                                g.DrawLine(pen, pt2, pt3);
                            }
                        }
                        else
                        {
                            g.FillEllipse(br, r1);
                        }
                        // Corner i's ellipse rectangle goes into slot i + 1, the same slot the
                        // square branch uses.
                        m_MarkerRect[i + 1] = r1;
                    }
                }
                pen.Dispose();
            }

            if (m_ShowMidMarker)
            {
                Pen pen = new Pen(m_MarkerColor, m_MarkerWidth);
                SolidBrush br = new SolidBrush(m_MarkerColor);
                int cx = m_MarkerSize.Width;  // 마커 가로 길이
                int cy = m_MarkerSize.Height;  // 마커 세로 길이

                Point[] pta = new Point[4];
                // The midpoint centers are ordered top, left, bottom and right, and they map to
                // slots 5 to 8 through i + 5. m_MarkerRect therefore needs at least 9 entries when
                // this marker is shown.
                pta[0] = new Point(Width / 2, cy / 2);
                pta[1] = new Point(cx / 2, Height / 2);
                pta[2] = new Point(Width / 2, Height - cy / 2 - 2);
                pta[3] = new Point(Width - cx / 2 - 2, Height / 2);

                if (m_MarkerShape == PointShapeEnum.Square ||
                    m_MarkerShape == PointShapeEnum.SquareX ||
                    m_MarkerShape == PointShapeEnum.SquareCross)  // "□", "☒", "田"
                {
                    for (int i = 0; i < pta.Length; i++)
                    {
                        Point[] pts = new Point[4];
                        pts[0] = new Point(pta[i].X - cx / 2, pta[i].Y - cy / 2);
                        pts[1] = new Point(pta[i].X - cx / 2, pta[i].Y + cy / 2);
                        pts[2] = new Point(pta[i].X + cx / 2, pta[i].Y + cy / 2);
                        pts[3] = new Point(pta[i].X + cx / 2, pta[i].Y - cy / 2);

                        if (!m_MarkerFill)
                        {
                            g.DrawPolygon(pen, pts);
                            if (m_MarkerShape == PointShapeEnum.SquareX)
                            {
                                g.DrawLine(pen, pts[0], pts[2]);
                                g.DrawLine(pen, pts[1], pts[3]);
                            }
                            else if (m_MarkerShape == PointShapeEnum.SquareCross)
                            {
                                Point pt1 = new Point(pta[i].X - cx / 2, pta[i].Y);
                                Point pt2 = new Point(pta[i].X + cx / 2, pta[i].Y);
                                g.DrawLine(pen, pt1, pt2);
                                pt1 = new Point(pta[i].X, pta[i].Y - cy / 2);
                                pt2 = new Point(pta[i].X, pta[i].Y + cy / 2);
                                g.DrawLine(pen, pt1, pt2);
                            }
                        }
                        else
                        {
                            g.FillPolygon(br, pts);
                        }
                        m_MarkerRect[i + 5] = new Rectangle(pts[0], m_MarkerSize);
                    }
                }
                else if (m_MarkerShape == PointShapeEnum.Circle ||
                    m_MarkerShape == PointShapeEnum.CircleX ||
                    m_MarkerShape == PointShapeEnum.CircleCross)  // "○", "◎", "⊕"
                {
                    // The same half-width factor is used here as for the corner circles.
                    int R = (int)(0.707f * (cx / 2));
                    for (int i = 0; i < pta.Length; i++)
                    {
                        Point pt1 = new Point(pta[i].X - cx / 2, pta[i].Y - cy / 2);
                        Rectangle r1 = new Rectangle(pt1, m_MarkerSize);

                        if (!m_MarkerFill)
                        {
                            g.DrawEllipse(pen, r1);
                            if (m_MarkerShape == PointShapeEnum.CircleX)
                            {
                                Point pa = new Point(pta[i].X - R, pta[i].Y + R);
                                Point pb = new Point(pta[i].X + R, pta[i].Y - R);
                                g.DrawLine(pen, pa, pb);
                                pa = new Point(pta[i].X - R, pta[i].Y - R);
                                pb = new Point(pta[i].X + R, pta[i].Y + R);
                                g.DrawLine(pen, pa, pb);
                            }
                            else if (m_MarkerShape == PointShapeEnum.CircleCross)
                            {
                                Point pt2 = new Point(pta[i].X - cx / 2, pta[i].Y);
                                Point pt3 = new Point(pta[i].X + cx / 2, pta[i].Y);
                                g.DrawLine(pen, pt2, pt3);
                                pt2 = new Point(pta[i].X, pta[i].Y - cy / 2);
                                pt3 = new Point(pta[i].X, pta[i].Y + cy / 2);
                                g.DrawLine(pen, pt2, pt3);
                            }
                        }
                        else
                        {
                            g.FillEllipse(br, r1);
                        }
                        // Midpoint i's ellipse rectangle goes into slot i + 5.
                        m_MarkerRect[i + 5] = r1;
                    }
                }
                pen.Dispose();
            }
        }

        /// <summary>
        /// 격자선 보여주기
        /// </summary>
        /// <param name="g"></param>
        private void DrawGridLines(Graphics g)
        {
            // An empty or hidden grid draws nothing. Each line's own Visible flag is also checked
            // in the loop below.
            if (m_GridLines.Count == 0 || !m_GridLines.Visible) return;

            Point ps, pe;
            ps = new Point();  // 선분의 시작점
            pe = new Point();  // 선분의 끝점
            Pen pen = new Pen(m_GridLines.Color, m_GridLines.Width);
            // The dash style comes from the m_GridLineStyle field, while DrawBaseLines takes its
            // style from its collection and from each line.
            pen.DashStyle = m_GridLineStyle;
            Pen penShadow = new Pen(m_GridLines.ShadowColor, m_GridLines.Width);
            penShadow.DashStyle = m_GridLineStyle;

            for (int i = 0; i < m_GridLines.Count; i++)
            {
                if (m_GridLines[i].Visible)
                {
                    // ConvertToUcs maps the stored drawing coordinates of each end to screen
                    // points.
                    ps = ConvertToUcs(m_GridLines[i].Start);
                    pe = ConvertToUcs(m_GridLines[i].End);
                    if (m_GridLines[i].IsHorizontal)
                    {
                        // The colored line is drawn one pixel below, and the shadow pen is then
                        // drawn at the exact position. This gives each horizontal line a
                        // two-pixel, two-tone look.
                        g.DrawLine(pen, ps.X, ps.Y + 1, pe.X, pe.Y + 1);
                        g.DrawLine(penShadow, ps, pe);
                    }
                    if (m_GridLines[i].IsVertical)
                    {
                        // Vertical lines are offset one pixel to the right in the same way.
                        g.DrawLine(pen, ps.X + 1, ps.Y, pe.X + 1, pe.Y);
                        g.DrawLine(penShadow, ps, pe);
                    }
                }
            }
            pen.Dispose();
            penShadow.Dispose();
        }

        /// <summary>
        /// 방사형, 수평, 수직 기준선 그리기
        /// </summary>
        /// <param name="g">Graphics 객체</param>
        private void DrawBaseLines(Graphics g, string[] layer = null)
        {
            // Passing null for layer draws every visible base line. Otherwise only lines whose
            // Layer appears in the array are drawn.
            if (m_BaseLines.Count == 0 || !m_BaseLines.Visible) return;

            Point ps, pe;  // 선분의 시작 및 끝점
            ps = new Point();
            pe = new Point();
            Pen pen = new Pen(m_BaseLines.Color, m_BaseLines.Width);
            pen.DashStyle = m_BaseLines.Style;
            SolidBrush brushF = new SolidBrush(m_BaseLines.FontColor);
            Font bf = m_BaseLines.Font;
            // A non-millimeter font is rebuilt at m_ZoomingRatio times its size, unless the ratio
            // is 0 or 1. The Font(name, size) constructor uses points and the regular style, so
            // the original unit and style are dropped. For example, a 10-unit font at zoom 1.5
            // becomes 15 pt. A millimeter font is scaled by both m_TextRatio and m_ZoomingRatio
            // and keeps its unit.
            if (bf.Unit != GraphicsUnit.Millimeter)
            {
                if (m_ZoomingRatio == 0 || m_ZoomingRatio == 1) { }
                else bf = new Font(bf.Name, m_ZoomingRatio * bf.Size);
            }
            else
            {
                bf = new Font(bf.Name, m_TextRatio * m_ZoomingRatio * bf.Size, bf.Unit);
            }

            // This flag is true only when the dot and dash patterns are null and both dash-dot
            // patterns are set. In that case no custom pattern is applied and each line keeps its
            // built-in DashStyle.
            bool bRenderingDotPattern = (m_DotPattern == null && m_DashPattern == null &&
                m_DashDotPattern != null && m_DashDotDotPattern != null ? true : false);
            for (int i = 0; i < m_BaseLines.Count; i++)
            {
                if (m_BaseLines[i].Visible && (layer == null || layer.Contains(m_BaseLines[i].Layer)))
                {
                    LineObject p = m_BaseLines[i];
                    // Each line is drawn between the points GetExtendedPoint returns for its Left
                    // and Right values, not between its stored endpoints.
                    ps = ConvertToUcs(p.GetExtendedPoint(p.Left));
                    pe = ConvertToUcs(p.GetExtendedPoint(p.Right));
                    // The pen is reused for every line, so color, width and style are reset from
                    // each line first. Setting DashPattern switches a pen to a custom dash style,
                    // so the reset keeps the previous line's pattern from carrying over.
                    pen.Color = p.Color;
                    pen.Width = p.Width;
                    pen.DashStyle = p.Style;
                    if (!bRenderingDotPattern)
                    {
                        // Only the first matching style receives a custom pattern. If the pattern
                        // for a style is null, the built-in style is kept.
                        if (pen.DashStyle == DashStyle.Dot && m_DotPattern != null) pen.DashPattern = m_DotPattern;
                        else if (pen.DashStyle == DashStyle.Dash && m_DashPattern != null) pen.DashPattern = m_DashPattern;
                        else if (pen.DashStyle == DashStyle.DashDot && m_DashDotPattern != null) pen.DashPattern = m_DashDotPattern;
                        else if (pen.DashStyle == DashStyle.DashDotDot && m_DashDotDotPattern != null) pen.DashPattern = m_DashDotDotPattern;
                    }
                    g.DrawLine(pen, ps, pe);

                    // 기준선 이름 표시하기
                    if (m_BaseLines.ShowName && p.ShowName)
                    {
                        string s = m_BaseLines[i].Name;
                        SizeF sz = g.MeasureString(s, bf);
                        Point pts;
                        pts = new Point();
                        // Labels are placed relative to ps, the screen point at the Left end. For
                        // a horizontal line the label sits to the left of the start and is
                        // centered vertically. With a text size of 40 by 12, that gives an offset
                        // of (-44, -6).
                        if (p.IsHorizontal)
                        {
                            pts.X = ps.X - (int)(1.1f * sz.Width);
                            pts.Y = ps.Y - (int)(0.5f * sz.Height);
                        }
                        else if (p.IsVertical)
                        {
                            // For a vertical line the label is centered horizontally and sits just
                            // below ps, offset by 0.2 of the text height because screen y grows
                            // downward.
                            pts.X = ps.X - (int)(0.5f * sz.Width);
                            pts.Y = ps.Y + (int)(0.2f * sz.Height);
                        }
                        else if (p.IsUpward)
                        {
                            float angleDegrees = p.GetAngle(p.Left);
                            // For upward lines at angles from just above 0 up to 45 degrees, the
                            // label goes left and slightly above. Steeper upward lines get a label
                            // closer in x and below the start point.
                            if (0 < angleDegrees && angleDegrees <= 45)
                            {
                                pts.X = ps.X - (int)(1.2f * sz.Width);
                                pts.Y = ps.Y - (int)(0.3f * sz.Height);
                            }
                            else
                            {
                                pts.X = ps.X - (int)(0.8f * sz.Width);
                                pts.Y = ps.Y + (int)(0.3f * sz.Height);
                            }
                        }
                        else
                        {
                            float angleDegrees = p.GetAngle(p.Left);
                            // For the remaining diagonals, angles of 315 degrees or more put the
                            // label left and a little above. Other angles lift the label by 1.2
                            // text heights.
                            if (angleDegrees >= 315)
                            {
                                pts.X = ps.X - (int)(1.2f * sz.Width);
                                pts.Y = ps.Y - (int)(0.6f * sz.Height);
                            }
                            else
                            {
                                pts.X = ps.X - (int)(0.8f * sz.Width);
                                pts.Y = ps.Y - (int)(1.2f * sz.Height);
                            }
                        }
                        g.DrawString(s, bf, brushF, pts);
                    }
                }
            }
            // The pen and name brush made for this call are disposed at the end of the loop.
            pen.Dispose();
            brushF.Dispose();
        }
    }
}
