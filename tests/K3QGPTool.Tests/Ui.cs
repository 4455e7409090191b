using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace K3QGPTool.Tests
{
    /// <summary>
    /// Drives the tool's forms as a user would and answers the modal dialogs they open.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Runs the action. Each modal dialog that it opens is handed to answer, or else closed; the
        /// texts of the message boxes (or the dialogs' titles) are returned.
        /// </summary>
        public static List<string> Run(Action action, Action<Form> answer = null)
        {
            List<string> texts = new List<string>();
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        FieldInfo text = dialog.GetType().GetField("msgbox_text", Members);
                        texts.Add(text != null ? (string)text.GetValue(dialog) : dialog.Text);
                        if (answer != null && text == null)
                            answer(dialog);
                        else
                            dialog.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        public static T Get<T>(object owner, string name)
        {
            Type type = owner.GetType();
            while (type.GetField(name, Members) == null)
                type = type.BaseType;
            return (T)type.GetField(name, Members).GetValue(owner);
        }

        public static List<string> Click(object form, string button, Action<Form> answer = null)
        {
            return Run(() => Get<Button>(form, button).PerformClick(), answer);
        }

        public static List<string> Call(object owner, string method, params object[] args)
        {
            return Run(() => owner.GetType().GetMethod(method, Members).Invoke(owner, args));
        }

        /// <summary>
        /// Types a value into a grid cell and ends the edit, as the grid's CellEndEdit gives it.
        /// </summary>
        public static List<string> Edit(FormQGP form, string column, int row, object value)
        {
            DataGridView grid = Get<DataGridView>(form, "dataGridView1");
            grid[column, row].Value = value;
            return Call(form, "dataGridView1_CellEndEdit", grid, new DataGridViewCellEventArgs(grid.Columns[column].Index, row));
        }

        /// <summary>
        /// A FormQGP as Program creates it after the host login, shown so that its load has run.
        /// The load reads the procedure scripts from Application.StartupPath, which under the test
        /// host is the host's folder: the scripts that the build put beside the tests stand there
        /// while the form loads.
        /// </summary>
        public static FormQGP OpenForm(out List<string> messages)
        {
            Assert.True(CRefHelpercs.CheckMts());
            List<string> copies = new List<string>();
            FormQGP form = null;
            try
            {
                foreach (string script in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Proc_*.sql"))
                {
                    string copy = Path.Combine(Application.StartupPath, Path.GetFileName(script));
                    if (!File.Exists(copy))
                    {
                        File.Copy(script, copy);
                        copies.Add(copy);
                    }
                }
                messages = Run(() =>
                {
                    form = new FormQGP();
                    form.Show();
                    Application.DoEvents();
                });
            }
            finally
            {
                copies.ForEach(File.Delete);
            }
            return form;
        }

        public static FormQGP OpenForm()
        {
            List<string> messages;
            FormQGP form = OpenForm(out messages);
            Assert.Empty(messages);
            return form;
        }

        /// <summary>
        /// The rows of a query against the account database, each as its columns' texts joined by '|'.
        /// </summary>
        public static List<string> Query(string sql)
        {
            List<string> rows = new List<string>();
            using (var reader = DbHelperSQL.ExecuteReader(sql))
            {
                while (reader.Read())
                    rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader[i].ToString())));
            }
            return rows;
        }
    }
}
