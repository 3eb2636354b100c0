/*
 * Points the shared logger at a fresh temp folder, logs twice, and checks the day's file. Because
 * the singleton keeps the folder, later callers in the same process also write there.
 */
using System;
using System.IO;
using Xunit;

namespace Outlook_Meetings.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void TwoCallsLeaveBothLinesInOrderInTheDaysFile()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Logger.Instance.filePathBase = folder;

            Logger.Instance.Log("Application started...", "", "");
            Logger.Instance.Log("Error Loading Outlook Data:", "no profile", "at Start");

            // Empty error and trace strings add nothing, so the first line ends with the message.
            var lines = File.ReadAllLines(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"));
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d Application started\.\.\.$", lines[0]);
            Assert.EndsWith(" Error Loading Outlook Data: no profile at Start", lines[1]);
            Directory.Delete(folder, true);
        }
    }
}
