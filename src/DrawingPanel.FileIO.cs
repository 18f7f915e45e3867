/*
 * Reads and writes the panel's drawing data as XML. LoadZip extracts a zip archive into a folder,
 * passes the target XML file to Load, then deletes it. Save collects system and job info plus one
 * or more DataTables per element kind into a DataSet and writes it as indented Shift-JIS XML. Both
 * first run the same edition check, which shows a warning and returns without touching files when
 * the key is flagged invalid. A successful Save clears m_Changed and, by default, the undo and
 * redo stacks; failures surface as ApplicationException.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Text;                          //Encodingで使用する為
using System.Xml;                           //XmlTextWriterで使用する為
using System.IO.Compression;

namespace SYRALIO
{
    /// <summary>
    /// DrawingPanel のコントロール。
    /// </summary>
    public partial class DrawingPanel : System.Windows.Forms.PictureBox
    {
        #region ファイル入出力
        /// <summary>
        /// データ（図形）ファイルの読み込み（zip）
        /// </summary>
        /// <param name="fileName">読み込むファイル名</param>
        /// <param name="extractFileName">解凍後に読み込むファイル名（省略時は zip と同じフォルダの tmp.xml）</param>
        public void LoadZip(string fileName, string extractFileName = "")
        {
            // Any failure, including one thrown by Load, is rethrown as an ApplicationException
            // that carries only the original message.
            try
            {
                //製品使用化チェック
                if(DrawingPanel.Edition.ToUpper() != "TRIAL")
                {
                    // Only non-trial editions consult IsInvalid. When it is true a warning box
                    // appears and the method returns normally, so the caller gets no sign that
                    // nothing was loaded.
                    if (DrawingPanel.IsInvalid == true)
                    {
                        String m = "ﾗｲｾﾝｽｷｰが不正です。";
                        MessageBox.Show(m, "DrawingPnael", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                //読み込むフォルダ
                string folder = Path.GetDirectoryName(fileName);

                //読み込むファイル名
                string changeFileName = "tmp.xml";
                //読み込むファイルのパス
                string s = folder + "\\" + changeFileName;
                // An explicit path replaces both the file to load and the extraction folder.
                // Example: fileName C:\d\a.zip alone extracts into C:\d and loads C:\d\tmp.xml;
                // with extractFileName C:\e\x.xml, entries go into C:\e and x.xml is loaded.
                if (extractFileName != String.Empty)    //ファイルで指定する場合は変更
                {
                    s = extractFileName;                        //ファイル名で指定
                    folder = Path.GetDirectoryName(s);     //フォルダも変更
                }

                // A leftover file at the target path is removed first, so the later existence
                // check succeeds only if the archive itself supplied an entry of that name.
                if (File.Exists(s))
                {
                    File.Delete(s);
                }

                // Extracts every entry of the archive into the folder, overwriting files of the
                // same name. Entry names are decoded as Shift-JIS, which is only available once
                // CodePagesEncodingProvider is registered; otherwise GetEncoding throws.
                using (ZipArchive archive = ZipFile.Open(fileName, ZipArchiveMode.Read, Encoding.GetEncoding("shift_jis")))
                    foreach (ZipArchiveEntry entry in archive.Entries)
                        entry.ExtractToFile(Path.Combine(folder, entry.FullName), true);  //引数true：指定すると上書き保存する

                // If no entry matched the target name, nothing is loaded and the method ends
                // without an error.
                if (File.Exists(s))
                {
                    Load(s, false, false);
                }

                //xmlは消しとく
                if (File.Exists(s))
                {
                    // Only the loaded XML is removed here; any other extracted entries stay in the
                    // folder.
                    File.Delete(s);
                }
            }
            catch (System.Exception e)
            {
                throw new System.ApplicationException(e.Message);
            }
        }

        /// <summary>
        /// データ（図形）ファイルの保存
        /// </summary>
        public void Save(string fileName)
        {
            // Passes clearStack as true and isArgb as false, so this overload always empties the
            // undo and redo history.
            Save(fileName, true);
        }

        /// <summary>
        /// データ（図形）ファイルの保存
        /// </summary>
        public void Save(string fileName, Boolean clearStack, Boolean isArgb = false)
        {
            // Every table is declared before the try so the finally block can dispose whichever
            // ones were created before a failure; each stays null until its getter runs.
            DataSet dst = null;
            DataTable dtSys = null, dtJob = null;
            DataTable dtGridLine = null;
            DataTable dtBaseLine = null, dtBaseLineInfo = null;
            DataTable dtPt = null, dtPtInfo = null;
            DataTable dtLine=null, dtLineOpen=null, dtLineInfo=null;
            DataTable dtPline=null, dtPlinePt=null, dtPlineInfo=null;
            DataTable dtCircle=null, dtCircleInfo=null;
            DataTable dtArc=null, dtArcInfo=null;

            DataTable dtRect = null, dtRectInfo = null;
            DataTable dtPgon = null, dtPgonPt = null, dtPgonInfo = null;

            DataTable dtStr = null, dtStrInfo = null;
            DataTable dtDim = null, dtDimInfo = null;

            DataTable dtTbl = null, dtTblCol = null, dtTblText = null, dtTblHeaderText = null, dtTblMrg =null,dtTblInfo = null;

            FileStream fs = null;
			XmlTextWriter writer = null;


            // The early returns below are inside the try, so the finally block still runs and
            // finds every table null.
            try
            {
                //使用許諾のチェック
                if (DrawingPanel.Edition.ToUpper() != "TRIAL")
                {
                    if (DrawingPanel.IsInvalid == true)
                    {
                        String m = "ﾗｲｾﾝｽｷｰが不正です。";
                        MessageBox.Show(m, "DrawingPnael", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    //トライアル版の使用制限個数をオーバーしていたらエラー
                    if (NofObject > DrawingPanel.MaxObject)
                    {
                        // Trial editions skip the key check but refuse to save once NofObject
                        // exceeds MaxObject; with a limit of 100, 100 objects save and 101 do not.
                        // The return leaves the file and m_Changed untouched.
                        String m = "ﾄﾗｲｱﾙ版の上限ﾃﾞｰﾀ数を超えています。";
                        MessageBox.Show(m, "DrawingPnael", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                //データセット
                dst = new DataSet(m_ClassName);

                //
                //拡張情報を取ってから
                //

                dtSys = GetSystemInfo();
                dtJob = GetJobInfo();

                //
                //データテーブルを作ってから
                //
                dtGridLine = m_GridLines.GetProperties(isArgb);

                // Each collection supplies a properties table and, except grid lines, an info
                // table. Lines add open data, polylines and polygons add point tables, and
                // document tables add column, header text, text and merge tables. isArgb reaches
                // only GetProperties and GetOpens.
                dtBaseLine = m_BaseLines.GetProperties(isArgb);
                dtBaseLineInfo = m_BaseLines.GetInfo();

                dtPt = m_Points.GetProperties(isArgb);
                dtPtInfo = m_Points.GetInfo();

                dtLine = m_Lines.GetProperties(isArgb);
                dtLineOpen = m_Lines.GetOpens(isArgb);
                dtLineInfo = m_Lines.GetInfo();

                dtPline = m_Polylines.GetProperties(isArgb);
                dtPlinePt = m_Polylines.GetPoints();
                dtPlineInfo = m_Polylines.GetInfo();

                dtCircle = m_Circles.GetProperties(isArgb);
                dtCircleInfo = m_Circles.GetInfo();

                dtArc = m_Arcs.GetProperties(isArgb);
                dtArcInfo = m_Arcs.GetInfo();

                dtRect = m_Rectangles.GetProperties(isArgb);
                dtRectInfo = m_Rectangles.GetInfo();

                dtPgon = m_Polygons.GetProperties(isArgb);
                dtPgonPt = m_Polygons.GetPoints();
                dtPgonInfo = m_Polygons.GetInfo();

                dtStr = m_Strings.GetProperties(isArgb);
                dtStrInfo = m_Strings.GetInfo();

                dtDim = m_Dimensions.GetProperties(isArgb);
                dtDimInfo = m_Dimensions.GetInfo();

                dtTbl = m_Tables.GetProperties(isArgb);
                dtTblCol = m_Tables.GetColInfo();
                dtTblHeaderText = m_Tables.GetHeaderText();
                dtTblText = m_Tables.GetText();
                dtTblMrg = m_Tables.GetMergeInfo();
                dtTblInfo = m_Tables.GetInfo();



                //
                //データセットに加えて
                //
                dst.Tables.Add(dtSys);
                // The order of these Add calls fixes the order of the table elements in the
                // written XML. The DataSet name, m_ClassName, becomes the root element.
                dst.Tables.Add(dtJob);

                dst.Tables.Add(dtGridLine);
                dst.Tables.Add(dtBaseLine);
                dst.Tables.Add(dtBaseLineInfo);
                dst.Tables.Add(dtPt);
                dst.Tables.Add(dtPtInfo);
                dst.Tables.Add(dtLine);
                dst.Tables.Add(dtLineOpen);
                dst.Tables.Add(dtLineInfo);
                dst.Tables.Add(dtPline);
                dst.Tables.Add(dtPlinePt);
                dst.Tables.Add(dtPlineInfo);
                dst.Tables.Add(dtCircle);
                dst.Tables.Add(dtCircleInfo);
                dst.Tables.Add(dtArc);
                dst.Tables.Add(dtArcInfo);
                dst.Tables.Add(dtRect);
                dst.Tables.Add(dtRectInfo);
                dst.Tables.Add(dtPgon);
                dst.Tables.Add(dtPgonPt);
                dst.Tables.Add(dtPgonInfo);
                dst.Tables.Add(dtStr);
                dst.Tables.Add(dtStrInfo);
                dst.Tables.Add(dtDim);
                dst.Tables.Add(dtDimInfo);
                dst.Tables.Add(dtTbl);
                dst.Tables.Add(dtTblCol);
                dst.Tables.Add(dtTblHeaderText);
                dst.Tables.Add(dtTblText);
                dst.Tables.Add(dtTblMrg);
                dst.Tables.Add(dtTblInfo);

                //出力
                fs = new FileStream(fileName, FileMode.Create);
				// FileMode.Create above replaces any existing file. The encoding given here is
				// also the one named in the declaration that WriteStartDocument writes.
				writer = new XmlTextWriter(fs, Encoding.GetEncoding("Shift-JIS"));
				writer.Formatting = Formatting.Indented;

                //XMLデータ出力
				writer.WriteStartDocument();
				// No XmlWriteMode is given, so only the data rows are written, without an inline
				// schema.
				dst.WriteXml(writer);
                writer.Close();
                fs.Close();

                //trueの時だけ空にして、falseの時は空にしない（restart:falseの時に使用)
                if(clearStack)
                {
                // With clearStack false the undo and redo history survives the save; m_Changed is
                // reset below in both cases.
                m_UndoStack.Clear();
                m_RedoStack.Clear();
                }

                //保存したので
                m_Changed = false;
            }
            catch (System.Exception e)
            {
                // The class name is appended to the message, and the original exception is kept as
                // the inner exception. For example, a message X becomes X(ClassName.Save).
                string s = e.Message + "(" + ClassName + ".Save)";
                throw new System.ApplicationException(s, e);
            }
            finally
            {
                if (dst != null) dst.Dispose();
                // The system and job tables are only dropped from the local variables, not
                // disposed like the tables below.
                if (dtSys != null) dtSys = null;
                if (dtJob != null) dtJob = null;
                if (dtGridLine != null) dtGridLine.Dispose();
                if (dtBaseLine != null) dtBaseLine.Dispose();
                if (dtBaseLineInfo != null) dtBaseLineInfo.Dispose();
                if (dtPt != null) dtPt.Dispose();
                if (dtPtInfo != null) dtPtInfo.Dispose();
                if (dtLine != null) dtLine.Dispose();
                if (dtLineOpen != null) dtLineOpen.Dispose();
                if (dtLineInfo != null) dtLineInfo.Dispose();
                if (dtPline != null) dtPline.Dispose();
                if (dtPlinePt != null) dtPlinePt.Dispose();
                if (dtPlineInfo != null) dtPlineInfo.Dispose();
                if (dtCircle != null) dtCircle.Dispose();
                if (dtCircleInfo != null) dtCircleInfo.Dispose();
                if (dtArc != null) dtArc.Dispose();
                if (dtArcInfo != null) dtArcInfo.Dispose();

                if (dtRect != null) dtRect.Dispose();
                if (dtRectInfo != null) dtRectInfo.Dispose();
                if (dtPgon != null) dtPgon.Dispose();
                if (dtPgonPt != null) dtPgonPt.Dispose();
                if (dtPgonInfo != null) dtPgonInfo.Dispose();

                if (dtStr != null) dtStr.Dispose();
                if (dtStrInfo != null) dtStrInfo.Dispose();
                if (dtDim != null) dtDim.Dispose();
                if (dtDimInfo != null) dtDimInfo.Dispose();
                if (dtTbl != null) dtTbl.Dispose();
                if (dtTblCol != null) dtTblCol.Dispose();
                if (dtTblHeaderText != null) dtTblHeaderText.Dispose();
                if (dtTblText != null) dtTblText.Dispose();
                if (dtTblMrg != null) dtTblMrg.Dispose();
                if (dtTblInfo != null) dtTblInfo.Dispose();
                // The writer is closed here only if the success path did not already close it; the
                // stream is closed afterwards in either case.
                if (writer != null && writer.WriteState != WriteState.Closed) writer.Close();
				if (fs != null) fs.Close();
            }
        }
        #endregion
    }
}
