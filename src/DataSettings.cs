using System.Collections.Generic;
using System.Windows.Media;

namespace Outlook_Meetings
{
    /// <summary>
    /// The user's settings, read and written through Properties.Settings.Default, so that direct
    /// reads of Properties.Settings.Default see the same values.
    /// </summary>
    class DataSettings
    {
        #region Instance_Code
        private static DataSettings instance = null;
        private static readonly object padlock = new object();

        private DataSettings()
        {
        }

        public static DataSettings Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new DataSettings();
                    }
                    return instance;
                }
            }
        }
        #endregion Instance_Code


        /// <summary>
        /// Kept in memory only; refilled from Outlook's categories at each read.
        /// </summary>
        public Dictionary<string, Color> MeetingCategoryColors = new Dictionary<string, Color>();

        private Properties.Settings Settings => Properties.Settings.Default;

        public double TopLocation { get => Settings.TopLocation; set => Settings.TopLocation = value; }
        public double LeftLocation { get => Settings.LeftLocation; set => Settings.LeftLocation = value; }
        public bool AlwaysOnTop { get => Settings.AlwaysOnTop; set => Settings.AlwaysOnTop = value; }
        public bool StartupWithWindows { get => Settings.StartupWithWindows; set => Settings.StartupWithWindows = value; }
        public bool ShowSumMeetingTime { get => Settings.ShowSumMeetingTime; set => Settings.ShowSumMeetingTime = value; }
        public bool CompactList { get => Settings.CompactList; set => Settings.CompactList = value; }
        public bool MarkUpcomingMeetings { get => Settings.MarkUpcomingMeetings; set => Settings.MarkUpcomingMeetings = value; }

        /// <summary>Minutes between reloads; above 0.</summary>
        public int CheckDataInterval { get => Settings.CheckDataInterval; set => Settings.CheckDataInterval = value; }
        public int NumberOfDaysToLoad { get => Settings.NumberOfDaysToLoad; set => Settings.NumberOfDaysToLoad = value; }

        /// <summary>Minutes before a start in which a meeting is marked as upcoming.</summary>
        public int UpcomingMeetingsTime { get => Settings.UpcomingMeetingsTime; set => Settings.UpcomingMeetingsTime = value; }

        /// <summary>Percent: 0 opaque to 100 fully transparent.</summary>
        public int Transparency { get => Settings.Transparency; set => Settings.Transparency = value; }

        /// <summary>Percent: 100 keeps the natural size.</summary>
        public double SizeScale { get => Settings.SizeScale; set => Settings.SizeScale = value; }

        /// <summary>
        /// Stores the settings, so that they hold at the next start.
        /// </summary>
        public void SaveCurrentData()
        {
            Settings.Save();
        }
    }
}
