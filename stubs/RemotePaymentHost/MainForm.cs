// Plain stand-in for the Remote Payment program (not available here): its main window, the plug-in
// loading and the messages, log and splash it offers the plug-ins.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.PluginInterface;

namespace Com.CalvaZa.RemotePayment.Host
{
    /// <summary>
    /// Week, check date and country boxes, a "Get data" button and the grid of loaded checks. Each
    /// plug-in gets a top menu with its menu commands, tool bar buttons and grid context-menu items.
    /// </summary>
    public partial class MainForm : Form, IPluginHost
    {
        private MenuStrip menu;
        private ToolStrip toolBar;
        private ContextMenuStrip gridMenu;
        private TextBox weekBox;
        private DateTimePicker checkDatePicker;
        private TextBox countryBox;
        private Button getDataButton;
        private DataGridView grid;
        private Form splash;

        public MainForm(string dataFile, string[] pluginFiles)
        {
            InitializeComponent();
            OpenServer(dataFile);
            List<Assembly> loaded = new List<Assembly>();
            foreach (string file in pluginFiles)
            {
                // A plug-in named twice, or copied beside another that references it, loads once.
                Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(file));
                if (loaded.Contains(assembly))
                {
                    continue;
                }
                loaded.Add(assembly);
                foreach (Type type in assembly.GetExportedTypes())
                {
                    if (type.IsClass && !type.IsAbstract && typeof(IPlugin).IsAssignableFrom(type))
                    {
                        AddPlugin((IPlugin)Activator.CreateInstance(type));
                    }
                }
            }
        }

        private void AddPlugin(IPlugin plugin)
        {
            plugin.Host = this;
            ToolStripMenuItem top = new ToolStripMenuItem(plugin.Name);
            menu.Items.Add(top);
            foreach (Command command in plugin.Commands)
            {
                Image image = null;
                if (plugin.IconList != null && command.ImageIndex >= 0 && command.ImageIndex < plugin.IconList.Images.Count)
                {
                    image = plugin.IconList.Images[command.ImageIndex];
                }
                if (command.InMenu)
                {
                    top.DropDownItems.Add(command.Name, image, command.Handler);
                }
                if (command.InToolbar)
                {
                    toolBar.Items.Add(command.Name, image, command.Handler);
                }
                if (command.InContextMenu)
                {
                    gridMenu.Items.Add(command.Name, image, command.Handler);
                }
            }
        }

        private void InitializeComponent()
        {
            menu = new MenuStrip();
            // Flow layout wraps the plug-ins' menus onto a second line rather than hiding them.
            menu.LayoutStyle = ToolStripLayoutStyle.Flow;
            toolBar = new ToolStrip();
            toolBar.ImageScalingSize = new Size(16, 16);
            gridMenu = new ContextMenuStrip();
            weekBox = new TextBox();
            checkDatePicker = new DateTimePicker();
            countryBox = new TextBox();
            getDataButton = new Button();
            grid = new DataGridView();

            FlowLayoutPanel query = new FlowLayoutPanel();
            query.Dock = DockStyle.Top;
            query.Height = 30;
            query.Controls.Add(new Label() { Text = "Week:", AutoSize = true, Margin = new Padding(3, 7, 0, 0) });
            weekBox.Width = 60;
            query.Controls.Add(weekBox);
            query.Controls.Add(new Label() { Text = "Check date:", AutoSize = true, Margin = new Padding(3, 7, 0, 0) });
            checkDatePicker.Format = DateTimePickerFormat.Short;
            checkDatePicker.Width = 100;
            query.Controls.Add(checkDatePicker);
            query.Controls.Add(new Label() { Text = "Country:", AutoSize = true, Margin = new Padding(3, 7, 0, 0) });
            countryBox.Width = 40;
            query.Controls.Add(countryBox);
            getDataButton.Text = "Get data";
            getDataButton.Click += new EventHandler(getDataButton_Click);
            query.Controls.Add(getDataButton);

            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.MultiSelect = true;
            grid.ContextMenuStrip = gridMenu;

            Controls.Add(grid);
            Controls.Add(query);
            Controls.Add(toolBar);
            Controls.Add(menu);
            MainMenuStrip = menu;
            ClientSize = new Size(800, 500);
            Text = "Remote Payment (host stand-in)";
        }

        private void getDataButton_Click(object sender, EventArgs e)
        {
            GetChecks(GetSelectedWeek(), countryBox.Text.Trim());
        }

        public int GetSelectedWeek()
        {
            int week;
            int.TryParse(weekBox.Text, out week);
            return week;
        }

        public DateTime GetCheckDate()
        {
            return checkDatePicker.Value.Date;
        }

        #region Messages, log and splash

        public void ShowInfoMessage(string message, string title)
        {
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowInfoMessage(string message)
        {
            ShowInfoMessage(message, Text);
        }

        public void ShowWarningMessage(string message, string title)
        {
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void ShowWarningMessage(string message)
        {
            ShowWarningMessage(message, Text);
        }

        public void ShowStopMessage(string message, string title)
        {
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        public bool ShowYesNoMessage(string message, string title)
        {
            return MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public bool ShowYesNoMessage(string message)
        {
            return ShowYesNoMessage(message, Text);
        }

        public void LogError(string message, Exception ex)
        {
            Log("ERROR", message, ex);
        }

        public void LogWarning(string message, Exception ex)
        {
            Log("WARNING", message, ex);
        }

        public void LogInfo(string message, Exception ex)
        {
            Log("INFO", message, ex);
        }

        /// <summary>
        /// Appends one entry to RemotePaymentHost.log beside DATA.xml.
        /// </summary>
        private void Log(string level, string message, Exception ex)
        {
            string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "RemotePaymentHost.log");
            File.AppendAllText(file, DateTime.Now.ToString("s") + " " + level + " " + message
                + (ex != null ? Environment.NewLine + ex.ToString() : "") + Environment.NewLine);
        }

        public void ShowSplash(string message)
        {
            HideSplash();
            splash = new Form();
            splash.FormBorderStyle = FormBorderStyle.None;
            splash.StartPosition = FormStartPosition.CenterScreen;
            splash.ShowInTaskbar = false;
            splash.Size = new Size(320, 60);
            splash.Controls.Add(new Label() { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            splash.Show(this);
            splash.Refresh();
        }

        public void HideSplash()
        {
            if (splash != null)
            {
                splash.Close();
                splash = null;
            }
        }

        #endregion
    }
}
