/*
 * Checks how URAO reads DEPLOY.DAT and PROFILES.DAT from deployment folders that TestData builds
 * for a given firmware version. It also checks the DEPLOY.TXT report that URAO.Unpack writes from
 * them. Each test calls Read before Unpack, and failures come back as false with LastError set
 * rather than as exceptions. ReportLine picks values out of the report by label, so the formatting
 * of each field can be checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace UnpackerV3.Tests
{
    public class DeployTests
    {
        /// <summary>
        /// Returns the text from column 26 on, where the report's values begin, for the first line
        /// that starts with a space and the label. Returns null if no line matches, so a missing
        /// label fails the Equal.
        /// </summary>
        private static string ReportLine(string report, string label)
        {
            foreach (string line in report.Split('\n'))
                if (line.StartsWith(" " + label))
                    return line.Substring(26).Trim();
            return null;
        }

        [Fact]
        public void Version4xxDeployDatIsReadAndReported()
        {
            // PSInterval 2 * 86400 + 3723 is 2 days and 1:02:03, reported as "002 01:02:03".
            // ProfileTL 3723 gives 01:02:03, and PR_TimeThreshold 1500 shows as 1.500 seconds.
            string folder = TestData.DeploymentFolder(500, 9, new Dictionary<string, object> {
                { "ID_Tag", "ML-TEST" }, { "MooringID", "M01" }, { "PSInterval", 2 * 86400 + 3723 },
                { "PSReference", TestData.T0 }, { "ProfileTL", 3723 }, { "PR_TimeThreshold", 1500 },
                { "ProfilesPerFileSet", 2 }, { "DeepPLim", 450.5f }, { "HasMotionPack", 1 }, { "Suna", 2 },
                { "HasSeaOwl", 1 }, { "UraoCheck", "CHK1" } });
            URAO urao = new URAO();

            Assert.True(urao.Read(folder), urao.LastError);
            Assert.True(urao.ReadProfilesDat(folder));
            Assert.Equal(10, urao.ProfileCount);
            Assert.Equal(2, urao.ProfilesPerFileSet);
            Assert.True(urao.HasMotionPack && urao.HasSeaOwl && urao.HasSatlanticSUNA2);
            // A Suna value of 2 sets HasSatlanticSUNA2 and, with it, the version 5 file filter.
            Assert.Equal(URAO.DefaultSUNAFileFilter5, urao.SUNAFileFilter);

            // The "P_" prefix is put in front of the report name, giving P_DEPLOY.TXT.
            Assert.True(urao.Unpack(folder, "P_"));
            string report = TestData.Read(folder, "P_DEPLOY.TXT");
            Assert.Equal("ML-TEST", ReportLine(report, "ID_Tag"));
            Assert.Equal("M01", ReportLine(report, "MooringID"));
            Assert.Equal("002 01:02:03 [DDD HH:MM:SS]", ReportLine(report, "Profile Start Interval"));
            Assert.Equal("03/05/2024 10:20:30", ReportLine(report, "Profile Start Reference"));
            Assert.Equal("01:02:03 [HH:MM:SS]", ReportLine(report, "Profile Time Limit"));
            Assert.Equal("00:00:01.500", ReportLine(report, "PR_TimeThreshold"));
            // No value was given for it, and the report shows 01/01/1970 00:00:00.
            Assert.Equal("01/01/1970 00:00:00", ReportLine(report, "Profile Zero Start"));
            Assert.Equal("450.5 [dbars]", ReportLine(report, "Deep Pressure Lim"));
            Assert.Equal("CHK1", ReportLine(report, "URAO Check"));
        }

        [Fact]
        public void Version301DeployDatIsRead()
        {
            string folder = TestData.DeploymentFolder(301, 4, new Dictionary<string, object> {
                { "CheckStopInterval", 90 }, { "TelemetryDecimation", 7 }, { "HasSeaBird_41CP", 1 }, { "FilesPerFileSet", 3 } });
            URAO urao = new URAO();

            Assert.True(urao.Read(folder), urao.LastError);
            // Initialized holds the firmware version read, 301.
            Assert.Equal(301, urao.Initialized);
            Assert.Equal(90, urao.CheckStopInterval);
            Assert.Equal(7, urao.TelemetryDecimation);
            Assert.Equal(3, urao.FilesPerFileSet);
            Assert.Equal(URAO.CTD_SEABIRD_41CP, urao.CTD);
            // A version 301 folder without SUNA 2 gets the version 4 filter.
            Assert.Equal(URAO.DefaultSUNAFileFilter4, urao.SUNAFileFilter);
        }

        [Fact]
        public void MissingOrShortFilesAreReportedNotThrown()
        {
            string folder = TestData.NewFolder();
            URAO urao = new URAO();
            // In an empty folder both reads return false with a not-found message.
            Assert.False(urao.Read(folder));
            Assert.Equal("DEPLOY.DAT file not found", urao.LastError);
            Assert.False(urao.ReadProfilesDat(folder));
            Assert.Equal("PROFILES.DAT file not found", urao.LastError);

            // Cut inside the last field, the 4-byte URAO check.
            byte[] full = TestData.Deploy(440, new Dictionary<string, object>());
            // Dropping two bytes cuts the last 4-byte field in half. Read catches the exception
            // and reports it through LastError.
            File.WriteAllBytes(Path.Combine(folder, "DEPLOY.DAT"), full.Take(full.Length - 2).ToArray());
            Assert.False(urao.Read(folder));
            Assert.StartsWith("Exception in Read", urao.LastError);
        }

        /// <summary>
        /// The Has Dox lines show the stored flag only for firmware that stores it; a URAO that
        /// read a newer folder first and was reset must not keep its support flags.
        /// </summary>
        [Theory]
        [InlineData(500, "True", "True")]
        [InlineData(442, "True", "Not Used")]
        [InlineData(430, "Not Used", "Not Used")]
        public void HasDoxLinesFollowFirmwareSupport(int version, string dox41, string dox52)
        {
            Dictionary<string, object> sensors = new Dictionary<string, object> {
                { "HasSeaBird_41CP", 1 }, { "SB41HasDox", 1 }, { "HasSeaBird_52MP", 1 }, { "SB52HasDox", 1 } };
            URAO urao = new URAO();
            // Reading a version 500 folder first sets support flags that Reset must clear, or the
            // older version would report them.
            Assert.True(urao.Read(TestData.DeploymentFolder(500, 1, sensors)));
            urao.Reset();
            string folder = TestData.DeploymentFolder(version, 1, sensors);
            Assert.True(urao.Read(folder), urao.LastError);

            Assert.True(urao.Unpack(folder, ""));
            string report = TestData.Read(folder, "DEPLOY.TXT");
            // The label passed starts with two spaces, matching the indented sub-lines of the
            // report.
            Assert.Equal(dox41, ReportLine(report, "  SeaBird 41CP Has Dox"));
            Assert.Equal(dox52, ReportLine(report, "  SeaBird 52MP Has Dox"));
        }
    }
}
