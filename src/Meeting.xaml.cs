/*
 * Fills one row for an Outlook appointment: the time range or "All Day", the subject, the
 * location, the online call type and up to two category color swatches. The constructor scans the
 * body for an https link in angle brackets to detect a Teams, Zoom or WebEx call. It colors the
 * labels by whether the meeting has ended, is running or is about to start. Any failure is logged,
 * not rethrown, which can leave the row partly filled. Double-clicking the title opens the item in
 * Outlook and then rereads all meetings through MainWindow, and double-clicking the location
 * starts the detected call link.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace Outlook_Meetings
{
    /// <summary>
    /// Interaction logic for Meeting.xaml
    /// </summary>
    public partial class Meeting
    {
        private AppointmentItem appItem;
        private MainWindow mainWindow;
        private bool today;

        /// <summary>
        /// An empty string means no supported call link was found in the body.
        /// </summary>
        private string callLink = "";
        private string callType = "";

        public Meeting()
        {
            InitializeComponent();
        }

        public Meeting(AppointmentItem appItem, MainWindow mainWindow)
            : this()
        {
            try
            {
                this.mainWindow = mainWindow;
                this.appItem = appItem;
                
                if (appItem.Start.Date == DateTime.Now.Date)
                {
                    today = true;
                }

                if (appItem.Body != null)
                {
                    foreach (Match m in Regex.Matches(appItem.Body, @"<https://(.*?)>"))
                    {
                        if (m.Value.Contains("teams.microsoft.com") && m.Value.Contains("meetup-join"))
                        {
                            callLink = m.Value.Substring(1, m.Value.Length - 2);
                            callType = "Teams";
                            break;
                        }
                        else if (m.Value.Contains("zoom.us"))
                        {
                            callLink = m.Value.Substring(1, m.Value.Length - 2);
                            callType = "Zoom";
                            break;
                        }
                        else if (m.Value.Contains("webex.com") && m.Value.Contains("MTID"))
                        {
                            callLink = m.Value.Substring(1, m.Value.Length - 2);
                            callType = "WebEx";
                            break;
                        }
                    }
                }

                var categories = appItem.Categories;

                if (categories != null && categories != "")
                {
                    // Outlook keeps several categories in one string joined by the culture's list
                    // separator, so the names after the first can carry leading spaces. Only the
                    // first two names get swatches.
                    var splitter = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

                    string[] categoryNames = categories.Split(splitter.ToCharArray());

                    // Split always returns at least one element, so this holds for any non-empty
                    // categories string.
                    if (categoryNames.Count() > 0)
                    {
                        categoryNames[0] = categoryNames[0].Trim();

                        if (DataSettings.Instance.MeetingCategoryColors.ContainsKey(categoryNames[0]))
                        {
                            cat1.Fill =
                                new SolidColorBrush(DataSettings.Instance.MeetingCategoryColors[categoryNames[0]]);
                        }

                        // The second name is trimmed in the check so the lookup matches the trimmed key.
                        if (categoryNames.Count() > 1 && DataSettings.Instance.MeetingCategoryColors.ContainsKey(categoryNames[1].Trim()))
                        {
                            categoryNames[1] = categoryNames[1].Trim();

                            cat2.Fill =
                                new SolidColorBrush(DataSettings.Instance.MeetingCategoryColors[categoryNames[1]]);
                        }
                    }
                }

                if (appItem.AllDayEvent)
                    LabelTime.Content = "All Day";
                else
                    LabelTime.Content = appItem.Start.ToShortTimeString() + " - " + appItem.End.ToShortTimeString();

                LabelTitleAText.Text = appItem.Subject;
                LabelTitleAText.ToolTip = appItem.Subject;

                LabelLocationAText.Text = appItem.Location;

                if (!String.IsNullOrEmpty(appItem.Location))
                {
                    LabelLocation.ToolTip = appItem.Location;
                }

                LabelOnlineMeetingAText.Text = callType;

                if (callType != "")
                {
                    LabelOnlineMeeting.ToolTip = callType;
                }

                // An ended meeting is muted. A running meeting that is not all-day gets a white
                // time and a green title. With UpcomingMeetingsTime = 10 and a 14:00 start, the
                // title is highlighted from 13:50 until just before 14:00.
                if (DateTime.Now > appItem.End)
                {
                    LabelTime.Foreground =
                        new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF5C93A8"));

                    LabelTitleAText.Foreground =
                        Brushes.LightSlateGray;
                }
                else if (DateTime.Now >= appItem.Start && DateTime.Now <= appItem.End && appItem.AllDayEvent == false)
                {
                    LabelTime.Foreground =
                        Brushes.White;

                    LabelTitleAText.Foreground =
                        new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0DFF01"));
                }
                else
                {
                    if (DataSettings.Instance.MarkUpcomingMeetings)
                    {
                        if (DateTime.Now >= appItem.Start.Subtract(new TimeSpan(0, DataSettings.Instance.UpcomingMeetingsTime, 0)) &&
                            DateTime.Now < appItem.Start)
                        {
                            LabelTitleAText.Foreground =
                                new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFAF6C"));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Log($"There is a problem with Creating Meeting", e.Message, e.StackTrace);
            }
        }


        /// <summary>
        /// A failed open, such as for an item deleted in Outlook, shows a message. The reread
        /// happens either way, so the list catches up with Outlook.
        /// </summary>
        private void LabelTitle_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                appItem.GetInspector.Activate();
            }
            catch
            {
                MessageBox.Show("Could not open this meeting, reloading data....", "Meeting not found!", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            mainWindow.ReadMeetingsFromOutlook();
        }

        /// <summary>
        /// Does nothing when no call link was detected. Otherwise it passes the bare URL to
        /// Process.Start.
        /// </summary>
        private void LabelLocation_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (callLink != "")
            {
                Process.Start(callLink);
            }
        }
    }
}
