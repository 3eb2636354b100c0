/*
 * Shows the coming Outlook calendar appointments in a window, grouped by day, and reads them
 * through Outlook COM interop. The constructor restores the window position and the topmost flag
 * from settings, creates the tray helper, connects to Outlook's MAPI namespace and does the first
 * read. A failure to connect ends the process. After that, a DispatcherTimer rereads every
 * CheckDataInterval minutes, and SaveCurrentData can also trigger a reread. Each read refills the
 * category color table in DataSettings, which Meeting reads, before it rebuilds the day panels.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Outlook_Meetings
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Keyed by the date part of each appointment's Start. It is replaced on every read that
        /// gets as far as the filter.
        /// </summary>
        private ILookup<DateTime, AppointmentItem> appointmentsByDay;

        /// <summary>
        /// These COM references are kept between reads. DisposeCalendarComObjects releases and
        /// clears them, and a retry with tryDisposeFirst creates them again.
        /// </summary>
        private Outlook.Application oApp;
        private Outlook.NameSpace mapiNamespace;
        private Outlook.MAPIFolder CalendarFolder;
        private Outlook.Items outlookCalendarItems;

        public MainWindow()
        {
            InitializeComponent(); //appl started

            Logger.Instance.Log("Application started...", "", "");

            try
            {
                // A broken settings file only triggers a warning, so the window opens at its
                // default position.
                Top = Properties.Settings.Default.TopLocation; //loading window location from settings;
                Left = Properties.Settings.Default.LeftLocation;

                SetAlwaysOnTop(DataSettings.Instance.AlwaysOnTop); //loading window setting from settings
            }
            catch (Exception e)
            {
                MessageBox.Show(
                    "There is a problem with reading configuration file, application will try to continue... Error message: " +
                    e.Message
                    , "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            var formTray = new FormTray(this); //load tray icon on app start

            formTray.SetAlwaysOnTopMenuValue(Properties.Settings.Default.AlwaysOnTop);
            formTray.SetOnWindowsStartUpValue(DataSettings.Instance.StartupWithWindows);

            try
            {
                // ReadMeetingsFromOutlook catches its own exceptions, so this catch mostly covers
                // creating the Outlook application and getting the namespace. A failure there is
                // fatal and exits with code -1.
                oApp = new Outlook.Application();
                mapiNamespace = oApp.GetNamespace("MAPI");

                ReadMeetingsFromOutlook();
            }
            catch (Exception e)
            {
                MessageBox.Show(
                    "Please Check if Outlook is installed and configured... Error message: " + e.Message,
                    "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);

                Logger.Instance.Log("Error Loading Outlook Data:", e.Message, e.StackTrace);

                Environment.Exit(-1);
            }

            // A DispatcherTimer ticks on the UI thread, which matters because the read clears and
            // refills MainPanel. With CheckDataInterval = 5 the meetings are reread every 5
            // minutes.
            var dispatchTimer = new System.Windows.Threading.DispatcherTimer();
            dispatchTimer.Interval = TimeSpan.FromMinutes(DataSettings.Instance.CheckDataInterval);
            dispatchTimer.Tick += DispatchTimer_Tick;
            dispatchTimer.Start();
        }

        private void DispatchTimer_Tick(object sender, EventArgs e)
        {
            ReadMeetingsFromOutlook();
        }


        internal void ResetWindowLocation()
        {
            Top = 0;
            Left = 0;
        }

        /// <summary>
        /// Copies the current topmost flag and position into DataSettings and persists them. By
        /// default it then rereads, so changed display settings such as scale or days to load take
        /// effect at once.
        /// </summary>
        public void SaveCurrentData(bool reload = true)
        {
            DataSettings.Instance.AlwaysOnTop = Topmost;
            DataSettings.Instance.TopLocation = Top;
            DataSettings.Instance.LeftLocation = Left;

            DataSettings.Instance.SaveCurrentData();

            if (reload) ReadMeetingsFromOutlook();
        }

        public void SetAlwaysOnTop(bool value)
        {
            Topmost = value;
        }

        /// <summary>
        /// On any exception it logs and calls itself once with tryDisposeFirst = true, which
        /// releases the COM objects and reconnects before reading. A failure on that second pass is
        /// only logged, so the recursion is at most one level deep.
        /// </summary>
        public void ReadMeetingsFromOutlook(bool tryDisposeFirst = false)
        {
            try
            {
                if (tryDisposeFirst)
                {
                    DisposeCalendarComObjects();

                    oApp = new Outlook.Application();
                    mapiNamespace = oApp.GetNamespace("MAPI");
                }

                Categories categories = mapiNamespace.Categories;

                // Cleared and refilled on every read, so categories removed in Outlook drop out of
                // the color table.
                DataSettings.Instance.MeetingCategoryColors.Clear();

                foreach (Category category in categories)
                {
                    // Transparent is the fallback and stays in place when the color lookup returns
                    // null or throws.
                    var color = CategoryColorHelper.Instance.GetTransparentColor();

                    try
                    {
                        Color? colorFromConverter = CategoryColorHelper.Instance.GetColor(category.Color);

                        if (colorFromConverter == null)
                        {
                            color = CategoryColorHelper.Instance.GetTransparentColor();

                            Logger.Instance.Log($"Could not find the color for {category.Color}", "", "");
                        }
                        else
                        {
                            color = (Color) colorFromConverter;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.Log($"There is a problem with categories/colors conversion... ", e.Message,
                            e.StackTrace);
                    }

                    DataSettings.Instance.MeetingCategoryColors.Add(category.Name, color);
                }

                try
                {
                    // If the default calendar cannot be read, the method returns before MainPanel
                    // is cleared. The window then keeps showing the previous days.
                    CalendarFolder = mapiNamespace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                }
                catch (Exception e)
                {
                    MessageBox.Show(@"There is a problem with reading Default Calendar Data from Outlook. Check if Default Calendar is set!",
                        @"Error....", MessageBoxButton.OK, MessageBoxImage.Warning);

                    Logger.Instance.Log(
                        $"There is a problem with reading Default Calendar Data from Outlook. Check if Default Calendar is set!",
                        e.Message, e.StackTrace);

                    return;
                }

                outlookCalendarItems = CalendarFolder.Items;
                // Outlook expands recurring appointments into single occurrences only when
                // IncludeRecurrences is set and the items are sorted by Start before Restrict is
                // applied.
                outlookCalendarItems.IncludeRecurrences = true;
                outlookCalendarItems.Sort("Start");

                // The window runs from today 00:00 to the end of the last day to load. For
                // example, NumberOfDaysToLoad = 3 adds 2 days 23:59:59, which reaches the day
                // after tomorrow at 23:59:59. Both bounds are formatted with the current culture's
                // short "g" pattern.
                var filter = "[Start] >= '" + DateTime.Now.Date.ToString("g") + "' AND [Start] <= '" +
                             DateTime.Now.Date.Add(new TimeSpan(DataSettings.Instance.NumberOfDaysToLoad - 1, 23, 59, 59))
                                 .ToString("g") + "'";

                // If any restricted item is not an AppointmentItem, Cast throws while ToList runs,
                // and control goes to the outer catch and its one retry.
                var calendarAppointments =
                    outlookCalendarItems.Restrict(filter).Cast<AppointmentItem>().ToList();

                // An appointment that spans several days is grouped only under the day it starts.
                appointmentsByDay = calendarAppointments.ToLookup(a => a.Start.Date);


                MainPanel.Children.Clear();

                // When nothing is found, one CalendarDay for today is added with a null list, so
                // the panel is never left empty after a successful read.
                if (appointmentsByDay.Count > 0)
                {
                    // Days are shown in ascending order, and the appointments within each day are
                    // sorted by start time.
                    foreach (var day in appointmentsByDay.Select(el => el.Key).OrderBy(d => d))
                    {
                        var calendarDay = new CalendarDay(day,
                            appointmentsByDay[day]
                                .OrderBy(ap => ap.Start)
                                .ToList(),
                            DataSettings.Instance.Transparency, this, DataSettings.Instance.ShowSumMeetingTime,
                            DataSettings.Instance.CompactList);

                        MainPanel.Children.Add(calendarDay);
                    }
                }
                else
                {
                    var calendarDay =
                        new CalendarDay(DateTime.Now.Date, null, DataSettings.Instance.Transparency, this,
                            DataSettings.Instance.ShowSumMeetingTime, DataSettings.Instance.CompactList);

                    MainPanel.Children.Add(calendarDay);
                }


                // SizeScale is treated as a percentage and divided by 100 to give one scale factor
                // for both axes.
                MainPanel.LayoutTransform = new ScaleTransform(DataSettings.Instance.SizeScale / 100,
                    DataSettings.Instance.SizeScale / 100);

                MainPanel.UpdateLayout();
            }
            catch (Exception e)
            {
                Logger.Instance.Log($"There is a problem with reading Default Calendar Data from Outlook. Trying with dispose of Outlook COM....",
                    e.Message, e.StackTrace);

                if (!tryDisposeFirst)
                {
                    ReadMeetingsFromOutlook(true);
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DisposeCalendarComObjects();
        }

        /// <summary>
        /// Each release has its own try block, so one failing release does not skip the others. All
        /// fields are then set to null, which means later reads need the tryDisposeFirst path to
        /// reconnect.
        /// </summary>
        private void DisposeCalendarComObjects()
        {
            if (CalendarFolder != null)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(CalendarFolder);
                }
                catch { }
            }

            if (outlookCalendarItems != null)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookCalendarItems);
                }
                catch { }
            }

            if (mapiNamespace != null)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mapiNamespace);
                }
                catch { }
            }

            CalendarFolder = null;
            outlookCalendarItems = null;
            mapiNamespace = null;
            oApp = null;
        }

        /// <summary>
        /// Pressing the left button anywhere on the window drags it. DragMove throws when the
        /// button is no longer down, and that exception is ignored.
        /// </summary>
        private void WindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (Exception)
            {
            }
        }
    }
}
