/*
 * Exercises the database layer against the account database that the host login names: the
 * Proc_*.sql procedures, called with the parameters the form builds, and the batch rules and
 * return codes of FormQGP.ExecuteSqlScript. The constructor runs before every test, checks the
 * login and points DbHelperSQL at that database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Xunit;

namespace K3QGPTool.Tests
{
    public class DataTests
    {
        public DataTests()
        {
            // CheckMts fills ConnectString, so it must succeed before the next line reads it.
            Assert.True(CRefHelpercs.CheckMts());
            // SqlConnection rejects OLE DB keywords such as Provider, so that exact substring is
            // dropped; if it is absent, nothing changes.
            DbHelperSQL.connectionString = CRefHelpercs.ConnectString.Replace("Persist Security Info=True;Provider=SQLOLEDB.1;", "");
        }

        /// <summary>
        /// Calls Proc_StartKFPeriod with the parameters that btnOK_Click builds from a grid row.
        /// </summary>
        public static int Start(int itemId, string batchNo, int stockId, int stockPlaceId, DateTime start, string period)
        {
            int auxPropId = 0;
            // The period is rounded up to whole days, so "30.2" gives 31, and the period date is
            // the start plus those 31 days.
            double KFPeriod = Math.Ceiling(float.Parse(period));
            IDataParameter[] prams = {
                new SqlParameter("@ItemID", itemId),
                new SqlParameter("@BatchNo", batchNo),
                new SqlParameter("@StockID", stockId),
                new SqlParameter("@SPID", stockPlaceId),
                new SqlParameter("@KFDate", start.ToString()),
                new SqlParameter("@KFPeriod", KFPeriod),
                new SqlParameter("@PeriodDate", start.AddDays(KFPeriod).ToShortDateString()),
                new SqlParameter("@AuxPropID", auxPropId),
            };
            int rows;
            DbHelperSQL.RunProcedure("Proc_StartKFPeriod", prams, out rows);
            return rows;
        }

        private static int RunScript(string text, out List<string> messages)
        {
            // ExecuteSqlScript reads a path, so the text goes through a temporary file.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            int result = 0;
            // Ui.Run collects any message box texts while the lambda keeps the return code.
            messages = Ui.Run(() => result = FormQGP.ExecuteSqlScript(file));
            File.Delete(file);
            return result;
        }

        [Fact]
        public void ProceduresChangeExactlyTheRowsTheyName()
        {
            foreach (string script in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Proc_*.sql"))
                Assert.Equal(1, FormQGP.ExecuteSqlScript(script));
            const string stock = "select FItemID, FStockID, FKFPeriod, FKFDate from ICInventory where FItemID = 102 order by FStockID";
            DateTime start = new DateTime(2026, 3, 1);

            // Only item 102 in stock 2 may change. The stock-1 record stays as it was, and item
            // 103 keeps its period of 180.
            Assert.Equal(3, Start(102, "", 2, 0, start, "30.2"));
            Assert.Equal("True|31", Ui.Query("select FISKFPeriod, FKFPeriod from t_ICItem where FItemID = 102").Single());
            // Query joins columns with '|', and a null becomes empty, so "102|1|0|" is a stock-1
            // row with period 0 and no date.
            Assert.Equal(new[] { "102|1|0|", "102|2|31|" + start }, Ui.Query(stock));
            Assert.Equal("31|" + start + "|" + start.AddDays(31), Ui.Query("select FKFPeriod, FKFDate, FPeriodDate from ICStockBillEntry where FItemID = 102").Single());
            Assert.Equal("180", Ui.Query("select FKFPeriod from t_ICItem where FItemID = 103").Single());

            int rows;
            // Item number 01.002 is item 102 here. Clearing it resets the item and both of its
            // stock records.
            DbHelperSQL.RunProcedure("Proc_ClearKFPeriod", new IDataParameter[] { new SqlParameter("@itemnumber", "01.002") }, out rows);
            Assert.Equal(4, rows);
            Assert.Equal("False|0", Ui.Query("select FISKFPeriod, FKFPeriod from t_ICItem where FItemID = 102").Single());
            Assert.Equal(new[] { "102|1|0|", "102|2|0|" }, Ui.Query(stock));

            DbHelperSQL.RunProcedure("CheckInventory", out rows);
            Assert.Equal(new[] { "102|1|0|", "102|2|0|" }, Ui.Query(stock));
        }

        [Fact]
        public void ScriptResultsAndLineRules()
        {
            List<string> messages;
            Assert.Equal(1, RunScript("-- select * from nothing_here\n/* select * from nothing_here */\nselect 1\nGO  \nselect 2\nGO\n", out messages));
            Assert.Empty(messages);
            // A failure in the first batch gives -2, and a failure after good batches gives -1.
            // Each failure shows one message carrying the database's error text.
            Assert.Equal(-2, RunScript("select * from nothing_here\n  GO\nselect 1\nGO\n", out messages));
            Assert.Single(messages);
            Assert.Equal(-1, RunScript("select 1\nGO\nselect 2\nGO\nselect * from nothing_here\nGO\n", out messages));
            Assert.Contains("no such table: nothing_here", Assert.Single(messages));
            Assert.Equal(-2, RunScript("select * from nothing_here\nGO\n", out messages));
            Assert.Single(messages);

            messages = Ui.Run(() => Assert.Equal(-1, FormQGP.ExecuteSqlScript("/no/such/Proc.sql")));
            Assert.Equal(new[] { "sql file not exists!" }, messages);
        }

        [Fact]
        public void WrongStatementReachesTheToolAsSqlException()
        {
            SqlException error = Assert.Throws<SqlException>(() => DbHelperSQL.ExecuteSql("update nothing_here set a = 1"));
            Assert.Contains("no such table: nothing_here", error.Message);
            Assert.Throws<SqlException>(() => Ui.Query("select * from nothing_here"));
        }
    }
}
