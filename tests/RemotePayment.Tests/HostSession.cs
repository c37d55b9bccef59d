using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.Host;
using NPOI.HSSF.UserModel;

namespace Com.CalvaZa.RemotePayment.Tests
{
    /// <summary>
    /// The host stand-in with one plug-in loaded from its assembly, over a copy of the sample
    /// DATA.xml, driven as a user drives it: get data, select rows, click a command, fill each
    /// dialog that opens. Message boxes are answered (Yes or OK) and their texts kept.
    /// </summary>
    public sealed class HostSession : IDisposable
    {
        public readonly string Dir;
        public readonly string DataFile;
        public readonly MainForm Host;
        public readonly List<string> Messages = new List<string>();
        /// <summary>The answer given to Yes/No message boxes.</summary>
        public bool AnswerYes = true;
        /// <summary>What an export shows when its file cannot be saved.</summary>
        public const string SaveFailed = "Error writing file: There was an error saving the file. Please check that it is not open in another program.";

        public HostSession(Type pluginType)
        {
            Dir = Path.Combine(Path.GetTempPath(), "rp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            DataFile = Path.Combine(Dir, "DATA.xml");
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(HostSession).Assembly.Location), "DATA.xml"), DataFile);
            Host = new MainForm(DataFile, new string[] { pluginType.Assembly.Location });
            Host.Show();
            Application.DoEvents();
        }

        public string FilePath(string name)
        {
            return Path.Combine(Dir, name);
        }

        /// <summary>The value of a private field, declared on the object's type or a base type.</summary>
        public static T Get<T>(object owner, string field)
        {
            Type type = owner.GetType();
            while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Sets the private control's text (a text box, a read-only file box…).</summary>
        public static void SetText(Form form, string field, string text)
        {
            Get<Control>(form, field).Text = text;
        }

        /// <summary>Clicks the form's button whose DialogResult is OK.</summary>
        public static void ClickOK(Form form)
        {
            FindButton(form.Controls, DialogResult.OK).PerformClick();
        }

        private static Button FindButton(Control.ControlCollection controls, DialogResult result)
        {
            foreach (Control control in controls)
            {
                Button button = control as Button;
                if (button != null && button.DialogResult == result)
                {
                    return button;
                }
                Button inner = FindButton(control.Controls, result);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }

        public void GetData(int week, string country)
        {
            Get<TextBox>(Host, "weekBox").Text = week.ToString();
            Get<TextBox>(Host, "countryBox").Text = country;
            Get<Button>(Host, "getDataButton").PerformClick();
            Application.DoEvents();
        }

        /// <summary>Selects the grid rows of these commissions (none when empty).</summary>
        public void Select(params int[] comstatusIds)
        {
            DataGridView grid = Get<DataGridView>(Host, "grid");
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (Array.IndexOf(comstatusIds, (int)((DataRowView)row.DataBoundItem)["comstatusId"]) >= 0)
                {
                    row.Selected = true;
                }
            }
        }

        /// <summary>
        /// Clicks the command in the plug-in's menu, the tool bar or the grid's context menu; the
        /// dialogs that open are handed to the handlers in turn. A handler runs from the message
        /// loop, not from the timer's tick, so the timer goes on answering the message boxes it
        /// opens. A failing handler, or a dialog left open for 30 seconds, cancels the dialogs
        /// and fails the run.
        /// </summary>
        public void Run(string command, params Action<Form>[] dialogs)
        {
            ToolStripItem item = FindItem(Get<MenuStrip>(Host, "menu").Items, command);
            if (item == null)
            {
                item = FindItem(Get<ContextMenuStrip>(Host, "gridMenu").Items, command);
            }
            Queue<Action<Form>> pending = new Queue<Action<Form>>(dialogs);
            List<Form> seen = new List<Form>();
            Exception failure = null;
            DateTime deadline = DateTime.Now.AddSeconds(30);
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(OpenForms()))
                {
                    if (form == Host || !form.Visible)
                    {
                        continue;
                    }
                    if (failure != null || DateTime.Now > deadline)
                    {
                        failure = failure ?? new TimeoutException("Dialog left open: " + form.Text);
                        form.DialogResult = DialogResult.Cancel;
                        // Hidden as well: a dialog whose closing threw stays open otherwise.
                        form.Hide();
                        continue;
                    }
                    if (seen.Contains(form))
                    {
                        continue;
                    }
                    seen.Add(form);
                    if (form.GetType().FullName.Contains("MessageBox"))
                    {
                        Messages.Add(form.Text + ": " + Get<string>(form, "msgbox_text"));
                        form.DialogResult = Get<MessageBoxButtons>(form, "msgbox_buttons") != MessageBoxButtons.YesNo ? DialogResult.OK
                            : AnswerYes ? DialogResult.Yes : DialogResult.No;
                    }
                    else if (form.FormBorderStyle != FormBorderStyle.None)
                    {
                        Action<Form> handler = pending.Count > 0 ? pending.Dequeue()
                            : delegate(Form unexpected) { throw new InvalidOperationException("Unexpected dialog " + unexpected.Text); };
                        Host.BeginInvoke(new MethodInvoker(delegate
                        {
                            try
                            {
                                handler(form);
                            }
                            catch (Exception ex)
                            {
                                failure = failure ?? ex;
                            }
                        }));
                    }
                }
            };
            timer.Start();
            try
            {
                item.PerformClick();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null)
            {
                throw new Exception("Run " + command + " failed", failure);
            }
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }

        private static ToolStripItem FindItem(ToolStripItemCollection items, string text)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Text == text)
                {
                    return item;
                }
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    ToolStripItem inner = FindItem(menuItem.DropDownItems, text);
                    if (inner != null)
                    {
                        return inner;
                    }
                }
            }
            return null;
        }

        /// <summary>An .xls file read back with NPOI.</summary>
        public static HSSFWorkbook ReadXls(string file)
        {
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                return new HSSFWorkbook(stream);
            }
        }

        /// <summary>DATA.xml as it stands on disk now.</summary>
        public DataSet Server()
        {
            DataSet server = new DataSet();
            server.ReadXml(DataFile, XmlReadMode.ReadSchema);
            return server;
        }

        /// <summary>The commission's state in DATA.xml.</summary>
        public int State(int comstatusId)
        {
            return Convert.ToInt32(Server().Tables["Checks"].Rows.Find(comstatusId)["commissionPayStateID"]);
        }

        public void Dispose()
        {
            Host.Close();
            Host.Dispose();
            Application.DoEvents();
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
