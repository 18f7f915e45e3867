/*
 * Restores a drawing panel's contents from an XML file. The file is read into a DataSet, shaped by
 * a schema file beside the assembly when that file exists, and each known table is turned into
 * drawing objects that are added to the panel's lists. A SystemInfo table must be present. Unless
 * appending, the panel is cleared and its grid and base lines are reloaded. Object tables are read
 * in a fixed order, each sorted by its Index column, and side tables (Info, Opens, Points, Cols,
 * Text, Merge) are joined back by that index. Any failure is rethrown as ApplicationException. The
 * finally block always resets position, undo history and the changed flag, then repaints.
 */
using System;
using System.Data;
using System.Linq;


using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.IO;
using System.Reflection;


namespace SYRALIO {	
    /// <summary>
    /// このクラスは、図面パネルのメソッドで継承するものです。
    /// Load メソッド
    /// </summary>
    public partial class DrawingPanel : PictureBox
    {
        /// <summary>
        /// Reads fileName and either rebuilds or extends the panel. With isApend false, the current
        /// drawing is cleared first and grid and base lines come from the file. With isApend true,
        /// those two sections are skipped and every other object type is added after the objects
        /// already present. isArgb picks how every stored colour integer is decoded: false treats
        /// it as a Win32 COLORREF, true as a packed ARGB value. For example, 255 becomes opaque red
        /// when isArgb is false, but fully transparent blue when it is true, because FromArgb reads
        /// the top byte as alpha 0 and the low byte as blue 255.
        /// </summary>
        public void Load(string fileName, bool isApend = false, bool isArgb = false)
        {

            // The DataSet is named after m_ClassName and holds every table read from the file. It
            // is disposed in the finally block, so each DataTable, DataView and DataRow taken from
            // it below is used only within this call and is never stored on a drawing object.
            DataSet ds = new DataSet(m_ClassName);
            // The stream and reader are declared outside the try so the finally block can still
            // close them when opening, schema loading or ReadXml throws partway through.
            FileStream fileStream = null;
            XmlTextReader xmlReader = null;

            try
            {
                // The licence check applies only when Edition is not "TRIAL". The comparison
                // upper-cases Edition, so "trial" or "Trial" also skip the check. When IsInvalid
                // is true, a warning box is shown and the method returns without reading the file.
                // That return still runs the finally block: the drawing already on the panel
                // stays, but the undo and redo stacks are emptied, the changed flag is cleared,
                // m_X and m_Y are reset to the offsets, and the panel is invalidated.
                if (Edition.ToUpper() != "TRIAL")
                {
                    if (IsInvalid)
                    {
                        string msg;
                        msg = "ﾗｲｾﾝｽｷｰが不正です。";
                        MessageBox.Show(msg, "DrawingPnael", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The flag is set before any list is modified and is reset only in finally. It
                // therefore stays set for the whole load, and it is cleared again on every exit
                // path, including exceptions.
                m_IgnoreChangeEvent = true;

                // FileMode.Open with read access throws if the file does not exist or cannot be
                // opened. That exception is caught by the outer catch and rethrown wrapped, with
                // the method name added to the message.
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                xmlReader = new XmlTextReader(fileStream);
                // With XmlResolver set to null, the reader does not resolve external resources the
                // document refers to, such as an external DTD or external entities.
                xmlReader.XmlResolver = null;

                // The schema path is built from the folder of the executing assembly, not from the
                // working directory. The same DrawingPanelData.xsd is therefore found no matter
                // where the host process was started from.
                var asmLocation = Assembly.GetExecutingAssembly().Location;
                string schemaFileName = Path.GetDirectoryName(asmLocation) + "\\DrawingPanelData.xsd";

                // Loading the schema first gives the tables typed columns before ReadXml fills
                // them. Without the file, ReadXml infers tables and columns from the XML itself,
                // as string columns. The Convert and Enum.Parse calls below accept either form:
                // they parse strings and convert typed values alike.
                if (File.Exists(schemaFileName)) ds.ReadXmlSchema(schemaFileName);

                // ReadXml reads the whole document into the DataSet in one pass. Each repeated
                // element name becomes a table, and the sections below look those tables up by
                // name. Every later check on ds.Tables.Contains depends on what this call
                // produced.
                ds.ReadXml(xmlReader);

                // The reader and stream are closed right after reading, because everything needed
                // is now in the DataSet. The finally block checks ReadState and the stream again,
                // so closing here does not cause a second close of the reader.
                xmlReader.Close();
                fileStream.Close();

                //*** SystemInfo

                if (ds.Tables.Contains("SystemInfo"))
                {
                    // When m_CheckApplicationName is set, the first SystemInfo row must carry an
                    // ApplicationName equal to Application.ProductName. A mismatch throws before
                    // anything on the panel is cleared, so the existing drawing remains. Only row
                    // 0 is read, so an empty SystemInfo table makes Rows[0] throw, and that
                    // exception is also wrapped by the outer catch.
                    if (m_CheckApplicationName)
                    {
                        if (ds.Tables["SystemInfo"].Rows[0]["ApplicationName"].ToString() != Application.ProductName)
                            throw new ApplicationException("このﾃﾞｰﾀは他のｱﾌﾟﾘｹｰｼｮﾝで作成された可能性があります。");

                    }

                    // OsVersion, FrameworkVersion and Resolution are optional columns of the first
                    // SystemInfo row. When a column is absent, the matching field keeps the value
                    // it had before this call rather than being reset.
                    if (ds.Tables["SystemInfo"].Columns.Contains("OsVersion"))
                        m_OsVersion = ds.Tables["SystemInfo"].Rows[0]["OsVersion"].ToString();

                    if (ds.Tables["SystemInfo"].Columns.Contains("FrameworkVersion"))
                        m_FrameworkVersion = ds.Tables["SystemInfo"].Rows[0]["FrameworkVersion"].ToString();

                    if (ds.Tables["SystemInfo"].Columns.Contains("Resolution"))
                        m_Resolution = ds.Tables["SystemInfo"].Rows[0]["Resolution"].ToString();

                }
                else
                {
                    // A file without a SystemInfo table is rejected here. Like the
                    // application-name check, this happens before any clearing, so the panel keeps
                    // its current objects and the error reaches the outer catch.
                    throw new ArgumentException("ﾃﾞｰﾀの形式が異なります。");
                }

                // Clearing happens only after the file has been parsed and SystemInfo has been
                // validated. A file that cannot be read or fails those checks leaves the current
                // drawing untouched. An error raised after this point can leave a drawing that is
                // cleared and only partly loaded, because objects already added are not removed.
                if (!isApend)
                {
                    m_LineRubberBand.Erase();
                    m_RectRubberBand.Erase();
                    // m_JobInfo is cleared only on a fresh load. In append mode, the JobInfo rows
                    // below are added on top of the existing entries.
                    m_JobInfo.Clear();
                    ClearAll(false);
                }

                // table and i are shared by every section. i is reset by each for loop and serves
                // as the position within the current sorted view, which is also the file-relative
                // index used to find side-table rows.
                DataTable table;
                int i;

                if (ds.Tables.Contains("JobInfo"))
                {
                    // Each JobInfo row contributes one Key/Value pair. Both are passed as raw
                    // column objects without conversion, so their types follow the schema, or are
                    // strings when the schema was inferred.
                    table = ds.Tables["JobInfo"];

                    for (i = 0; i < table.Rows.Count; i++)
                    {
                        m_JobInfo.Add(table.Rows[i]["Key"], table.Rows[i]["Value"]);
                    }

                    table.Dispose();

                }

                // Grid lines are read only on a fresh load. In append mode, the existing grid and
                // the extents computed from it are kept unchanged.
                if (!isApend && ds.Tables.Contains("GridLine"))
                {
                    // Both extents start at -99999 so that any real coordinate replaces them. For
                    // example, lines (0,0)-(120,0) and (0,0)-(0,80) give xMax 120 and yMax 80. If
                    // the GridLine table has no rows, both stay -99999 and are stored as the
                    // extents.
                    float xMax = -99999;
                    float yMax = -99999;
                    // The view has no filter, is sorted by the Index column, and shows current
                    // rows only. Grid lines are therefore added in Index order, whatever order
                    // their elements had in the file.
                    var view = new DataView(ds.Tables["GridLine"], string.Empty, "Index", DataViewRowState.CurrentRows);

                    for (i = 0; i < view.Count; i++)
                    {
                        // SX, SY, EX, EY, Name, Color, LineWidth, LineStyle and Layer are read
                        // without presence or null checks. A missing column or a null in any of
                        // them throws and aborts the load at this point.
                        PointF start = new PointF(Convert.ToSingle(view[i]["SX"]), Convert.ToSingle(view[i]["SY"]));
                        PointF end = new PointF(Convert.ToSingle(view[i]["EX"]), Convert.ToSingle(view[i]["EY"]));
                        string name = view[i]["Name"].ToString();

                        Color color;
                        // The colour integer is decoded according to isArgb: as a COLORREF, with
                        // red in the low byte and the result always opaque, or as ARGB, with alpha
                        // in the high byte.
                        if (!isArgb) color
                            = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                        float width = Convert.ToSingle(view[i]["LineWidth"]);
                        // Enum.Parse accepts either the DashStyle name, such as "Dash", or its
                        // numeric text, such as "1". Any other text throws.
                        DashStyle style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["LineStyle"].ToString());
                        string layer = view[i]["Layer"].ToString();


                        LineObject obj = new LineObject(start, end, name, color, width, style, layer);

                        // Id and Locked are optional. Both column presence and DBNull are checked,
                        // so files that lack the column or leave it empty still load, and the
                        // object keeps whatever the LineObject constructor set.
                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        m_GridLines.Add(obj);

                        // The extents track only the largest X and largest Y over both endpoints
                        // of every grid line. Minimum values are not tracked, and negative
                        // coordinates matter only while all values stay below the -99999 start.
                        if (start.X > xMax) xMax = start.X;
                        if (end.X > xMax) xMax = end.X;
                        if (start.Y > yMax) yMax = start.Y;
                        if (end.Y > yMax) yMax = end.Y;
                    }

                    // The computed extents are also copied into the normal-size fields, so both
                    // pairs hold the same values right after a load.
                    m_XMax = xMax;
                    m_YMax = yMax;
                    m_XMaxNormal = m_XMax;
                    m_YMaxNormal = m_YMax;

                    view.Dispose();
                }

                // Base lines, like grid lines, are loaded only on a fresh load and are sorted by
                // Index in the same way.
                if (!isApend && ds.Tables.Contains("BaseLine"))
                {
                    DataView view = new DataView(ds.Tables["BaseLine"], string.Empty, "Index", DataViewRowState.CurrentRows);

                    for (i = 0; i < view.Count; i++)
                    {
                        PointF start = new PointF(Convert.ToSingle(view[i]["SX"]), Convert.ToSingle(view[i]["SY"]));
                        PointF end = new PointF(Convert.ToSingle(view[i]["EX"]), Convert.ToSingle(view[i]["EY"]));
                        string name = view[i]["Name"].ToString();

                        Color color;
                        if (!isArgb) color
                            = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                        float width = Convert.ToSingle(view[i]["LineWidth"]);
                        DashStyle style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["LineStyle"].ToString());
                        string layer = view[i]["Layer"].ToString();

                        LineObject obj = new LineObject(start, end, name, color, width, style, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        // Base lines additionally read the optional Tag and ShowName columns,
                        // which grid lines do not. Each one is applied only when its column exists
                        // and the value is not null.
                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        if (view.Table.Columns.Contains("ShowName"))
                        {
                            if (view[i]["ShowName"] != System.DBNull.Value)
                                obj.ShowName = Convert.ToBoolean(view[i]["ShowName"]);
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        m_BaseLines.Add(obj);
                    }

                    // BaseLineInfo rows are matched with "Index = i", where i runs over every
                    // entry of m_BaseLines starting at 0, with no offset for objects loaded
                    // earlier. Base line i receives every Info row whose Index equals i.
                    if (ds.Tables.Contains("BaseLineInfo"))
                    {
                        DataTable infoTable = ds.Tables["BaseLineInfo"];

                        for (i = 0; i < m_BaseLines.Count; i++)
                        {
                            string filter = "Index = " + i.ToString();
                            // Select returns every matching row. With no sort given, the Key/Value
                            // pairs are handed to Info.Set in the order Select returns them, so
                            // for a repeated key the last returned row is the one applied last.
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_BaseLines[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                }

                // Unlike grid and base lines, points are loaded in both modes. In append mode they
                // are added after the points already on the panel.
                if (ds.Tables.Contains("Point"))
                {
                    // count records how many points existed before this load. The Info section
                    // below uses it to map each newly added point back to its position in the
                    // file.
                    int count = m_Points.Count;
                    DataView view = new DataView(ds.Tables["Point"], string.Empty, "Index", DataViewRowState.CurrentRows);

                    for (i = 0; i < view.Count; i++)
                    {
                        // X and Y give the centre, Shape is parsed into PointShapeEnum by name or
                        // number, and Width and Height form the marker size. All of these are
                        // required columns.
                        PointF center = new PointF(Convert.ToSingle(view[i]["X"]), Convert.ToSingle(view[i]["Y"]));
                        string name = view[i]["Name"].ToString();
                        PointShapeEnum shape = (PointShapeEnum)Enum.Parse(typeof(PointShapeEnum), view[i]["Shape"].ToString());
                        SizeF size = new SizeF(Convert.ToSingle(view[i]["Width"]), Convert.ToSingle(view[i]["Height"]));

                        Color color;
                        if (!isArgb) color = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                        float width = Convert.ToSingle(view[i]["LineWidth"]);
                        DashStyle style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["LineStyle"].ToString());

                        string layer = view[i]["Layer"].ToString();

                        // Angle, Location and IsFill are optional, with defaults of 0,
                        // CenterCenter and false. They are resolved before the object is built
                        // because the PointObject constructor takes them as arguments.
                        float angle = 0;
                        if (view.Table.Columns.Contains("Angle"))
                        {
                            if (view[i]["Angle"] != System.DBNull.Value)
                                angle = Convert.ToSingle(view[i]["Angle"]);
                        }

                        PointLocationEnum location = PointLocationEnum.CenterCenter;
                        if (view.Table.Columns.Contains("Location"))
                        {
                            if (view[i]["Location"] != System.DBNull.Value)
                                location = (PointLocationEnum)Enum.Parse(typeof(PointLocationEnum), view[i]["Location"].ToString());
                        }

                        bool fill = false;
                        if (view.Table.Columns.Contains("IsFill"))
                        {
                            if (view[i]["IsFill"] != System.DBNull.Value)
                                fill = Convert.ToBoolean(view[i]["IsFill"]);
                        }

                        PointObject obj = new PointObject(center, angle, name, location, shape, size, color, width, style, fill, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        // SubLayer is optional and is applied after construction only when its
                        // column exists and is not null.
                        if (view.Table.Columns.Contains("SubLayer"))
                        {
                            if (view[i]["SubLayer"] != System.DBNull.Value)
                                obj.SubLayer = view[i]["SubLayer"].ToString();
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        m_Points.Add(obj);
                    }

                    // PointInfo indices are relative to the file. The loop visits only the newly
                    // added points and subtracts count. For example, with 3 points already present
                    // and 2 loaded, i runs 3 and 4 and filters "Index = 0" and "Index = 1". This
                    // matches because the new points were added in the Index-sorted order of the
                    // view, so it holds when the Point table's Index values are 0, 1, 2 and so on.
                    if (ds.Tables.Contains("PointInfo"))
                    {
                        DataTable infoTable = ds.Tables["PointInfo"];

                        for (i = count; i < m_Points.Count; i++)
                        {
                            string filter = "Index = " + (i - count);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Points[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                }


                // Lines are loaded in both modes and added after any existing lines. Their
                // optional columns cover fill, hatching, end shapes, markers and openings.
                if (ds.Tables.Contains("Line"))
                {
                    int count = m_Lines.Count;
                    DataView view = new DataView(ds.Tables["Line"], string.Empty, "Index", DataViewRowState.CurrentRows);
                    // The LineOpens table is optional. When the file lacks it, openTable stays
                    // null and no line gets any openings.
                    DataTable openTable = null;

                    if (ds.Tables.Contains("LineOpens")) openTable = ds.Tables["LineOpens"];

                    for (i = 0; i < view.Count; i++)
                    {
                        PointF start = new PointF(Convert.ToSingle(view[i]["SX"]), Convert.ToSingle(view[i]["SY"]));
                        PointF end = new PointF(Convert.ToSingle(view[i]["EX"]), Convert.ToSingle(view[i]["EY"]));
                        string name = view[i]["Name"].ToString();

                        Color color;
                        if (!isArgb) color = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));


                        float width = Convert.ToSingle(view[i]["LineWidth"]);
                        DashStyle style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["LineStyle"].ToString());
                        string layer = view[i]["Layer"].ToString();

                        LineObject obj = new LineObject(start, end, name, color, width, style, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        // RealWidth, Tag, SubLayer, Location, Thickness and IsFill are each
                        // optional and independent. A missing column or null value leaves the
                        // property as the constructor set it.
                        if (view.Table.Columns.Contains("RealWidth"))
                        {
                            if (view[i]["RealWidth"] != System.DBNull.Value)
                                obj.RealWidth = Convert.ToSingle(view[i]["RealWidth"]);
                        }

                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        if (view.Table.Columns.Contains("SubLayer"))
                        {
                            if (view[i]["SubLayer"] != System.DBNull.Value)
                                obj.SubLayer = view[i]["SubLayer"].ToString();
                        }

                        if (view.Table.Columns.Contains("Location"))
                        {
                            if (view[i]["Location"] != System.DBNull.Value)
                                obj.Location = (LineLocationEnum)Enum.Parse(typeof(LineLocationEnum), view[i]["Location"].ToString());
                        }

                        if (view.Table.Columns.Contains("Thickness"))
                        {
                            if (view[i]["Thickness"] != System.DBNull.Value)
                                obj.Thickness = Convert.ToSingle(view[i]["Thickness"]);
                        }

                        if (view.Table.Columns.Contains("IsFill"))
                        {
                            if (view[i]["IsFill"] != System.DBNull.Value)
                                obj.IsFill = Convert.ToBoolean(view[i]["IsFill"]);
                        }

                        // FillColor is decoded with the same isArgb rule as the main colour, and
                        // only when the value is not null.
                        if (view.Table.Columns.Contains("FillColor"))
                        {
                            if (view[i]["FillColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.FillColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["FillColor"]));
                                else obj.FillColor = Color.FromArgb(Convert.ToInt32(view[i]["FillColor"]));
                            }
                        }

                        // Inside the IsHatching block, HatchingStyle, HatchingForeColor and
                        // HatchingBackColor are read with null checks but no column checks. A
                        // table that has IsHatching must therefore also have these three columns,
                        // or indexing them throws.
                        if (view.Table.Columns.Contains("IsHatching"))
                        {
                            if (view[i]["IsHatching"] != System.DBNull.Value)
                                obj.IsHatching = Convert.ToBoolean(view[i]["IsHatching"]);

                            // HatchStyle is parsed by name or numeric text. Unknown text throws
                            // and aborts the load.
                            if (view[i]["HatchingStyle"] != System.DBNull.Value)
                                obj.HatchingStyle = (HatchStyle)Enum.Parse(typeof(HatchStyle), view[i]["HatchingStyle"].ToString());

                            if (view[i]["HatchingForeColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.HatchingForeColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["HatchingForeColor"]));
                                else obj.HatchingForeColor = Color.FromArgb(Convert.ToInt32(view[i]["HatchingForeColor"]));
                            }

                            if (view[i]["HatchingBackColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.HatchingBackColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["HatchingBackColor"]));
                                else obj.HatchingBackColor = Color.FromArgb(Convert.ToInt32(view[i]["HatchingBackColor"]));
                            }
                        }

                        // The four extension lengths are separate optional columns. Each is
                        // applied on its own, so a file may set only some of them.
                        if (view.Table.Columns.Contains("ExtLeftTopLength"))
                        {
                            if (view[i]["ExtLeftTopLength"] != System.DBNull.Value)
                                obj.ExtLeftTopLength = Convert.ToSingle(view[i]["ExtLeftTopLength"]);
                        }

                        if (view.Table.Columns.Contains("ExtRightBottomLength"))
                        {
                            if (view[i]["ExtRightBottomLength"] != System.DBNull.Value)
                                obj.ExtRightBottomLength = Convert.ToSingle(view[i]["ExtRightBottomLength"]);
                        }

                        if (view.Table.Columns.Contains("ExtLeftLength"))
                        {
                            if (view[i]["ExtLeftLength"] != System.DBNull.Value)
                                obj.ExtLeftLength = Convert.ToSingle(view[i]["ExtLeftLength"]);
                        }

                        if (view.Table.Columns.Contains("ExtRightLength"))
                        {
                            if (view[i]["ExtRightLength"] != System.DBNull.Value)
                                obj.ExtRightLength = Convert.ToSingle(view[i]["ExtRightLength"]);
                        }

                        // StartShape and EndShape are parsed into LineEndShapeEnum by name or
                        // number, each only when present and not null.
                        if (view.Table.Columns.Contains("StartShape"))
                        {
                            if (view[i]["StartShape"] != System.DBNull.Value)
                                obj.StartShape = (LineEndShapeEnum)Enum.Parse(typeof(LineEndShapeEnum), view[i]["StartShape"].ToString());
                        }

                        if (view.Table.Columns.Contains("EndShape"))
                        {
                            if (view[i]["EndShape"] != System.DBNull.Value)
                                obj.EndShape = (LineEndShapeEnum)Enum.Parse(typeof(LineEndShapeEnum), view[i]["EndShape"].ToString());
                        }

                        // StartSize is set only when both the StartWidth and StartHeight columns
                        // exist and both values are non-null. A width without a height, or the
                        // reverse, is ignored and the default size stays.
                        if (view.Table.Columns.Contains("StartWidth") && view.Table.Columns.Contains("StartHeight"))
                        {
                            if (view[i]["StartWidth"] != System.DBNull.Value && view[i]["StartHeight"] != System.DBNull.Value)
                                obj.StartSize = new SizeF(Convert.ToSingle(view[i]["StartWidth"]), Convert.ToSingle(view[i]["StartHeight"]));
                        }

                        if (view.Table.Columns.Contains("EndWidth") && view.Table.Columns.Contains("EndHeight"))
                        {
                            if (view[i]["EndWidth"] != System.DBNull.Value && view[i]["EndHeight"] != System.DBNull.Value)
                                obj.EndSize = new SizeF(Convert.ToSingle(view[i]["EndWidth"]), Convert.ToSingle(view[i]["EndHeight"]));
                        }

                        // The end-marker colours follow the same isArgb decoding and null rules as
                        // every other colour in this method.
                        if (view.Table.Columns.Contains("StartColor"))
                        {
                            if (view[i]["StartColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.StartColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["StartColor"]));
                                else obj.StartColor = Color.FromArgb(Convert.ToInt32(view[i]["StartColor"]));
                            }
                        }

                        if (view.Table.Columns.Contains("EndColor"))
                        {
                            if (view[i]["EndColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.EndColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["EndColor"]));
                                else obj.EndColor = Color.FromArgb(Convert.ToInt32(view[i]["EndColor"]));
                            }
                        }

                        if (view.Table.Columns.Contains("StartFill"))
                        {
                            if (view[i]["StartFill"] != System.DBNull.Value)
                                obj.StartFill = Convert.ToBoolean(view[i]["StartFill"]);
                        }

                        if (view.Table.Columns.Contains("EndFill"))
                        {
                            if (view[i]["EndFill"] != System.DBNull.Value)
                                obj.EndFill = Convert.ToBoolean(view[i]["EndFill"]);
                        }

                        // Column and property names differ here. The StartLineWidth column sets
                        // obj.StartWidth, while the StartWidth column above feeds StartSize. The
                        // End columns follow the same pattern.
                        if (view.Table.Columns.Contains("StartLineWidth"))
                        {
                            if (view[i]["StartLineWidth"] != System.DBNull.Value)
                                obj.StartWidth = Convert.ToSingle(view[i]["StartLineWidth"]);
                        }

                        if (view.Table.Columns.Contains("EndLineWidth"))
                        {
                            if (view[i]["EndLineWidth"] != System.DBNull.Value)
                                obj.EndWidth = Convert.ToSingle(view[i]["EndLineWidth"]);
                        }

                        if (view.Table.Columns.Contains("StartStyle"))
                        {
                            if (view[i]["StartStyle"] != System.DBNull.Value)
                                obj.StartStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["StartStyle"].ToString());
                        }

                        if (view.Table.Columns.Contains("EndStyle"))
                        {
                            if (view[i]["EndStyle"] != System.DBNull.Value)
                                obj.EndStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["EndStyle"].ToString());
                        }

                        // ShowMarker, LeftTopMarker, MarkerColor and MarkerWidth are optional and
                        // independent. Only lines read marker settings; the polyline section below
                        // reads none of them.
                        if (view.Table.Columns.Contains("ShowMarker"))
                        {
                            if (view[i]["ShowMarker"] != System.DBNull.Value)
                                obj.ShowMarker = Convert.ToBoolean(view[i]["ShowMarker"]);
                        }

                        if (view.Table.Columns.Contains("LeftTopMarker"))
                        {
                            if (view[i]["LeftTopMarker"] != System.DBNull.Value)
                                obj.LeftTopMarker = Convert.ToBoolean(view[i]["LeftTopMarker"]);
                        }

                        if (view.Table.Columns.Contains("MarkerColor"))
                        {
                            if (view[i]["MarkerColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.MarkerColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["MarkerColor"]));
                                else obj.MarkerColor = Color.FromArgb(Convert.ToInt32(view[i]["MarkerColor"]));
                            }
                        }

                        if (view.Table.Columns.Contains("MarkerWidth"))
                        {
                            if (view[i]["MarkerWidth"] != System.DBNull.Value)
                                obj.MarkerWidth = Convert.ToSingle(view[i]["MarkerWidth"]);
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        //*** Open
                        if (openTable != null)
                        {
                            // Openings are matched by the line's file-relative position i, not
                            // offset by count, and sorted by OpenIndex. For example, the line at
                            // view position 4 collects the LineOpens rows with Index 4, in
                            // OpenIndex order.
                            string filter = "Index = " + i.ToString();
                            DataRow[] rows = openTable.Select(filter, "OpenIndex", DataViewRowState.CurrentRows);

                            for (int k = 0; k < rows.Length; k++)
                            {
                                // Every OpenObject column is required: Name, Tag, Start, Length,
                                // Thickness, ShowCrossLine, IsFill, Color and FillColor. A missing
                                // column, or a null in a converted one, throws.
                                OpenObject open = new OpenObject();

                                open.Name = rows[k]["Name"].ToString();
                                open.Tag = rows[k]["Tag"].ToString();
                                open.Start = Convert.ToSingle(rows[k]["Start"]);
                                open.Length = Convert.ToSingle(rows[k]["Length"]);
                                open.Thickness = Convert.ToSingle(rows[k]["Thickness"]);

                                open.ShowCrossLine = Convert.ToBoolean(rows[k]["ShowCrossLine"]);
                                open.IsFill = Convert.ToBoolean(rows[k]["IsFill"]);

                                // Both the outline colour and the fill colour of the opening use
                                // the same isArgb rule as the line itself.
                                if (!isArgb)
                                {
                                    open.Color = ColorTranslator.FromWin32(Convert.ToInt32(rows[k]["Color"]));
                                    open.FillColor = ColorTranslator.FromWin32(Convert.ToInt32(rows[k]["FillColor"]));
                                }
                                else
                                {
                                    open.Color = Color.FromArgb(Convert.ToInt32(rows[k]["Color"]));
                                    open.FillColor = Color.FromArgb(Convert.ToInt32(rows[k]["FillColor"]));
                                }

                                obj.Opens.Add(open);
                            }
                        }

                        // The line is added only after all of its openings are attached. If
                        // reading an opening throws, that line is not added, but lines already
                        // added stay on the panel.
                        m_Lines.Add(obj);
                    }

                    // LineInfo uses the same offset mapping as PointInfo: the newly added lines at
                    // positions count and beyond are matched with file indices starting at 0.
                    if (ds.Tables.Contains("LineInfo"))
                    {
                        DataTable infoTable = ds.Tables["LineInfo"];

                        for (i = count; i < m_Lines.Count; i++)
                        {
                            string filter = "Index = " + (i - count);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Lines[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                }


                // Polylines are loaded in both modes. Their vertices come from the PolylinePoints
                // table, joined by the polyline's file-relative index.
                if (ds.Tables.Contains("Polyline"))
                {
                    int count = m_Polylines.Count;
                    DataView view = new DataView(ds.Tables["Polyline"], string.Empty, "Index", DataViewRowState.CurrentRows);
                    // PolylinePoints is fetched without a Contains check, so the file is expected
                    // to include it whenever it has a Polyline table.
                    DataTable pointsTable = ds.Tables["PolylinePoints"];

                    for (i = 0; i < view.Count; i++)
                    {
                        // The vertices of polyline i are the PolylinePoints rows with Index = i,
                        // sorted by PointIndex. Rows stored with PointIndex 2, 0, 1 still give a
                        // vertex array in order 0, 1, 2. With no matching rows, an empty array is
                        // passed to the constructor.
                        string filter = "Index = " + i.ToString();
                        DataRow[] points = pointsTable.Select(filter, "PointIndex", DataViewRowState.CurrentRows);

                        PointF[] vertex = new PointF[points.Length];

                        for (int k = 0; k < points.Length; k++)
                        {
                            // X and Y are required for each vertex row. A null value throws, which
                            // aborts the whole load rather than skipping the vertex.
                            vertex[k] = new PointF(Convert.ToSingle(points[k]["X"]), Convert.ToSingle(points[k]["Y"]));
                        }

                        string name = view[i]["Name"].ToString();

                        Color color;
                        if (!isArgb) color = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                        float width = Convert.ToSingle(view[i]["LineWidth"]);
                        DashStyle style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["LineStyle"].ToString());
                        string layer = view[i]["Layer"].ToString();

                        // Name, colour, width, style and layer are required and go into the
                        // constructor. Every other polyline setting below is optional and applied
                        // afterwards.
                        PolylineObject obj = new PolylineObject(vertex, name, color, width, style, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        if (view.Table.Columns.Contains("RealWidth"))
                        {
                            if (view[i]["RealWidth"] != System.DBNull.Value)
                                obj.RealWidth = Convert.ToSingle(view[i]["RealWidth"]);
                        }

                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        if (view.Table.Columns.Contains("Thickness"))
                        {
                            if (view[i]["Thickness"] != System.DBNull.Value)
                                obj.Thickness = Convert.ToSingle(view[i]["Thickness"]);
                        }

                        if (view.Table.Columns.Contains("IsFill"))
                        {
                            if (view[i]["IsFill"] != System.DBNull.Value)
                                obj.IsFill = Convert.ToBoolean(view[i]["IsFill"]);
                        }

                        if (view.Table.Columns.Contains("FillColor"))
                        {
                            if (view[i]["FillColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.FillColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["FillColor"]));
                                else obj.FillColor = Color.FromArgb(Convert.ToInt32(view[i]["FillColor"]));
                            }
                        }

                        // Polylines read the same end-shape, end-size, end-colour, end-fill and
                        // end-width columns as lines, with the same rule that a size needs both of
                        // its columns.
                        if (view.Table.Columns.Contains("StartShape"))
                        {
                            if (view[i]["StartShape"] != System.DBNull.Value)
                                obj.StartShape = (LineEndShapeEnum)Enum.Parse(typeof(LineEndShapeEnum), view[i]["StartShape"].ToString());
                        }

                        if (view.Table.Columns.Contains("EndShape"))
                        {
                            if (view[i]["EndShape"] != System.DBNull.Value)
                                obj.EndShape = (LineEndShapeEnum)Enum.Parse(typeof(LineEndShapeEnum), view[i]["EndShape"].ToString());
                        }

                        if (view.Table.Columns.Contains("StartWidth") && view.Table.Columns.Contains("StartHeight"))
                        {
                            if (view[i]["StartWidth"] != System.DBNull.Value && view[i]["StartHeight"] != System.DBNull.Value)
                                obj.StartSize = new SizeF(Convert.ToSingle(view[i]["StartWidth"]), Convert.ToSingle(view[i]["StartHeight"]));
                        }

                        if (view.Table.Columns.Contains("EndWidth") && view.Table.Columns.Contains("EndHeight"))
                        {
                            if (view[i]["EndWidth"] != System.DBNull.Value && view[i]["EndHeight"] != System.DBNull.Value)
                                obj.EndSize = new SizeF(Convert.ToSingle(view[i]["EndWidth"]), Convert.ToSingle(view[i]["EndHeight"]));
                        }

                        if (view.Table.Columns.Contains("StartColor"))
                        {
                            if (view[i]["StartColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.StartColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["StartColor"]));
                                else obj.StartColor = Color.FromArgb(Convert.ToInt32(view[i]["StartColor"]));
                            }
                        }

                        if (view.Table.Columns.Contains("EndColor"))
                        {
                            if (view[i]["EndColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.EndColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["EndColor"]));
                                else obj.EndColor = Color.FromArgb(Convert.ToInt32(view[i]["EndColor"]));
                            }
                        }

                        if (view.Table.Columns.Contains("StartFill"))
                        {
                            if (view[i]["StartFill"] != System.DBNull.Value)
                                obj.StartFill = Convert.ToBoolean(view[i]["StartFill"]);
                        }

                        if (view.Table.Columns.Contains("EndFill"))
                        {
                            if (view[i]["EndFill"] != System.DBNull.Value)
                                obj.EndFill = Convert.ToBoolean(view[i]["EndFill"]);
                        }

                        if (view.Table.Columns.Contains("StartLineWidth"))
                        {
                            if (view[i]["StartLineWidth"] != System.DBNull.Value)
                                obj.StartWidth = Convert.ToSingle(view[i]["StartLineWidth"]);
                        }

                        if (view.Table.Columns.Contains("EndLineWidth"))
                        {
                            if (view[i]["EndLineWidth"] != System.DBNull.Value)
                                obj.EndWidth = Convert.ToSingle(view[i]["EndLineWidth"]);
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        m_Polylines.Add(obj);
                    }

                    // PolylineInfo uses the same count-offset mapping as the other Info tables,
                    // covering only the polylines added by this call.
                    if (ds.Tables.Contains("PolylineInfo"))
                    {
                        DataTable infoTable = ds.Tables["PolylineInfo"];

                        for (i = count; i < m_Polylines.Count; i++)
                        {
                            string filter = "Index = " + (i - count);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Polylines[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                    pointsTable.Dispose();
                }

                // Circles are loaded in both modes. iCount plays the role that count plays in the
                // other sections.
                if (ds.Tables.Contains("Circle"))
                {
                    int iCount = m_Circles.Count;
                    DataView view = new DataView(ds.Tables["Circle"], string.Empty, "Index", DataViewRowState.CurrentRows);

                    for (i = 0; i < view.Count; i++)
                    {
                        PointF center = new PointF(Convert.ToSingle(view[i]["X"]), Convert.ToSingle(view[i]["Y"]));
                        // Radius is required, together with X, Y, Name, Color, LineWidth,
                        // LineStyle and Layer. Id, RealWidth, Tag and Locked are optional.
                        float radius = Convert.ToSingle(view[i]["Radius"]);
                        string name = view[i]["Name"].ToString();

                        Color color;
                        if (!isArgb) color = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                        float width = Convert.ToSingle(view[i]["LineWidth"]);
                        DashStyle style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["LineStyle"].ToString());
                        string layer = view[i]["Layer"].ToString();

                        CircleObject obj = new CircleObject(center, radius, name, color, width, style, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        if (view.Table.Columns.Contains("RealWidth"))
                        {
                            if (view[i]["RealWidth"] != System.DBNull.Value)
                                obj.RealWidth = Convert.ToSingle(view[i]["RealWidth"]);
                        }

                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        m_Circles.Add(obj);
                    }

                    if (ds.Tables.Contains("CircleInfo"))
                    {
                        DataTable infoTable = ds.Tables["CircleInfo"];

                        // For example, with 2 circles already present and 3 loaded, i runs 2 to 4
                        // and filters "Index = 0" to "Index = 2" in CircleInfo.
                        for (i = iCount; i < m_Circles.Count; i++)
                        {
                            string filter = "Index = " + (i - iCount);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Circles[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                }


                // Arcs are loaded in both modes. Centre, Radius, StartAngle, EndAngle, Name,
                // Color, LineWidth, LineStyle and Layer are required.
                if (ds.Tables.Contains("Arc"))
                {
                    int count = m_Arcs.Count;
                    DataView view = new DataView(ds.Tables["Arc"], string.Empty, "Index", DataViewRowState.CurrentRows);

                    for (i = 0; i < view.Count; i++)
                    {
                        PointF center = new PointF(Convert.ToSingle(view[i]["X"]), Convert.ToSingle(view[i]["Y"]));
                        float radius = Convert.ToSingle(view[i]["Radius"]);
                        float startAngle = Convert.ToSingle(view[i]["StartAngle"]);
                        float endAngle = Convert.ToSingle(view[i]["EndAngle"]);
                        string name = view[i]["Name"].ToString();

                        Color color;
                        if (!isArgb) color = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                        float width = Convert.ToSingle(view[i]["LineWidth"]);
                        DashStyle style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["LineStyle"].ToString());
                        string layer = view[i]["Layer"].ToString();

                        // The constructor receives the angles read from the file. The optional
                        // Start and End points below are applied afterwards, so when present they
                        // override whatever the constructor set.
                        ArcObject obj = new ArcObject(center, radius, startAngle, endAngle, name, color, width, style, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        // Start and End are replaced only when all four columns SX, SY, EX and EY
                        // exist and all four values are non-null. If any one is missing or null,
                        // neither point is changed.
                        if (view.Table.Columns.Contains("SX") && view.Table.Columns.Contains("SY") && view.Table.Columns.Contains("EX") && view.Table.Columns.Contains("EY"))
                        {
                            if (view[i]["SX"] != System.DBNull.Value && view[i]["SY"] != System.DBNull.Value && view[i]["EX"] != System.DBNull.Value && view[i]["EY"] != System.DBNull.Value)
                            {
                                obj.Start = new PointF(Convert.ToSingle(view[i]["SX"]), Convert.ToSingle(view[i]["SY"]));
                                obj.End = new PointF(Convert.ToSingle(view[i]["EX"]), Convert.ToSingle(view[i]["EY"]));
                            }
                        }

                        if (view.Table.Columns.Contains("RealWidth"))
                        {
                            if (view[i]["RealWidth"] != System.DBNull.Value)
                                obj.RealWidth = Convert.ToSingle(view[i]["RealWidth"]);
                        }

                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        m_Arcs.Add(obj);
                    }

                    if (ds.Tables.Contains("ArcInfo"))
                    {
                        DataTable infoTable = ds.Tables["ArcInfo"];

                        // ArcInfo rows are mapped to the newly added arcs with the same count
                        // offset used by the other sections.
                        for (i = count; i < m_Arcs.Count; i++)
                        {
                            string filter = "Index = " + (i - count);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Arcs[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                }


                // Rectangles are loaded in both modes. X and Y give the left-top corner, and Width
                // and Height give the size.
                if (ds.Tables.Contains("Rectangle"))
                {
                    int count = m_Rectangles.Count;
                    DataView view = new DataView(ds.Tables["Rectangle"], string.Empty, "Index", DataViewRowState.CurrentRows);

                    for (i = 0; i < view.Count; i++)
                    {
                        PointF left_top = new PointF(Convert.ToSingle(view[i]["X"]), Convert.ToSingle(view[i]["Y"]));
                        SizeF size = new SizeF(Convert.ToSingle(view[i]["Width"]), Convert.ToSingle(view[i]["Height"]));
                        string name = view[i]["Name"].ToString();

                        Color color;
                        if (!isArgb) color = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                        float width = Convert.ToSingle(view[i]["LineWidth"]);
                        DashStyle style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["LineStyle"].ToString());
                        string layer = view[i]["Layer"].ToString();

                        RectangleObject obj = new RectangleObject(left_top, size, name, color, width, style, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        // The IsFill block also reads FillColor without its own column check. A
                        // Rectangle table with IsFill must therefore have FillColor too, and the
                        // same holds for the hatching columns after IsHatching.
                        if (view.Table.Columns.Contains("IsFill"))
                        {
                            if (view[i]["IsFill"] != System.DBNull.Value)
                                obj.IsFill = Convert.ToBoolean(view[i]["IsFill"]);

                            if (view[i]["FillColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.FillColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["FillColor"]));
                                else obj.FillColor = Color.FromArgb(Convert.ToInt32(view[i]["FillColor"]));
                            }
                        }

                        if (view.Table.Columns.Contains("IsHatching"))
                        {
                            if (view[i]["IsHatching"] != System.DBNull.Value)
                                obj.IsHatching = Convert.ToBoolean(view[i]["IsHatching"]);

                            if (view[i]["HatchingStyle"] != System.DBNull.Value)
                                obj.HatchingStyle = (HatchStyle)Enum.Parse(typeof(HatchStyle), view[i]["HatchingStyle"].ToString());

                            if (view[i]["HatchingForeColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.HatchingForeColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["HatchingForeColor"]));
                                else obj.HatchingForeColor = Color.FromArgb(Convert.ToInt32(view[i]["HatchingForeColor"]));
                            }

                            if (view[i]["HatchingBackColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.HatchingBackColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["HatchingBackColor"]));
                                else obj.HatchingBackColor = Color.FromArgb(Convert.ToInt32(view[i]["HatchingBackColor"]));
                            }
                        }

                        // The ShowCrossLine, ShowUpwardLine and ShowDownwardLine blocks all read
                        // the same CrossColor, CrossWidth and CrossStyle columns into the same
                        // properties. Whichever of these flag columns exist, the shared cross
                        // settings end up with the same values. Each block also requires those
                        // three columns to exist whenever its flag column does.
                        if (view.Table.Columns.Contains("ShowCrossLine"))
                        {
                            if (view[i]["ShowCrossLine"] != System.DBNull.Value)
                                obj.ShowCrossLine = Convert.ToBoolean(view[i]["ShowCrossLine"]);

                            if (view[i]["CrossColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.CrossColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["CrossColor"]));
                                else obj.CrossColor = Color.FromArgb(Convert.ToInt32(view[i]["CrossColor"]));
                            }

                            if (view[i]["CrossWidth"] != System.DBNull.Value)
                                obj.CrossWidth = Convert.ToSingle(view[i]["CrossWidth"]);

                            if (view[i]["CrossStyle"] != System.DBNull.Value)
                                obj.CrossStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["CrossStyle"].ToString());
                        }

                        if (view.Table.Columns.Contains("ShowUpwardLine"))
                        {
                            if (view[i]["ShowUpwardLine"] != System.DBNull.Value)
                                obj.ShowUpwardLine = Convert.ToBoolean(view[i]["ShowUpwardLine"]);

                            if (view[i]["CrossColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.CrossColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["CrossColor"]));
                                else obj.CrossColor = Color.FromArgb(Convert.ToInt32(view[i]["CrossColor"]));
                            }

                            if (view[i]["CrossWidth"] != System.DBNull.Value)
                                obj.CrossWidth = Convert.ToSingle(view[i]["CrossWidth"]);

                            if (view[i]["CrossStyle"] != System.DBNull.Value)
                                obj.CrossStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["CrossStyle"].ToString());
                        }

                        if (view.Table.Columns.Contains("ShowDownwardLine"))
                        {
                            if (view[i]["ShowDownwardLine"] != System.DBNull.Value)
                                obj.ShowDownwardLine = Convert.ToBoolean(view[i]["ShowDownwardLine"]);

                            if (view[i]["CrossColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.CrossColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["CrossColor"]));
                                else obj.CrossColor = Color.FromArgb(Convert.ToInt32(view[i]["CrossColor"]));
                            }

                            if (view[i]["CrossWidth"] != System.DBNull.Value)
                                obj.CrossWidth = Convert.ToSingle(view[i]["CrossWidth"]);

                            if (view[i]["CrossStyle"] != System.DBNull.Value)
                                obj.CrossStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["CrossStyle"].ToString());
                        }

                        // The Testudinal settings use their own colour, width and style columns,
                        // read with null checks but no column checks once ShowTestudinal is
                        // present.
                        if (view.Table.Columns.Contains("ShowTestudinal"))
                        {
                            if (view[i]["ShowTestudinal"] != System.DBNull.Value)
                                obj.ShowTestudinal = Convert.ToBoolean(view[i]["ShowTestudinal"]);

                            if (view[i]["TestudinalColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.TestudinalColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["TestudinalColor"]));
                                else obj.TestudinalColor = Color.FromArgb(Convert.ToInt32(view[i]["TestudinalColor"]));
                            }

                            if (view[i]["TestudinalWidth"] != System.DBNull.Value)
                                obj.TestudinalWidth = Convert.ToSingle(view[i]["TestudinalWidth"]);

                            if (view[i]["TestudinalStyle"] != System.DBNull.Value)
                                obj.TestudinalStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["TestudinalStyle"].ToString());
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        // The rectangle is added after all optional settings, so a parse error in
                        // any of them leaves this rectangle out while earlier ones stay.
                        m_Rectangles.Add(obj);
                    }

                    // RectangleInfo is matched to the newly added rectangles with the usual count
                    // offset.
                    if (ds.Tables.Contains("RectangleInfo"))
                    {
                        DataTable infoTable = ds.Tables["RectangleInfo"];

                        for (i = count; i < m_Rectangles.Count; i++)
                        {
                            string filter = "Index = " + (i - count);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Rectangles[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                }

                // Polygons mirror polylines: PolygonPoints is fetched without a check, and each
                // polygon's vertices are the rows with Index = i, sorted by PointIndex.
                if (ds.Tables.Contains("Polygon"))
                {
                    int count = m_Polygons.Count;
                    DataView view = new DataView(ds.Tables["Polygon"], string.Empty, "Index", DataViewRowState.CurrentRows);
                    DataTable pointsTable = ds.Tables["PolygonPoints"];

                    for (i = 0; i < view.Count; i++)
                    {
                        string filter = "Index = " + i.ToString();
                        DataRow[] points = pointsTable.Select(filter, "PointIndex", DataViewRowState.CurrentRows);

                        PointF[] vertex = new PointF[points.Length];

                        for (int k = 0; k < points.Length; k++)
                        {
                            vertex[k] = new PointF(Convert.ToSingle(points[k]["X"]), Convert.ToSingle(points[k]["Y"]));
                        }

                        string name = view[i]["Name"].ToString();

                        Color color;
                        if (!isArgb) color = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                        float width = Convert.ToSingle(view[i]["LineWidth"]);
                        DashStyle style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["LineStyle"].ToString());

                        string layer = view[i]["Layer"].ToString();

                        // The constructor takes the sorted vertex array. Fill, hatching,
                        // cross-line and lock settings are applied afterwards, with the same
                        // column rules as rectangles.
                        PolygonObject obj = new PolygonObject(vertex, name, color, width, style, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        if (view.Table.Columns.Contains("IsFill"))
                        {
                            if (view[i]["IsFill"] != System.DBNull.Value)
                                obj.IsFill = Convert.ToBoolean(view[i]["IsFill"]);

                            if (view[i]["FillColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.FillColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["FillColor"]));
                                else obj.FillColor = Color.FromArgb(Convert.ToInt32(view[i]["FillColor"]));
                            }
                        }

                        if (view.Table.Columns.Contains("IsHatching"))
                        {
                            if (view[i]["IsHatching"] != System.DBNull.Value)
                                obj.IsHatching = Convert.ToBoolean(view[i]["IsHatching"]);

                            if (view[i]["HatchingStyle"] != System.DBNull.Value)
                                obj.HatchingStyle = (HatchStyle)Enum.Parse(typeof(HatchStyle), view[i]["HatchingStyle"].ToString());

                            if (view[i]["HatchingForeColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.HatchingForeColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["HatchingForeColor"]));
                                else obj.HatchingForeColor = Color.FromArgb(Convert.ToInt32(view[i]["HatchingForeColor"]));
                            }

                            if (view[i]["HatchingBackColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.HatchingBackColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["HatchingBackColor"]));
                                else obj.HatchingBackColor = Color.FromArgb(Convert.ToInt32(view[i]["HatchingBackColor"]));
                            }
                        }

                        // For polygons only ShowCrossLine controls the cross settings. CrossColor,
                        // CrossWidth and CrossStyle must exist when ShowCrossLine does.
                        if (view.Table.Columns.Contains("ShowCrossLine"))
                        {
                            if (view[i]["ShowCrossLine"] != System.DBNull.Value)
                                obj.ShowCrossLine = Convert.ToBoolean(view[i]["ShowCrossLine"]);

                            if (view[i]["CrossColor"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.CrossColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["CrossColor"]));
                                else obj.CrossColor = Color.FromArgb(Convert.ToInt32(view[i]["CrossColor"]));
                            }

                            if (view[i]["CrossWidth"] != System.DBNull.Value)
                                obj.CrossWidth = Convert.ToSingle(view[i]["CrossWidth"]);

                            if (view[i]["CrossStyle"] != System.DBNull.Value)
                                obj.CrossStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["CrossStyle"].ToString());
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        m_Polygons.Add(obj);
                    }

                    // PolygonInfo uses the same count-offset mapping, so file index 0 always
                    // refers to the first polygon added by this call.
                    if (ds.Tables.Contains("PolygonInfo"))
                    {
                        DataTable infoTable = ds.Tables["PolygonInfo"];

                        for (i = count; i < m_Polygons.Count; i++)
                        {
                            string filter = "Index = " + (i - count);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Polygons[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                    pointsTable.Dispose();
                }

                // String objects are loaded in both modes. Text, position, angle, font name, size
                // and style, colour and layer are all required.
                if (ds.Tables.Contains("String"))
                {
                    int count = m_Strings.Count;
                    DataView view = new DataView(ds.Tables["String"], string.Empty, "Index", DataViewRowState.CurrentRows);

                    for (i = 0; i < view.Count; i++)
                    {
                        string text = view[i]["Text"].ToString();
                        PointF left_top = new PointF(Convert.ToSingle(view[i]["X"]), Convert.ToSingle(view[i]["Y"]));
                        float angle = Convert.ToSingle(view[i]["Angle"]);
                        string font_name = view[i]["FontName"].ToString();
                        float font_size = Convert.ToSingle(view[i]["FontSize"]);
                        // FontStyle is parsed by name or numeric text. For a combined value,
                        // Enum.Parse accepts a comma-separated list such as "Bold, Italic".
                        FontStyle font_style = (FontStyle)Enum.Parse(typeof(FontStyle), view[i]["FontStyle"].ToString());
                        // This Font uses the constructor without a unit, which measures the size
                        // in points. It is replaced below when a FontUnit value is present.
                        Font font = new Font(font_name, font_size, font_style);

                        Color color;
                        if (!isArgb) color = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                        else color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                        string layer = view[i]["Layer"].ToString();

                        StringObject obj = new StringObject(text, left_top, angle, font, color, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        // When FontUnit is present and not null, a new Font with the same name,
                        // size and style, but the stored GraphicsUnit, replaces the one built
                        // above. For example, "Pixel" makes a size of 12 mean 12 pixels instead of
                        // 12 points.
                        if (view.Table.Columns.Contains("FontUnit"))
                        {
                            if (view[i]["FontUnit"] != System.DBNull.Value)
                            {
                                GraphicsUnit units = (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), view[i]["FontUnit"].ToString());
                                obj.Font = new Font(font_name, font_size, font_style, units);
                            }
                        }

                        // TextSize is set only when both TextWidth and TextHeight columns exist
                        // and both values are non-null.
                        if (view.Table.Columns.Contains("TextWidth") && view.Table.Columns.Contains("TextHeight"))
                        {
                            if (view[i]["TextWidth"] != System.DBNull.Value && view[i]["TextHeight"] != System.DBNull.Value)
                                obj.TextSize = new SizeF(Convert.ToSingle(view[i]["TextWidth"]), Convert.ToSingle(view[i]["TextHeight"]));
                        }

                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        m_Strings.Add(obj);
                    }

                    // StringInfo rows are matched to the newly added strings with the same count
                    // offset as the other Info tables.
                    if (ds.Tables.Contains("StringInfo"))
                    {
                        DataTable infoTable = ds.Tables["StringInfo"];

                        for (i = count; i < m_Strings.Count; i++)
                        {
                            string filter = "Index = " + (i - count);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Strings[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                }


                // Dimensions are loaded in both modes. SX, SY, EX, EY, Text, Layout, TextLocation,
                // Offset, ExtLength and Layer are required.
                if (ds.Tables.Contains("Dimension"))
                {
                    int count = m_Dimensions.Count;
                    DataView view = new DataView(ds.Tables["Dimension"], string.Empty, "Index", DataViewRowState.CurrentRows);

                    for (i = 0; i < view.Count; i++)
                    {
                        PointF start = new PointF(Convert.ToSingle(view[i]["SX"]), Convert.ToSingle(view[i]["SY"]));
                        PointF end = new PointF(Convert.ToSingle(view[i]["EX"]), Convert.ToSingle(view[i]["EY"]));
                        string text = view[i]["Text"].ToString();
                        // Layout and TextLocation are parsed into their enums by name or number.
                        // Unknown text throws.
                        DimLayoutEnum layout = (DimLayoutEnum)Enum.Parse(typeof(DimLayoutEnum), view[i]["Layout"].ToString());
                        DimTextLocationEnum location = (DimTextLocationEnum)Enum.Parse(typeof(DimTextLocationEnum), view[i]["TextLocation"].ToString());
                        float offset = Convert.ToSingle(view[i]["Offset"]);
                        float ext = Convert.ToSingle(view[i]["ExtLength"]);
                        string layer = view[i]["Layer"].ToString();

                        DimensionObject obj = new DimensionObject(start, end, text, layout, location, offset, ext, layer);

                        if (view.Table.Columns.Contains("Id"))
                        {
                            if (view[i]["Id"] != System.DBNull.Value)
                                obj.Id = Convert.ToInt32(view[i]["Id"]);
                        }

                        // The font is rebuilt only when the FontName column exists and is
                        // non-null. FontSize and FontStyle are then required. The unit defaults to
                        // Pixel here, unlike strings, whose first Font uses points.
                        if (view.Table.Columns.Contains("FontName"))
                        {
                            if (view[i]["FontName"] != System.DBNull.Value)
                            {
                                string font_name = view[i]["FontName"].ToString();
                                float font_size = Convert.ToSingle(view[i]["FontSize"]);
                                FontStyle font_style = (FontStyle)Enum.Parse(typeof(FontStyle), view[i]["FontStyle"].ToString());
                                GraphicsUnit font_unit = GraphicsUnit.Pixel;

                                if (view.Table.Columns.Contains("FontUnit"))
                                {
                                    if (view[i]["FontUnit"] != System.DBNull.Value)
                                        font_unit = (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), view[i]["FontUnit"].ToString());
                                }

                                obj.Font = new Font(font_name, font_size, font_style, font_unit);
                            }
                        }

                        // For dimensions, Color, Width and Style are optional properties set after
                        // construction, whereas other object types take them as required
                        // constructor arguments.
                        if (view.Table.Columns.Contains("Color"))
                        {
                            if (view[i]["Color"] != System.DBNull.Value)
                            {
                                if (!isArgb) obj.Color = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["Color"]));
                                else obj.Color = Color.FromArgb(Convert.ToInt32(view[i]["Color"]));

                            }
                        }

                        if (view.Table.Columns.Contains("Width"))
                        {
                            if (view[i]["Width"] != System.DBNull.Value)
                                obj.Width = Convert.ToSingle(view[i]["Width"]);
                        }

                        if (view.Table.Columns.Contains("Style"))
                        {
                            if (view[i]["Style"] != System.DBNull.Value)
                                obj.Style = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["Style"].ToString());
                        }

                        if (view.Table.Columns.Contains("StartShape"))
                        {
                            if (view[i]["StartShape"] != System.DBNull.Value)
                                obj.StartShape = (LineEndShapeEnum)Enum.Parse(typeof(LineEndShapeEnum), view[i]["StartShape"].ToString());
                        }

                        if (view.Table.Columns.Contains("EndShape"))
                        {
                            if (view[i]["EndShape"] != System.DBNull.Value)
                                obj.EndShape = (LineEndShapeEnum)Enum.Parse(typeof(LineEndShapeEnum), view[i]["EndShape"].ToString());
                        }

                        // Dimension end sizes are integer Size values. Convert.ToInt32 rounds a
                        // floating value to the nearest integer, with ties going to the even one
                        // (2.5 gives 2, 3.5 gives 4). A string column must hold a whole number, or
                        // it throws.
                        if (view.Table.Columns.Contains("StartWidth") && view.Table.Columns.Contains("StartHeight"))
                        {
                            if (view[i]["StartWidth"] != System.DBNull.Value && view[i]["StartHeight"] != System.DBNull.Value)
                                obj.StartSize = new Size(Convert.ToInt32(view[i]["StartWidth"]), Convert.ToInt32(view[i]["StartHeight"]));
                        }

                        if (view.Table.Columns.Contains("EndWidth") && view.Table.Columns.Contains("EndHeight"))
                        {
                            if (view[i]["EndWidth"] != System.DBNull.Value && view[i]["EndHeight"] != System.DBNull.Value)
                                obj.EndSize = new Size(Convert.ToInt32(view[i]["EndWidth"]), Convert.ToInt32(view[i]["EndHeight"]));
                        }

                        if (view.Table.Columns.Contains("Format"))
                        {
                            if (view[i]["Format"] != System.DBNull.Value)
                                obj.Format = view[i]["Format"].ToString();
                        }

                        // Name is optional for dimensions, unlike the other types where it is a
                        // required column.
                        if (view.Table.Columns.Contains("Name"))
                        {
                            if (view[i]["Name"] != System.DBNull.Value)
                                obj.Name = view[i]["Name"].ToString();
                        }

                        if (view.Table.Columns.Contains("Tag"))
                        {
                            if (view[i]["Tag"] != System.DBNull.Value)
                                obj.Tag = view[i]["Tag"].ToString();
                        }

                        if (view.Table.Columns.Contains("Locked"))
                        {
                            if (view[i]["Locked"] != System.DBNull.Value)
                                obj.Locked = Convert.ToBoolean(view[i]["Locked"]);
                        }

                        m_Dimensions.Add(obj);
                    }

                    // DimensionInfo follows the same count-offset mapping, covering only the
                    // dimensions added by this call.
                    if (ds.Tables.Contains("DimensionInfo"))
                    {
                        DataTable infoTable = ds.Tables["DimensionInfo"];

                        for (i = count; i < m_Dimensions.Count; i++)
                        {
                            string filter = "Index = " + (i - count);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Dimensions[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                }

                // Tables are loaded in both modes. One Table DataTable holds both top-level tables
                // and the child tables attached to them, told apart by ParentIndex.
                if (ds.Tables.Contains("Table"))
                {
                    int count = m_Tables.Count;
                    // Only rows with ParentIndex -1 become top-level TableObjects, sorted by
                    // Index. Rows with any other ParentIndex are read further down as added tables
                    // of the parent at that position.
                    DataView view = new DataView(ds.Tables["Table"], "ParentIndex = -1", "Index", DataViewRowState.CurrentRows);
                    // TableCols, TableHeaderText and TableText are fetched without Contains
                    // checks, so they must exist whenever the Table table does. TableMergeInfo
                    // alone is optional.
                    DataTable colsTable = ds.Tables["TableCols"];
                    DataTable headerTable = ds.Tables["TableHeaderText"];
                    DataTable textTable = ds.Tables["TableText"];
                    DataTable mergeTable = null;

                    if (ds.Tables.Contains("TableMergeInfo")) mergeTable = ds.Tables["TableMergeInfo"];

                    for (i = 0; i < view.Count; i++)
                    {
                        TableObject obj = new TableObject();

                        // Every property of a top-level table set here is a required column,
                        // including Id and Locked, which are optional for other object types.
                        obj.Id = Convert.ToInt32(view[i]["Id"]);
                        obj.Name = view[i]["Name"].ToString();
                        obj.Tag = view[i]["Tag"].ToString();
                        obj.Layer = view[i]["Layer"].ToString();
                        obj.Locked = Convert.ToBoolean(view[i]["Locked"]);

                        // NofRow and NofCol fix the size of the text grid below, and NofHeader
                        // fixes the number of header rows. NofDivide is applied only after all
                        // child tables are attached.
                        obj.NofDivide = Convert.ToInt32(view[i]["NofDivide"]);
                        obj.NofHeader = Convert.ToInt32(view[i]["NofHeader"]);
                        obj.NofRow = Convert.ToInt32(view[i]["NofRow"]);
                        obj.NofCol = Convert.ToInt32(view[i]["NofCol"]);
                        obj.LeftTop = new PointF(Convert.ToSingle(view[i]["X"]), Convert.ToSingle(view[i]["Y"]));
                        obj.HeaderHeight = Convert.ToSingle(view[i]["HeaderHeight"]);
                        obj.RowHeight = Convert.ToSingle(view[i]["RowHeight"]);
                        obj.SpaceW = Convert.ToSingle(view[i]["SpaceW"]);
                        obj.SpaceT = Convert.ToSingle(view[i]["SpaceT"]);

                        //*** set the column infomation.

                        string filter = "Index = " + i.ToString();
                        // The column rows of table i are sorted by ColIndex. The array lengths
                        // follow the number of rows found, not NofCol, so the two can differ if
                        // the file is inconsistent.
                        DataRow[] cols = colsTable.Select(filter, "ColIndex", DataViewRowState.CurrentRows);
                        float[] widths = new float[cols.Length];
                        string[] formats = new string[cols.Length];
                        ContentAlignment[] headerAligns = new ContentAlignment[cols.Length];
                        ContentAlignment[] textAligns = new ContentAlignment[cols.Length];

                        for (int k = 0; k < cols.Length; k++)
                        {
                            widths[k] = Convert.ToSingle(cols[k]["Width"]);
                            headerAligns[k] = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), cols[k]["HeaderTextAlign"].ToString());
                            textAligns[k] = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), cols[k]["TextAlign"].ToString());

                            // Format is an optional column of TableCols. When it is absent, every
                            // entry of formats stays null.
                            if (cols[k].Table.Columns.Contains("Format"))
                                formats[k] = cols[k]["Format"].ToString();
                        }

                        // The four per-column arrays are assigned together after the loop, so they
                        // always have equal length.
                        obj.ColWidth = widths;
                        obj.HeaderTextAlign = headerAligns;
                        obj.TextAlign = textAligns;
                        obj.ColFormat = formats;

                        //*** set the header text
                        cols = headerTable.Select(filter, "ColIndex", DataViewRowState.CurrentRows);

                        // Header text is built only when NofHeader is positive and at least one
                        // header row exists for this table; otherwise HeaderText is left as it
                        // was. Each column row holds all its header lines joined by '|', and piece
                        // n goes to header row n. For example, with NofHeader 2, "Qty|Unit" gives
                        // [0,k] = "Qty" and [1,k] = "Unit". A text with fewer pieces leaves the
                        // lower rows null.
                        if (obj.NofHeader > 0 && cols.Length > 0)
                        {
                            string[,] headerText = new string[obj.NofHeader, cols.Length];

                            for (int k = 0; k < cols.Length; k++)
                            {
                                string[] texts = cols[k]["Text"].ToString().Split(new char[1]{'|'});

                                for (int n = 0; n < texts.Length; n++)
                                {
                                    headerText[n, k] = texts[n];
                                }
                            }

                            obj.HeaderText = headerText;
                        }


                        //*** set the text
                        cols = textTable.Select(filter, "RowIndex, ColIndex", DataViewRowState.CurrentRows);

                        // The body grid has NofRow by NofCol cells. Each cell is found by scanning
                        // the selected rows for a matching RowIndex and ColIndex, so cells with no
                        // stored row stay null. Rows whose indices fall outside the grid are never
                        // looked up and are simply not used.
                        string[,] text = new string[obj.NofRow, obj.NofCol];

                        for (int j = 0; j < obj.NofRow; j++)
                        {
                            for (int k = 0; k < obj.NofCol; k++)
                            {
                                // FirstOrDefault returns the first matching row. If the file holds
                                // two rows for the same cell, the earlier one in RowIndex,
                                // ColIndex order wins.
                                DataRow row = cols.FirstOrDefault(r => Convert.ToInt32(r["RowIndex"]) == j && Convert.ToInt32(r["ColIndex"]) == k);
                                if (row != null) text[j, k] = row["Text"].ToString();
                            }
                        }

                        obj.Text = text;

                        //*** judge whether add.
                        if (view[i]["OuterStyle"] != System.DBNull.Value)
                            obj.OuterStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["OuterStyle"].ToString());

                        // From here on, the style, width, colour, size and font columns are
                        // checked only for DBNull, not for presence. The Table table must contain
                        // all of them, and a null value leaves the TableObject's default in place.
                        if (view[i]["InnerStyle"] != System.DBNull.Value)
                            obj.InnerStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["InnerStyle"].ToString());

                        if (view[i]["HeaderHorizontalStyle"] != System.DBNull.Value)
                            obj.HeaderHorizontalStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["HeaderHorizontalStyle"].ToString());

                        if (view[i]["HeaderVerticalStyle"] != System.DBNull.Value)
                            obj.HeaderVerticalStyle = (DashStyle)Enum.Parse(typeof(DashStyle), view[i]["HeaderVerticalStyle"].ToString());

                        if (view[i]["OuterWidth"] != System.DBNull.Value)
                            obj.OuterWidth = Convert.ToSingle(view[i]["OuterWidth"]);

                        if (view[i]["InnerWidth"] != System.DBNull.Value)
                            obj.InnerWidth = Convert.ToSingle(view[i]["InnerWidth"]);

                        if (view[i]["HeaderHorizontalWidth"] != System.DBNull.Value)
                            obj.HeaderHorizontalWidth = Convert.ToSingle(view[i]["HeaderHorizontalWidth"]);

                        if (view[i]["HeaderVerticalWidth"] != System.DBNull.Value)
                            obj.HeaderVerticalWidth = Convert.ToSingle(view[i]["HeaderVerticalWidth"]);

                        if (view[i]["OuterColor"] != System.DBNull.Value)
                        {
                            if (!isArgb) obj.OuterColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["OuterColor"]));
                            else obj.OuterColor = Color.FromArgb(Convert.ToInt32(view[i]["OuterColor"]));
                        }

                        if (view[i]["InnerColor"] != System.DBNull.Value)
                        {
                            if (!isArgb) obj.InnerColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["InnerColor"]));
                            else obj.InnerColor = Color.FromArgb(Convert.ToInt32(view[i]["InnerColor"]));
                        }

                        if (view[i]["HeaderTextColor"] != System.DBNull.Value)
                        {
                            if (!isArgb) obj.HeaderTextColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["HeaderTextColor"]));
                            else obj.HeaderTextColor = Color.FromArgb(Convert.ToInt32(view[i]["HeaderTextColor"]));
                        }

                        if (view[i]["TextColor"] != System.DBNull.Value)
                        {
                            if (!isArgb) obj.TextColor = ColorTranslator.FromWin32(Convert.ToInt32(view[i]["TextColor"]));
                            else obj.TextColor = Color.FromArgb(Convert.ToInt32(view[i]["TextColor"]));
                        }

                        // HeaderTextSize, like TextSize below, needs both its width and height
                        // values to be non-null.
                        if (view[i]["HeaderTextWidth"] != System.DBNull.Value && view[i]["HeaderTextHeight"] != System.DBNull.Value)
                        {
                            obj.HeaderTextSize = new SizeF(Convert.ToSingle(view[i]["HeaderTextWidth"]), Convert.ToSingle(view[i]["HeaderTextHeight"]));
                        }

                        if (view[i]["TextWidth"] != System.DBNull.Value && view[i]["TextHeight"] != System.DBNull.Value)
                            obj.TextSize = new SizeF(Convert.ToSingle(view[i]["TextWidth"]), Convert.ToSingle(view[i]["TextHeight"]));


                        // The header font is built in two steps: first with the default unit
                        // (points), then replaced with the stored GraphicsUnit when HeaderFontUnit
                        // is non-null. HeaderFontSize and HeaderFontStyle are required once
                        // HeaderFontName is present.
                        if (view[i]["HeaderFontName"] != System.DBNull.Value)
                        {
                            string font_name = view[i]["HeaderFontName"].ToString();
                            float font_size = Convert.ToSingle(view[i]["HeaderFontSize"]);
                            FontStyle font_style = (FontStyle)Enum.Parse(typeof(FontStyle), view[i]["HeaderFontStyle"].ToString());

                            obj.HeaderFont = new Font(font_name, font_size, font_style);

                            if (view[i]["HeaderFontUnit"] != System.DBNull.Value)
                            {
                                GraphicsUnit font_unit = (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), view[i]["HeaderFontUnit"].ToString());
                                obj.HeaderFont = new Font(font_name, font_size, font_style, font_unit);
                            }

                        }

                        // The body font uses the same two-step rule with FontName, FontSize,
                        // FontStyle and FontUnit.
                        if (view[i]["FontName"] != System.DBNull.Value)
                        {
                            string font_name = view[i]["FontName"].ToString();
                            float font_size = Convert.ToSingle(view[i]["FontSize"]);
                            FontStyle font_style = (FontStyle)Enum.Parse(typeof(FontStyle), view[i]["FontStyle"].ToString());

                            obj.Font = new Font(font_name, font_size, font_style);

                            if (view[i]["FontUnit"] != System.DBNull.Value)
                            {
                                GraphicsUnit font_unit = (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), view[i]["FontUnit"].ToString());
                                obj.Font = new Font(font_name, font_size, font_style, font_unit);
                            }

                        }

                        //** Merge Cell  

                        if (mergeTable != null)
                        {
                            // Merge rows for table i are selected with no sort, so merged cells
                            // are added in the order Select returns them.
                            filter = "Index = " + i.ToString();
                            DataRow[] rows = mergeTable.Select(filter, "", DataViewRowState.CurrentRows);

                            for (int k = 0; k < rows.Length; k++)
                            {
                                // IsHeader sends each merge either to HeaderMergeCells or to
                                // MergeCells. RowStart, RowEnd, ColStart, ColEnd, TextAlign and
                                // Text are all required.
                                bool is_header = Convert.ToBoolean(rows[k]["IsHeader"]);
                                int row_start = Convert.ToInt32(rows[k]["RowStart"]);
                                int row_end = Convert.ToInt32(rows[k]["RowEnd"]);
                                int col_start = Convert.ToInt32(rows[k]["ColStart"]);
                                int col_end = Convert.ToInt32(rows[k]["ColEnd"]);
                                ContentAlignment align = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), rows[k]["TextAlign"].ToString());
                                string txt = rows[k]["Text"].ToString();

                                // The bounds are passed in the order row start, row end, column
                                // start, column end. For example, a merge over rows 1 to 2 and
                                // columns 0 to 3 becomes {1, 2, 0, 3}.
                                MergeCell merge = new MergeCell(new int[] { row_start, row_end, col_start, col_end });
                                merge.TextAlign = align;
                                merge.Text = txt;

                                if (is_header) obj.HeaderMergeCells.Add(merge);
                                else obj.MergeCells.Add(merge);
                            }
                        }

                        //** added table

                        DataView view2 = new DataView(ds.Tables["Table"], "ParentIndex = " + i.ToString(), "", DataViewRowState.CurrentRows);

                        // The child tables of top-level table i are the rows whose ParentIndex
                        // equals i, the table's position in the sorted view. Each child's own
                        // Index column, not j, keys its TableCols and TableText rows.
                        for (int j = 0; j < view2.Count; j++)
                        {
                            int index = Convert.ToInt32(view2[j]["Index"]);
                            int row_index = Convert.ToInt32(view2[j]["StartRow"]);
                            int col_index = Convert.ToInt32(view2[j]["StartCol"]);

                            // Each child is constructed with its parent object and its start row
                            // and column within the parent, read from StartRow and StartCol.
                            AddedTable added = new AddedTable(obj, row_index, col_index);

                            added.Id = Convert.ToInt32(view2[j]["Id"]);
                            added.Name = view2[j]["Name"].ToString();
                            added.Tag = view2[j]["Tag"].ToString();
                            added.Layer = view2[j]["Layer"].ToString();
                            added.Locked = Convert.ToBoolean(view2[j]["Locked"]);

                            added.NofDivide = Convert.ToInt32(view2[j]["NofDivide"]);
                            added.NofHeader = Convert.ToInt32(view2[j]["NofHeader"]);
                            added.NofRow = Convert.ToInt32(view2[j]["NofRow"]);
                            added.NofCol = Convert.ToInt32(view2[j]["NofCol"]);
                            added.LeftTop = new PointF(Convert.ToSingle(view2[j]["X"]), Convert.ToSingle(view2[j]["Y"]));
                            added.HeaderHeight = Convert.ToSingle(view2[j]["HeaderHeight"]);
                            added.RowHeight = Convert.ToSingle(view2[j]["RowHeight"]);
                            added.SpaceW = Convert.ToSingle(view2[j]["SpaceW"]);
                            added.SpaceT = Convert.ToSingle(view2[j]["SpaceT"]);
                            // SetSize(true) is called after the geometry properties are set and
                            // before column widths, alignments, styles and text are assigned.
                            added.SetSize(true);

                            //*** set the column infomation.

                            filter = "Index = " + index.ToString();
                            // filter now refers to the child's Index, so the column and text rows
                            // selected here are the child's own. Only width, text alignment and
                            // the optional Format are read; header alignment is not.
                            cols = colsTable.Select(filter, "ColIndex", DataViewRowState.CurrentRows);
                            widths = new float[cols.Length];
                            formats = new string[cols.Length];
                            textAligns = new ContentAlignment[cols.Length];

                            for (int k = 0; k < cols.Length; k++)
                            {
                                widths[k] = Convert.ToSingle(cols[k]["Width"]);
                                textAligns[k] = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), cols[k]["TextAlign"].ToString());

                                if (cols[k].Table.Columns.Contains("Format"))
                                    formats[k] = cols[k]["Format"].ToString();
                            }

                            added.ColWidth = widths;
                            added.TextAlign = textAligns;
                            added.ColFormat = formats;


                            //*** set the text
                            cols = textTable.Select(filter, "RowIndex, ColIndex", DataViewRowState.CurrentRows);

                            // The child's text grid is filled by the same per-cell lookup as the
                            // parent's. Cells with no stored row stay null.
                            string[,] text2 = new string[added.NofRow, added.NofCol];

                            for (int k = 0; k < added.NofRow; k++)
                            {
                                for (int l = 0; l < added.NofCol; l++)
                                {
                                    DataRow row = cols.FirstOrDefault(r => Convert.ToInt32(r["RowIndex"]) == k && Convert.ToInt32(r["ColIndex"]) == l);
                                    if (row != null) text2[k, l] = row["Text"].ToString();
                                }
                            }

                            //*** set the style

                            added.OuterStyle = obj.OuterStyle;
                            // Styles, widths, colours, text size and font are copied from the
                            // parent after the parent's own optional columns were applied, so each
                            // child takes the values the file gave the parent. The child rows' own
                            // style columns are not read, and header settings are not copied.
                            added.InnerStyle = obj.InnerStyle;
                            added.OuterWidth = obj.OuterWidth;
                            added.InnerWidth = obj.InnerWidth;
                            added.OuterColor = obj.OuterColor;
                            added.InnerColor = obj.InnerColor;
                            added.TextColor = obj.TextColor;
                            added.TextSize = obj.TextSize;
                            added.Font = obj.Font;
                            // The text grid is assigned last, after the copied styles.
                            added.Text = text2;

                            obj.AddedTables.Add(added);
                        }


                        // Divide runs only when NofDivide is greater than 1, and only after every
                        // child table has been attached. A value of 0 or 1 leaves the table
                        // undivided.
                        if (obj.NofDivide > 1) obj.Divide(obj.NofDivide);


                        // The table is added after its children and any division. An exception
                        // anywhere above leaves this table out, while earlier tables remain.
                        m_Tables.Add(obj);
                    }

                    // TableInfo is matched only to top-level tables, using the count offset. Child
                    // tables receive no Info rows here.
                    if (ds.Tables.Contains("TableInfo"))
                    {
                        DataTable infoTable = ds.Tables["TableInfo"];

                        for (i = count; i < m_Tables.Count; i++)
                        {
                            string filter = "Index = " + (i - count);
                            DataRow[] rows = infoTable.Select(filter, string.Empty, DataViewRowState.CurrentRows);

                            for (int j = 0; j < rows.Length; j++)
                            {
                                m_Tables[i].Info.Set(rows[j]["Key"], rows[j]["Value"]);
                            }
                        }

                        infoTable.Dispose();
                    }

                    view.Dispose();
                }

            }
            catch (Exception err)
            {
                // Every exception is wrapped in an ApplicationException whose message is the
                // original message followed by the class name and ".Load" in parentheses. This
                // includes the checks thrown deliberately above and parse errors. The original
                // exception is kept as the InnerException.
                string msg = err.Message + "(" + ClassName + ".Load)";
                throw new ApplicationException(msg, err);
            }
            finally
            {
                // The DataSet is disposed on every exit. Tables and views taken from it are not
                // used after this point.
                if (ds != null) ds.Dispose();

                // The ReadState check skips Close when the try block already closed the reader. It
                // is still closed here when reading failed before that point.
                if (xmlReader != null)
                    if (xmlReader.ReadState != System.Xml.ReadState.Closed) xmlReader.Close();

                // The stream is closed again here. Closing a FileStream that is already closed has
                // no effect, so this covers both the normal path and the failure path.
                if (fileStream != null) fileStream.Close();

                // m_X and m_Y are reset to the offsets on every exit, including the licence-check
                // return and any failure.
                m_X = m_OffsetX;
                m_Y = m_OffsetY;

                // The flag is cleared only after the whole load has finished or failed, matching
                // where it was set at the start.
                m_IgnoreChangeEvent = false;

                // Undo and redo history is discarded and the changed flag is cleared on every
                // exit. A loaded, partly loaded or unchanged drawing therefore starts with empty
                // history.
                m_UndoStack.Clear();
                m_RedoStack.Clear();
                m_Changed = false;

                // Invalidate asks the control to repaint, so whatever the lists now hold is drawn,
                // including a partial result after an error.
                Invalidate();
            }
        }      
    }
}
