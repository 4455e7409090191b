/*
 * Appends a timestamped line to a monthly log file under Log\<year> in the current working
 * directory, creating the folders as needed. Any failure is silently ignored, so logging never
 * interrupts the caller.
 */
namespace K3QGPTool
{
    using System;
    using System.IO;

    public static class LogerHelper
    {
        public static void CreateLogTxt(string message)
        {
            string path;
            DateTime now = DateTime.Now;
            try
            {
                path = Directory.GetCurrentDirectory() + @"\Log";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                path = path + @"\" + now.ToString("yyyy");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // The month is not zero-padded, so March entries go to a file named like
                // <year>-3.txt.
                path = path + @"\" + now.Year.ToString() + "-" + now.Month.ToString() + ".txt";
                // Append mode adds to the month's existing file instead of overwriting it.
                using (StreamWriter writer = new StreamWriter(path, true))
                {
                    writer.WriteLine("[" + now.ToString("yyyy-MM-dd HH:mm:ss") + "]  " + message);
                    writer.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
