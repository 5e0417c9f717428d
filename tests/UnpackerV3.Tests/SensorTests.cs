using System.IO;
using System.Linq;
using Xunit;

namespace UnpackerV3.Tests
{
    /// <summary>
    /// The per-sensor unpackers, called as UnpackerClass calls them: GetFileList over the source
    /// folder, then UnpackFile for each file found.
    /// </summary>
    public class SensorTests
    {
        private readonly string src = TestData.NewFolder();
        private readonly string dst = TestData.NewFolder();
        private readonly URAO urao = new URAO { ProfilesPerFileSet = 2 };

        private static string[] Lines(string folder, string name)
        {
            return File.ReadAllLines(Path.Combine(folder, name)).Where(l => l.Trim() != "").ToArray();
        }

        private static Bytes ChargerProfile(Bytes b, int profile, int records)
        {
            b.Short(12);
            for (int k = 0; k < records; k++)
                b.Time(TestData.T0.AddMinutes(k)).Float(12.5f + k).Float(0.25f * (k + 1));
            return b.Time(TestData.T0).Float(0).Float(0).OnOff(profile);
        }

        [Fact]
        public void ChargerFilesGiveOneTextFilePerProfile()
        {
            ChargerProfile(ChargerProfile(new Bytes(), 10, 2), 11, 1).WriteTo(Path.Combine(src, "SCICCMP1", "I0000010.DAT"));
            ChargerProfile(ChargerProfile(new Bytes(), 12, 1), 13, 1).WriteTo(Path.Combine(src, "I0000012.DAT"));
            AplUnpackerClass apl = new AplUnpackerClass();

            string[] files = apl.GetFileList(src);
            Assert.Equal(new[] { "I0000010.DAT", "I0000012.DAT" }, files.Select(Path.GetFileName).OrderBy(f => f));
            foreach (string file in files)
                Assert.True(apl.UnpackFile(urao, file, Path.GetFileName(file), src, dst, "", ",", false), apl.LastError);

            Assert.Equal(new[] { "03/05/2024 10:20:30,12.50,0.250", "03/05/2024 10:21:30,13.50,0.500" }, Lines(dst, "I0000010.TXT"));
            Assert.Single(Lines(dst, "I0000011.TXT"));
            Assert.True(File.Exists(Path.Combine(dst, "I0000013.TXT")));
            Assert.Contains("Profile 11 INDUCTIVE CHARGER turned on at   03/05/2024 21:20:30", TestData.Read(dst, "SNSRTIME.TXT"));
            Assert.Null(apl.GetFileList(TestData.NewFolder()));
        }

        [Fact]
        public void TruncatedChargerFileFailsSayingWhere()
        {
            byte[] whole = ChargerProfile(ChargerProfile(new Bytes(), 20, 2), 21, 3).ToArray();
            File.WriteAllBytes(Path.Combine(src, "I0000020.DAT"), whole.Take(whole.Length - 30).ToArray());
            AplUnpackerClass apl = new AplUnpackerClass();

            Assert.False(apl.UnpackFile(urao, Path.Combine(src, "I0000020.DAT"), "I0000020.DAT", src, dst, "", " ", true));
            Assert.Contains("End of file reached in profile 21 after 2 records", apl.LastError);
        }

        [Fact]
        public void ChargeLogGivesOneLinePerRecord()
        {
            Bytes log = new Bytes();
            for (int k = 0; k < 3; k++)
                log.Time(TestData.T0.AddMinutes(k)).Float(13f + k).Float(1.5f);
            log.WriteTo(Path.Combine(src, "ICM_CLOG.LOG"));
            AplUnpackerClass apl = new AplUnpackerClass();

            Assert.True(UnpackerClass.IrqUnpacker.GetChargeLogFile(urao, src));
            Assert.True(apl.UnpackChargeLog(urao, src, dst, "X", " ", true), apl.LastError);
            string[] lines = Lines(dst, "XICM_CLOG.TXT");
            Assert.Equal("                 Time    Volts     Amps", lines[0]);
            Assert.Equal("  03/05/2024 10:22:30    15.00    1.500", lines[3]);
            Assert.Equal(4, lines.Length);

            // A record cut short is an error, not a line of zeros.
            File.AppendAllText(Path.Combine(src, "ICM_CLOG.LOG"), "abc");
            Assert.False(apl.UnpackChargeLog(urao, src, dst, "X", ",", false));
            Assert.Equal("Error reading from file - record at byte 36 is cut short", apl.LastError);
        }

        private static Bytes BioSuiteProfile(Bytes b, int profile, int records)
        {
            b.Short(14);
            for (int k = 0; k < records; k++)
                b.Time(TestData.T0.AddSeconds(k)).Short(100 + k).Short(200 + k).Short(300 + k).Short(20 + k).Short(500 + k);
            return b.Time(TestData.T0).Zeros(10).OnOff(profile);
        }

        [Fact]
        public void BioSuiteFileGivesOneTextFilePerProfile()
        {
            BioSuiteProfile(BioSuiteProfile(new Bytes(), 5, 2), 6, 3).WriteTo(Path.Combine(src, "SCICCMP2", "B0000005.DAT"));
            BioSuiteUnpackerClass bio = new BioSuiteUnpackerClass();

            string file = bio.GetFileList(src).Single();
            Assert.True(bio.UnpackFile(urao, file, "B0000005.DAT", src, dst, "", " ", true), bio.LastError);

            string[] first = Lines(dst, "B0000005.TXT");
            Assert.Equal("Profile 5", first[0].Trim());
            Assert.Equal("                 Time   scatSig    chlSig   CDOMSig   Temp[C]   Par[mV]", first[1]);
            Assert.Equal("  03/05/2024 10:20:31       101       201       301        21       501", first[3]);
            Assert.Equal(3, Lines(dst, "B0000006.TXT").Count(l => l.StartsWith("  03/05/2024")));

            byte[] whole = File.ReadAllBytes(file);
            File.WriteAllBytes(file, whole.Take(whole.Length - 20).ToArray());
            Assert.False(bio.UnpackFile(urao, file, "B0000005.DAT", src, dst, "", ",", false));
            Assert.Contains("End of file reached in profile 6 after 3 records", bio.LastError);
        }
    }
}
