/*
 * Builds one settings form from a two-column table of controls with a Save button, and a tray icon
 * whose menu toggles window options, resets the location, opens the form and exits. Menu handlers
 * apply their change to MainWindow or DataSettings.Instance and then call
 * mainWindow.SaveCurrentData(false). The Save button writes every control back to DataSettings and
 * calls SaveCurrentData with its default argument. Each time the form is opened, its controls are
 * refilled from DataSettings, so edits that were never saved are lost.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Outlook_Meetings
{
    /// <summary>
    /// The tray icon with its menu, and the settings form that the menu's "Settings" shows.
    /// Closing the form only hides it.
    /// </summary>
    public class FormTray : Form
    {
        /// <summary>
        /// This is the per-user key of programs Windows runs at logon; the entry is named by the
        /// product name and holds the executable path.
        /// </summary>
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        private readonly MainWindow mainWindow;
        private readonly NotifyIcon notifyIcon;
        private readonly ToolStripMenuItem alwaysOnTopItem;
        private readonly ToolStripMenuItem startWithWindowsItem;

        /// <summary>
        /// With two columns, each AddRow call fills one row: the label on the left and the control
        /// on the right.
        /// </summary>
        private readonly TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true };
        /// <summary>
        /// Stored settings must stay within these Minimum and Maximum ranges, because
        /// Settings_Click assigns them to Value, and NumericUpDown throws on a value outside its
        /// range.
        /// </summary>
        private readonly NumericUpDown transparency = new NumericUpDown { Minimum = 0, Maximum = 100 };
        private readonly NumericUpDown sizeScale = new NumericUpDown { Minimum = 10, Maximum = 500, DecimalPlaces = 1 };
        private readonly CheckBox compactList = new CheckBox();
        private readonly CheckBox showSumMeetingTime = new CheckBox();
        private readonly CheckBox markUpcomingMeetings = new CheckBox();
        private readonly NumericUpDown upcomingMeetingsTime = new NumericUpDown { Minimum = 0, Maximum = 1440 };
        private readonly NumericUpDown numberOfDaysToLoad = new NumericUpDown { Minimum = 1, Maximum = 365 };
        private readonly NumericUpDown checkDataInterval = new NumericUpDown { Minimum = 1, Maximum = 1440 };

        public FormTray(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;

            Text = "Settings";
            // The executable's own icon is reused for the tray icon below.
            Icon = Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            AddRow("Transparency (%)", transparency);
            AddRow("Size (%)", sizeScale);
            AddRow("Compact list", compactList);
            AddRow("Show total meeting time", showSumMeetingTime);
            AddRow("Mark upcoming meetings", markUpcomingMeetings);
            AddRow("Upcoming meeting time (minutes)", upcomingMeetingsTime);
            AddRow("Number of days to load", numberOfDaysToLoad);
            AddRow("Check data interval (minutes)", checkDataInterval);

            var saveButton = new Button { Text = "Save" };
            saveButton.Click += SaveButton_Click;
            // The empty label keeps the button in the right-hand column.
            AddRow("", saveButton);
            Controls.Add(table);

            // CheckOnClick flips Checked before the Click handler runs, so the handlers read the
            // new state.
            alwaysOnTopItem = new ToolStripMenuItem("Always on top") { CheckOnClick = true };
            alwaysOnTopItem.Click += AlwaysOnTop_Click;

            startWithWindowsItem = new ToolStripMenuItem("Start with Windows") { CheckOnClick = true };
            startWithWindowsItem.Click += StartWithWindows_Click;

            var menu = new ContextMenuStrip();
            menu.Items.Add(alwaysOnTopItem);
            menu.Items.Add(startWithWindowsItem);
            menu.Items.Add("Reset window location", null, ResetWindowLocation_Click);
            menu.Items.Add("Settings", null, Settings_Click);
            menu.Items.Add("Exit", null, Exit_Click);

            // Visible is set here, so the icon appears as soon as the form is constructed, while
            // the form itself stays hidden until Settings is chosen.
            notifyIcon = new NotifyIcon { Icon = Icon, Text = "Outlook Meetings", ContextMenuStrip = menu, Visible = true };
        }

        private void AddRow(string text, Control control)
        {
            table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        /// <summary>
        /// Setting Checked from code does not raise Click, so this syncs the menu without writing
        /// the setting back.
        /// </summary>
        public void SetAlwaysOnTopMenuValue(bool value)
        {
            alwaysOnTopItem.Checked = value;
        }

        public void SetOnWindowsStartUpValue(bool value)
        {
            startWithWindowsItem.Checked = value;
        }

        private void AlwaysOnTop_Click(object sender, EventArgs e)
        {
            mainWindow.SetAlwaysOnTop(alwaysOnTopItem.Checked);
            mainWindow.SaveCurrentData(false);
        }

        private void StartWithWindows_Click(object sender, EventArgs e)
        {
            DataSettings.Instance.StartupWithWindows = startWithWindowsItem.Checked;

            // CreateSubKey opens the key or creates it if absent. DeleteValue with false does not
            // throw when the entry is already gone.
            using (var key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (startWithWindowsItem.Checked)
                    key.SetValue(System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.ExecutablePath);
                else
                    key.DeleteValue(System.Windows.Forms.Application.ProductName, false);
            }

            mainWindow.SaveCurrentData(false);
        }

        private void ResetWindowLocation_Click(object sender, EventArgs e)
        {
            mainWindow.ResetWindowLocation();
            mainWindow.SaveCurrentData(false);
        }

        private void Settings_Click(object sender, EventArgs e)
        {
            transparency.Value = DataSettings.Instance.Transparency;
            // SizeScale is a double, and Value takes a decimal; it shows with one decimal place,
            // e.g. 100.0.
            sizeScale.Value = (decimal)DataSettings.Instance.SizeScale;
            compactList.Checked = DataSettings.Instance.CompactList;
            showSumMeetingTime.Checked = DataSettings.Instance.ShowSumMeetingTime;
            markUpcomingMeetings.Checked = DataSettings.Instance.MarkUpcomingMeetings;
            upcomingMeetingsTime.Value = DataSettings.Instance.UpcomingMeetingsTime;
            numberOfDaysToLoad.Value = DataSettings.Instance.NumberOfDaysToLoad;
            checkDataInterval.Value = DataSettings.Instance.CheckDataInterval;

            // Activate brings the form forward when it is already open behind other windows.
            Show();
            Activate();
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // The integer controls have no decimal places, so the casts to int drop nothing.
            DataSettings.Instance.Transparency = (int)transparency.Value;
            DataSettings.Instance.SizeScale = (double)sizeScale.Value;
            DataSettings.Instance.CompactList = compactList.Checked;
            DataSettings.Instance.ShowSumMeetingTime = showSumMeetingTime.Checked;
            DataSettings.Instance.MarkUpcomingMeetings = markUpcomingMeetings.Checked;
            DataSettings.Instance.UpcomingMeetingsTime = (int)upcomingMeetingsTime.Value;
            DataSettings.Instance.NumberOfDaysToLoad = (int)numberOfDaysToLoad.Value;
            DataSettings.Instance.CheckDataInterval = (int)checkDataInterval.Value;

            mainWindow.SaveCurrentData();
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            // Settings are saved before the icon is disposed and the WPF application shuts down.
            mainWindow.SaveCurrentData(false);

            // The icon is hidden before it is disposed, so it leaves the tray at once.
            notifyIcon.Visible = false;
            notifyIcon.Dispose();

            System.Windows.Application.Current.Shutdown();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user is cancelled. Other close reasons, such as Windows shutting
            // down, still close the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }

            base.OnFormClosing(e);
        }
    }
}
