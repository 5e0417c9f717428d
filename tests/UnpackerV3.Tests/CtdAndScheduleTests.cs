/*
 * Checks the CTD unpacker on three-channel and RBR XR-620 files, and ScheduleUnpacker on a
 * SCHEDULE.DPL image. UnpackCtd writes one C0000002.DAT into a per-test source folder and finds it
 * with GetFileList. It then unpacks with a comma separator and returns the text of C0000002.TXT.
 * The schedule test checks the report values from a full file, then checks that a cut copy fails
 * and leaves its report closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace UnpackerV3.Tests
{
    public class CtdAndScheduleTests
    {
        private readonly string src = TestData.NewFolder();
        private readonly string dst = TestData.NewFolder();

        private static string[] Lines(string folder, string name)
        {
            return File.ReadAllLines(Path.Combine(folder, name)).Where(l => l.Trim() != "").ToArray();
        }

        private string UnpackCtd(URAO urao, Bytes file)
        {
            file.WriteTo(Path.Combine(src, "C0000002.DAT"));
            CtdUnpackerClass ctd = new CtdUnpackerClass();
            string path = ctd.GetFileList(src).Single();
            Assert.True(ctd.UnpackFile(urao, path, "C0000002.DAT", src, dst, "", ",", false), ctd.LastError);
            return TestData.Read(dst, "C0000002.TXT");
        }

        /// <summary>
        /// Three 24-bit counts per sample, all-ones ending the profile.
        /// </summary>
        [Theory]
        [InlineData(URAO.CTD_SEABIRD_41CP, 150000, 150000, 2000, "14.5000,10.0000,10.000")]
        [InlineData(URAO.CTD_FSI_EM, 600000, 5000000, 44000, "1.0000,10.0000,10.000")]
        public void ThreeChannelCtdSamples(int kind, int cond, int temp, int pres, string expected)
        {
            // One sample of three 24-bit counts is followed by an all-ones triple that ends the
            // profile, so the output holds only the converted line. The two kinds turn different
            // counts into lines of the same shape.
            string text = UnpackCtd(new URAO { SelectedCTD = kind },
                new Bytes().U24(cond).U24(temp).U24(pres).U24(0xFFFFFF).U24(0xFFFFFF).U24(0xFFFFFF).OnOff(2));
            Assert.Equal(expected, text.Trim());
            // The off time comes from the trailer that OnOff(2) writes.
            Assert.Contains("Profile 2 CTD turned off at  03/05/2024 12:50:30", TestData.Read(dst, "SNSRTIME.TXT"));
        }

        /// <summary>
        /// Writes two zero bytes, then each coefficient as 16 ASCII hex digits of its eight bytes
        /// in BitConverter order with the dashes removed, then six zero bytes. That is 72 bytes for
        /// four coefficients.
        /// </summary>
        private static Bytes Coefficients(Bytes b, params double[] c)
        {
            b.Zeros(2);
            foreach (double v in c)
                b.Raw(Encoding.ASCII.GetBytes(BitConverter.ToString(BitConverter.GetBytes(v)).Replace("-", "")));
            return b.Zeros(6);
        }

        [Fact]
        public void RbrXr620SamplesAndValidMlhex()
        {
            // 48 + 12 + 9 counts the bytes after the coefficient blocks. They are the 48-byte
            // block, then three zeros, TIM and six time bytes, then three 24-bit counts.
            Bytes b = new Bytes().Long(48 + 12 + 9);
            Coefficients(b, 0, 100, 0, 0);
            // The three coefficient sets are picked so the counts come out as the round values in
            // the expected sample line.
            Coefficients(b, 1 / 293.15, 0, 0, 0);
            Coefficients(b, 0, 1000, 0, 0);
            b.Raw(Enumerable.Range(0, 48).Select(i => (byte)i).ToArray());
            b.Zeros(3).Raw(Encoding.ASCII.GetBytes("TIM")).Raw(0x24, 0x03, 0x05, 0x10, 0x20, 0x30);
            b.U24(0x800000).U24(0x800000).U24(0x400000).OnOff(2);
            URAO urao = new URAO { SelectedCTD = URAO.CTD_RBRLOGGER, IsRBR_XR_620 = true };

            string[] lines = UnpackCtd(urao, b).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // The six time bytes are printed as the digits of their hex form.
            Assert.Equal("TIMESTAMP: TIM 24/03/05 10:20:30", lines[0]);
            Assert.Equal("50.0000,20.0000,250.000", lines[1]);

            byte[] json = File.ReadAllBytes(Path.Combine(dst, "C0000002.MLHEX"));
            // The MLHEX output is JSON; reading it through the JSON-to-XML reader lets the channel
            // keys and the data string be checked as elements.
            XElement root = XElement.Load(JsonReaderWriterFactory.CreateJsonReader(json, XmlDictionaryReaderQuotas.Max));
            Assert.Equal("S", root.Element("channels").Element("channel1").Elements().Single().Element("key").Value);
            Assert.Equal("P", root.Element("channels").Element("channel3").Elements().Single().Element("key").Value);
            Assert.StartsWith("00010203040549", root.Element("data").Value);
            // The data string ends with the source bytes in hex. It runs from the last byte of the
            // 48-byte block (2F) through the zeros, TIM, the time and the three counts.
            Assert.EndsWith("2F00000054494D240305102030800000800000400000", root.Element("data").Value);
        }

        /// <summary>
        /// SCHEDULE.DPL: header, 25 profile slots, dive zero, 12 pattern slots, schedule.
        /// </summary>
        [Fact]
        public void ScheduleReportsDiveZeroOwnValues()
        {
            Bytes b = new Bytes().Long(2).Long(1).Time(TestData.T0).Float(10f).Float(500f)
                .Short(25).Short(12).Short(100).Short(12).Short(1).Short(0).Text("PID-7", 16);
            // One 36-byte profile slot is filled with 3600, 400 and 30, and the other 24 are zero,
            // so the first slot differs from dive zero.
            b.Long(3600).Float(20f).Float(400f).Float(1f).Float(2f).Long(30).Zeros(12).Zeros(24 * 36);
            // Dive zero holds 7200, 300 and 77, which the report must show under "Dive Zero:".
            b.Long(7200).Float(15f).Float(300f).Float(1f).Float(2f).Long(77).Zeros(12);
            // Twelve zero 802-byte pattern slots, then two zero words for the schedule.
            b.Zeros(12 * 802).Short(0).Short(0);
            b.WriteTo(Path.Combine(src, "SCHEDULE.DPL"));
            ScheduleUnpacker sched = new ScheduleUnpacker();

            Assert.True(sched.UnpackSchedule(new URAO(), Path.Combine(src, "SCHEDULE.DPL"), "SCHEDULE.DPL", src, dst, ""));
            string[] lines = Lines(dst, "SCHEDULE.TXT");
            Assert.Contains("PID                             PID-7", lines);
            string[] diveZero = lines.SkipWhile(l => l != "Dive Zero:").ToArray();
            // 7200 seconds shows as 02:00:00; the first slot's 3600 must not appear here.
            Assert.Equal("Dive duration                02:00:00", diveZero[1]);
            Assert.Equal("CheckStopInterval                  77", diveZero[2]);
            Assert.Equal("DeepPLim                        300.0", diveZero[4]);

            // A schedule cut short fails, and its report is closed.
            File.WriteAllBytes(Path.Combine(src, "S0000001.DAT"), b.ToArray().Take(100).ToArray());
            Assert.False(sched.UnpackSchedule(new URAO(), Path.Combine(src, "S0000001.DAT"), "S0000001.DAT", src, dst, ""));
            // Opening with FileShare.None throws while any handle to the report is still open, so
            // this passes only if the failed run closed it.
            File.Open(Path.Combine(dst, "S0000001.TXT"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }
    }
}
