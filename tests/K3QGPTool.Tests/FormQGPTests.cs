/*
 * Drives FormQGP through Ui: loading, typing into the grid, the row and selection buttons, the
 * batch notice, and apply and activate while offline. Each test opens its own form and then reads
 * the cells' Value and Tag, the log box and the database.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace K3QGPTool.Tests
{
    public class FormQGPTests
    {
        /// <summary>
        /// The refusal that btnOK and btnActive show in these tests.
        /// </summary>
        private const string Offline = "检测到当前机器无法访问验证服务器，请联网后再重试！";

        [Fact]
        public void LoadInstallsBothProceduresEveryTime()
        {
            // OpenForm asserts that no message box appeared, so the second load must succeed just
            // like the first.
            for (int load = 0; load < 2; load++)
            {
                using (Ui.OpenForm())
                {
                }
            }
            int rows;
            // Both procedures must exist afterwards: an unknown item number and item -1 each
            // change no rows.
            DbHelperSQL.RunProcedure("Proc_ClearKFPeriod", new[] { new System.Data.SqlClient.SqlParameter("@itemnumber", "none") }, out rows);
            Assert.Equal(0, rows);
            Assert.Equal(0, DataTests.Start(-1, "", 0, 0, DateTime.Today, "1"));
        }

        [Fact]
        public void TypedItemNumberFillsOneRowPerStockRecord()
        {
            using (FormQGP form = Ui.OpenForm())
            {
                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridView1");
                // With one pooled connection, an edit that left its reader open would fail the next.
                DbHelperSQL.connectionString += ";Max Pool Size=1;Connect Timeout=2";
                Ui.Click(form, "btnAddRow");
                // Item 01.001 has two stock-1 batches, so rows 0 and 1 are filled, one per record,
                // and a third row follows.
                Assert.Empty(Ui.Edit(form, "ItemNumber", 0, "01.001"));

                Assert.Equal(3, grid.Rows.Count);
                // The batches come in no fixed order, so they are sorted before comparing.
                Assert.Equal(new[] { "B001|100", "B002|50" }, Enumerable.Range(0, 2)
                    .Select(i => grid["BatchNo", i].Value + "|" + grid["InventoryQty", i].Value).OrderBy(s => s));
                for (int i = 0; i < 2; i++)
                {
                    Assert.Equal("01.001", grid["ItemNumber", i].Value);
                    // The ids travel in the cells' Tag: item 101, stock 1 and place 0.
                    Assert.Equal(101, (int)grid["ItemNumber", i].Tag);
                    Assert.Equal("原料仓", grid["StockName", i].Value);
                    Assert.Equal(1, (int)grid["StockName", i].Tag);
                    Assert.Equal(0, (int)grid["StockPlaceName", i].Tag);
                    Assert.Equal(false, grid["KFFlag", i].Value);
                    Assert.Equal(true, grid["IsBatch", i].Tag);
                }

                Assert.Empty(Ui.Edit(form, "ItemNumber", 2, "02.001"));
                Assert.Equal("A01", grid["StockPlaceName", 2].Value);
                // The end date is counted 180 days on from the start and kept as short date text.
                Assert.Equal(new DateTime(2026, 6, 1).AddDays(180).ToShortDateString(), grid["EndDate", 2].Value);

                // An unknown number gives one message box, and the typed text stays, as the last
                // assert shows.
                Assert.Equal(new[] { "该物料编码不存在，请重新输入！" }, Ui.Edit(form, "ItemNumber", 3, "99.999"));

                // Typed again above filled rows, the item's two records push those rows down.
                Assert.Empty(Ui.Edit(form, "ItemNumber", 1, "01.001"));
                // Retyped row 1 takes the first record and gets the second inserted below it, so
                // the later rows move down by one.
                Assert.Equal(new[] { "01.001", "01.001", "01.001", "02.001", "99.999", null }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ItemNumber"].Value));
            }
        }

        [Fact]
        public void EditingPeriodOrStartDateRecomputesEndDateRoundingUp()
        {
            using (FormQGP form = Ui.OpenForm())
            {
                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridView1");
                Ui.Click(form, "btnAddRow");
                grid["StartDate", 0].Value = new DateTime(2026, 1, 1).ToString();
                // 15.5 rounds up to 16 days, so a start on the 1st ends on the 17th.
                Ui.Edit(form, "KFPeriod", 0, "15.5");
                Assert.Equal(new DateTime(2026, 1, 17).ToShortDateString(), grid["EndDate", 0].Value);

                // A new start keeps the same 16 days.
                Ui.Edit(form, "StartDate", 0, new DateTime(2026, 2, 1).ToString());
                Assert.Equal(new DateTime(2026, 2, 17).ToShortDateString(), grid["EndDate", 0].Value);
            }
        }

        [Fact]
        public void RowsAreAddedDeletedSelectedAndUnselected()
        {
            using (FormQGP form = Ui.OpenForm())
            {
                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridView1");
                Ui.Click(form, "btnAddRow");
                Ui.Click(form, "btnAddRow");
                Assert.Equal(2, grid.Rows.Count);

                Ui.Click(form, "btnSelectBzq");
                // Both buttons set KFFlag on every row.
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(true, r.Cells["KFFlag"].Value));
                Ui.Click(form, "btnUnSelectBzq");
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(false, r.Cells["KFFlag"].Value));

                grid.CurrentCell = grid["ItemNumber", 1];
                Ui.Click(form, "btnDelRow");
                Assert.Equal(1, grid.Rows.Count);
            }
        }

        [Fact]
        public void OnlyTheBatchColumnGivesItsNotice()
        {
            using (FormQGP form = Ui.OpenForm())
            {
                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridView1");
                Ui.Click(form, "btnAddRow");
                Assert.Equal(new[] { "对不起，暂不支持批次启用维护！" },
                    Ui.Call(form, "dataGridView1_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns["IsBatch"].Index, 0)));
                Assert.Empty(Ui.Call(form, "dataGridView1_CellContentClick", grid, new DataGridViewCellEventArgs(grid.Columns["KFFlag"].Index, 0)));
            }
        }

        [Fact]
        public void ApplyAndActivateAreRefusedOfflineAndTheActivateButtonShows()
        {
            using (FormQGP form = Ui.OpenForm())
            {
                Ui.Click(form, "btnAddRow");
                Ui.Edit(form, "ItemNumber", 0, "01.002");
                Ui.Get<DataGridView>(form, "dataGridView1")["KFFlag", 0].Value = true;

                // Refused offline, btnOK writes nothing: the log stays empty and the item's flag
                // in the database stays False.
                Assert.Equal(new[] { Offline }, Ui.Click(form, "btnOK"));
                Assert.Equal("", Ui.Get<TextBox>(form, "txtLog").Text);
                Assert.Equal("False", Ui.Query("select FISKFPeriod from t_ICItem where FNumber = '01.002'").Single());
                Assert.Equal(new[] { Offline }, Ui.Click(form, "btnActive"));

                BackgroundWorker worker = Ui.Get<BackgroundWorker>(form, "backgroundWorker1");
                Stopwatch watch = Stopwatch.StartNew();
                // Pumping messages lets work posted back to the form, such as a BackgroundWorker's
                // completion, run. The loop stops once btnActive shows or after 20 seconds, and
                // the asserts below fail if the button never appeared.
                while (!Ui.Get<Button>(form, "btnActive").Visible && watch.Elapsed.TotalSeconds < 20)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.False(worker.IsBusy);
                Assert.True(FormQGP._bShowActive);
                Assert.True(Ui.Get<Button>(form, "btnActive").Visible);
            }
        }
    }
}
