/*
 * Unpacks a profiler deployment's files from a source folder into a destination folder on a
 * background thread and reports progress to a status dialog. Unpack runs on the caller's thread:
 * it resets the counters, shows the dialog, asks each instrument unpacker for its file list
 * according to the URAO flags, and adds them up into FileCount before it starts a thread on
 * RunUnpackThread. That thread writes a plan header to UnpackLog.txt and opens UnpackErrors.txt.
 * It then unpacks each category in a fixed order, counting errors and missing files and updating
 * the dialog, and ends with summaries in both logs. Settings, counters, file lists and the
 * stop/running/completed flags are all static fields, shared by the UI thread and the worker. The
 * dialog's stop handler and a 500 ms UI timer read those flags to hide the dialog and raise
 * DoneUnpacking. ReadURAO reads from gSrcFolder and loads the flags that Unpack reads, so
 * SrcFolder is set first, then ReadURAO is called, then Unpack.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace UnpackerV3
{
    public class UnpackerClass
    {
        /// <summary>
        /// Callback raised on the UI thread, either from OnStopPressed or from AutoCloseTimer_Tick
        /// when the dialog auto-closes; the worker thread never raises it, so with CloseWhenDone
        /// false it fires only after the user presses stop.
        /// </summary>
        public delegate void DoneUnpackingDelegate();
        public DoneUnpackingDelegate DoneUnpacking;

        /// <summary>
        /// Both logs are created in the destination folder and overwritten on each run, because the
        /// StreamWriters are opened with append set to false.
        /// </summary>
        public static string LogFile = "UnpackLog.txt";
        public static string ErrFile = "UnpackErrors.txt";

        /// <summary>
        /// One shared instance per instrument type for the whole program. Unpack calls GetFileList
        /// on the UI thread and the worker later calls UnpackFile on the same instances.
        /// </summary>
        public static ScheduleUnpacker SchedUnpacker = new ScheduleUnpacker();
        public static EngUnpackerClass EngUnpacker = new EngUnpackerClass();
        public static CtdUnpackerClass CtdUnpacker = new CtdUnpackerClass();
        public static AcmUnpackerClass AcmUnpacker = new AcmUnpackerClass();
        public static AplUnpackerClass AplUnpacker = new AplUnpackerClass();
        public static SunaUnpackerClass SunaUnpacker = new SunaUnpackerClass();
        public static BioSuiteUnpackerClass BioSuiteUnpacker = new BioSuiteUnpackerClass();
        public static MotionPackUnpackerClass MotionPackUnpacker = new MotionPackUnpackerClass();
        public static WetlabsCstarUnpackerClass WetlabsCstarUnpacker = new WetlabsCstarUnpackerClass();
        public static WetlabsSeaOwlUnpackerClass WetlabsSeaOwlUnpacker = new WetlabsSeaOwlUnpackerClass();
        public static FluoroProbeUnpackerClass FluoroProbeUnpacker = new FluoroProbeUnpackerClass();
        public static ProOceanusCO2UnpackerClass ProOceanusCO2Unpacker = new ProOceanusCO2UnpackerClass();
        public static ProOceanusMethaneUnpackerClass ProOceanusMethaneUnpacker = new ProOceanusMethaneUnpackerClass();
        public static IrqUnpackerClass IrqUnpacker = new IrqUnpackerClass();

        /// <summary>
        /// Shared configuration read by every step. The constructor replaces it, so creating a
        /// second UnpackerClass swaps the URAO seen by all instances and by any running worker.
        /// </summary>
        public static URAO urao;

        /// <summary>
        /// Any value other than OUTPUTFILETYPE_SPACEPADDED is treated as comma-separated, both in
        /// the log header and when the worker picks the separator.
        /// </summary>
        public const int OUTPUTFILETYPE_COMMASEPARATED = 0;
        public const int OUTPUTFILETYPE_SPACEPADDED = 1;

        /// <summary>
        /// Each setting is an instance property backed by a static field, so all instances and the
        /// static worker thread see one shared value; the worker reads the statics directly.
        /// </summary>
        public static string gSrcFolder;
        public string SrcFolder
        {
            get { return gSrcFolder; }
            set { gSrcFolder = value; }
        }
        public static string gDstFolder;
        public string DstFolder
        {
            get { return gDstFolder; }
            set { gDstFolder = value; }
        }
        public static  bool gCloseWhenDone;
        public bool CloseWhenDone
        {
            get { return gCloseWhenDone; }
            set { gCloseWhenDone = value; }
        }
        public static bool gCloseIfErrors;
        public bool CloseIfErrors
        {
            get { return gCloseIfErrors; }
            set { gCloseIfErrors = value; }
        }

        /// <summary>
        /// Passed as-is to every file unpacker; what it changes in the output is decided inside
        /// those unpackers.
        /// </summary>
        public static  bool gMakeHumanReadable = false;
        public bool MakeHumanReadable
        {
            get { return gMakeHumanReadable; }
            set { gMakeHumanReadable = value; }
        }

        /// <summary>
        /// The prefix is used only when AddPrefixString is true; the worker copies it into
        /// OutputFilePrefix once, at the start of a run.
        /// </summary>
        public static bool gAddPrefixString;
        public bool AddPrefixString
        {
            get { return gAddPrefixString; }
            set { gAddPrefixString = value; }
        }
        public static string gPrefixString;
        public string PrefixString
        {
            get { return gPrefixString; }
            set { gPrefixString = value; }
        }
        public static int gOutputFileType;
        public int OutputFileType
        {
            get { return gOutputFileType; }
            set { gOutputFileType = value; }
        }

        /// <summary>
        /// FileCount is the total number of steps counted in Unpack and is the divisor for the
        /// progress percentage; UnpackedFileCount goes up once per step, whether it succeeded or
        /// failed. Example: SCHEDULE.DPL, DEPLOY.DAT and 48 engineering files give FileCount 50,
        /// and after 10 steps PercentDone is 10*100/50 = 20.
        /// </summary>
        private static int FileCount = 0;
        private static int ErrorCount = 0;
        /// <summary>
        /// Sum, over the categories that track it, of how many files fewer than RunningFileCount
        /// were found; finding extra files never lowers it.
        /// </summary>
        private static int MissingFileCount = 0;
        private static int UnpackedFileCount = 0;
        /// <summary>
        /// Dialog passed to Unpack and kept here so that the worker, the timer and the stop handler
        /// all update the same window.
        /// </summary>
        private static UnpackStatusDialog StatusDlg;
        /// <summary>
        /// Set by OnStopPressed or the timer. The worker checks it before each category and before
        /// each file, so a stop takes effect only after the file being unpacked is finished.
        /// </summary>
        private static bool StopUnpackThread = false;
        /// <summary>
        /// True while UnpackThread is executing; OnStopPressed uses it to choose between showing
        /// the abort state and hiding the dialog.
        /// </summary>
        private static bool UnpackThreadRunning = false;
        /// <summary>
        /// Set only at the very end of a run, normally or through the exception handler, after the
        /// logs are closed; the timer polls it.
        /// </summary>
        private static bool UnpackThreadCompleted = false;
        /// <summary>
        /// Includes the error that RunUnpackThread adds when an exception ends the run, so it is
        /// meaningful only once the run has completed.
        /// </summary>
        public bool HadErrors
        {
            get { return ErrorCount > 0; }
        }
        /// <summary>
        /// Expected number of files per instrument category, derived from the profile count in
        /// UnpackThread; the same value is used for every category.
        /// </summary>
        private static int RunningFileCount = 0;
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread and can touch the dialog
        /// directly.
        /// </summary>
        private System.Windows.Forms.Timer AutoCloseTimer;
        /// <summary>
        /// Opened by the worker and set back to null when closed, either at the end of UnpackThread
        /// or by RunUnpackThread after an exception.
        /// </summary>
        private static StreamWriter logFile = null;
        private static StreamWriter errFile = null;
        private static string OutputFilePrefix = "";
        private static string OutputFileSeparator = ",";
        /// <summary>
        /// Result of the most recent unpack step; the FluoroProbe and ProOceanus loops use a local
        /// result instead and leave this unchanged.
        /// </summary>
        private static bool UnpackThreadReturnValue = false;
        /// <summary>
        /// The lists are filled in Unpack. Each one except SchedFileList is refreshed only when its
        /// URAO flag is set, so a list from an earlier run can remain; the worker never uses it,
        /// because every loop checks the flag as well as the list.
        /// </summary>
        private static string[] SchedFileList;
        private static bool ScheduleDPLFound = false;
        private static string[] EngFileList;
        private static string[] CTDFileList;
        private static string[] ACMFileList;
        private static string[] AplFileList;
        /// <summary>
        /// Refreshed only when UnpackAPL is set; the charge-log step checks UnpackAPL too.
        /// </summary>
        private static bool AplChargeLogExists = false;
        private static string[] SunaFileList;
        private static string[] BioSuiteFileList;
        private static string[] MotionPackFileList;
        private static string[] WetlabsCstarFileList;
        private static string[] WetlabsSeaOwlFileList;
        /// <summary>
        /// A new thread is created for each Unpack call and is never joined; completion is
        /// signalled only through UnpackThreadCompleted.
        /// </summary>
        private System.Threading.Thread theThread;

        /// <summary>
        /// Replaces the shared URAO and prepares the auto-close timer disabled; Unpack turns it on
        /// only when CloseWhenDone is set.
        /// </summary>
        public UnpackerClass()
        {
            urao = new URAO();

            AutoCloseTimer = new System.Windows.Forms.Timer();
            AutoCloseTimer.Interval = 500;
            AutoCloseTimer.Enabled = false;
            AutoCloseTimer.Tick += new EventHandler(AutoCloseTimer_Tick);
        }

        /// <summary>
        /// Reads the configuration and the profile data from the current source folder. The result
        /// reflects only urao.Read, and ReadProfilesDat runs even when that read fails.
        /// </summary>
        public bool ReadURAO()
        {
            bool rvalue = urao.Read(gSrcFolder);
            urao.ReadProfilesDat(gSrcFolder);

            return rvalue;
        }

        /// <summary>
        /// Returns the shared static URAO, so changes to its flags by the caller affect the next
        /// Unpack.
        /// </summary>
        public URAO GetURAO()
        {
            return urao;
        }

        /// <summary>
        /// Counts the work, shows the dialog and starts the worker, then returns at once with true;
        /// the real outcome comes later through HadErrors, the dialog state and the log files. The
        /// dialog is stored in the static StatusDlg and a stop handler is attached each time this
        /// is called.
        /// </summary>
        public bool Unpack(ref UnpackStatusDialog dlg)
        {
            // Counters are cleared before counting so FileCount and the percentages refer only to
            // this run.
            FileCount = 0;
            MissingFileCount = 0;
            ErrorCount = 0;
            UnpackedFileCount = 0;

            StatusDlg = dlg;
            StatusDlg.Reset();
            StatusDlg.StopPressed += new UnpackStatusDialog.StopPressedDelegate(OnStopPressed);
            StatusDlg.Show();
            StatusDlg.srcFolder = gSrcFolder;
            StatusDlg.dstFolder = gDstFolder;
            StatusDlg.PercentDone = 0;

            // DEPLOY.DAT counts as one step when the configuration read found it; the worker
            // unpacks it through urao itself.
            if (urao.DeployDatWasRead)
                FileCount++;

            // SCHEDULE.DPL is looked for only directly in the source folder and counts as one
            // step.
            ScheduleDPLFound = File.Exists(Path.Combine(gSrcFolder, "SCHEDULE.DPL"));
            if (ScheduleDPLFound)
                FileCount++;
            // Schedule files are gathered whatever the URAO flags say; a null list means there are
            // none.
            SchedFileList = SchedUnpacker.GetFileList(urao, gSrcFolder);
            if (SchedFileList != null)
                FileCount += SchedFileList.Length;

            if (urao.UnpackEFILES)
            {
                EngFileList = EngUnpacker.GetFileList(gSrcFolder);
                if (EngFileList != null)
                    FileCount += EngFileList.Length;
            }

            if (urao.UnpackCTD)
            {
                CTDFileList = CtdUnpacker.GetFileList(gSrcFolder);
                if (CTDFileList != null)
                    FileCount += CTDFileList.Length;
            }

            if (urao.UnpackACM)
            {
                ACMFileList = AcmUnpacker.GetFileList(gSrcFolder);
                if (ACMFileList != null)
                    FileCount += ACMFileList.Length;
            }

            if (urao.UnpackAPL)
            {
                AplFileList = AplUnpacker.GetFileList(gSrcFolder);
                if (AplFileList != null)
                    FileCount += AplFileList.Length;

                // The inductive charger log is a single extra step on top of the charger file
                // list.
                AplChargeLogExists = IrqUnpacker.GetChargeLogFile(urao, gSrcFolder);
                if (AplChargeLogExists)
                    FileCount += 1;
            }

            if (urao.UnpackSUNA)
            {
                // SUNA files are selected with the filter stored in the configuration.
                SunaFileList = SunaUnpacker.GetFileList(gSrcFolder, urao.SUNAFileFilter);
                if (SunaFileList != null)
                    FileCount += SunaFileList.Length;
            }

            if (urao.UnpackBIOSUITE)
            {
                BioSuiteFileList = BioSuiteUnpacker.GetFileList(gSrcFolder);
                if (BioSuiteFileList != null)
                    FileCount += BioSuiteFileList.Length;
            }

            if (urao.UnpackMOTIONPACK)
            {
                MotionPackFileList = MotionPackUnpacker.GetFileList(gSrcFolder);
                if (MotionPackFileList != null)
                    FileCount += MotionPackFileList.Length;
            }

            if (urao.UnpackWETLABSCSTAR)
            {
                WetlabsCstarFileList = WetlabsCstarUnpacker.GetFileList(gSrcFolder);
                if (WetlabsCstarFileList != null)
                    FileCount += WetlabsCstarFileList.Length;
            }

            if (urao.UnpackWETLABSSEAOWL)
            {
                WetlabsSeaOwlFileList = WetlabsSeaOwlUnpacker.GetFileList(gSrcFolder);
                if (WetlabsSeaOwlFileList != null)
                    FileCount += WetlabsSeaOwlFileList.Length;
            }

            // These three unpackers take their flag, return a count directly and keep their own
            // FileList, which the worker reads later instead of a list held here.
            FileCount += FluoroProbeUnpacker.GetFileList(urao.UnpackFLUOROPROBE, gSrcFolder);
            FileCount += ProOceanusCO2Unpacker.GetFileList(urao.UnpackPROOCEANUSCO2, gSrcFolder);
            FileCount += ProOceanusMethaneUnpacker.GetFileList(urao.UnpackPROOCEANUSMETHANE, gSrcFolder);

            // Both flags are cleared before the thread starts, so the timer cannot see the
            // previous run's completed flag and close the new dialog at once.
            StopUnpackThread = false;
            UnpackThreadCompleted = false;
            theThread = new System.Threading.Thread(RunUnpackThread);
            theThread.Start();

            // Without CloseWhenDone the dialog stays open after the run until the user presses
            // stop.
            if (gCloseWhenDone)
                AutoCloseTimer.Enabled = true;

            return true;
        }

        /// <summary>
        /// Runs on the UI thread when the dialog's stop is pressed. It raises DoneUnpacking
        /// immediately, even if the worker is still finishing its current file, so a receiver
        /// cannot assume the logs are closed yet.
        /// </summary>
        private void OnStopPressed()
        {
            // Turning off the timer keeps it from also raising DoneUnpacking for this run.
            AutoCloseTimer.Enabled = false;
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            StatusDlg.StopPressed -= new UnpackStatusDialog.StopPressedDelegate(OnStopPressed);
            StopUnpackThread = true;
            // While the worker runs, the dialog stays visible in its abort state; once the worker
            // has finished, stop just hides it.
            if (UnpackThreadRunning)
                StatusDlg.SetAbortState();
            else
                StatusDlg.Hide();

            if (DoneUnpacking != null)
                DoneUnpacking();
            
        }

        /// <summary>
        /// Polls every 500 ms. After completion it stops itself and closes the dialog only when
        /// there were no errors or CloseIfErrors is set. Otherwise the dialog stays in its error
        /// state until the user presses stop, which then hides it because the worker is no longer
        /// running.
        /// </summary>
        private void AutoCloseTimer_Tick(object sender, EventArgs e)
        {
            if (UnpackThreadCompleted)
            {
                AutoCloseTimer.Enabled = false;
                if (ErrorCount == 0 || gCloseIfErrors == true)
                {
                    StatusDlg.StopPressed -= new UnpackStatusDialog.StopPressedDelegate(OnStopPressed);
                    StopUnpackThread = true;
                    StatusDlg.Hide();

                    if (DoneUnpacking != null)
                        DoneUnpacking();
                }
            }

        }

        /// <summary>
        /// Runs UnpackThread. An exception that escapes it ends the run with an error: it is
        /// written to the logs that are open, they are closed, and the run counts as completed.
        /// </summary>
        private static void RunUnpackThread()
        {
            // UnpackThread sets UnpackThreadCompleted only when it reaches its end, so the handler
            // below must set it too, or the timer would wait forever.
            try
            {
                UnpackThread();
            }
            catch (Exception e)
            {
                // Counting the exception as an error makes HadErrors true and keeps the dialog
                // open unless CloseIfErrors is set.
                ErrorCount++;
                Console.WriteLine("Unpacking stopped by an error: " + e.Message);
                // Each log is written and closed in its own try, so a failure on one still lets
                // the other be closed; if the exception came before a log was opened, that field
                // is null and is skipped.
                try
                {
                    if (logFile != null)
                    {
                        logFile.WriteLine("Unpacking stopped by an error: " + e.Message);
                        logFile.Close();
                        logFile = null;
                    }
                }
                catch { }
                try
                {
                    if (errFile != null)
                    {
                        errFile.WriteLine("Unpacking stopped by an error: " + e.Message);
                        errFile.Close();
                        errFile = null;
                    }
                }
                catch { }
                // After a stop the dialog is already in its abort state, which is left as it is.
                if (!StopUnpackThread)
                    StatusDlg.SetErrorState();
                // Set last so that the timer closes the dialog only after the logs are handled.
                UnpackThreadRunning = false;
                UnpackThreadCompleted = true;
            }
        }

        /// <summary>
        /// Worker body. It writes the plan to the log, opens the errors file and then runs the
        /// categories in this order: SCHEDULE.DPL, other schedule files, DEPLOY.DAT, engineering,
        /// CTD, ACM, charger files, charger log, SUNA, BioSuite, Motion Pack, Cstar, SeaOwl,
        /// FluoroProbe, ProOceanus CO2, ProOceanus methane, then IRQ logs. For each file it checks
        /// the stop flag, shows the file name, calls the unpacker, on failure counts an error and
        /// copies the unpacker's LastError to the errors file, then counts the step and updates the
        /// percentage.
        /// </summary>
        private static void UnpackThread()
        {
            UnpackThreadRunning = true;

            StatusDlg.PercentDone = 0;
            UnpackThreadReturnValue = false;
            DateTime Starttime = DateTime.Now;

            RunningFileCount = 0;
            try
            {
                // Rounds up the number of file sets. Example: 101 profiles at 10 per set gives
                // (101 + 9) / 10 = 11 files. Integer division by a zero ProfilesPerFileSet throws,
                // and the catch then assumes one file per profile.
                RunningFileCount = (urao.ProfileCount + urao.ProfilesPerFileSet - 1) / urao.ProfilesPerFileSet;
            }
            catch
            {
                RunningFileCount = urao.ProfileCount;
            }

            int FilesFound = 0;
            // The destination folder must already exist; otherwise this constructor throws and
            // RunUnpackThread ends the run with an error.
            logFile = new System.IO.StreamWriter(Path.Combine(gDstFolder, LogFile), false);
            logFile.WriteLine("Unpacker Version " + Version.VersionString);
            logFile.WriteLine("  Source Folder = " + gSrcFolder);
            logFile.WriteLine("  Destination Folder = " + gDstFolder);
            logFile.WriteLine("  Unpacking Profiler Firmware Version " + urao.SelectedFirmwareAsString);
            logFile.WriteLine("  Unpacking Options:");

            // This part only describes the plan. Each instrument section below compares the files
            // found with the expected count through LogActivity.
            if (ScheduleDPLFound)
                logFile.WriteLine("  Unpacking SCHEDULE.DPL");
            if (SchedFileList != null)
                logFile.WriteLine("  Unpacking " + SchedFileList.Length.ToString("D1") + " additional Schedule files");

            if (urao.UnpackEFILES)
            {
                // FilesFound is reused as a scratch count for every category.
                FilesFound = (EngFileList != null) ? EngFileList.Length : 0;
                LogActivity(logFile, urao.SelectedEFileAsString, RunningFileCount, urao.ProfileCount, FilesFound);
            }
            else
                logFile.WriteLine("  Skipping Engineering Files");

            if (urao.UnpackCTD)
            {
                FilesFound = (CTDFileList != null) ? CTDFileList.Length : 0;
                LogActivity(logFile, urao.SelectedCTDAsString, RunningFileCount, urao.ProfileCount, FilesFound);
            }
            else if (urao.CTD == URAO.CTD_NONE)
                logFile.WriteLine("  No CTD instruments in configuration - skipping any CTD files");
            else
                logFile.WriteLine("  Skipping any CTD files");

            if (urao.UnpackACM)
            {
                FilesFound = (ACMFileList != null) ? ACMFileList.Length : 0;
                LogActivity(logFile, urao.SelectedACMAsString, RunningFileCount, urao.ProfileCount, FilesFound);
            }
            else if (urao.ACM == URAO.ACM_NONE)
                logFile.WriteLine("  No ACM instruments in configuration - skipping any ACM files");
            else
                logFile.WriteLine("  Skipping any ACM files");

            // Charger files get a fixed line with no expected-count check.
            if (urao.UnpackAPL)
            {
                logFile.WriteLine("  Unpacking all Inductive Charger Files");
            }
            else if (!urao.HasAplController)
                logFile.WriteLine("  No Inductive Charger in configuration - skipping files");
            else
                logFile.WriteLine("  Skipping Inductive Charger files");

            if (urao.UnpackSUNA)
            {
                FilesFound = (SunaFileList != null) ? SunaFileList.Length : 0;
                LogActivity(logFile, "Satlantic SUNA ", RunningFileCount, urao.ProfileCount, FilesFound);
            }
            else if (!urao.HasSatlanticSUNA)
                logFile.WriteLine("  No Satlantic SUNA in configuration - skipping any SUNA files");
            else
                logFile.WriteLine("  Skipping any Satlantic SUNA Files");

            if (urao.UnpackBIOSUITE)
            {
                FilesFound = (BioSuiteFileList != null) ? BioSuiteFileList.Length : 0;
                LogActivity(logFile, "BioSuite ", RunningFileCount, urao.ProfileCount, FilesFound);
            }
            else if (!urao.HasBioSuite)
                logFile.WriteLine("  No BioSuite in configuration - skipping any BioSuite files");
            else
                logFile.WriteLine("  Skipping any BioSuite Files");

            if (urao.UnpackMOTIONPACK)
            {
                FilesFound = (MotionPackFileList != null) ? MotionPackFileList.Length : 0;
                LogActivity(logFile, "Motion Pack ", RunningFileCount, urao.ProfileCount, FilesFound);
            }
            else if (!urao.HasMotionPack)
                logFile.WriteLine("  No Motion Pack in configuration - skipping any Motion Pack files");
            else
                logFile.WriteLine("  Skipping any Motion Pack Files");

            if (urao.UnpackWETLABSCSTAR)
            {
                FilesFound = (WetlabsCstarFileList != null) ? WetlabsCstarFileList.Length : 0;
                LogActivity(logFile, "Wetlabs Cstar ", RunningFileCount, urao.ProfileCount, FilesFound);
            }
            else if (!urao.HasWetlabsCstar)
                logFile.WriteLine("  No Wetlabs Cstar in configuration - skipping any Cstar files");
            else
                logFile.WriteLine("  Skipping any Cstar Files");

            if (urao.UnpackWETLABSSEAOWL)
            {
                FilesFound = (WetlabsSeaOwlFileList != null) ? WetlabsSeaOwlFileList.Length : 0;
                LogActivity(logFile, "Wetlabs SeaOwl ", RunningFileCount, urao.ProfileCount, FilesFound);
            }
            else if (!urao.HasSeaOwl)
                logFile.WriteLine("  No Wetlabs SeaOwl in configuration - skipping any SeaOwl files");
            else
                logFile.WriteLine("  Skipping any SeaOwl Files");

            if (urao.UnpackFLUOROPROBE)
            {
                FilesFound = (FluoroProbeUnpacker.FileList != null) ? FluoroProbeUnpacker.FileList.Length : 0;
                LogActivity(logFile, "FluoroProbe ", RunningFileCount, urao.ProfileCount, FilesFound);

            }
            else
                logFile.WriteLine("  Skipping any FluoroProbe Files");

            if (urao.UnpackPROOCEANUSCO2)
            {
                FilesFound = (ProOceanusCO2Unpacker.FileList != null) ? ProOceanusCO2Unpacker.FileList.Length : 0;
                LogActivity(logFile, "ProOceanus CO2 ", RunningFileCount, urao.ProfileCount, FilesFound);
            } else
                logFile.WriteLine("  Skipping any ProOceanus CO2 Files");

            if (urao.UnpackPROOCEANUSMETHANE)
            {
                FilesFound = (ProOceanusMethaneUnpacker.FileList != null) ? ProOceanusMethaneUnpacker.FileList.Length : 0;
                LogActivity(logFile, "ProOceanus Methane ", RunningFileCount, urao.ProfileCount, FilesFound);

            }
            else
                logFile.WriteLine("  Skipping any ProOceanus Methane Files");


            // The default branch shares the comma-separated message, matching the separator chosen
            // further down.
            switch (gOutputFileType)
            {
                case OUTPUTFILETYPE_SPACEPADDED:
                    logFile.WriteLine("  Output file is space padded");
                    break;
                case OUTPUTFILETYPE_COMMASEPARATED:
                default:
                    logFile.WriteLine("  Output file is comma-separated");
                    break;
            }
            if (gAddPrefixString)
                logFile.WriteLine("  Adding prefix = " + gPrefixString);

            logFile.WriteLine();
            logFile.WriteLine();
            logFile.WriteLine("Unpack started at " + Starttime.ToString());
            logFile.WriteLine();

            // Opened only after the log header is written, so an exception before this point
            // leaves errFile null.
            errFile = new System.IO.StreamWriter(Path.Combine(gDstFolder, ErrFile), false);
            errFile.WriteLine("Unpack started at " + Starttime.ToString());
            errFile.WriteLine();

            OutputFilePrefix = "";
            if (gAddPrefixString)
                OutputFilePrefix = gPrefixString;

            // Any existing SNSRTIME.TXT in the destination is removed before any unpacker runs. A
            // failure to delete is noted in the errors file but does not add to ErrorCount.
            try
            {
                string FilenameWithPath = Path.Combine(gDstFolder, "SNSRTIME.TXT");
                if (File.Exists(FilenameWithPath))
                    File.Delete(FilenameWithPath);
            }
            catch
            {
                errFile.WriteLine("Could not delete SNSRTIME.TXT file!");
            }

            OutputFileSeparator = ",";
            if (gOutputFileType == OUTPUTFILETYPE_SPACEPADDED)
                OutputFileSeparator = " ";

            // ---------------------------------------------
            // Start unpacking
            // ---------------------------------------------

            // now unpack SCHEDULE.DPL
            if (!StopUnpackThread && ScheduleDPLFound)
            {
                logFile.WriteLine("  Unpacking SCHEDULE.DPL");
                StatusDlg.CurrentOperation = "Unpacking SCHEDULE.DPL";

                string FilenameWithPath = Path.Combine(gSrcFolder, "SCHEDULE.DPL");
                // The fixed name is passed both as the full path and as the display name.
                UnpackThreadReturnValue = SchedUnpacker.UnpackSchedule(urao, FilenameWithPath, "SCHEDULE.DPL", gSrcFolder, gDstFolder, OutputFilePrefix);

                if (!UnpackThreadReturnValue)
                {
                    ErrorCount++;
                    logFile.WriteLine("    Error unpacking SCHEDULE.DPL.");
                    errFile.WriteLine("Error unpacking SCHEDULE.DPL");
                    errFile.WriteLine("  " + SchedUnpacker.LastError);
                }
                // Counted even on failure, so the percentage reaches 100 whether or not steps
                // succeed.
                UnpackedFileCount++;
                StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
            }

            if (!StopUnpackThread && SchedFileList != null)
            {
                FilesFound = (SchedFileList != null) ? SchedFileList.Length : 0;
                for (int filenum = 0; filenum < FilesFound; filenum++)
                {
                    // Checked before each file, so pressing stop lets the current file finish and
                    // then skips the rest of this list and, through the outer checks, every later
                    // category.
                    if (StopUnpackThread)
                        break;

                    string filename = Path.GetFileName(SchedFileList[filenum]);

                    StatusDlg.CurrentOperation = "Unpacking " + filename;
                    logFile.WriteLine("  Unpacking " + filename);
                    UnpackThreadReturnValue = SchedUnpacker.UnpackSchedule(urao, SchedFileList[filenum], filename, gSrcFolder, gDstFolder, OutputFilePrefix);

                    if (!UnpackThreadReturnValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("    Error unpacking SCHEDULE file " + filename);
                        errFile.WriteLine("Error unpacking SCHEDULE file " + filename);
                        errFile.WriteLine("  " + SchedUnpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }
            }

            // now unpack DEPLOY.DAT
            if (!StopUnpackThread && urao.DeployDatWasRead)
            {
                {
                    logFile.WriteLine("  Unpacking DEPLOY.DAT");
                    StatusDlg.CurrentOperation = "Unpacking DEPLOY.DAT";
                    // DEPLOY.DAT runs after all schedule files, and URAO does the unpacking with
                    // the destination and prefix.
                    UnpackThreadReturnValue = urao.Unpack(gDstFolder, OutputFilePrefix);
                    if (!UnpackThreadReturnValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("    Error unpacking DEPLOY.DAT.");
                        errFile.WriteLine("Error unpacking DEPLOY.DAT");
                        errFile.WriteLine("  " + urao.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }
            }

            // Now unpack ENGINEERING files (.EFILES)
            if (!StopUnpackThread)
            {
                if (urao.UnpackEFILES && (EngFileList != null))
                {
                    // True only for the first file in the list, even if that first file fails; all
                    // later files get false.
                    bool IsFirstProfile = true;
                    FilesFound = EngFileList.Length;
                    // Example: 11 files expected and 9 found add 2 to MissingFileCount. Finding
                    // more than expected adds nothing.
                    if (FilesFound < RunningFileCount)
                        MissingFileCount += RunningFileCount - FilesFound;

                    for (int filenum = 0; filenum < FilesFound; filenum++)
                    {
                        if (StopUnpackThread)
                            break;

                        string filename = Path.GetFileName(EngFileList[filenum]);

                        StatusDlg.CurrentOperation = "Unpacking " + filename;
                        logFile.WriteLine("  Unpacking " + filename);
                        // Unlike the other unpackers, this one takes the human-readable flag
                        // before the separator and also gets IsFirstProfile.
                        UnpackThreadReturnValue = EngUnpacker.UnpackFile(urao, EngFileList[filenum], filename, gSrcFolder,
                            gDstFolder, OutputFilePrefix, gMakeHumanReadable, OutputFileSeparator, IsFirstProfile);

                        if (!UnpackThreadReturnValue)
                        {
                            ErrorCount++;
                            logFile.WriteLine("    Error unpacking Engineering file " + filename);
                            errFile.WriteLine("Error unpacking Engineering file " + filename);
                            errFile.WriteLine("  " + EngUnpacker.LastError);
                        }
                        UnpackedFileCount++;
                        StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                        // Cleared after the first attempt whatever its result.
                        IsFirstProfile = false;
                    }
                }
            }

            // Now unpack CTD files (.CFILES)
            {
                // Same per-file pattern as the engineering files, including the missing-file count
                // against RunningFileCount.
                if (!StopUnpackThread && urao.UnpackCTD && (CTDFileList != null))
                {
                    FilesFound = CTDFileList.Length;
                    if (FilesFound < RunningFileCount)
                        MissingFileCount += RunningFileCount - FilesFound;
                    for (int filenum = 0; filenum < FilesFound; filenum++)
                    {
                        if (StopUnpackThread)
                            break;

                        string filename = Path.GetFileName(CTDFileList[filenum]);

                        StatusDlg.CurrentOperation = "Unpacking " + filename;
                        logFile.WriteLine("  Unpacking " + filename);
                        UnpackThreadReturnValue = CtdUnpacker.UnpackFile(urao, CTDFileList[filenum], filename, gSrcFolder, gDstFolder,
                            OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                        if (!UnpackThreadReturnValue)
                        {
                            ErrorCount++;
                            logFile.WriteLine("    Error unpacking CTD file " + filename);
                            errFile.WriteLine("Error unpacking CTD file " + filename);
                            errFile.WriteLine("  " + CtdUnpacker.LastError);
                        }
                        UnpackedFileCount++;
                        StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                    }
                }
            }

            // Now unpack ACM files (.AFILES)
            {
                // ACM files follow the same pattern and the same missing-file rule.
                if (!StopUnpackThread && urao.UnpackACM && (ACMFileList != null))
                {
                    FilesFound = ACMFileList.Length;
                    if (FilesFound < RunningFileCount)
                        MissingFileCount += RunningFileCount - FilesFound;
                    for (int filenum = 0; filenum < FilesFound; filenum++)
                    {
                        if (StopUnpackThread)
                            break;

                        string filename = Path.GetFileName(ACMFileList[filenum]);

                        StatusDlg.CurrentOperation = "Unpacking " + filename;
                        logFile.WriteLine("  Unpacking " + filename);
                        UnpackThreadReturnValue = AcmUnpacker.UnpackFile(urao, ACMFileList[filenum], filename,
                            gSrcFolder, gDstFolder, OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                        if (!UnpackThreadReturnValue)
                        {
                            ErrorCount++;
                            logFile.WriteLine("   Error unpacking ACM file " + filename);
                            errFile.WriteLine("Error unpacking ACM file " + filename);
                            errFile.WriteLine("  " + AcmUnpacker.LastError);
                        }
                        UnpackedFileCount++;
                        StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                    }

                }
            }


            // Now unpack APL Charger files (.INDUCERS)
            if (!StopUnpackThread && urao.UnpackAPL && AplFileList != null)
            {
                // Charger files are not compared with RunningFileCount, so they never add to
                // MissingFileCount.
                for (int FileNum = 0; FileNum < AplFileList.Length; FileNum++)
                {
                    if (StopUnpackThread)
                        break;

                    string Filename = Path.GetFileName(AplFileList[FileNum]);

                    StatusDlg.CurrentOperation = "Unpacking " + Filename;
                    logFile.WriteLine("  Unpacking " + Filename);
                    UnpackThreadReturnValue = AplUnpacker.UnpackFile(urao, AplFileList[FileNum], Filename, gSrcFolder, gDstFolder,
                        OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                    if (!UnpackThreadReturnValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("   Error unpacking Charge file " + Filename);
                        errFile.WriteLine("Error unpacking Charge file " + Filename);
                        errFile.WriteLine("  " + AplUnpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }
            }

            // Runs only if the log was found in Unpack and UnpackAPL is still set; it counts as
            // one step toward the percentage.
            if (!StopUnpackThread && urao.UnpackAPL && AplChargeLogExists)
            {
                StatusDlg.CurrentOperation = "Unpacking ICM_CLOG.LOG";
                logFile.WriteLine("  Unpacking ICM_CLOG.LOG");

                UnpackThreadReturnValue = AplUnpacker.UnpackChargeLog(urao, gSrcFolder, gDstFolder,
                    OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                if (!UnpackThreadReturnValue)
                {
                    ErrorCount++;
                    logFile.WriteLine("    Error unpacking Charge log file ICM_CLOG.LOG");
                    errFile.WriteLine("Error unpacking Charge log file ICM_CLOG.LOG");
                    errFile.WriteLine("  " + AplUnpacker.LastError);
                }
                UnpackedFileCount++;
                StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
            }

            //Now unpack Satlantic SUNA files from SCICCMP# directories (.SFILES)
            if (!StopUnpackThread && urao.UnpackSUNA && (SunaFileList != null))
            {
                // SUNA files use the same per-file loop and the same missing-file count as the
                // other instrument lists.
                FilesFound = SunaFileList.Length;
                if (FilesFound < RunningFileCount)
                    MissingFileCount += RunningFileCount - FilesFound;
                for (int filenum = 0; filenum < FilesFound; filenum++)
                {
                    if (StopUnpackThread)
                        break;

                    string filename = Path.GetFileName(SunaFileList[filenum]);

                    StatusDlg.CurrentOperation = "Unpacking " + filename;
                    logFile.WriteLine("  Unpacking " + filename);
                    UnpackThreadReturnValue = SunaUnpacker.UnpackFile(urao, SunaFileList[filenum], filename, gSrcFolder, gDstFolder,
                        OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                    if (!UnpackThreadReturnValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("   Error unpacking SUNA file " + filename);
                        errFile.WriteLine("Error unpacking SUNA file " + filename);
                        errFile.WriteLine("  " + SunaUnpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }

            }

            //Now unpack BIOSUITE files from SCICCMP# directories (.BFILES)
            if (!StopUnpackThread && urao.UnpackBIOSUITE && (BioSuiteFileList != null))
            {
                // BioSuite files follow the same loop and missing-file count.
                FilesFound = BioSuiteFileList.Length;
                if (FilesFound < RunningFileCount)
                    MissingFileCount += RunningFileCount - FilesFound;
                for (int filenum = 0; filenum < FilesFound; filenum++)
                {
                    if (StopUnpackThread)
                        break;

                    string filename = Path.GetFileName(BioSuiteFileList[filenum]);

                    StatusDlg.CurrentOperation = "Unpacking " + filename;
                    logFile.WriteLine("  Unpacking " + filename);
                    UnpackThreadReturnValue = BioSuiteUnpacker.UnpackFile(urao, BioSuiteFileList[filenum], filename, gSrcFolder, gDstFolder,
                        OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                    if (!UnpackThreadReturnValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("   Error unpacking BIOSUITE file " + filename);
                        errFile.WriteLine("Error unpacking BIOSUITE file " + filename);
                        errFile.WriteLine("  " + BioSuiteUnpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }

            }

            //Now unpack MOTIONPACK files from SCICCMP# directories (.MFILES)
            if (!StopUnpackThread && urao.UnpackMOTIONPACK && (MotionPackFileList != null))
            {
                // Motion Pack files follow the same loop and missing-file count.
                FilesFound = MotionPackFileList.Length;
                if (FilesFound < RunningFileCount)
                    MissingFileCount += RunningFileCount - FilesFound;
                for (int filenum = 0; filenum < FilesFound; filenum++)
                {
                    if (StopUnpackThread)
                        break;

                    string filename = Path.GetFileName(MotionPackFileList[filenum]);

                    StatusDlg.CurrentOperation = "Unpacking " + filename;
                    logFile.WriteLine("  Unpacking " + filename);
                    UnpackThreadReturnValue = MotionPackUnpacker.UnpackFile(urao, MotionPackFileList[filenum], filename, gSrcFolder, gDstFolder,
                        OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                    if (!UnpackThreadReturnValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("   Error unpacking MOTIONPACK file " + filename);
                        errFile.WriteLine("Error unpacking MOTIONPACK file " + filename);
                        errFile.WriteLine("  " + MotionPackUnpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }
            }

            //Now unpack WETLABSCSTAR files from SCICCMP# directories
            if (!StopUnpackThread && urao.UnpackWETLABSCSTAR && (WetlabsCstarFileList != null))
            {
                // Cstar files follow the same loop and missing-file count.
                FilesFound = WetlabsCstarFileList.Length;
                if (FilesFound < RunningFileCount)
                    MissingFileCount += RunningFileCount - FilesFound;
                for (int filenum = 0; filenum < FilesFound; filenum++)
                {
                    if (StopUnpackThread)
                        break;

                    string filename = Path.GetFileName(WetlabsCstarFileList[filenum]);

                    StatusDlg.CurrentOperation = "Unpacking " + filename;
                    logFile.WriteLine("  Unpacking " + filename);
                    UnpackThreadReturnValue = WetlabsCstarUnpacker.UnpackFile(urao, WetlabsCstarFileList[filenum], filename, gSrcFolder, gDstFolder,
                        OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                    if (!UnpackThreadReturnValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("   Error unpacking WETLABS CSTAR file " + filename);
                        errFile.WriteLine("Error unpacking WETLABS CSTAR file " + filename);
                        errFile.WriteLine("  " + WetlabsCstarUnpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }
            }

            //Now unpack WETLABSSEAOWL files from SCICCMP# directories
            if (!StopUnpackThread && urao.UnpackWETLABSSEAOWL && (WetlabsSeaOwlFileList != null))
            {
                // SeaOwl files follow the same loop and missing-file count.
                FilesFound = WetlabsSeaOwlFileList.Length;
                if (FilesFound < RunningFileCount)
                    MissingFileCount += RunningFileCount - FilesFound;
                for (int filenum = 0; filenum < FilesFound; filenum++)
                {
                    if (StopUnpackThread)
                        break;

                    string filename = Path.GetFileName(WetlabsSeaOwlFileList[filenum]);

                    StatusDlg.CurrentOperation = "Unpacking " + filename;
                    logFile.WriteLine("  Unpacking " + filename);
                    UnpackThreadReturnValue = WetlabsSeaOwlUnpacker.UnpackFile(urao, WetlabsSeaOwlFileList[filenum], filename, gSrcFolder, gDstFolder,
                        OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                    if (!UnpackThreadReturnValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("   Error unpacking WETLABS SEAOWL file " + filename);
                        errFile.WriteLine("Error unpacking WETLABS SEAOWL file " + filename);
                        errFile.WriteLine("  " + WetlabsSeaOwlUnpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }
            }

            //Now unpack FluoroProbe files from SCICCMP # directories
            if (!StopUnpackThread && urao.UnpackFLUOROPROBE && FluoroProbeUnpacker.FileList != null)
            {
                // These lists are read from the unpacker's own FileList, which was filled when
                // Unpack called its GetFileList.
                FilesFound = FluoroProbeUnpacker.FileList.Length;
                if (FilesFound < RunningFileCount)
                    MissingFileCount += RunningFileCount - FilesFound;
                for (int filenum = 0; filenum < FilesFound; filenum++)
                {
                    if (StopUnpackThread)
                        break;

                    string filename = Path.GetFileName(FluoroProbeUnpacker.FileList[filenum]);

                    StatusDlg.CurrentOperation = "Unpacking " + filename;
                    logFile.WriteLine("  Unpacking " + filename);
                    // The result goes into a local, so UnpackThreadReturnValue keeps the value
                    // from the previous step.
                    bool retValue = FluoroProbeUnpacker.UnpackFile(urao, FluoroProbeUnpacker.FileList[filenum], filename, gSrcFolder, gDstFolder,
                        OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                    if (!retValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("   Error unpacking FLUOROPROBE file " + filename);
                        errFile.WriteLine("Error unpacking FLUOROPROBE file " + filename);
                        errFile.WriteLine("  " + FluoroProbeUnpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }
            }

            //Now unpack ProOceanus CO2 files from SCICCMP # directories
            if (!StopUnpackThread && urao.UnpackPROOCEANUSCO2 && ProOceanusCO2Unpacker.FileList != null)
            {
                // ProOceanus CO2 files use the unpacker's own FileList in the same way.
                FilesFound = ProOceanusCO2Unpacker.FileList.Length;
                if (FilesFound < RunningFileCount)
                    MissingFileCount += RunningFileCount - FilesFound;
                for (int filenum = 0; filenum < FilesFound; filenum++)
                {
                    if (StopUnpackThread)
                        break;

                    string filename = Path.GetFileName(ProOceanusCO2Unpacker.FileList[filenum]);

                    StatusDlg.CurrentOperation = "Unpacking " + filename;
                    logFile.WriteLine("  Unpacking " + filename);
                    bool retValue = ProOceanusCO2Unpacker.UnpackFile(urao, ProOceanusCO2Unpacker.FileList[filenum], filename, gSrcFolder, gDstFolder,
                        OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                    if (!retValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("   Error unpacking PROOCEANUSCO2 file " + filename);
                        errFile.WriteLine("Error unpacking PROOCEANUSCO2 file " + filename);
                        errFile.WriteLine("  " + ProOceanusCO2Unpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }
            }

            //Now unpack ProOceanus Methane files from SCICCMP # directories
            if (!StopUnpackThread && urao.UnpackPROOCEANUSMETHANE && ProOceanusMethaneUnpacker.FileList != null)
            {
                // ProOceanus methane files use the unpacker's own FileList in the same way.
                FilesFound = ProOceanusMethaneUnpacker.FileList.Length;
                if (FilesFound < RunningFileCount)
                    MissingFileCount += RunningFileCount - FilesFound;
                for (int filenum = 0; filenum < FilesFound; filenum++)
                {
                    if (StopUnpackThread)
                        break;

                    string filename = Path.GetFileName(ProOceanusMethaneUnpacker.FileList[filenum]);

                    StatusDlg.CurrentOperation = "Unpacking " + filename;
                    logFile.WriteLine("  Unpacking " + filename);
                    bool retValue = ProOceanusMethaneUnpacker.UnpackFile(urao, ProOceanusMethaneUnpacker.FileList[filenum], filename, gSrcFolder, gDstFolder,
                        OutputFilePrefix, OutputFileSeparator, gMakeHumanReadable);

                    if (!retValue)
                    {
                        ErrorCount++;
                        logFile.WriteLine("   Error unpacking PROOCEANUSMETHANE file " + filename);
                        errFile.WriteLine("Error unpacking PROOCEANUSMETHANE file " + filename);
                        errFile.WriteLine("  " + ProOceanusMethaneUnpacker.LastError);
                    }
                    UnpackedFileCount++;
                    StatusDlg.PercentDone = (UnpackedFileCount * 100) / FileCount;
                }
            }



            // now unpack Irq logs
            if (!StopUnpackThread)
            {
                // The IRQ logs are not counted in FileCount; their return value is ignored, so
                // they never add to ErrorCount and never move the percentage.
                IrqUnpacker.UnpackIrqLog(urao, gSrcFolder, gDstFolder, OutputFilePrefix, gMakeHumanReadable);
            }

            // After all work is done, update Status Dlg
            // If it is still running
            if (!StopUnpackThread)
            {
                // Skipped after a stop, so a stopped run leaves the dialog in its abort state
                // without a missing-file count.
                StatusDlg.SetMissingFileCount(MissingFileCount);
                if (ErrorCount > 0)
                {
                    Console.WriteLine("There were errors during unpacking - please see errors file in destination folder");
                    StatusDlg.SetErrorState();
                }
                else
                {
                    Console.WriteLine("Unpacking completed successfully");
                    StatusDlg.SetDoneState();
                }

            }

            // finally, write summary statistics to the log file
            System.DateTime EndTime = System.DateTime.Now;

            // The summary is written even after a stop, with the counts reached so far.
            logFile.WriteLine();
            if (StopUnpackThread)
            {
                logFile.WriteLine("Unpacking was interrupted");
                errFile.WriteLine("Unpacking was interrupted");
            }

            logFile.WriteLine("Unpack completed at " + EndTime.ToString());
            // The number unpacked includes files that failed, because every step is counted
            // whatever its result.
            logFile.WriteLine("There were " + UnpackedFileCount.ToString("D1") + " files unpacked");
            if (MissingFileCount != 0)
                logFile.WriteLine("There were " + MissingFileCount.ToString("D1") + " files missing");
            if (ErrorCount != 0)
            {
                logFile.WriteLine("There were " + ErrorCount.ToString("D1") + " errors encountered during unpacking");
                logFile.WriteLine("See UnpackErrors.txt for details");
            }
            else
                logFile.WriteLine("There were no errors during unpacking");

            // and close the logs
            errFile.WriteLine();
            // Unlike the main log, the errors file always lists the missing and error counts, even
            // when they are zero.
            errFile.WriteLine("Unpack completed at " + EndTime.ToString());
            errFile.WriteLine("There were " + UnpackedFileCount.ToString("D1") + " files unpacked");
            errFile.WriteLine("There were " + MissingFileCount.ToString("D1") + " files missing");
            errFile.WriteLine("There were " + ErrorCount.ToString("D1") + " error(s) encountered during unpacking");

            // Setting the fields to null keeps the exception handler from writing to a closed
            // stream on a later run.
            if (logFile != null)
            {
                logFile.Flush();
                logFile.Close();
                logFile.Dispose();
                logFile = null;
            }

            if (errFile != null)
            {
                errFile.Flush();
                errFile.Close();
                errFile.Dispose();
                errFile = null;
            }

            // The flags change only after both logs are closed, so the timer cannot close the
            // dialog while the files are still being written.
            UnpackThreadRunning = false;
            UnpackThreadCompleted = true;
        }

        /// <summary>
        /// Writes the expected count for one category, then a note when none, fewer or more were
        /// found; equal counts get no note. Example: filecount 11 and filesfound 9 produce the note
        /// that only 9 were detected, fewer than expected. The filetype strings passed in end with
        /// a space, so "Files" follows directly after the name.
        /// </summary>
        private static void LogActivity(StreamWriter logFile, string filetype, int filecount, int profilecount, int filesfound)
        {
            logFile.WriteLine("  Unpacking " + filetype + "Files (expecting " + filecount.ToString("D1") + " files containing " + profilecount.ToString("D1") + " profiles)");
            if (filesfound == 0)
            {
                logFile.WriteLine("    Note - no " + filetype + " files detected -- none will be unpacked!");
            }
            else if (filesfound < filecount)
            {
                logFile.WriteLine("    Note - only detected " + filesfound.ToString("D1") + " " + filetype + " files -- fewer than expected!");
            } 
            else if (filesfound > filecount)
            {
                logFile.WriteLine("    Note - actually detected " + filesfound.ToString("D1") + " " + filetype + " files -- more than expected!");
            }
        }
    }
}
