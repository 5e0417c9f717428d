/*
 * Drives the unpacker's forms and worker on one long-lived window thread, then checks the files,
 * log and error file left in a fresh destination folder. Forms are created and inspected through
 * OnUi, which marshals calls onto the thread started by StartUiThread. RunWindow shows a form,
 * starts work on it and polls a completion test every 100 ms for up to a minute, then closes the
 * form. RunEnded counts a run as over when the visible status dialog's button reads Close and the
 * error file holds its summary. The last test runs the built program through mono as a separate
 * process and checks its exit code and output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UnpackerV3.Tests
{
    /// <summary>
    /// Runs under Xvfb: the real windows, their message loop on a thread of its own.
    /// </summary>
    public class WindowTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own destination folder.
        /// </summary>
        private readonly string dst = TestData.NewFolder();

        /// <summary>
        /// One message loop for all the windows of the test run: Mono's Windows Forms keeps to the
        /// thread that ran the first one.
        /// </summary>
        private static readonly Control Ui = StartUiThread();

        private static Control StartUiThread()
        {
            // This is assigned on the window thread and read only after ready is signalled.
            Control marshal = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                marshal = new Control();
                // Reading Handle creates the window handle on this thread; Invoke needs a handle
                // and runs delegates on the thread that created it.
                IntPtr handle = marshal.Handle;
                // The signal comes only after the handle exists, so StartUiThread never returns a
                // control that cannot yet Invoke.
                ready.Set();
                // With no form given, the loop keeps running until the process ends, and it serves
                // every test.
                Application.Run();
            });
            // As a background thread, it does not keep the test process alive once the tests
            // finish.
            ui.IsBackground = true;
            // Windows Forms needs a single-threaded apartment, and it must be set before Start.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
            return marshal;
        }

        private static T OnUi<T>(Func<T> f)
        {
            // Invoke blocks until f has run on the window thread and returns its result as object.
            // Exceptions thrown there are rethrown to this caller.
            return (T)Ui.Invoke(f);
        }

        /// <summary>
        /// Shows the form made by create and runs start on it, then waits until finished says so
        /// (all on the window thread) or a minute has passed, and closes the form.
        /// </summary>
        private static void RunWindow(Func<Form> create, Action<Form> start, Func<bool> finished)
        {
            // Creation, Show and start share one Invoke, so start has run before the first poll.
            Form form = OnUi(() => { Form f = create(); f.Show(); start(f); return f; });
            Stopwatch clock = Stopwatch.StartNew();
            bool done;
            // The assignment inside the condition keeps the last result for the assertion. The
            // loop ends at the first true or after 60000 ms.
            while (!(done = OnUi(finished)) && clock.ElapsedMilliseconds < 60000)
                Thread.Sleep(100);
            // The form is closed before the assertion, so a run that times out does not leave its
            // form open for the next test.
            OnUi(() => { form.Close(); return true; });
            Assert.True(done, "The run did not end within a minute.");
        }

        private static UnpackStatusDialog StatusDialog()
        {
            // This returns the most recently opened status dialog that is still visible, or null
            // before one opens and after it closes.
            return Application.OpenForms.OfType<UnpackStatusDialog>().LastOrDefault(f => f.Visible);
        }

        /// <summary>
        /// True once the status dialog shows its result and the error file has its summary.
        /// </summary>
        private bool RunEnded()
        {
            UnpackStatusDialog status = StatusDialog();
            // Both the Close text and the summary in the error file are required before a run
            // counts as ended.
            string errors = Path.Combine(dst, UnpackerClass.ErrFile);
            return status != null && status.StopButton.Text == "Close" && File.Exists(errors) &&
                File.ReadAllText(errors).Contains("encountered during unpacking");
        }

        /// <summary>
        /// A deployment with a 41CP CTD, a motion pack and a SeaOwl, one profile, and the
        /// engineering, CTD and motion pack files of that profile.
        /// </summary>
        private static string Deployment(Dictionary<string, object> more)
        {
            // These sensor flags are on by default; entries in more override them or add others.
            Dictionary<string, object> values = new Dictionary<string, object> {
                { "HasSeaBird_41CP", 1 }, { "HasMotionPack", 1 }, { "HasSeaOwl", 1 } };
            foreach (KeyValuePair<string, object> v in more)
                values[v.Key] = v.Value;
            // Version 500 selects Layout417, and PROFILES.DAT records 0 as the last profile.
            string src = TestData.DeploymentFolder(500, 0, values);
            // The engineering file goes straight into the source folder, while the sensor files
            // below go into SCICCMP1.
            new Bytes().Short(1).Zeros(14).Time(TestData.T0).Time(TestData.T0).Time(TestData.T0).Float(250f).Float(11.5f).Float(3f)
                .Long(-1).Zeros(12).WriteTo(Path.Combine(src, "E0000001.DAT"));
            // The CTD file holds six three-byte values followed by the on and off times of profile
            // 1.
            new Bytes().U24(150000).U24(150000).U24(2000).U24(0xFFFFFF).U24(0xFFFFFF).U24(0xFFFFFF).OnOff(1)
                .WriteTo(Path.Combine(src, "SCICCMP1", "C0000001.DAT"));
            // The command-line test later cuts this motion pack file to its first 40 bytes to make
            // unpacking it fail.
            new Bytes().Short(56).Time(TestData.T0).Float(1f).Zeros(48).Time(TestData.T0).Zeros(52).OnOff(1)
                .WriteTo(Path.Combine(src, "SCICCMP1", "M0000001.DAT"));
            return src;
        }

        [Fact]
        public void MainWindowUnpacksTheChosenFolders()
        {
            string src = Deployment(new Dictionary<string, object>());
            UnpackerDialog window = null;
            string firmware = null;
            int percent = 0;

            // window is captured so the start and check steps can use it on the window thread.
            RunWindow(() => window = new UnpackerDialog(new string[0]),
                form =>
                {
                    window.comboBoxSrcFolder.Text = src;
                    window.comboBoxDstFolder.Text = dst;
                    window.buttonUnpack.PerformClick();
                    // This is read after the click, once DEPLOY.DAT version 500 has been loaded;
                    // the test expects "5.00".
                    firmware = window.comboBoxFirmware.Text;
                },
                () =>
                {
                    if (!RunEnded())
                        return false;
                    percent = StatusDialog().PercentDone;
                    // After Close, the check reports done only once the main window has re-enabled
                    // its Unpack button.
                    StatusDialog().StopButton.PerformClick();
                    return window.buttonUnpack.Enabled;
                });

            Assert.Equal("5.00", firmware);
            Assert.Equal(100, percent);
            foreach (string file in new[] { "DEPLOY.TXT", "E0000001.TXT", "C0000001.TXT", "M0000001.TXT" })
                Assert.True(File.Exists(Path.Combine(dst, file)), file);
            string log = TestData.Read(dst, UnpackerClass.LogFile);
            Assert.Contains("Unpacking Profiler Firmware Version 5.00", log);
            Assert.Contains("There were 4 files unpacked", log);
            Assert.Contains("There were no errors during unpacking", log);
            // A fresh dialog lists the source folder, so the chosen folder persists beyond the
            // window that used it.
            Assert.Contains(src, new UnpackerDialog(new string[0]).comboBoxSrcFolder.Items.Cast<string>());
        }

        /// <summary>
        /// The worker over a folder with several kinds, some of them switched off.
        /// </summary>
        [Fact]
        public void WorkerLogsEveryKindAndEndsAtFullProgress()
        {
            // The FluoroProbe flag is on and an F file exists, yet the log must report skipping it
            // and no F0000001.TXT may appear.
            string src = Deployment(new Dictionary<string, object> { { "HasFluoroProbe", 1 } });
            File.WriteAllText(Path.Combine(src, "F0000001.DAT"), "fluoro");
            UnpackerClass unpacker = null;
            int percent = 0;

            RunWindow(() => new Form(),
                form =>
                {
                    unpacker = new UnpackerClass { SrcFolder = src, DstFolder = dst };
                    // The reference is kept so its selections can be overridden after ReadURAO
                    // fills it from DEPLOY.DAT.
                    URAO urao = unpacker.GetURAO();
                    Assert.True(unpacker.ReadURAO());
                    urao.SelectedFirmware = 500;
                    urao.SelectedEFile = URAO.SMART_EFILE_V440;
                    urao.InstrumentCount = URAO.ENG_COMPONENTS_V440;
                    urao.SelectedCTD = URAO.CTD_SEABIRD_41CP;
                    urao.UnpackMOTIONPACK = true;
                    UnpackStatusDialog status = new UnpackStatusDialog();
                    // Unpack starts on the window thread, and the end is found by polling the
                    // status dialog.
                    unpacker.Unpack(ref status);
                },
                () =>
                {
                    if (!RunEnded())
                        return false;
                    percent = StatusDialog().PercentDone;
                    StatusDialog().StopButton.PerformClick();
                    return true;
                });

            Assert.Equal(100, percent);
            Assert.False(unpacker.HadErrors);
            string log = TestData.Read(dst, UnpackerClass.LogFile);
            Assert.Contains("  Skipping any SeaOwl Files", log);
            Assert.Contains("  Skipping any FluoroProbe Files", log);
            Assert.Contains("  Unpacking SEABIRD 41CP CTDFiles (expecting 1 files containing 1 profiles)", log);
            Assert.Contains("There were 4 files unpacked", log);
            Assert.False(File.Exists(Path.Combine(dst, "F0000001.TXT")));

            // With the errors file held by another program, the run ends with an error.
            using (File.Open(Path.Combine(dst, UnpackerClass.ErrFile), FileMode.Open, FileAccess.Read, FileShare.None))
                RunWindow(() => new Form(),
                    form => { UnpackStatusDialog status = new UnpackStatusDialog(); unpacker.Unpack(ref status); },
                    () =>
                    {
                        // Only the Close text is checked here, because the locked error file never
                        // receives its summary.
                        if (StatusDialog() == null || StatusDialog().StopButton.Text != "Close")
                            return false;
                        StatusDialog().StopButton.PerformClick();
                        return true;
                    });
            // The same unpacker is reused, so HadErrors reflects this second run.
            Assert.True(unpacker.HadErrors);
            Assert.Contains("Unpacking stopped by an error", TestData.Read(dst, UnpackerClass.LogFile));
        }

        private static int RunProgram(string src, string dst, out string output)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(URAO).Assembly.Location + "\" \"" + src + "\" \"" + dst + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process program = Process.Start(start))
            {
                // Reading all output before waiting avoids a stall if the child fills the pipe
                // buffer.
                output = program.StandardOutput.ReadToEnd();
                // The test fails if the program has not exited within two minutes.
                Assert.True(program.WaitForExit(120000));
                return program.ExitCode;
            }
        }

        [Fact]
        public void CommandLineRunReturnsWhetherThereWereErrors()
        {
            string src = Deployment(new Dictionary<string, object>());
            string output;
            // A run without errors exits with 0 and leaves the motion pack text file.
            Assert.Equal(0, RunProgram(src, dst, out output));
            Assert.True(File.Exists(Path.Combine(dst, "M0000001.TXT")));

            byte[] motion = File.ReadAllBytes(Path.Combine(src, "SCICCMP1", "M0000001.DAT"));
            // Keeping only the first 40 bytes makes the motion pack unpack fail, which gives exit
            // code 1 and an entry naming the file.
            File.WriteAllBytes(Path.Combine(src, "SCICCMP1", "M0000001.DAT"), motion.Take(40).ToArray());
            Assert.Equal(1, RunProgram(src, dst, out output));
            Assert.Contains("Error unpacking MOTIONPACK file M0000001.DAT", TestData.Read(dst, UnpackerClass.ErrFile));

            // A missing source folder gives exit code 1 and a single message on standard output.
            Assert.Equal(1, RunProgram(Path.Combine(src, "missing"), dst, out output));
            Assert.Equal("The source folder \"" + Path.Combine(src, "missing") + "\" does not exist.", output.Trim());
        }
    }
}
