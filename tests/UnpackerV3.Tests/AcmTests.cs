/*
 * Runs AcmUnpackerClass.UnpackFile on small hand-built files, one case per current-meter kind, and
 * checks the text or binary files it writes. Each test builds its bytes with the Bytes helper. The
 * Unpack helper writes them into a fresh source folder, finds them again through GetFileList and
 * unpacks them into a fresh destination, so every case follows the same find-then-unpack order.
 * Expected lines are traced from the bytes written, so a shifted field or a changed number format
 * shows up as a mismatched string.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace UnpackerV3.Tests
{
    /// <summary>
    /// One profile of each ACM kind through AcmUnpackerClass.UnpackFile, as the worker calls it.
    /// </summary>
    public class AcmTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own empty folders and
        /// cannot find another test's files.
        /// </summary>
        private readonly string src = TestData.NewFolder();
        private readonly string dst = TestData.NewFolder();

        /// <summary>
        /// Relies on GetFileList returning exactly the one file just written; Single throws
        /// otherwise. A false result from UnpackFile fails with LastError as the message. Blank
        /// lines are dropped so tests can index data lines directly.
        /// </summary>
        private string[] Unpack(int kind, int profilesPerFileSet, string fileName, Bytes content, string output, bool humanreadable = false)
        {
            content.WriteTo(Path.Combine(src, fileName));
            AcmUnpackerClass acm = new AcmUnpackerClass();
            string path = acm.GetFileList(src).Single();
            URAO urao = new URAO { SelectedACM = kind, ProfilesPerFileSet = profilesPerFileSet };
            Assert.True(acm.UnpackFile(urao, path, fileName, src, dst, "", ",", humanreadable), acm.LastError);
            return File.ReadAllLines(Path.Combine(dst, output)).Where(l => l.Trim() != "").ToArray();
        }

        [Fact]
        public void Fsi2dWithNoProfileCountGivesOneProfile()
        {
            Bytes b = new Bytes();
            // Nine 16-bit words, one for each of the nine fields in the single expected line.
            foreach (int w in new[] { 31000, 32000, 60000, 30000, 45000, 30100, 30200, 30300, 30400 })
                b.Short(w);
            b.Raw(Enumerable.Repeat((byte)0xFF, 18).ToArray()).OnOff(1);

            // With a profile count of zero the output is still named after the source, and it
            // holds one data line.
            Assert.Equal("1.00,2.00,1.0000,0.0000,0.5000,1.00,2.00,3.00,4.00", Unpack(URAO.ACM_FSI2D, 0, "A0000001.DAT", b, "A0000001.TXT").Single());
        }

        [Fact]
        public void Fsi3dRecordsFollowTheHeaderFlags()
        {
            // Header: file length, then time and heading switched on in op_flag1 at 0x104.
            Bytes b = new Bytes().Long(279 + 11 + 8).Zeros(0x104 - 4).Raw(0x28).Zeros(283 - 0x105);
            // The 11-byte record is hour, minute, second, month and day, a little-endian year and
            // a float, which the expected line shows as "03-05-2024 10:20:30,123.50".
            b.Raw(10, 20, 30, 3, 5).LE16(2024).Raw(System.BitConverter.GetBytes(123.5f)).OnOff(1);

            string[] lines = Unpack(URAO.ACM_FSI3D, 1, "A0000001.DAT", b, "A0000001.TXT");
            Assert.Equal("Sample rate: 0.0000 Hz", lines[0]);
            Assert.StartsWith("03-05-2024 10:20:30,123.50", lines[1]);

            // With no field switched on, the data can't be stepped through: the profile fails.
            new Bytes().Long(279 + 8 + 8).Zeros(279 + 8).OnOff(1).WriteTo(Path.Combine(src, "A0000001.DAT"));
            AcmUnpackerClass acm = new AcmUnpackerClass();
            // The call runs on a task so that an unpack that never advances fails after ten
            // seconds instead of hanging the run. It must both finish and return false.
            Task<bool> run = Task.Run(() => acm.UnpackFile(new URAO { SelectedACM = URAO.ACM_FSI3D }, Path.Combine(src, "A0000001.DAT"), "A0000001.DAT", src, dst, "", ",", false));
            Assert.True(run.Wait(10000), "The unpack did not end.");
            Assert.False(run.Result);
        }

        [Fact]
        public void NobskaMavsWritesTextAndBinary()
        {
            // The first word, 18, equals the size the .BIN output must have.
            Bytes b = new Bytes().Short(18).Zeros(2).Short(1000).Short(1000).Short(1000).Short(-1000).Short(0).Short(0).Short(100).Short(0).Short(0);
            b.Raw(Enumerable.Repeat((byte)0xFF, 18).ToArray()).OnOff(1);

            Assert.StartsWith("5.6,5.6,5.6,-5.6,0.00,0.00,1.00,", Unpack(URAO.ACM_NOBSKA_MAVS, 0, "A0000001.DAT", b, "A0000001.TXT").Single());
            Assert.Equal(18, new FileInfo(Path.Combine(dst, "A0000001.BIN")).Length);
        }

        [Fact]
        public void RdiDvsBytesAreCopied()
        {
            // SNSRTIME.TXT is the file read back, so the unpack must create it. The five bytes
            // after the length must reappear unchanged in A0000001.P20.
            Unpack(URAO.ACM_RDI_DVS, 0, "A0000001.DAT", new Bytes().Long(5).Raw(1, 2, 3, 4, 5).OnOff(1), "SNSRTIME.TXT");
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(Path.Combine(dst, "A0000001.P20")));
        }

        [Fact]
        public void AquaDoppCellsShowEachBeamOnce()
        {
            // 54-byte little-endian header with BCD time, two beams of two cells, then the
            // velocities, a checksum, the amplitudes and the correlations.
            Bytes b = new Bytes().Short(72).Raw(0xA5, 0x01).LE16(36).Raw(0x20, 0x30, 0x05, 0x10, 0x24, 0x03).LE16(0).LE16(0)
                .LE16(120).LE16(15000).LE16(900).LE16(-15).LE16(25).Raw(0, 0).LE16(12345).LE16(1550).LE16(0).LE16(0)
                .Raw(2, 2).Zeros(18)
                .LE16(10).LE16(20).LE16(30).LE16(40).Zeros(2).Raw(1, 2, 3, 4).Raw(5, 6, 7, 8);
            b.Zeros(72).OnOff(1);

            // In the header line the BCD bytes give 10:20:30, and 120, 1550, 900, -15, 25 and
            // 12345 show as 12.0, 15.5, 90.0, -1.5, 2.5 and 12.3. Each cell line holds the cell
            // index, then velocity, amplitude and correlation for each beam. Values are stored
            // beam by beam, so cell 0 takes 10 and 30, 1 and 3, and 5 and 7.
            Assert.Equal(new[] { "10:20:30,12.0,15.5,90.0,-1.5,2.5,12.3", "0,10,30,1,3,5,7", "1,20,40,2,4,6,8" },
                Unpack(URAO.ACM_AQUADOPP, 0, "A0000001.DAT", b, "A0000001.TXT"));
        }

        /// <summary>
        /// Appends one 82-byte record. The time bytes 124, 2, 5, 10, 20, 30 appear as 03-05-2024
        /// 10:20:30 in the expected rows.
        /// </summary>
        private static Bytes AquaDopp2Record(Bytes b)
        {
            return b.Raw(0xA5, 10, 0x15, 0x10).LE16(72).LE16(0).LE16(0).Raw(3, 0).LE32(1234).LE16(0xFF)
                .Raw(124, 2, 5, 10, 20, 30).LE16(0).LE16(15000).LE16(1550).LE32(10250).LE16(900).LE16(-15).LE16(25)
                .LE16(0).LE16(0).LE16(0x1801).LE16(100).LE16(50).LE16(300).LE16(120).Zeros(12).LE16(0).LE16(1).LE16(0)
                .Raw(0xFD, 0).Zeros(4).LE16(250).Raw(40, 90);
        }

        [Fact]
        public void AquaDopp2CountsItsRows()
        {
            // The length field covers two 82-byte records plus 8 bytes.
            Bytes b = new Bytes().Long(2 * 82 + 8);
            AquaDopp2Record(AquaDopp2Record(b)).OnOff(1);

            // Passing true for humanreadable adds the "* " header lines checked below.
            string[] lines = Unpack(URAO.ACM_AQUADOPP2, 1, "A0000001.D01", b, "A0000001.TXT", true);
            Assert.Equal("* nRows = 2", lines.Single(l => l.StartsWith("* nRows")).Trim());
            Assert.Equal("* Profile = 1", lines.Single(l => l.StartsWith("* Profile")));
            Assert.Equal("* Coord System = 02", lines.Single(l => l.StartsWith("* Coord System")));
            // Both rows show 1550, 10250, 900, -15 and 25 as 15.5000, 10.2500, 90.0000, -1.5000
            // and 2.5000, and 250 as 0.25000.
            Assert.Equal(2, lines.Count(l => l.StartsWith("03-05-2024 10:20:30.000,15.5000,10.2500,90.0000,-1.5000,2.5000,") && l.Contains(",0.25000,")));
        }

        [Fact]
        public void AquaDopp2DecimatedFileCountsOnlyItsRecords()
        {
            // Selection of the reduced record: time and temperature only, 8 bytes a record.
            Bytes b = new Bytes().Raw(1, 0, 1).Zeros(23);
            // Two 8-byte records, each six time bytes and a temperature word, followed by an
            // all-zero 8-byte block that must not count as a row.
            b.Raw(124, 2, 5, 10, 20, 30).LE16(1550).Raw(124, 2, 5, 10, 20, 31).LE16(1560).Zeros(8).OnOff(1);

            string[] lines = Unpack(URAO.ACM_AQUADOPP2, 1, "A0000001.DEC", b, "A0000001.DEC.TXT", true);
            Assert.Equal("* nRows = 2", lines.Single(l => l.StartsWith("* nRows")).Trim());
            // The last row is the second record, one second later, with 1560 shown as 15.6000.
            Assert.StartsWith("03-05-2024 10:20:31.000,15.6000,", lines.Last(l => l.StartsWith("03-05")));
        }
    }
}
