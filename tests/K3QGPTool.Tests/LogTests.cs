/*
 * Checks that FormQGP.WriteLog and LogerHelper.CreateLogTxt each append one line per call,
 * creating their folder and file when these are missing.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace K3QGPTool.Tests
{
    public class LogTests
    {
        [Fact]
        public void LogsAppendAndCreateTheirFoldersAndFiles()
        {
            DateTime now = DateTime.Now;
            // The day log sits beside the binaries in a yyyyMM folder and is named by the day. The
            // month log sits under the working folder in Log/yyyy and is named year-month with no
            // leading zero.
            string dayLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + now.ToString("yyyyMM"), "rizhi" + now.ToString("dd") + ".log");
            string monthLog = Path.Combine(Directory.GetCurrentDirectory(), "Log", now.ToString("yyyy"), now.Year + "-" + now.Month + ".txt");
            // Deleting both folders first makes the writes create them.
            if (Directory.Exists(Path.GetDirectoryName(dayLog)))
                Directory.Delete(Path.GetDirectoryName(dayLog), true);
            if (Directory.Exists(Path.Combine(Directory.GetCurrentDirectory(), "Log")))
                Directory.Delete(Path.Combine(Directory.GetCurrentDirectory(), "Log"), true);

            FormQGP.WriteLog("first");
            FormQGP.WriteLog("second");
            LogerHelper.CreateLogTxt("first");
            LogerHelper.CreateLogTxt("second");

            foreach (string log in new[] { dayLog, monthLog })
            {
                string[] lines = File.ReadAllLines(log);
                Assert.Equal(2, lines.Length);
                Assert.EndsWith("first", lines[0]);
                Assert.EndsWith("second", lines[1]);
            }
        }
    }
}
