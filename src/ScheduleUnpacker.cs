/*
 * Turns one binary schedule file into a fixed-layout text report. GetFileList finds candidate
 * schedule files under a source folder, and UnpackSchedule is then called for each file.
 * UnpackSchedule creates the output text file first, has ScheduleClass parse the input, and passes
 * both to reportproject. reportproject writes, in order, the header, the profiles in use, dive
 * zero, the patterns and the schedule items. Small helpers turn flags and direction codes into
 * words for the report.
 */
using System;
using System.IO;

namespace UnpackerV3
{
    public class ScheduleUnpacker
    {
        /// <summary>
        /// Only the output-file creation step sets a message here. A failure while parsing or
        /// reporting shows up only as a false return from UnpackSchedule.
        /// </summary>
        public string LastError;
        /// <summary>
        /// Both folder fields are static, so every instance sees the folders from the latest
        /// UnpackSchedule call on any instance.
        /// </summary>
        static private string gDstFolder;
        static private string gSrcFolder;

        public ScheduleUnpacker()
        {
        }

		/// <summary>
		/// Returns the full paths of files matching the S0…DAT name pattern in srcFolder and all of
		/// its subfolders. Returns null, not an empty array, when the URAO does not support
		/// multiple schedules. It also returns null when the search throws, for example for a
		/// folder that does not exist, so callers must check for null.
		/// </summary>
		public string[] GetFileList(URAO urao, string srcFolder)
		{
			try
			{
                if (false == urao.SupportsMultipleSchedules)
                {
                    return null;
                }

				string[] files = Directory.GetFiles(srcFolder, "S0??????.DAT", SearchOption.AllDirectories);
				// Whole paths are sorted as strings, so subfolder names take part in the order the
				// files are processed.
				Array.Sort(files);
				return files;
			}
			catch
			{
				return null;
			}
		}

        /// <summary>
        /// Writes the report for FullFileSpec into dstFolder, naming the output after FileName.
        /// Returns true only if the output was created and the schedule was read and reported
        /// without an exception; any exception becomes false. The output is created before the
        /// input is parsed, so a failed parse can leave an empty or partial .TXT behind.
        /// </summary>
        public bool UnpackSchedule(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder, string prefix)
        {
            bool success = true;
            StreamWriter outFile = null;

            gSrcFolder = srcFolder;
            gDstFolder = dstFolder;

            try
            {
                LastError = "Error opening input file";

                LastError = "Error creating output file";
                // Replace removes every occurrence of .DPL and .DAT, not only a trailing one. With
                // prefix "X_" and FileName "S0000001.DAT" the output is X_S0000001.TXT.
                string normalizedFilename = FileName.Replace(".DPL", "").Replace(".DAT", "");
                string outFilename = prefix + normalizedFilename + ".TXT";
                // Passing false overwrites any existing file of the same name.
                outFile = new StreamWriter(Path.Combine(dstFolder, outFilename), false);
                LastError = "Success";

                // begin reading/outputting
                ScheduleClass sched = new ScheduleClass();
                // Parsing and reporting run after the output exists, and their exceptions land in
                // the catch below.
                sched.FromFile(FullFileSpec);
                reportproject(ref sched, outFile);
            }
            catch
            {
                success = false;
            }

            // Runs on success and failure alike, so the writer is flushed and closed even when the
            // report stopped partway.
            if (outFile != null)
            {
                outFile.Flush();
                outFile.Close();
                outFile.Dispose();
                outFile = null;
            }

            return success;
		}

        /// <summary>
        /// Each labelled line is a 21-character label followed by the value right-aligned in 16
        /// characters. PadLeft never truncates, so a longer value just widens its line. sched is
        /// passed by ref but is only read.
        /// </summary>
        private void reportproject(ref ScheduleClass sched, StreamWriter outFile)
        {
            int i, n;
            string letter;
            ScheduleClass.DEPLOYMENT_PATTERN_ITEM pi;
            ScheduleClass.DEPLOYMENT_SCHEDULE_ITEM si;

            outFile.WriteLine();
            outFile.WriteLine("Schedule V" + sched.Info.MajorVer.ToString("D1") + "." + sched.Info.MinorVer.ToString("D1") + " header:");
            outFile.WriteLine("PID                  " + sched.Info.PID.PadLeft(16));
            outFile.WriteLine("Top stop             " + sched.Info.TopStop.ToString("F1").PadLeft(16));
            outFile.WriteLine("Bottom stop          " + sched.Info.BottomStop.ToString("F1").PadLeft(16));
            // The four Max lines print ScheduleClass constants, not values read from the file.
            outFile.WriteLine("Max Profiles         " + ScheduleClass.MAX_PROFILES.ToString("D1").PadLeft(16));
            outFile.WriteLine("Max Patterns         " + ScheduleClass.MAX_PATTERNS.ToString("D1").PadLeft(16));
            outFile.WriteLine("MaxProfiles/Pattern  " + ScheduleClass.MAX_PROFILES_PER_PATTERN.ToString("D1").PadLeft(16));
            outFile.WriteLine("MaxPatterns/Schedule " + ScheduleClass.MAX_PATTERNS_PER_SCHEDULE.ToString("D1").PadLeft(16));
            outFile.WriteLine("Patterns in use      " + sched.Info.PatternsInUse.ToString("D1").PadLeft(16));
            outFile.WriteLine("Profiles in use      " + sched.Info.ProfilesInUse.ToString("D1").PadLeft(16));

            // Only the first ProfilesInUse entries of sched.Profile are reported.
            for (i = 0; i < sched.Info.ProfilesInUse; i++)
            {
                // The profile index becomes a capital letter: 0 gives A and 2 gives C.
                letter = new string( (char)(65 + (ushort)i), 1);
                outFile.WriteLine();
                outFile.WriteLine("Profile:             " + letter.PadLeft(16));
                outFile.WriteLine("Dive duration        " + Converter.DurationString(sched.Profile[i].DiveTime).PadLeft(16));
                outFile.WriteLine("CheckStopInterval    " + sched.Profile[i].CheckStopInterval.ToString("D2").PadLeft(16));
                outFile.WriteLine("ShallowPLim          " + sched.Profile[i].ShallowPLim.ToString("F1").PadLeft(16));
                outFile.WriteLine("DeepPLim             " + sched.Profile[i].DeepPLim.ToString("F1").PadLeft(16));
                outFile.WriteLine("ShallowEBar          " + sched.Profile[i].ShallowEBar.ToString("F1").PadLeft(16));
                outFile.WriteLine("DeepEBar             " + sched.Profile[i].DeepEBar.ToString("F1").PadLeft(16));
                outFile.WriteLine("Profile direction    " + my_getdir(sched.Profile[i].Direction).PadLeft(16));
                outFile.WriteLine("Telemetry session    " + my_yesno(sched.Profile[i].TelemetrySession).PadLeft(16));
                outFile.WriteLine("ACM Decimation       " + my_decimation(sched.Profile[i].ACMDecimation, sched.Profile[i].ACMDecimationVal).PadLeft(16));
                outFile.WriteLine("CTD Decimation       " + my_decimation(sched.Profile[i].CTDDecimation, sched.Profile[i].CTDDecimationVal).PadLeft(16));
            }

            // Dive zero is stored separately in ZProfile and printed with the same fields as a
            // lettered profile.
            outFile.WriteLine();
            outFile.WriteLine("Dive Zero:");
            outFile.WriteLine("Dive duration        " + Converter.DurationString(sched.ZProfile.DiveTime).PadLeft(16));
            outFile.WriteLine("CheckStopInterval    " + sched.ZProfile.CheckStopInterval.ToString("D2").PadLeft(16));
            outFile.WriteLine("ShallowPLim          " + sched.ZProfile.ShallowPLim.ToString("F1").PadLeft(16));
            outFile.WriteLine("DeepPLim             " + sched.ZProfile.DeepPLim.ToString("F1").PadLeft(16));
            outFile.WriteLine("ShallowEBar          " + sched.ZProfile.ShallowEBar.ToString("F1").PadLeft(16));
            outFile.WriteLine("DeepEBar             " + sched.ZProfile.DeepEBar.ToString("F1").PadLeft(16));
            outFile.WriteLine("Profile direction    " + my_getdir(sched.ZProfile.Direction).PadLeft(16));
            outFile.WriteLine("Telemetry session    " + my_yesno(sched.ZProfile.TelemetrySession).PadLeft(16));
            outFile.WriteLine("ACM Decimation       " + my_decimation(sched.ZProfile.ACMDecimation, sched.ZProfile.ACMDecimationVal).PadLeft(16));
            outFile.WriteLine("CTD Decimation       " + my_decimation(sched.ZProfile.CTDDecimation, sched.ZProfile.CTDDecimationVal).PadLeft(16));

            for (i = 0; i < sched.Info.PatternsInUse; i++)
            {
                // ItemCount decides how many items are printed. A count of 1 gives "profile:", and
                // any other count, including 0, gives "profiles:".
                n = sched.Pattern[i].ItemCount;
                outFile.WriteLine();
                outFile.WriteLine("Pattern " + i.ToString("D1") + " has " + n.ToString("D1") + (1 == n ? " profile:" : " profiles:"));

                for (int j = 0; j < n; j++)
                {
                    pi = sched.Pattern[i].Item[j];
                    // The letter comes from the profile index stored in the item, so it matches
                    // the letters printed above; index 1 prints as B.
                    letter = new string( (char)(65 + (ushort)pi.Profile), 1);
                    // StartNextImmediately is numeric, and any nonzero value prints YES.
                    outFile.WriteLine("Item " + j.ToString("D2") + ", Profile " + letter
                        + ", Duration " + Converter.DurationString(sched.Pattern[i].Item[j].Duration) 
                        + ", Start next immediately? " + my_yesno(0 !=  pi.StartNextImmediately));
                }
            }

            outFile.WriteLine();
            // Repeat flag and item count share one line, with the singular "pattern" only when the
            // count is 1.
            outFile.WriteLine( (sched.Schedule.ScheduleRepeats ? "Repeating" : "Non-repeating") + " schedule has " + sched.Schedule.ItemCount.ToString("D1") + (1 == sched.Schedule.ItemCount ? " pattern" : " patterns"));
            for (i = 0; i < sched.Schedule.ItemCount; i++)
            {
                si = sched.Schedule.Item[i];
                // The start is printed as MM/DD/YYYY HH:MM:SS. The month is tm_mon + 1, so a
                // stored 0 prints as 01; the day, year and time fields are printed as stored.
                outFile.WriteLine("Item " + i.ToString("D2") + ", Pattern " + si.Pattern.ToString("D2")
                    + ", Start " + (si.tm_mon +1).ToString("D2") + "/" + si.tm_mday.ToString("D2") + "/" + si.tm_year.ToString("D4")+ " " 
                    + si.tm_hour.ToString("D2") + ":" + si.tm_min.ToString("D2") + ":" + si.tm_sec.ToString("D2"));
            }

            outFile.WriteLine();
            // Converter.DateString formats the dive zero start taken from the header info.
            outFile.WriteLine("Dive Zero            Start " + Converter.DateString(sched.Info.DiveZero));
        }

        private string my_onoff(bool on)
        {
			if (!on)
				return "OFF";
			return "ON";
		}

        private string my_yesno(bool yes)
        {
			if (!yes)
				return "NO";
			return "YES";
		}
   
		/// <summary>
		/// Returns "OFF" when Decimate is false and ignores Value in that case. Otherwise it
		/// appends the value, so true and 4 give "ON, decimation 4".
		/// </summary>
		private string my_decimation(bool Decimate, short Value)
		{
			if (!Decimate)
				return "OFF";
			return "ON, decimation " + Value.ToString("D1");
		}

        /// <summary>
        /// Maps the three ScheduleClass direction constants to words. Any other code prints ERROR!
        /// in the report instead of throwing.
        /// </summary>
        private string my_getdir(short dir)
        {
			switch (dir)
			{
				case ScheduleClass.PROFILE_DIRECTION_DOWN : return "DOWN";
				case ScheduleClass.PROFILE_DIRECTION_UP : return "UP";
				case ScheduleClass.PROFILE_DIRECTION_STATIONARY : return "STATIONARY";
			}
			return "ERROR!";
		}
    }
}
