/*
 * Reads a saved drawing's job key/value pairs from XML, moves selected vertices of the drawing's
 * shape layers by an offset, changes the view's zoom and pan, and renders the drawing onto a
 * supplied surface or a new bitmap. GetJobInfo requires a SystemInfo table before it copies any
 * JobInfo rows into the returned table. Stretch walks each visible, enabled collection in a fixed
 * order. It moves every coordinate that equals an entry of m_StretchPoints and collects the
 * objects it changed. Zoom and Shift keep the screen point m_Origin and the world values m_X and
 * m_Y consistent with each other, then repaint. Print and GetImage draw the shape layers in the
 * same order.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Data;
using System.IO;
using System.Xml;

namespace SYRALIO
{
	public partial class DrawingPanel : PictureBox
	{	
		#region "取得"
		/// <summary>
		/// 図面情報を取得します 
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public HashtableEx GetJobInfo(string fileName)
		{
			// The DataSet is named after m_ClassName and is disposed in finally, whether the read
			// succeeds or not.
			DataSet xml = new DataSet(m_ClassName);
			FileStream fs = null;
			XmlTextReader xtr = null;
			
			try
			{
				HashtableEx ht = new HashtableEx();
				// The file is opened read-only, and the stream and reader are closed right after
				// loading. Finally closes the reader again only if an exception left it open.
				fs = new FileStream(fileName,FileMode.Open,FileAccess.Read);
				xtr = new XmlTextReader(fs);
				// DTD processing is prohibited, so a document carrying a DOCTYPE declaration fails
				// to load and reaches the caller as the wrapped exception below.
				xtr.DtdProcessing = DtdProcessing.Prohibit;
				// An optional schema beside the executable, named m_ClassName plus "Data.xsd", is
				// read before the data so that its table and column definitions apply. When it is
				// absent, ReadXml infers the structure from the file.
				string schemaFile = Application.StartupPath + "\\" + m_ClassName + "Data.xsd";
				
				//ﾌｧｲﾙの存在を確認
				if (File.Exists(schemaFile)) xml.ReadXmlSchema(schemaFile);
				xml.ReadXml(xtr); //Xmlﾌｧｲﾙの読み込み
				xtr.Close();
				fs.Close();
				
				//ｼｽﾃﾑ情報ﾁｪｯｸ
				if (xml.Tables.Contains("SystemInfo"))
				{
					//ｱﾌﾟﾘｹｰｼｮﾝ名ﾁｪｯｸ
					if (m_CheckApplicationName)
					{
						// Only the first SystemInfo row is examined. A SystemInfo table with no
						// rows makes Rows[0] throw, and the catch below wraps that too.
						if (!xml.Tables["SystemInfo"].Rows[0]["ApplicationName"].ToString().Equals(Application.ProductName))
						{
							throw new ApplicationException("このﾃﾞｰﾀは他のｱﾌﾟﾘｹｰｼｮﾝで作成された可能性があります。");
						}
					}
					// These three values are optional. Each is copied into its field only when its
					// column exists; otherwise the field keeps its previous value.
					if (xml.Tables["SystemInfo"].Columns.Contains("OsVersion")) m_OsVersion = xml.Tables["SystemInfo"].Rows[0]["OsVersion"].ToString(); 
					if (xml.Tables["SystemInfo"].Columns.Contains("FrameworkVersion")) m_FrameworkVersion = xml.Tables["SystemInfo"].Rows[0]["FrameworkVersion"].ToString(); 
					if (xml.Tables["SystemInfo"].Columns.Contains("Resolution")) m_Resolution = xml.Tables["SystemInfo"].Rows[0]["Resolution"].ToString(); 
				}
				else
				{
					// A file without a SystemInfo table is rejected outright, while a missing
					// JobInfo table below just yields an empty result.
					throw new ArgumentException("ﾃﾞｰﾀの形式が異なります。");
				}
				
				//図形情報チェック
				if (xml.Tables.Contains("JobInfo"))
				{
					DataTable dt = xml.Tables["JobInfo"];
					
					for (int i=0; i<dt.Rows.Count; i++)
					{
						// Each JobInfo row contributes its Key column as key and its Value column
						// as value, in row order.
						ht.Add(dt.Rows[i]["Key"],dt.Rows[i]["Value"]);
					}
					
					dt.Dispose();
				}
				return ht;
			}
			catch(Exception ex)
			{
				// Every failure is rethrown as an ApplicationException whose message has the class
				// name and method appended, with the original kept as InnerException. This
				// includes the ApplicationException and ArgumentException raised above.
				string message = (ex.Message + "(" + ClassName + ".GetJobInfo)");
				throw new ApplicationException(message,ex);
			}
			finally
			{
				if (xml != null) xml.Dispose();
				if (xtr != null && xtr.ReadState != ReadState.Closed) xtr.Close();
				if (fs != null) fs.Close();
			}
		}
		#endregion

		#region "編集"
		/// <summary>
		/// 座標を移動します 
		/// </summary>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		/// <param name="onlyParallel"></param>
		public ArrayList Stretch(float dx,float dy,bool onlyParallel = false)
		{
			// Collects each object whose coordinates change, once per object. The caller receives
			// this list, which is empty when nothing moved.
			ArrayList al = new ArrayList();
			
			// A zero displacement or an empty selection returns before any object is touched.
			if (dx == 0f && dy == 0f) return al;
			if (m_StretchPoints.Count == 0) return al;

			// isParallelY is true for a purely horizontal move and isParallelX for a purely
			// vertical one. A horizontal line moved horizontally stays horizontal, and a vertical
			// line moved vertically stays vertical.
			bool isParallelY = dy == 0f;
			bool isParallelX = dx == 0f;
			
			//移動線
			if (m_GridLines.Visible && m_GridLines.Enabled)
			{
				// Grid lines are processed only when the layer itself is visible and enabled; each
				// collection below has the same gate.
				for (int i=0; i<m_GridLines.Count; i++)
				{
					LineObject line = m_GridLines[i];
					
					if (!(line.Visible && line.Enabled)) continue;
					
					//移動並行線
					if (onlyParallel && !(line.IsHorizontal && isParallelY || line.IsVertical && isParallelX))
					{
						// With onlyParallel, a line not parallel to the move is kept only when
						// both its ends are selected, so it is translated whole instead of tilted.
						// Example with dx=5, dy=0: a vertical line (0,0)-(0,10) with only (0,10)
						// selected is skipped. A horizontal line (0,0)-(10,0) with only (10,0)
						// selected has that end carried to (15,0).
						if (!(m_StretchPoints.Contains(line.Start) && m_StretchPoints.Contains(line.End))) continue;
					}
					
					//始点の移動
					if (m_StretchPoints.FindAll(v => v.Equals(line.Start)).Count > 0)
					{
						// A coordinate is selected when it equals an entry of m_StretchPoints
						// exactly. Both ends can move in the same call, which translates the line.
						float x = line.Start.X + dx;
						float y = line.Start.Y + dy;
						line.Start = new PointF(x,y);
						// The Contains test keeps a line from being listed twice when both its
						// ends move.
						if (!al.Contains(line)) al.Add(line);
					}
					
					//終点の移動
					if (m_StretchPoints.FindAll(v => v.Equals(line.End)).Count > 0)
					{
						float x = line.End.X + dx;
						float y = line.End.Y + dy;
						line.End = new PointF(x,y);
						if (!al.Contains(line)) al.Add(line);
					}
				}
			}
			
			//移動基線
			if (m_BaseLines.Visible && m_BaseLines.Enabled)
			{
				// Base lines follow exactly the same rules as grid lines.
				for (int i=0; i<m_BaseLines.Count; i++)
				{
					LineObject line = m_BaseLines[i];
					
					if (!(line.Visible && line.Enabled)) continue;
					
					//移動並行線
					if (onlyParallel && !(line.IsHorizontal && isParallelY || line.IsVertical && isParallelX))
					{
						if (!(m_StretchPoints.Contains(line.Start) && m_StretchPoints.Contains(line.End))) continue;
					}
					
					//始点の移動
					if (m_StretchPoints.FindAll(v => v.Equals(line.Start)).Count > 0)
					{
						float x = line.Start.X + dx;
						float y = line.Start.Y + dy;
						line.Start = new PointF(x,y);
						if (!al.Contains(line)) al.Add(line);
					}
					
					//終点の移動
					if (m_StretchPoints.FindAll(v => v.Equals(line.End)).Count > 0)
					{
						float x = line.End.X + dx;
						float y = line.End.Y + dy;
						line.End = new PointF(x,y);
						if (!al.Contains(line)) al.Add(line);
					}
				}
			}
			
    		//移動点
    		if (m_Points.Visible && m_Points.Enabled)
    		{
    			for (int i=0; i<m_Points.Count; i++)
    			{
    				PointObject point = m_Points[i];
    				
					if (!(point.Visible && point.Enabled)) continue;
    				
    				//座標の移動
					if (m_StretchPoints.FindAll(v => v.Equals(point.Point)).Count > 0)
					{
						// A point moves when its coordinate is selected. If its Info holds both PX
						// and PY, those values are shifted by the same dx and dy so they stay in
						// step with the point.
						float x = point.X + dx;
						float y = point.Y + dy;
						point.Point = new  PointF(x,y);

						//拡張情報の移動
						if (point.Info.ContainsKey("PX") && point.Info.ContainsKey("PY"))
						{
							float down = Convert.ToSingle(point.Info["PX"]) + dx;
							float right = Convert.ToSingle(point.Info["PY"]) + dy;
							point.Info.Set("PX",down);
							point.Info.Set("PY",right);
						}
						if (!al.Contains(point)) al.Add(point);
					}
    			}
    		}
    		
    		//移動線
    		if (m_Lines.Visible && m_Lines.Enabled)
    		{
    			for (int i=0; i<m_Lines.Count; i++)
    			{
    				LineObject line = m_Lines[i];
    				
					if (!(line.Visible && line.Enabled)) continue;
					
					//移動並行線
					if (onlyParallel && !(line.IsHorizontal && isParallelY || line.IsVertical && isParallelX))
					{
						if (!(m_StretchPoints.Contains(line.Start) && m_StretchPoints.Contains(line.End))) continue;
					}
    				
					//始点の移動
					if (m_StretchPoints.FindAll(v => v.Equals(line.Start)).Count > 0)
					{
						// Moving a line's start also shifts its SX/SY Info pair by the same
						// offset, when both keys exist. The end is handled the same way with EX/EY
						// below.
						float x = line.Start.X + dx;
						float y = line.Start.Y + dy;
						line.Start = new PointF(x,y);

						//拡張情報の移動
						if (line.Info.ContainsKey("SX") && line.Info.ContainsKey("SY"))
						{
							float down = Convert.ToSingle(line.Info["SX"]) + dx;
							float right = Convert.ToSingle(line.Info["SY"]) + dy;
							line.Info.Set("SX",down);
							line.Info.Set("SY",right);
						}

						if (!al.Contains(line)) al.Add(line);
					}
					
					//終点の移動
					if (m_StretchPoints.FindAll(v => v.Equals(line.End)).Count > 0)
					{
						float x = line.End.X + dx;
						float y = line.End.Y + dy;
						line.End = new PointF(x,y);

						//拡張情報の移動
						if (line.Info.ContainsKey("EX") && line.Info.ContainsKey("EY"))
						{
							float down = Convert.ToSingle(line.Info["EX"]) + dx;
							float right = Convert.ToSingle(line.Info["EY"]) + dy;
							line.Info.Set("EX",down);
							line.Info.Set("EY",right);
						}
						if (!al.Contains(line)) al.Add(line);
					}
    			}
    		}
    		
    		// A polyline is considered only if at least one of its vertices is selected; this is
    		// tested before its visibility.
    		if (m_Polylines.Visible && m_Polylines.Enabled)
    		{
    			for (int i=0; i<m_Polylines.Count; i++)
    			{
    				PolylineObject polyline = m_Polylines[i];
    				
    				bool isContainsPoint = false;
    				for (int n=0; n<polyline.Points.Length; n++)
    				{
    					if (m_StretchPoints.Contains(polyline.Points[n]))
    					{
    						isContainsPoint = true;
    						break;
    					}
    				}
					if (!(polyline.Visible && polyline.Enabled && isContainsPoint)) continue;
    				
    				// Each side is adjusted against the selection. Without onlyParallel, every
    				// selected endpoint simply moves.
    				LineObject[] lines = polyline.Lines;
    				
    				//移動情報ﾁｪｯｸ
    				bool isMove = false;
    				for (int n=0; n<lines.Length; n++)
    				{
    					LineObject l = lines[n];
    					
    					if (!onlyParallel)
    					{
							//始点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.Start)).Count > 0)
    						{
    							float x = l.Start.X + dx;
    							float y = l.Start.Y + dy;
    							l.Start = new PointF(x,y);
    						}
							
							//終点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.End)).Count > 0)
    						{
    							float x = l.End.X + dx;
    							float y = l.End.Y + dy;
    							l.End = new PointF(x,y);
    						}
    					}
    					else
    					{
    						//始点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.Start)).Count > 0)
    						{
    							// In onlyParallel mode a side's start moves when the side is
    							// parallel to the move or its end is selected too. Otherwise the
    							// side would tilt, so isMove is set and the shape is left
    							// unrecorded.
    							if ((l.IsHorizontal && isParallelY || l.IsVertical && isParallelX) || m_StretchPoints.Contains(l.End))
    							{
		    						float x = l.Start.X + dx;
		    						float y = l.Start.Y + dy;
		    						l.Start = new PointF(x,y);
    							}
    							else
    							{
    								isMove = true;
    							}
    						}
    						
    						//終点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.End)).Count > 0)
    						{
    							// The end moves when the side is parallel to the move or both ends
    							// are selected; a blocked end likewise sets isMove.
    							if ((l.IsHorizontal && isParallelY || l.IsVertical && isParallelX) || m_StretchPoints.Contains(l.Start) && m_StretchPoints.Contains(l.End))
    							{
		    						float x = l.End.X + dx;
		    						float y = l.End.Y + dy;
		    						l.End = new PointF(x,y);
    							}
    							else
    							{
    								isMove = true;
    							}
    						}
    					}
    				}
    				
    				// The shape's point list is rebuilt from each side's start and the last side's
    				// end, so it assumes side n starts at point n. When any slanted side was blocked,
    				// the points are not written back and the shape is not reported as changed.
    				if(!isMove)
    				{
    					//座標点を更新
    					PointF[] pf = new PointF[lines.Length + 1];
    					for (int n=0; n<lines.Length; n++)
    					{
    						pf[n] = lines[n].Start;
    					}
    					// A polyline with three sides therefore gets four points, the fourth being
    					// the third side's end.
    					pf[lines.Length] = lines[lines.Length - 1].End;
			    		polyline.Points = pf;
						if (!al.Contains(polyline)) al.Add(polyline);
    				}
    			}
    		}
    		
    		// A circle moves only when its center is selected; nothing but the center is changed
    		// here.
    		if (m_Circles.Visible && m_Circles.Enabled)
    		{
    			for (int i=0; i<m_Circles.Count; i++)
    			{
    				CircleObject circle = m_Circles[i];
    				
					if (!(circle.Visible && circle.Enabled)) continue;

					//座標の移動
					if (m_StretchPoints.FindAll(v => v.Equals(circle.Center)).Count > 0)
					{
						float x = circle.Center.X + dx;
						float y = circle.Center.Y + dy;
						circle.Center = new PointF(x,y);
						
						if (!al.Contains(circle)) al.Add(circle);
					}
    			}
    		}
    		
    		if (m_Arcs.Visible && m_Arcs.Enabled)
    		{
    			for (int i=0; i<m_Arcs.Count; i++)
    			{
    				ArcObject arc = m_Arcs[i];
    				
					if (!(arc.Visible && arc.Enabled)) continue;

					//座標の移動
					if (m_StretchPoints.FindAll(v => v.Equals(arc.Center)).Count > 0)
					{
						float x = arc.Center.X + dx;
						float y = arc.Center.Y + dy;
						arc.Center = new PointF(x,y);
						// An arc with a selected center is translated whole. The start and end
						// points, built from Sx/Sy and Ex/Ey, receive the same offset as the
						// center, so the arc keeps its shape.
						arc.Start = new PointF(arc.Sx + dx,arc.Sy + dy);
						arc.End = new PointF(arc.Ex + dx,arc.Ey + dy);
						
						if (!al.Contains(arc)) al.Add(arc);
					}
    			}
    		}

    		if (m_Rectangles.Visible && m_Rectangles.Enabled)
    		{
    			for (int i=0; i<m_Rectangles.Count; i++)
    			{
    				RectangleObject rectangle = m_Rectangles[i];
    				
    				bool isContainsPoint = false;
    				for (int n=0; n<rectangle.Points.Length; n++)
    				{
    					if (m_StretchPoints.Contains(rectangle.Points[n]))
    					{
    						isContainsPoint = true;
    						break;
    					}
    				}
					if (!(rectangle.Visible && rectangle.Enabled && isContainsPoint)) continue;
    				
    				// Rectangle sides follow the same start and end rules as the polyline sides
    				// above.
    				LineObject[] lines = rectangle.Side;
    				
    				//移動情報ﾁｪｯｸ
    				bool isMove = false;
    				for (int n=0; n<lines.Length; n++)
    				{
    					LineObject l = lines[n];
    					
    					if (!onlyParallel)
    					{
							//始点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.Start)).Count > 0)
    						{
    							float x = l.Start.X + dx;
    							float y = l.Start.Y + dy;
    							l.Start = new PointF(x,y);
    						}
							
							//終点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.End)).Count > 0)
    						{
    							float x = l.End.X + dx;
    							float y = l.End.Y + dy;
    							l.End = new PointF(x,y);
    						}
    					}
    					else
    					{
    						//始点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.Start)).Count > 0)
    						{
    							if ((l.IsHorizontal && isParallelY || l.IsVertical && isParallelX) || m_StretchPoints.Contains(l.End))
    							{
		    						float x = l.Start.X + dx;
		    						float y = l.Start.Y + dy;
		    						l.Start = new PointF(x,y);
    							}
    							else
    							{
    								isMove = true;
    							}
    						}
    						
    						//終点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.End)).Count > 0)
    						{
    							if ((l.IsHorizontal && isParallelY || l.IsVertical && isParallelX) || m_StretchPoints.Contains(l.Start) && m_StretchPoints.Contains(l.End))
    							{
		    						float x = l.End.X + dx;
		    						float y = l.End.Y + dy;
		    						l.End = new PointF(x,y);
    							}
    							else
    							{
    								isMove = true;
    							}
    						}
    					}
    				}
    				
    				if(!isMove)
    				{
    					//座標点を更新
    					PointF[] pf = new PointF[lines.Length];
    					// Unlike a polyline, the closed shape stores one point per side, taken
    					// from each side's start, so four sides give four points.
    					for (int n=0; n<lines.Length; n++)
    					{
    						pf[n] = lines[n].Start;
    					}
			    		rectangle.Points = pf;
						if (!al.Contains(rectangle)) al.Add(rectangle);
    				}
    			}
    		}
    		
    		if (m_Polygons.Visible && m_Polygons.Enabled)
    		{
    			for (int i=0; i<m_Polygons.Count; i++)
    			{
    				PolygonObject polygon = m_Polygons[i];
    				
    				bool isContainsPoint = false;
    				for (int n=0; n<polygon.Points.Length; n++)
    				{
    					if (m_StretchPoints.Contains(polygon.Points[n]))
    					{
    						isContainsPoint = true;
    						break;
    					}
    				}
					if (!(polygon.Visible && polygon.Enabled && isContainsPoint)) continue;
    				
    				// Polygons use the same side rules and the same one-point-per-side rebuild as
    				// rectangles.
    				LineObject[] lines = polygon.Side;
    				
    				//移動情報ﾁｪｯｸ
    				bool isMove = false;
    				for (int n=0; n<lines.Length; n++)
    				{
    					LineObject l = lines[n];
    					
    					if (!onlyParallel)
    					{
							//始点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.Start)).Count > 0)
    						{
    							float x = l.Start.X + dx;
    							float y = l.Start.Y + dy;
    							l.Start = new PointF(x,y);
    						}
							
							//終点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.End)).Count > 0)
    						{
    							float x = l.End.X + dx;
    							float y = l.End.Y + dy;
    							l.End = new PointF(x,y);
    						}
    					}
    					else
    					{
    						//始点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.Start)).Count > 0)
    						{
    							if ((l.IsHorizontal && isParallelY || l.IsVertical && isParallelX) || m_StretchPoints.Contains(l.End))
    							{
		    						float x = l.Start.X + dx;
		    						float y = l.Start.Y + dy;
		    						l.Start = new PointF(x,y);
    							}
    							else
    							{
    								isMove = true;
    							}
    						}
    						
    						//終点の移動
    						if (m_StretchPoints.FindAll(v => v.Equals(l.End)).Count > 0)
    						{
    							if ((l.IsHorizontal && isParallelY || l.IsVertical && isParallelX) || m_StretchPoints.Contains(l.Start) && m_StretchPoints.Contains(l.End))
    							{
		    						float x = l.End.X + dx;
		    						float y = l.End.Y + dy;
		    						l.End = new PointF(x,y);
    							}
    							else
    							{
    								isMove = true;
    							}
    						}
    					}
    				}
    				
    				if(!isMove)
    				{
    					//座標点を更新
    					PointF[] pf = new PointF[lines.Length];
    					for (int n=0; n<lines.Length; n++)
    					{
    						pf[n] = lines[n].Start;
    					}
			    		polygon.Points = pf;
						if (!al.Contains(polygon)) al.Add(polygon);
    				}
    			}
    		}

    		if (m_Strings.Visible && m_Strings.Enabled)
    		{
    			for (int i=0; i<m_Strings.Count; i++)
    			{
    				StringObject s = m_Strings[i];
    				
					if (!(s.Visible && s.Enabled)) continue;
    				
    				//ｵﾌﾞｼﾞｪｸﾄの移動
					if (m_StretchPoints.FindAll(v => v.Equals(s.LeftTop)).Count > 0)
					{
						// Text moves only when its LeftTop corner is selected.
						float x = s.LeftTop.X + dx;
						float y = s.LeftTop.Y + dy;
						s.LeftTop = new PointF(x,y);
						
						if (!al.Contains(s)) al.Add(s);
					}
    			}
    		}
    		
    		if (m_Dimensions.Visible && m_Dimensions.Enabled)
    		{
    			for (int i=0; i<m_Dimensions.Count; i++)
    			{
    				DimensionObject d = m_Dimensions[i];
    				
					if (!(d.Visible && d.Enabled)) continue;
					
					// isEdit records whether either end moved, so the label is recomputed once
					// after both checks. The displayed text becomes the new distance between Start
					// and End, formatted with d.Format.
					bool isEdit = false;
    				
    				//始点の移動
					if (m_StretchPoints.FindAll(v => v.Equals(d.Start)).Count > 0)
					{
						isEdit = true;
						float x = d.Start.X + dx;
						float y = d.Start.Y + dy;
						d.Start = new PointF(x,y);
						if (!al.Contains(d)) al.Add(d);
					}

    				//終点の移動
					if (m_StretchPoints.FindAll(v => v.Equals(d.End)).Count > 0)
					{
						isEdit = true;
						float x = d.End.X + dx;
						float y = d.End.Y + dy;
						d.End = new PointF(x,y);
						if (!al.Contains(d)) al.Add(d);
					}
					
					//寸法の更新
					if (isEdit) d.Text = (GetDistanceFromPointToPoint(d.Start,d.End)).ToString(d.Format);
    			}
    		}
    		
    		// Objects appear in layer order: grid lines, base lines, points, lines, polylines,
    		// circles, arcs, rectangles, polygons, strings, then dimensions.
    		return al;
		}
		
		/// <summary>
		/// 画面を拡大/縮小します  
		/// </summary>
		/// <param name="center">ｾﾝﾀｰ座標</param>
		/// <param name="ratio">倍率</param>
		public void Zoom(Point center,float ratio,float zoomIn = 1.2f,float  zoomOut = 0.833f)
		{	
			//初期化
			if (ratio == 0f)
			{
				// A ratio of zero restores the normal extents, the offsets and a zoom ratio of 1.
				// It also puts the origin at the panel's left margin and bottom margin.
				m_XMax = m_XMaxNormal;
				m_YMax = m_YMaxNormal;
				m_X = m_OffsetX;
				m_Y = m_OffsetY;
				m_ZoomingRatio = 1f;
				m_Origin = new Point(m_LeftMargin,this.Height - m_BottomMargin);
			}
			else
			{
				// rate is the on-screen scale change applied around center; it starts at 1.
				float rate = 1f;
				//指定倍率表示
				if (ratio < 0f)
				{
					// A negative ratio requests that exact ratio, given as its magnitude.
					ratio = -ratio;
					// Without a drawing scale the extents below follow the current view, so the ratio
					// is the change itself; with one, the ratio is absolute.
					rate = m_DrawingRatio == 0 || m_DrawingScale == 0 ? ratio : ratio / m_ZoomingRatio;
					// The visible extent is the drawable width or height divided by ratio times
					// m_Ratio. For example, a width of 1000 with margins 50 and 50, ratio 2 and
					// m_Ratio 3 gives m_XMax = 900 / 6 = 150.
					m_XMax = (this.Width - m_LeftMargin - m_RightMargin) / (ratio * m_Ratio);
					m_YMax = (this.Height - m_TopMargin - m_BottomMargin) / (ratio * m_Ratio);
				}
				else
				{
					// A positive ratio only sets the direction: above the current m_ZoomingRatio
					// it steps by zoomIn, otherwise by zoomOut. The extents are the normal ones
					// divided by the ratio.
					if (ratio > m_ZoomingRatio)
						rate = zoomIn; //拡大
					else
						rate = zoomOut; //縮小
					
					m_XMax = m_XMaxNormal / ratio;
					m_YMax = m_YMaxNormal / ratio;
				}
				
				// m_XMax is held between 0.1 and 10000000.
				if (m_XMax < 0.1f) m_XMax = 0.1f;
				if (m_XMax > 10000000f) m_XMax = 10000000f;
	
			    // x and y are the new origin's pixel offset from the margins, chosen so the point
			    // under center stays put. Example: center.X 300, left margin 50, origin X 50 and
			    // rate 1.2 give x = 250 - 300 = -50, so the origin X becomes 0. The distance 250
			    // grows to 300, keeping the point at 300.
			    int x = (int)(center.X - m_LeftMargin - rate * (center.X - m_Origin.X));
			    // y is measured upward from the bottom margin, which is why the origin and center
			    // terms are reversed compared with x.
			    int y = (int)(this.Height - m_BottomMargin - center.Y - rate * (m_Origin.Y - center.Y));
			    m_Origin = new Point(m_LeftMargin + x,this.Height - m_BottomMargin - y);
	 
			    m_ZoomingRatio = ratio;
			    // The same pixel offsets are turned into world values through ConvertToWcs and
			    // added to the fixed offsets; Shift performs the reverse conversion.
			    m_X = m_OffsetX + ConvertToWcs(x);
			    m_Y = m_OffsetY + ConvertToWcs(y);
			}
			// Listeners are notified on every path, including the reset, before the repaint is
			// requested.
			OnZoomed();
		    Invalidate();
		}
		
		/// <summary>
		/// 画面をｼﾌﾄします 
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void Shift(float x,float y)
		{
			// x and y are added to the world offsets. The origin pixel point is then recomputed
			// from them through ConvertToUcs, measuring y up from the bottom margin as Zoom does.
			// No zoom notification is raised.
			m_X += x;
			m_Y += y;
			
			int xx = ConvertToUcs(m_X - m_OffsetX);
			int yy = ConvertToUcs(m_Y - m_OffsetY);
			m_Origin = new Point(m_LeftMargin + xx,this.Height - m_BottomMargin - yy);
		
            Invalidate();
		}
		#endregion
		
		#region "出力"
		/// <summary>
		/// 長方形を取得します  
		/// </summary>
		/// <returns></returns>
		public Rectangle ToRectAngle()
		{
			// Location is relative to the parent control, so the rectangle is in the parent's
			// coordinates.
			Rectangle rect = new Rectangle(this.Location, this.Size);
			return rect;
		}
		
		/// <summary>
		/// 図面を印刷します 
		/// </summary>
		/// <param name="g"></param>
		public void Print(Graphics g)
		{
			// When IsInvalid is set, a warning is shown and nothing is drawn on g.
			if (IsInvalid)
			{
				string message = "ﾗｲｾﾝｽｷｰが不正です。";
				MessageBox.Show(message,"DrawingPnael",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			
			//ﾓｰﾄﾞによる図面品質の変更
			if (m_DrawingMode == DrawingModeEnum.Default)
			{
				// Default mode uses default smoothing and the system text hint; any other mode
				// anti-aliases both lines and text.
				g.SmoothingMode = SmoothingMode.Default;
				g.TextRenderingHint = TextRenderingHint.SystemDefault;
			}
			else
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
			}
			
			// Layers are painted in this order, so later ones cover earlier ones: the image and
			// grid lines first, tables last. Guide layers are not printed.
			DrawImage(g);
			DrawGridLines(g);
			
			DrawRectangles(g,null);
			DrawPolygons(g,null);
			DrawBaseLines(g);
			DrawCircles(g,null);
			DrawArcs(g,null);
			DrawPolylines(g,null);
			DrawLines(g,null);
			DrawPoints(g,null);
			DrawStrings(g,null);
			DrawDimensions(g,null);
			DrawTables(g,null);
		}
		
		/// <summary>
		/// 描画したｲﾒｰｼﾞを取得します 
		/// </summary>
		/// <returns></returns>
		public Bitmap GetImage()
		{
			//画像を作成
            Bitmap img = new Bitmap(this.Width, this.Height);
			// The bitmap matches the panel's current size; the caller owns it and should dispose
			// it.
			Graphics gf = Graphics.FromImage(img);
			
			//ﾓｰﾄﾞによる図面品質の変更
			if (m_DrawingMode == DrawingModeEnum.Default)
			{
				gf.SmoothingMode = SmoothingMode.Default;
				gf.TextRenderingHint = TextRenderingHint.SystemDefault;
			}
			else
			{
				gf.SmoothingMode = SmoothingMode.AntiAlias;
				gf.TextRenderingHint = TextRenderingHint.AntiAlias;
			}
			
			// Unlike Print, this draws the guide strings, polygons, rectangles, lines and points
			// and does not call DrawImage. The shape layers keep the same order.
			DrawGridLines(gf);
			DrawGuideStrings(gf);
			DrawGuidePolygons(gf);
			DrawGuideRectangles(gf);
			DrawGuideLines(gf);
			DrawGuidePoints(gf);
			
			DrawRectangles(gf,null);
			DrawPolygons(gf,null);
			DrawBaseLines(gf);
			DrawCircles(gf,null);
			DrawArcs(gf,null);
			DrawPolylines(gf,null);
			DrawLines(gf,null);
			DrawPoints(gf,null);
			DrawStrings(gf,null);
			DrawDimensions(gf,null);
			DrawTables(gf,null);
			// The Graphics is released before the bitmap is returned; the bitmap itself stays
			// usable.
			gf.Dispose();

			//描画したｲﾒｰｼﾞを設定
			return img;
		}
		#endregion
	}
}
