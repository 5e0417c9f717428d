/*
 * Exercises the per-sensor unpackers: the inductive charger files and charge log, BioSuite, SUNA,
 * MotionPack, C-STAR, SeaOwl, the copied text instruments and the IRQ exception log. Each test
 * builds a binary file with the Bytes helper, often several profiles each closed by an ending
 * record and an OnOff trailer. It writes the file into the source folder or a subfolder of it and
 * checks the text written for each profile. The shared urao starts at two profiles per file set,
 * and single-profile tests set it to zero. Truncated copies check that a short file fails with
 * LastError naming the profile and the records read.
 */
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
        /// <summary>
        /// A new instance per test, so a change one test makes does not reach another.
        /// </summary>
        private readonly URAO urao = new URAO { ProfilesPerFileSet = 2 };

        private static string[] Lines(string folder, string name)
        {
            return File.ReadAllLines(Path.Combine(folder, name)).Where(l => l.Trim() != "").ToArray();
        }

        /// <summary>
        /// Each record is a time and two floats. A zero-valued record at T0 ends the profile before
        /// its trailer.
        /// </summary>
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
            // One file sits in the SCICCMP1 subfolder and one in the root, and GetFileList must
            // find both.
            ChargerProfile(ChargerProfile(new Bytes(), 10, 2), 11, 1).WriteTo(Path.Combine(src, "SCICCMP1", "I0000010.DAT"));
            ChargerProfile(ChargerProfile(new Bytes(), 12, 1), 13, 1).WriteTo(Path.Combine(src, "I0000012.DAT"));
            AplUnpackerClass apl = new AplUnpackerClass();

            string[] files = apl.GetFileList(src);
            Assert.Equal(new[] { "I0000010.DAT", "I0000012.DAT" }, files.Select(Path.GetFileName).OrderBy(f => f));
            foreach (string file in files)
                Assert.True(apl.UnpackFile(urao, file, Path.GetFileName(file), src, dst, "", ",", false), apl.LastError);

            // Profile 10's two records give two lines; the ending record adds none.
            Assert.Equal(new[] { "03/05/2024 10:20:30,12.50,0.250", "03/05/2024 10:21:30,13.50,0.500" }, Lines(dst, "I0000010.TXT"));
            Assert.Single(Lines(dst, "I0000011.TXT"));
            Assert.True(File.Exists(Path.Combine(dst, "I0000013.TXT")));
            // Profile 11's on time comes from its trailer, 11 hours after T0.
            Assert.Contains("Profile 11 INDUCTIVE CHARGER turned on at   03/05/2024 21:20:30", TestData.Read(dst, "SNSRTIME.TXT"));
            // A folder with no charger files gives null, not an empty array.
            Assert.Null(apl.GetFileList(TestData.NewFolder()));
        }

        [Fact]
        public void TruncatedChargerFileFailsSayingWhere()
        {
            byte[] whole = ChargerProfile(ChargerProfile(new Bytes(), 20, 2), 21, 3).ToArray();
            // Cutting the last 30 bytes leaves profile 21 with only two whole records, as the
            // error text confirms.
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
            // The "X" prefix goes in front of the output name, giving XICM_CLOG.TXT.
            Assert.True(apl.UnpackChargeLog(urao, src, dst, "X", " ", true), apl.LastError);
            string[] lines = Lines(dst, "XICM_CLOG.TXT");
            Assert.Equal("                 Time    Volts     Amps", lines[0]);
            // The header and three records make four lines. The last is T0 plus 2 minutes, with 13
            // + 2 = 15 volts.
            Assert.Equal("  03/05/2024 10:22:30    15.00    1.500", lines[3]);
            Assert.Equal(4, lines.Length);

            // A record cut short is an error, not a line of zeros.
            File.AppendAllText(Path.Combine(src, "ICM_CLOG.LOG"), "abc");
            Assert.False(apl.UnpackChargeLog(urao, src, dst, "X", ",", false));
            // Three 12-byte records end at byte 36, so the three appended bytes form the record
            // reported as cut short.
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
            // A source that may only be read, as when another program holds it open for reading.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.True(bio.UnpackFile(urao, file, "B0000005.DAT", src, dst, "", " ", true), bio.LastError);

            string[] first = Lines(dst, "B0000005.TXT");
            Assert.Equal("Profile 5", first[0].Trim());
            Assert.Equal("                 Time   scatSig    chlSig   CDOMSig   Temp[C]   Par[mV]", first[1]);
            // first[3] is profile 5's second record, one second after T0, with each value plus
            // one.
            Assert.Equal("  03/05/2024 10:20:31       101       201       301        21       501", first[3]);
            Assert.Equal(3, Lines(dst, "B0000006.TXT").Count(l => l.StartsWith("  03/05/2024")));

            byte[] whole = File.ReadAllBytes(file);
            // Removing 20 bytes cuts into profile 6 after its three records, which the error
            // reports.
            File.WriteAllBytes(file, whole.Take(whole.Length - 20).ToArray());
            Assert.False(bio.UnpackFile(urao, file, "B0000005.DAT", src, dst, "", ",", false));
            Assert.Contains("End of file reached in profile 6 after 3 records", bio.LastError);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SunaFramesOfBothVersions(bool v2)
        {
            urao.HasSatlanticSUNA2 = v2;
            // The length counts the bytes after it up to the final 0xAB byte: 632 in the second
            // version's frame and 511 in the first.
            Bytes b = new Bytes().Long(v2 ? 632 : 511).Text("SNA0123", 10);
            if (v2)
                b.Long(2024065).Double(10.5).Float(25f).Zeros(16).Short(7).Short(8).Raw(3, 0).Zeros(512 + 72).Raw(0xAB);
            else
                b.Float(12.5f).Float(25f).Zeros(16).Long(99).Zeros(16).Short(7).Short(8).Zeros(452).Raw(0xAB);
            // A zero frame follows, and only one data line is expected.
            b.Zeros(v2 ? 633 : 511).OnOff(1);
            b.WriteTo(Path.Combine(src, "N0000001.DAT"));
            SunaUnpackerClass suna = new SunaUnpackerClass();

            string file = suna.GetFileList(src, URAO.DefaultSUNAFileFilter5).Single();
            urao.ProfilesPerFileSet = 0;
            Assert.True(suna.UnpackFile(urao, file, "N0000001.DAT", src, dst, "", ",", false), suna.LastError);
            string line = Lines(dst, "N0000001.TXT").Single();
            Assert.StartsWith(v2 ? "SNA0123,2024065,10.500000,25.000000," : "SNA0123,12.500,25.000000,", line);
            // The frame's last byte is shown in hex at the end of the line.
            Assert.EndsWith("0xAB", line);
        }

        [Fact]
        public void MotionPackProfiles()
        {
            Bytes b = new Bytes();
            for (int p = 0; p < 2; p++)
            {
                // 56 bytes: a four-byte time plus 13 four-byte floats.
                b.Short(56).Time(TestData.T0.AddSeconds(p));
                for (int k = 1; k <= 13; k++)
                    b.Float(k + p);
                b.Time(TestData.T0).Zeros(52).OnOff(p);
            }
            b.WriteTo(Path.Combine(src, "M0000007.DAT"));
            MotionPackUnpackerClass mp = new MotionPackUnpackerClass();

            string file = mp.GetFileList(src).Single();
            Assert.True(mp.UnpackFile(urao, file, "M0000007.DAT", src, dst, "", ",", false), mp.LastError);
            // Profile p goes to file 7 + p, so profile 1 lands in M0000008.TXT, with time T0 + 1 s
            // and values k + 1 from 2 to 14.
            Assert.Equal("03/05/2024 10:20:31,2.00,3.0,4.0,5.0,6.0,7.00,8.00,9.00,10.00,11.000,12.000,13.000,14.000",
                Lines(dst, "M0000008.TXT").Single());
        }

        [Fact]
        public void CstarProfileWithALengthBeforeEachRecord()
        {
            // Each record has a length of 14 before it: four shorts, a float and a short. The last
            // length is followed by 14 zeros that end the profile.
            new Bytes().Short(14).Short(1234).Short(4000).Short(3000).Short(1000).Float(0.125f).Short(555)
                .Short(14).Short(1234).Short(4001).Short(3001).Short(1000).Float(0.25f).Short(556)
                .Short(14).Zeros(14).OnOff(1).WriteTo(Path.Combine(src, "T0000001.DAT"));
            WetlabsCstarUnpackerClass cstar = new WetlabsCstarUnpackerClass();

            string file = cstar.GetFileList(src).Single();
            urao.ProfilesPerFileSet = 0;
            Assert.True(cstar.UnpackFile(urao, file, "T0000001.DAT", src, dst, "", ",", false), cstar.LastError);
            Assert.Equal(new[] { "1234,4000,3000,1000,0.125,555", "1234,4001,3001,1000,0.250,556" }, Lines(dst, "T0000001.TXT"));
            // The off time comes from the OnOff(1) trailer.
            Assert.Contains("Profile 1 C-STAR turned off at  03/05/2024 11:50:30", TestData.Read(dst, "SNSRTIME.TXT"));
        }

        [Fact]
        public void SeaOwlProfile()
        {
            // A serial padded to 14 bytes, a time, thirteen shorts, then 30 zero bytes.
            Bytes b = new Bytes().Text("SEAOWL-0001", 14).Time(TestData.T0);
            for (int k = 1; k <= 13; k++)
                b.Short(k);
            b.Zeros(30).OnOff(1).WriteTo(Path.Combine(src, "W0000001.DAT"));
            WetlabsSeaOwlUnpackerClass owl = new WetlabsSeaOwlUnpackerClass();

            string file = owl.GetFileList(src).Single();
            urao.ProfilesPerFileSet = 0;
            // A source that may only be read, as when another program holds it open for reading.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.True(owl.UnpackFile(urao, file, "W0000001.DAT", src, dst, "", ",", false), owl.LastError);
            Assert.Equal("03/05/2024 10:20:30,1,2,3,4,5,6,7,8,9,10,11,12,13", Lines(dst, "W0000001.TXT").Single());
        }

        /// <summary>
        /// The text instruments are copied; only the file name is upper-cased, so a destination
        /// with lower-case letters is found. Switched off, they count no files.
        /// </summary>
        [Fact]
        public void TextInstrumentFilesAreCopied()
        {
            string lower = Path.Combine(dst, "run.data");
            Directory.CreateDirectory(lower);
            GenericUnpackerClass[] copiers = { new FluoroProbeUnpackerClass(), new ProOceanusCO2UnpackerClass(), new ProOceanusMethaneUnpackerClass() };
            foreach (string letter in new[] { "F", "O", "H" })
                File.WriteAllText(Path.Combine(src, letter + "0000001.DAT"), letter + " readings\r\n");

            foreach (GenericUnpackerClass copier in copiers)
            {
                // With the instrument switched off the count is 0, even though its file exists.
                Assert.Equal(0, copier.GetFileList(false, src));
                Assert.Equal(1, copier.GetFileList(true, src));
                string name = Path.GetFileName(copier.FileList[0]);
                // The prefix "p" comes out as "P" in the output name, and the lower-case
                // destination folder is still used.
                Assert.True(copier.UnpackFile(urao, copier.FileList[0], name, src, lower, "p", ",", false));
                // The content is copied unchanged.
                Assert.Equal(name[0] + " readings\r\n", TestData.Read(lower, "P" + name.Replace(".DAT", ".TXT")));
            }
        }

        [Fact]
        public void IrqExceptionLog()
        {
            // Records of a time and a code: 0 and 4 have their own texts, while 42 is reported as
            // unknown with its number.
            new Bytes().Time(TestData.T0).Short(0).Time(TestData.T0.AddSeconds(5)).Short(4).Time(TestData.T0).Short(42)
                .WriteTo(Path.Combine(src, "IRQ_XCPT.LOG"));
            IrqUnpackerClass irq = new IrqUnpackerClass();

            Assert.True(irq.UnpackIrqLog(urao, src, dst, "", false));
            Assert.Equal(new[] {
                " 03/05/2024 10:20:30  Log file creation time.",
                " 03/05/2024 10:20:35  Unattended system reset by watchdog.",
                " 03/05/2024 10:20:30  Unknown exception [42]" }, Lines(dst, "IRQ_XCPT.TXT"));
            // dst holds no IRQ_XCPT.LOG, so the call returns false.
            Assert.False(irq.UnpackIrqLog(urao, dst, dst, "", false));
        }
    }
}
