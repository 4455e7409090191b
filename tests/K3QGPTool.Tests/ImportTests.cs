/*
 * Tests importing a worksheet into FormQGP's grid. Sheet writes a minimal .xlsx, and Import clicks
 * btnImport and answers the file dialog with that file. The tests then read the grid, the log box
 * and DataFlag. Sheet rows are matched against the item's stock records, records the sheet didn't
 * name are appended as rows, and an import that finds no records sets DataFlag to -1 until a later
 * one succeeds.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace K3QGPTool.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// The header row. Data rows follow it in the same six columns: item number, batch, period
        /// in days, date, stock and place.
        /// </summary>
        private static readonly string[] Titles = { "物料编码", "批号", "保质期（天）", "生产/采购日期", "仓库", "仓位" };

        /// <summary>
        /// Writes the smallest .xlsx that holds the rows in its first worksheet, as inline strings.
        /// </summary>
        private static string Sheet(params string[][] rows)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            const string ns = "http://schemas.openxmlformats.org/";
            // Every value is an inline-string cell, so numbers and dates reach the import as text.
            // References are letters from A plus 1-based rows, so rows[1][2] becomes C2.
            string cells = string.Concat(rows.Select((row, r) => "<row r=\"" + (r + 1) + "\">" + string.Concat(row.Select((v, c) =>
                "<c r=\"" + (char)('A' + c) + (r + 1) + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(v) + "</t></is></c>")) + "</row>"));
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                // Each part is written as UTF-8 without a byte-order mark.
                Action<string, string> add = (name, xml) =>
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                        writer.Write(xml);
                };
                // These five parts are the content types, the package relationship to the
                // workbook, the workbook's single sheet, its relationship to sheet1.xml, and the
                // sheet data.
                add("[Content_Types].xml", "<Types xmlns=\"" + ns + "package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                add("_rels/.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + ns + "officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                add("xl/workbook.xml", "<workbook xmlns=\"" + ns + "spreadsheetml/2006/main\" xmlns:r=\"" + ns + "officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                add("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + ns + "officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                add("xl/worksheets/sheet1.xml", "<worksheet xmlns=\"" + ns + "spreadsheetml/2006/main\"><sheetData>" + cells + "</sheetData></worksheet>");
            }
            return file;
        }

        /// <summary>
        /// Clicks the import button and picks the file in its dialog.
        /// </summary>
        private static string Import(FormQGP form, string file)
        {
            OpenFileDialog dialog = Ui.Get<OpenFileDialog>(form, "openFileDialog1");
            // Ui.Run records the answered dialog's title and each message box text. The last text
            // that isn't the title is the import's message, or null if none was shown.
            string message = Ui.Click(form, "btnImport", d =>
            {
                // The dialog's file-name box and Open button are reached through reflection, so
                // the file is typed and opened as a user would do it.
                Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = file;
                Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
            }).LastOrDefault(text => text != dialog.Title);
            // The sheet is deleted once imported, so each call needs a fresh Sheet.
            File.Delete(file);
            return message;
        }

        [Fact]
        public void ImportMatchesStockRecordsAndAddsTheUnmatched()
        {
            using (FormQGP form = Ui.OpenForm())
            {
                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridView1");
                // The third sheet row has no item number and adds no row, as the count of four
                // shows.
                Assert.Null(Import(form, Sheet(Titles,
                    new[] { "01.001", "B001", "30", "2026-01-15", "原料仓", "" },
                    new[] { "01.002", "", "45.5", "2026-02-01", "原料仓", "" },
                    new[] { "", "B009", "1", "2026-02-01", "原料仓", "" })));

                Assert.Equal(4, grid.Rows.Count);
                // The first end date is 30 days from its sheet date, and the second is 45.5
                // rounded up to 46 days.
                Assert.Equal(new DateTime(2026, 2, 14).ToShortDateString(), grid["EndDate", 0].Value);
                Assert.Equal(new DateTime(2026, 3, 19).ToShortDateString(), grid["EndDate", 1].Value);
                // Matched rows take their record's ids and quantity: item 101 batch B001 in stock
                // 1 holds 100, and item 102 without a batch holds 20.
                Assert.Equal(new object[] { 101, 0, 1, "100" }, new[] { grid["ItemNumber", 0].Tag, grid["ItemName", 0].Tag, grid["StockName", 0].Tag, grid["InventoryQty", 0].Value.ToString() });
                Assert.Equal(new object[] { 102, false, false, "20" }, new[] { grid["ItemNumber", 1].Tag, grid["KFFlag", 1].Value, grid["IsBatch", 1].Value, grid["InventoryQty", 1].Value.ToString() });
                // The items' other records are appended, and the log carries two mismatch lines,
                // as many as the appended rows.
                Assert.Equal(new[] { "01.001|B002|原料仓", "01.002||成品仓" }, Enumerable.Range(2, 2)
                    .Select(i => grid["ItemNumber", i].Value + "|" + grid["BatchNo", i].Value + "|" + grid["StockName", i].Value).OrderBy(s => s));
                Assert.Equal(2, Ui.Get<TextBox>(form, "txtLog").Lines.Count(l => l.Contains("即时库存记录与导入的信息不匹配")));
                Assert.Equal(1, form.DataFlag);
            }
        }

        [Fact]
        public void ImportMatchRules()
        {
            using (FormQGP form = Ui.OpenForm())
            {
                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridView1");
                // A batch-managed item matches only an equal batch; the place A01 matches only A01.
                Assert.Null(Import(form, Sheet(Titles,
                    new[] { "01.001", "", "30", "2026-01-15", "原料仓", "" },
                    new[] { "02.001", "", "30", "2026-01-15", "成品仓", "A01" })));
                // The 01.001 row without a batch stays unmatched, and both of its batches follow
                // as new rows. 02.001 at A01 matches its record in place with quantity 200.
                Assert.Equal(new[] { "01.001", "02.001", "01.001", "01.001" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ItemNumber"].Value));
                Assert.Equal("200", grid["InventoryQty", 1].Value.ToString());
                Assert.Equal(new[] { "B001", "B002" }, new[] { grid["BatchNo", 2].Value, grid["BatchNo", 3].Value }.OrderBy(b => b));
            }
        }

        [Fact]
        public void ImportOfUnknownItemsSetsTheRefusal()
        {
            using (FormQGP form = Ui.OpenForm())
            {
                DbHelperSQL.connectionString += ";Max Pool Size=1;Connect Timeout=2";
                Assert.StartsWith("根据导入的物料编码没有查询到相应即时库存记录", Import(form, Sheet(Titles, new[] { "99.999", "", "30", "2026-01-15", "原料仓", "" })));
                // With no stock records found, DataFlag holds -1, and btnOK still answers with the
                // offline message.
                Assert.Equal(-1, form.DataFlag);
                Assert.Equal(new[] { "检测到当前机器无法访问验证服务器，请联网后再重试！" }, Ui.Click(form, "btnOK"));

                // A later import that finds its records lifts the refusal.
                Assert.Null(Import(form, Sheet(Titles, new[] { "01.002", "", "30", "2026-01-15", "原料仓", "" })));
                Assert.Equal(1, form.DataFlag);
            }
        }
    }
}
