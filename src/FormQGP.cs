/*
 * Keeps the shelf-life setting of items in a SQL Server database up to date through a grid form.
 * At load it runs two SQL scripts named after the stored procedures that are called later. Rows
 * come from an Excel import, which is readExcel followed by a stock query in btnImport_Click, or
 * from typing an item number, which dataGridView1_CellEndEdit looks up. Each looked-up row keeps
 * database state in cell Tags: the item, stock and stock place IDs, and the shelf-life flag as it
 * was loaded. btnOK_Click compares each checkbox with its Tag and acts only on rows that changed.
 * A background worker, started when the form is shown, decides whether the activation button
 * appears, and btnOK_Click repeats that host and licence check before it writes anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Data;
using ExcelDataReader;

namespace K3QGPTool
{
    public partial class FormQGP : Form
    {
        /// <summary>
        /// Written by ShowHideActive on the background worker's thread and read only in
        /// backgroundWorker1_RunWorkerCompleted, after the work has finished. It is static, so
        /// every instance of the form shares it.
        /// </summary>
        public static bool _bShowActive = false;
        /// <summary>
        /// Is 1 while the last import found records or no import has run yet, and -1 after an
        /// import found none; btnOK_Click refuses to write while it is -1.
        /// </summary>
        public int DataFlag = 1;

        /// <summary>
        /// The shared DbHelperSQL connection string is set here, so every query and script in this
        /// form depends on the constructor having run first.
        /// </summary>
        public FormQGP()
       {
            this.InitializeComponent();

            // The connection string is built from CRefHelpercs.ConnectString with the OLE DB
            // keywords "Persist Security Info=True;Provider=SQLOLEDB.1;" removed, because
            // SqlClient does not accept a Provider keyword. Only that exact text, in that order,
            // is removed.
            DbHelperSQL.connectionString = CRefHelpercs.ConnectString.Replace("Persist Security Info=True;Provider=SQLOLEDB.1;", "");
        }  

        /// <summary>
        /// Both scripts are run on every load, before the user can press OK. Each script's result
        /// code is ignored; a missing file only shows a message box and returns -1.
        /// </summary>
        private void FormQGP_Load(object sender, EventArgs e)
        {
            string sqlFilePath = Application.StartupPath + "\\Proc_StartKFPeriod.sql";
            ExecuteSqlScript(sqlFilePath);
            sqlFilePath = Application.StartupPath + "\\Proc_ClearKFPeriod.sql";
            ExecuteSqlScript(sqlFilePath);
        }

        /// <summary>
        /// Runs on the background worker's thread, so it must not touch controls. It only sets the
        /// static flag, and RunWorkerCompleted applies that flag to the button. When the host does
        /// not answer the ping, the button is shown and nothing is logged.
        /// </summary>
        private void ShowHideActive()
        {
            if (InternetCheck.PingIpOrDomainName("k3service.kingdee.com"))
            {
                if (LicenseHelper.CheckCloudShieldRight())
                {
                    _bShowActive = false;

                    FormQGP.WriteLog("不显示" + DateTime.Now.ToString());
                }
                else
                {
                    _bShowActive = true;

                    FormQGP.WriteLog("显示" + DateTime.Now.ToString());
                }
            }
            else
                _bShowActive = true;
        
        }

        /// <summary>
        /// Appends one timestamped line to a log file under the application folder. Logs are
        /// grouped by month in a six-digit year-and-month folder and by day in a file named rizhi
        /// plus the two-digit day, for example rizhi05.log. It is static and is called from the
        /// worker thread.
        /// </summary>
        public static void WriteLog(string strLog)
        {
            // 日志存放文件夹路径
            string dirFile;
          
                // The folder is created on first use each month, so a new month starts a new
                // folder without any setup.
                dirFile = System.AppDomain.CurrentDomain.BaseDirectory + DateTime.Now.ToString("yyyyMM");
                // 日志文件路径
                string writeFile = "rizhi" + DateTime.Now.ToString("dd") + ".log";
                writeFile = dirFile + "\\" + writeFile;

                // 如果日志文件夹不存在，则创建
                if (!Directory.Exists(dirFile))
                    Directory.CreateDirectory(dirFile);


                // 文件流信息
                FileStream fs;
                // 如果日志文件不存在，则创建；否则在日志文件中续写
                if (File.Exists(writeFile))
                    fs = new FileStream(writeFile, FileMode.Append, FileAccess.Write);
                else
                    fs = new FileStream(writeFile, FileMode.Create, FileAccess.Write);

                StreamWriter sWriter = new StreamWriter(fs);
                // The timestamp uses dashes between hours, minutes and seconds, not colons. The
                // writer is closed before the stream, so buffered text is flushed on every call.
                sWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + "   ---   " + strLog);
                sWriter.Close();
                fs.Close();
        }

        /// <summary>
        /// 执行安装数据库过程的sql脚本
        /// </summary>
        /// <returns>全部成功返回1，没有执行语句返回0，部分失败返回-1，全部失败返回-2</returns>
        public static int ExecuteSqlScript(string sqlFile)
        {
            // Reads the file line by line and builds batches of SQL, each ended by a GO line or by
            // the end of the file. Each batch runs through DbHelperSQL.ExecuteSql, and a failing
            // batch shows its text and error but does not stop the batches after it.
            int result = -1;
            int successCount = 0;
            int failCount = 0;

            if (!File.Exists(sqlFile))
            {
                MessageBox.Show("sql file not exists!");
                return -1;
            }

            using (StreamReader sr = new StreamReader(sqlFile))
            {
                String line;
                char[] charArr = { ' ' };
                string CRLF = "\r\n";
                string PREFIX_SLASH = "/";
                string PREFIX_MINUS = "-";
                string strSql = string.Empty;

                // The loop runs one extra pass after the last line while a batch is still pending,
                // so text with no closing GO still runs.
                while ((line = sr.ReadLine()) != null || strSql != String.Empty)
                {
                    // The end of the file ends the last batch as a GO line would.
                    if (line == null)
                        line = "GO";
                    // Any line starting with / or - is dropped whole, including a line inside a
                    // block comment, so only line-level comments are recognized. Leading spaces
                    // keep a line from being dropped.
                    if (line.StartsWith(PREFIX_SLASH) || line.StartsWith(PREFIX_MINUS))
                    {
                        continue;
                    }
                    line = line.TrimEnd(charArr);

                    // Only trailing spaces are trimmed. GO in any letter case ends a batch, but an
                    // indented GO stays part of the SQL text.
                    if (line.ToUpper() == "GO")
                    {
                        try
                        {
                            // The counter goes up before the batch runs, so it counts every batch
                            // tried, failed ones included. Three batches with one failure end with
                            // successCount 3 and failCount 1.
                            successCount++;
                            DbHelperSQL.ExecuteSql(strSql);
                        }
                        catch (Exception ex)
                        {
                            failCount++;
                            MessageBox.Show(strSql + CRLF + ex.Message);
                        }
                        strSql = String.Empty;
                    }
                    else
                    {
                        // Blank lines before any SQL leave strSql empty and are skipped. Once text
                        // exists, each line, blank ones included, is followed by CRLF.
                        strSql += line;
                        if (strSql.Length > 0)
                            strSql += CRLF;
                        else
                            continue;
                    }
                }
            }

            // With attempts counted in successCount, all batches failing makes the two counts
            // equal, which gives -2. Some failures give -1, and an empty or all-comment file gives
            // 0.
            if (successCount > 0 && failCount == 0) result = 1;
            if (successCount == 0 && failCount == 0) result = 0;
            else if (successCount > failCount && failCount > 0) result = -1;
            else if (successCount == failCount) result = -2;
           
            return result;
        }

        /// <summary>
        /// This applies the grid to the database. It needs the validation host to answer and the
        /// licence check to pass. It is refused while DataFlag is -1, which is set when an import
        /// finds no stock records, until an import finds some.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try 
            {
                int rowsAffected;
                // The host check and the licence check both come before any change to the
                // database. If the host cannot be reached, nothing is written.
                if (InternetCheck.PingIpOrDomainName("k3service.kingdee.com"))
                {
                    if (!LicenseHelper.CheckCloudShieldRight())
                    {
                        frmBuySrv frm = new frmBuySrv();
                        frm.ShowDialog();
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("检测到当前机器无法访问验证服务器，请联网后再重试！", "青禾提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // DataFlag is checked only after the licence check, so the licence dialog can
                // appear even when the data would be refused.
                if (DataFlag == -1)
                {
                    MessageBox.Show("导入或输入的数据异常，请查看提示信息！", "青禾提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                txtLog.Clear();
                txtLog.AppendText("[" + DateTime.Now.ToString() + "]------------开始执行-------------\r\n\r\n");
                // The button is disabled for the whole loop and enabled again on both the normal
                // path and the exception path. The work runs on the UI thread, so the log shows up
                // as it is appended.
                btnOK.Enabled = false;

                if (dataGridView1.Rows.Count >= 1)
                {
                    bool needReCheck = false;
                    string strNumber = "";

                    for (int i = 0; i < dataGridView1.Rows.Count; i++)
                    {
                        // Rows without an item number, such as spare rows added after a lookup,
                        // are skipped before any Tag is read.
                        if (dataGridView1["ItemNumber", i].Value == null)
                            continue;

                        strNumber = dataGridView1["ItemNumber", i].Value.ToString();
                        if(strNumber == "") 
                            continue;
                        
                        // The Tag holds the flag as loaded from the database and the Value holds
                        // the checkbox state. Their string forms are compared, so True against
                        // True means no change. Each row reaching this line needs the Tag set by a
                        // lookup in btnImport_Click or dataGridView1_CellEndEdit.
                        if (dataGridView1["KFFlag", i].Value.ToString() != dataGridView1["KFFlag", i].Tag.ToString())
                        {
                            if (dataGridView1["KFFlag", i].Value.ToString() == "True")
                            {
                                // The IDs come from Tags that the lookups filled from database
                                // columns. The stock and stock place IDs are isnull(...,0) in the
                                // query, so an item with no stock record passes 0. AuxPropID stays
                                // 0 when ItemName has no Tag.
                                int ItemID = (int)dataGridView1["ItemNumber", i].Tag;
                                int AuxPropID = 0;
                                if (dataGridView1["ItemName", i].Tag != null)
                                    AuxPropID = (int)dataGridView1["ItemName", i].Tag;
                                string BatchNo = dataGridView1["BatchNo", i].Value.ToString();
                                int StockID = (int)dataGridView1["StockName", i].Tag;
                                int StockPlaceID = (int)dataGridView1["StockPlaceName", i].Tag;
                                string KFDate = dataGridView1["StartDate", i].Value.ToString();
                                // The period is rounded up to whole days in the same way as the
                                // EndDate calculation: a period of 10.5 sends 11. The cell must
                                // hold a number, because float.Parse throws otherwise and the
                                // catch below ends the whole run.
                                double KFPeriod = Math.Ceiling(float.Parse(dataGridView1["KFPeriod", i].Value.ToString()));
                                string PeriodDate = dataGridView1["EndDate", i].Value.ToString();

                                // Switching on passes the row's batch, stock, stock place, start
                                // date, period and computed end date, so it acts on one stock
                                // record.
                                string ProcedureName = "Proc_StartKFPeriod";
                                IDataParameter[] prams ={   
                                                         new SqlParameter("@ItemID",ItemID),
                                                         new SqlParameter("@BatchNo",BatchNo),
                                                         new SqlParameter("@StockID",StockID),
                                                         new SqlParameter("@SPID",StockPlaceID),
                                                         new SqlParameter("@KFDate",KFDate),
                                                         new SqlParameter("@KFPeriod",KFPeriod),
                                                         new SqlParameter("@PeriodDate",PeriodDate),
                                                         new SqlParameter("@AuxPropID",AuxPropID),
                                                     };

                                txtLog.AppendText("[" + DateTime.Now.ToString() + "]正在启用物料【" + strNumber + "】保质期管理...\r\n\r\n");
                                DbHelperSQL.RunProcedure(ProcedureName, prams, out rowsAffected);
                            }
                            else
                            {
                                // Switching off sends only the item number, so every changed row
                                // of the same item calls the procedure again with the same
                                // argument.
                                string ProcedureName = "Proc_ClearKFPeriod";
                                IDataParameter[] prams ={
                                                         new SqlParameter("@itemnumber",strNumber)
                                                     };

                                txtLog.AppendText("[" + DateTime.Now.ToString() + "]正在反启用物料【" + strNumber + "】保质期管理...\r\n\r\n");
                                DbHelperSQL.RunProcedure(ProcedureName, prams, out rowsAffected);
                            }
                            needReCheck = true;
                        }
                        else
                        {
                            txtLog.AppendText("物料【" + strNumber + "】没有修改保质期参数。\r\n\r\n");
                        }
                    }

                    // Inventory is re-checked once, after all rows, and only if at least one row's
                    // flag changed.
                    if (needReCheck)
                    {
                        txtLog.AppendText("[" + DateTime.Now.ToString() + "]正在重新校对库存...\r\n\r\n");
                        DbHelperSQL.RunProcedure("CheckInventory", out rowsAffected);
                    }
                }

                btnOK.Enabled = true;
                txtLog.AppendText("[" + DateTime.Now.ToString() + "]------------执行完成-------------\r\n\r\n");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                btnOK.Enabled = true;
            }
        }

        /// <summary>
        /// The grid is replaced by the chosen workbook. One query for all listed numbers then fills
        /// IDs, names and flags, and updates quantities for rows that match a stock record. Records
        /// that match no row are added as new rows.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            openFileDialog1.Title = "请选择Excel文件";
            openFileDialog1.Filter="(*.xls)|*.xls|(*.xlsx)|*.xlsx";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                   
                readExcel(openFileDialog1.FileName);

                // Builds a quoted list for the IN clause, with quotes inside numbers doubled.
                // Numbers A and B grow the text to 'A','B',' and the trailing ,' is then cut,
                // which leaves 'A','B'.
                string strMaterial = "'";
                if (dataGridView1.Rows.Count >= 1)
                {
                    for (int i = 0; i < dataGridView1.Rows.Count; i++)
                    {
                        if (dataGridView1["ItemNumber", i].Value == null)
                            continue;

                        // EndDate is filled before the query, from the sheet's period and start
                        // date, using the same rounding-up rule as dataGridView1_CellEndEdit. A
                        // value that does not parse leaves EndDate as the sheet had it.
                        if (dataGridView1["KFPeriod", i].Value != null && dataGridView1["KFPeriod", i].Value.ToString() != ""
                         && dataGridView1["StartDate", i].Value != null && dataGridView1["StartDate", i].Value.ToString() != "")
                        {
                            DateTime dStart, dEnd;
                            float dPeriod;
                            if (float.TryParse(dataGridView1["KFPeriod", i].Value.ToString(), out dPeriod) && DateTime.TryParse(dataGridView1["StartDate", i].Value.ToString(), out dStart))
                            {
                                dEnd = dStart.AddDays(Math.Ceiling(dPeriod));
                                dataGridView1["EndDate", i].Value = dEnd.ToShortDateString();
                            }
                        }

                        strMaterial = strMaterial + dataGridView1["ItemNumber", i].Value.ToString().Replace("'", "''") + "','";
                    }

                    // A length of 1 means only the opening quote was added, so no row had a number
                    // and no query is sent.
                    if (strMaterial.Length > 1)
                    {
                        if (strMaterial.Substring(strMaterial.Length - 2, 2) == ",'")
                        {
                            strMaterial = strMaterial.Substring(0, strMaterial.Length - 2);
                        }

                        // The inventory and location joins are left joins, so a listed item with
                        // no stock still returns one record with null stock columns. No records
                        // come back only when none of the numbers exists in t_ICItem.
                        string strSql = @"select t1.FItemID,t1.FNumber,t1.FName,t1.FISKFPeriod,t1.FBatchManager,t1.FKFPeriod,t2.FBatchNo,t2.FKFDate,
                                                        t2.FKFPeriod as FKFPeriod2,t2.FQty,t3.FName as FStockName,t4.FName as FStockPlaceName,
                                                        isnull(t2.FStockID,0) as FStockID,isnull(t2.FStockPlaceID,0) as FStockPlaceID,t2.FAuxPropid
                                            from t_ICItem t1 
                                            left join ICInventory t2 on t1.FItemID=t2.FItemID 
                                            left join t_Stock t3 on t2.FStockID=t3.FItemID 
                                            left join t_StockPlace t4 on t2.FStockPlaceID=t4.FSPID
                                            where t1.FNumber in (" + strMaterial + ")";
                        using (SqlDataReader reader = DbHelperSQL.ExecuteReader(strSql))
                        {
                            LogerHelper.CreateLogTxt(strSql);
                            // A successful import clears a -1 left by an earlier one.
                            if (reader.HasRows)
                            {
                                DataFlag = 1;
                                while (reader.Read())
                                {
                                    // Each record can update several rows. hasFind decides only
                                    // whether the record must also be appended as a new row.
                                    bool hasFind = false;
                                    for (int i = 0; i < dataGridView1.Rows.Count; i++)
                                    {
                                        if (dataGridView1["ItemNumber", i].Value == null)
                                            continue;

                                        // A row matches when number, stock name and stock place
                                        // agree, with an empty place on either side treated as the
                                        // same placeholder, and when the row's ItemName Tag is 0,
                                        // which readExcel sets to mean any auxiliary property, or
                                        // equals the record's. After the first match the Tag holds
                                        // the record's auxiliary property, so later records match
                                        // that row only with the same one.
                                        if (dataGridView1["ItemNumber", i].Value.ToString() == (reader["FNumber"] == null ? "" : reader["FNumber"].ToString())
                                            && ((dataGridView1["StockName", i].Value == null ? "" : dataGridView1["StockName", i].Value.ToString()) == (reader["FStockName"] == null ? "" : reader["FStockName"].ToString()))
                                            && ((dataGridView1["StockPlaceName", i].Value == null || dataGridView1["StockPlaceName", i].Value.ToString() == "") ? "*" : dataGridView1["StockPlaceName", i].Value.ToString()) == (reader["FStockPlaceName"] is DBNull ? "*" : reader["FStockPlaceName"].ToString())
                                            && (dataGridView1["ItemName", i].Tag.ToString() == "0" || dataGridView1["ItemName", i].Tag.ToString() == reader["FAuxPropid"].ToString()))
                                        {
                                            // The IDs and loaded flags are written on every match,
                                            // even when the batch check below then finds no batch
                                            // match, so a row's Tags come from the last matching
                                            // record.
                                            dataGridView1["StockName", i].Tag = reader["FStockID"];
                                            dataGridView1["StockPlaceName", i].Tag = reader["FStockPlaceID"];
                                            dataGridView1["ItemNumber", i].Tag = reader["FItemID"];
                                            dataGridView1["ItemName", i].Value = reader["FName"];
                                            dataGridView1["ItemName", i].Tag = reader["FAuxPropid"];
                                            dataGridView1["KFFlag", i].Value = reader["FISKFPeriod"];
                                            dataGridView1["KFFlag", i].Tag = reader["FISKFPeriod"];
                                            dataGridView1["IsBatch", i].Value = reader["FBatchManager"];
                                            dataGridView1["IsBatch", i].Tag = reader["FBatchManager"];

                                            // For batch-managed items a row counts as found only
                                            // if it names a batch and that batch equals the
                                            // record's. Rows with an empty batch never count as
                                            // found.
                                            if (reader["FBatchManager"].ToString() == "True")
                                            {
                                                if (dataGridView1["BatchNo", i].Value.ToString() != "" && dataGridView1["BatchNo", i].Value.ToString() == reader["FBatchNo"].ToString())
                                                {
                                                    hasFind = true;

                                                    if (dataGridView1["InventoryQty", i].Value.ToString() != reader["FQty"].ToString())
                                                    {
                                                        dataGridView1["InventoryQty", i].Value = reader["FQty"];
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                hasFind = true;

                                                if (dataGridView1["InventoryQty", i].Value.ToString() != reader["FQty"].ToString())
                                                {
                                                    dataGridView1["InventoryQty", i].Value = reader["FQty"];
                                                }
                                            }
                                        }
                                    }

                                    // An unmatched record becomes a new row filled only from the
                                    // database. Its EndDate is not computed here, and the user is
                                    // told to check it and delete rows that are not needed.
                                    if (!hasFind)
                                    {
                                        dataGridView1.Rows.Add(1);
                                        // Mono's GetLastRow(DataGridViewElementStates.None) answers -1.
                                        int rowIdx = dataGridView1.Rows.Count - 1;
                                        dataGridView1["ItemNumber", rowIdx].Value = reader["FNumber"];
                                        dataGridView1["ItemNumber", rowIdx].Tag = reader["FItemID"];
                                        dataGridView1["ItemName", rowIdx].Value = reader["FName"];
                                        dataGridView1["ItemName", rowIdx].Tag = reader["FAuxPropid"];
                                        dataGridView1["KFFlag", rowIdx].Value = reader["FISKFPeriod"];
                                        dataGridView1["KFFlag", rowIdx].Tag = reader["FISKFPeriod"];
                                        dataGridView1["IsBatch", rowIdx].Value = reader["FBatchManager"];
                                        dataGridView1["IsBatch", rowIdx].Tag = reader["FBatchManager"];
                                        dataGridView1["BatchNo", rowIdx].Value = reader["FBatchNo"];
                                        dataGridView1["StockName", rowIdx].Value = reader["FStockName"];
                                        dataGridView1["StockName", rowIdx].Tag = reader["FStockID"];
                                        dataGridView1["StockPlaceName", rowIdx].Value = reader["FStockPlaceName"];
                                        dataGridView1["StockPlaceName", rowIdx].Tag = reader["FStockPlaceID"];
                                        dataGridView1["InventoryQty", rowIdx].Value = reader["FQty"];
                                        dataGridView1["KFPeriod", rowIdx].Value = reader["FKFPeriod"];
                                        dataGridView1["StartDate", rowIdx].Value = reader["FKFDate"];
                                        txtLog.AppendText("查询到的物料" + reader["FNumber"] + "即时库存记录与导入的信息不匹配，已添加该即时库存记录，请确认并删除无效记录！\r\n\r\n");
                                    }
                                }
                            }
                            else
                            {
                                MessageBox.Show("根据导入的物料编码没有查询到相应即时库存记录，请确认登录账套及物料编码是否正确！");
                                txtLog.AppendText("根据导入的物料编码没有查询到相应即时库存记录，请确认登录账套及物料编码是否正确！\r\n\r\n");
                                // The next import that finds stock records sets DataFlag back to 1.
                                DataFlag = -1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the grid from the first worksheet. Its first row holds titles; a column whose
        /// title is a grid column's header text fills that column. Rows with no item number are
        /// skipped.
        /// </summary>
        private void readExcel(string fileName)
        {
            // Rows.Clear runs before the file is opened, so any earlier rows are gone even if the
            // file has no header row. ExcelReaderFactory.CreateReader picks the .xls or .xlsx
            // reader from the file's content.
            dataGridView1.Rows.Clear();
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                // An empty first sheet leaves the grid empty.
                if (!reader.Read())
                    return;

                // Holds one entry per sheet column, in sheet order: the grid column whose header
                // equals the title, or null for a title that matches none. Null entries are
                // skipped when rows are copied.
                List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
                for (int c = 0; c < reader.FieldCount; c++)
                {
                    string title = Convert.ToString(reader.GetValue(c)).Trim();
                    DataGridViewColumn column = null;
                    foreach (DataGridViewColumn gridColumn in dataGridView1.Columns)
                    {
                        if (gridColumn.HeaderText == title)
                            column = gridColumn;
                    }
                    columns.Add(column);
                }

                // Without a column titled like the ItemNumber header, the index is -1 and no data
                // rows are read.
                int numberIdx = columns.IndexOf(ItemNumber);
                while (numberIdx >= 0 && reader.Read())
                {
                    if (Convert.ToString(reader.GetValue(numberIdx)).Trim() == "")
                        continue;

                    // Every text cell of the new row is set to an empty string first, so later
                    // ToString calls on cells the sheet did not fill do not meet null. Checkbox
                    // cells stay null until a lookup fills them.
                    int rowIdx = dataGridView1.Rows.Add();
                    foreach (DataGridViewColumn gridColumn in dataGridView1.Columns)
                    {
                        if (gridColumn is DataGridViewTextBoxColumn)
                            dataGridView1[gridColumn.Index, rowIdx].Value = "";
                    }
                    for (int c = 0; c < columns.Count; c++)
                    {
                        if (columns[c] != null)
                            dataGridView1[columns[c].Index, rowIdx].Value = Convert.ToString(reader.GetValue(c)).Trim();
                    }
                    // A Tag of 0 lets the import's matching step accept any auxiliary property for
                    // this row.
                    dataGridView1["ItemName", rowIdx].Tag = 0;
                }
            }
        }

        /// <summary>
        /// The new row has no Tags, so it needs an item number typed in and looked up by
        /// dataGridView1_CellEndEdit before btnOK_Click can use it.
        /// </summary>
        private void btnAddRow_Click(object sender, EventArgs e)
        {
            dataGridView1.Rows.Add(1);
        }

        private void btnDelRow_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = dataGridView1.CurrentRow;
            // CurrentRow is null when the grid is empty, and the new-row placeholder cannot be
            // removed.
            if (row != null && !row.IsNewRow)
            {
                dataGridView1.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Header clicks have RowIndex -1 and are ignored. Clicking the batch checkbox only shows a
        /// message, because batch settings are not maintained here.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (dataGridView1.Columns[e.ColumnIndex].Name == "IsBatch")
                {
                    MessageBox.Show("对不起，暂不支持批次启用维护！");
                }
            }
        }

        /// <summary>
        /// A finished edit of the item number fills the row, and more rows if needed, from the
        /// database. A finished edit of the period or start date recomputes EndDate for that row.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (dataGridView1.Columns[e.ColumnIndex].Name == "ItemNumber")
                {
                    if (dataGridView1["ItemNumber", e.RowIndex].Value == null)
                        return;

                    string FNumber = dataGridView1["ItemNumber", e.RowIndex].Value.ToString();
                    if (FNumber != "")
                    {
                        // This query does not select the auxiliary property, so rows filled here
                        // keep whatever ItemName Tag they had, and btnOK_Click then passes 0 for
                        // them. Quotes in the number are doubled before it is placed in the SQL
                        // text.
                        string strSql = @"select t1.FItemID,t1.FNumber,t1.FName,t1.FISKFPeriod,t1.FBatchManager,t1.FKFPeriod,t2.FBatchNo,t2.FKFDate,
                                                    t2.FKFPeriod as FKFPeriod2,t2.FQty,t3.FName as FStockName,t4.FName as FStockPlaceName,
                                                    isnull(t2.FStockID,0) as FStockID,isnull(t2.FStockPlaceID,0) as FStockPlaceID
                                            from t_ICItem t1 
                                            left join ICInventory t2 on t1.FItemID=t2.FItemID 
                                            left join t_Stock t3 on t2.FStockID=t3.FItemID 
                                            left join t_StockPlace t4 on t2.FStockPlaceID=t4.FSPID
                                            where t1.FNumber='" + FNumber.Replace("'", "''") + "'";//自由项暂时用不到，忽略
                        using (SqlDataReader reader = DbHelperSQL.ExecuteReader(strSql))
                        {
                            if (reader.HasRows)
                            {
                                int i = 0;
                                // Each stock record fills the next row down, starting at the edited
                                // row. The first record adds one spare row at the end of the grid;
                                // each later record gets a row inserted for it, so the rows below move
                                // down. With two records, rows r and r+1 are filled.
                                while (reader.Read())
                                {
                                    if (i > 0)
                                    {
                                        dataGridView1.Rows.Insert(e.RowIndex + i, 1);
                                        dataGridView1["ItemNumber", e.RowIndex + i].Value = FNumber;
                                    }

                                    dataGridView1["ItemNumber", e.RowIndex + i].Tag = reader["FItemID"];
                                    dataGridView1["ItemName", e.RowIndex + i].Value = reader["FName"];
                                    dataGridView1["KFFlag", e.RowIndex + i].Value = reader["FISKFPeriod"];
                                    dataGridView1["KFFlag", e.RowIndex + i].Tag = reader["FISKFPeriod"];
                                    dataGridView1["IsBatch", e.RowIndex + i].Value = reader["FBatchManager"];
                                    dataGridView1["IsBatch", e.RowIndex + i].Tag = reader["FBatchManager"];
                                    dataGridView1["KFPeriod", e.RowIndex + i].Value = reader["FKFPeriod"];
                                    dataGridView1["BatchNo", e.RowIndex + i].Value = reader["FBatchNo"];
                                    dataGridView1["StartDate", e.RowIndex + i].Value = reader["FKFDate"];
                                    dataGridView1["StockName", e.RowIndex + i].Value = reader["FStockName"];
                                    dataGridView1["StockName", e.RowIndex + i].Tag = reader["FStockID"];
                                    dataGridView1["StockPlaceName", e.RowIndex + i].Value = reader["FStockPlaceName"];
                                    dataGridView1["StockPlaceName", e.RowIndex + i].Tag = reader["FStockPlaceID"];
                                    dataGridView1["InventoryQty", e.RowIndex + i].Value = reader["FQty"];

                                    // EndDate for looked-up rows comes from the database period
                                    // and date. A record without stock has null values there,
                                    // whose ToString is empty, so EndDate is left unset.
                                    if (reader["FKFPeriod"] != null && reader["FKFPeriod"].ToString() != "" && reader["FKFDate"] != null && reader["FKFDate"].ToString() != "")
                                    {
                                        DateTime dStart, dEnd;
                                        float dPeriod;
                                        if (float.TryParse(reader["FKFPeriod"].ToString(), out dPeriod) && DateTime.TryParse(reader["FKFDate"].ToString(), out dStart))
                                        {
                                            dEnd = dStart.AddDays(Math.Ceiling(dPeriod));
                                            dataGridView1["EndDate", e.RowIndex + i].Value = dEnd.ToShortDateString();
                                        }
                                    }
                                    if (i == 0)
                                        dataGridView1.Rows.Add(1);
                                    i++;
                                }
                            }
                            else
                            {
                                MessageBox.Show("该物料编码不存在，请重新输入！");
                            }
                        }
                    }
                }

                // Rows added by the lookup above do not pass through here. This branch handles
                // only the cell the user edited.
                if (dataGridView1.Columns[e.ColumnIndex].Name == "KFPeriod" || dataGridView1.Columns[e.ColumnIndex].Name == "StartDate")
                {
                    if (dataGridView1["KFPeriod", e.RowIndex].Value != null && dataGridView1["KFPeriod", e.RowIndex].Value.ToString() != ""
                     && dataGridView1["StartDate", e.RowIndex].Value != null && dataGridView1["StartDate", e.RowIndex].Value.ToString() != "")
                    {
                        DateTime dStart, dEnd;
                        float dPeriod;
                        // The end date is the start date plus the period rounded up to whole days:
                        // a period of 30.2 adds 31 days. If either value does not parse, EndDate
                        // keeps its old text.
                        if (float.TryParse(dataGridView1["KFPeriod", e.RowIndex].Value.ToString(), out dPeriod) && DateTime.TryParse(dataGridView1["StartDate", e.RowIndex].Value.ToString(), out dStart))
                        {
                            dEnd = dStart.AddDays(Math.Ceiling(dPeriod));
                            dataGridView1["EndDate", e.RowIndex].Value = dEnd.ToShortDateString();
                        }
                    }
                }
            }
        }  

        /// <summary>
        /// Runs the same host and licence checks as btnOK_Click but never writes data. With the
        /// licence already present it only says so.
        /// </summary>
        private void btnActive_Click(object sender, EventArgs e)
        {
            if (InternetCheck.PingIpOrDomainName("k3service.kingdee.com"))
            {
                if (!LicenseHelper.CheckCloudShieldRight())
                {
                    frmBuySrv frm = new frmBuySrv();
                    frm.ShowDialog();
                }
                else
                    MessageBox.Show("您已购买了云盾特权，不需要再次激活！", "青禾提示",
                  MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show("检测到当前机器无法访问验证服务器，请联网后再重试！", "青禾提示",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        /// <summary>
        /// The ping and licence check run here, off the UI thread, so a slow host does not freeze
        /// the form.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            ShowHideActive();
        }

        /// <summary>
        /// Runs on the UI thread once DoWork has returned, so it can set Visible from the flag that
        /// DoWork wrote.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnActive.Visible = _bShowActive;
        }

        /// <summary>
        /// Only checks the boxes. The database changes when btnOK_Click runs, and only for rows
        /// whose new value differs from the loaded Tag.
        /// </summary>
        private void btnSelectBzq_Click(object sender, EventArgs e)
        {
            if (dataGridView1.Rows.Count >= 1)
            {
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    dataGridView1["KFFlag", i].Value = true;
                }
            }
        }

        /// <summary>
        /// Only unchecks the boxes. btnOK_Click then runs the clearing procedure for each row that
        /// was loaded as enabled.
        /// </summary>
        private void btnUnSelectBzq_Click(object sender, EventArgs e)
        {
            if (dataGridView1.Rows.Count >= 1)
            {
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    dataGridView1["KFFlag", i].Value = false;
                }
            }
        }

        /// <summary>
        /// The worker starts only after the form is on screen, so the activation button can appear
        /// a little after the form does.
        /// </summary>
        private void FormQGP_Shown(object sender, EventArgs e)
        {
            backgroundWorker1.RunWorkerAsync();
      
        }
    }
}
