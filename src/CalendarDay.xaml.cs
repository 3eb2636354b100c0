using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Office.Interop.Outlook;

namespace Outlook_Meetings
{
    /// <summary>
    /// Interaction logic for CalendarDay.xaml
    /// </summary>
    public partial class CalendarDay
    {
        public CalendarDay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// appointments is null for the empty day shown when the range holds no meeting.
        /// Transparency runs from 0 (opaque) to 100 (fully transparent).
        /// </summary>
        public CalendarDay(DateTime day, List<AppointmentItem> appointments, int transparency, MainWindow mainWindow,
            bool showSumMeetingTime, bool compactList)
            : this()
        {
            appointments = appointments ?? new List<AppointmentItem>();

            if (compactList)
            {
                Resources[typeof(Label)] = Resources["CompactLabel"];
            }

            DayBorder.Background = new SolidColorBrush(Colors.Black) { Opacity = (100 - transparency) / 100.0 };

            var header = day.ToLongDateString();

            if (showSumMeetingTime)
            {
                // All-day events are left out of the sum.
                var sum = TimeSpan.FromTicks(appointments.Where(a => !a.AllDayEvent).Sum(a => (a.End - a.Start).Ticks));

                header += $" ({(int)sum.TotalHours}:{sum.Minutes:00})";
            }

            LabelDay.Content = header;

            foreach (var appItem in appointments)
            {
                MeetingsPanel.Children.Add(new Meeting(appItem, mainWindow));
            }
        }
    }
}
