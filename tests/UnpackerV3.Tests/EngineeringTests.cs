/*
 * Runs EngUnpackerClass.UnpackFile on an engineering file that holds profiles 3 and 4, in the
 * classic and the smart layout. It checks the per-profile text files and the TIMETAGS.TXT log.
 * Each profile is written as start times, one data record and the end block from EndBlock. TagLine
 * rebuilds from the same times the tag line the log should hold. With two profiles per set,
 * profile 4 is written to its own file, E0000004.TXT.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace UnpackerV3.Tests
{
    public class EngineeringTests
    {
        private readonly string src = TestData.NewFolder();
        private readonly string dst = TestData.NewFolder();

        /// <summary>
        /// The end block of a profile: PROFILE_COMPLETE, ramp and profile exit codes, motion stop
        /// and sensor off.
        /// </summary>
        private static Bytes EndBlock(Bytes b, int profile)
        {
            return b.Long(-1).Short(13).Short(14).Time(TestData.T0.AddHours(profile).AddMinutes(50)).Time(TestData.T0.AddHours(profile).AddMinutes(55));
        }

        /// <summary>
        /// The profile number right-aligned in 7 characters, the start time and the time one minute
        /// later, the two EndBlock times, then exit code 13.
        /// </summary>
        private static string TagLine(int profile)
        {
            DateTime t = TestData.T0.AddHours(profile);
            return " " + profile.ToString().PadLeft(7) + "  " + Converter.DateString(t) + "  " + Converter.DateString(t.AddMinutes(1)) +
                "  " + Converter.DateString(t.AddMinutes(50)) + "  " + Converter.DateString(t.AddMinutes(55)) + "       13";
        }

        private void Unpack(URAO urao, Bytes file, bool humanreadable)
        {
            file.WriteTo(Path.Combine(src, "E0000003.DAT"));
            EngUnpackerClass eng = new EngUnpackerClass();
            string path = eng.GetFileList(src).Single();
            // Overrides the caller's value with 2 so that both profiles in the file are read.
            urao.ProfilesPerFileSet = 2;
            // Unlike the other unpackers, this call takes humanreadable before the separator.
            Assert.True(eng.UnpackFile(urao, path, "E0000003.DAT", src, dst, "", humanreadable, ",", true), eng.LastError);
        }

        [Fact]
        public void ClassicLayoutTwoProfilesInOneFile()
        {
            Bytes b = new Bytes();
            foreach (int p in new[] { 3, 4 })
            {
                b.Time(TestData.T0.AddHours(p)).Time(TestData.T0.AddHours(p).AddMinutes(1));
                b.Time(TestData.T0.AddHours(p).AddMinutes(2)).Float(250f).Float(11.5f).Float(p * 10.125f);
                EndBlock(b, p);
            }
            Unpack(new URAO { SelectedEFile = EFile.e301 }, b, false);

            // T0 plus 4 h 2 min is 14:22:30, and 4 * 10.125 gives 40.500.
            Assert.Equal("03/05/2024 14:22:30,250,11.5,40.500", File.ReadAllLines(Path.Combine(dst, "E0000004.TXT")).Single());
            string[] tags = File.ReadAllLines(Path.Combine(dst, "TIMETAGS.TXT"));
            // Only the leading part of each log line is compared, so anything logged after the
            // exit code is ignored.
            Assert.Equal(new[] { TagLine(3), TagLine(4) }, tags.Select(l => l.Substring(0, TagLine(3).Length)));

            // A file that ends before its set of three is full: no file and no tag line for a
            // third profile.
            string other = TestData.NewFolder();
            EngUnpackerClass eng = new EngUnpackerClass();
            // With three profiles per set the unpacker looks for profile 5, reaches the end of the
            // file and returns false, while keeping the two tag lines already written.
            Assert.False(eng.UnpackFile(new URAO { SelectedEFile = EFile.e301, ProfilesPerFileSet = 3 }, Path.Combine(src, "E0000003.DAT"), "E0000003.DAT", src, other, "", false, ",", true));
            Assert.Contains("End of file reached before profile 5", eng.LastError);
            Assert.False(File.Exists(Path.Combine(other, "E0000005.TXT")));
            Assert.Equal(2, File.ReadAllLines(Path.Combine(other, "TIMETAGS.TXT")).Length);
        }

        [Fact]
        public void SmartLayoutTwoProfilesInOneFile()
        {
            Bytes b = new Bytes();
            foreach (int p in new[] { 3, 4 })
            {
                // Presence table: the core block and the BioSuite block.
                b.Short(1).Zeros(10).Short(1).Short(0);
                b.Time(TestData.T0.AddHours(p)).Time(TestData.T0.AddHours(p).AddMinutes(1));
                b.Time(TestData.T0.AddHours(p).AddMinutes(2)).Float(250f).Float(11.5f).Float(p * 10.125f);
                // BioSuite values 1 to 4, then the profile number, which ends the expected row.
                b.Short(1).Short(2).Short(3).Short(4).Short(p);
                EndBlock(b, p);
            }
            Unpack(new URAO { SelectedEFile = URAO.SMART_EFILE_V440, InstrumentCount = URAO.ENG_COMPONENTS_V440 }, b, true);

            string[] data = File.ReadAllLines(Path.Combine(dst, "E0000004.TXT"));
            Assert.Contains("Date,[mA],[V],[dbar],scatSig,chlSig,CDOMSig,Temp[C],Par[mV]", data);
            Assert.Contains("03/05/2024 14:22:30,250,11.5,40.500,1,2,3,4,4", data);
            Assert.Contains(" Profile exit: BOTTOM PRESSURE", data);
            string tags = TestData.Read(dst, "TIMETAGS.TXT");
            // The termination heading appears once for the file, not once per profile.
            Assert.Single(tags.Split((char)10), l => l.StartsWith("Profile Termination Log"));
            // In this layout each exit code is followed by its name: 13 TOP PRESSURE, 14 BOTTOM
            // PRESSURE.
            Assert.Contains(TagLine(3) + " [TOP PRESSURE]       14 [BOTTOM PRESSURE]", tags);
            Assert.Contains(TagLine(4) + " [TOP PRESSURE]       14 [BOTTOM PRESSURE]", tags);
        }
    }
}
