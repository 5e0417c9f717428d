/*
 * Converts binary engineering files into text: each profile in a file set gets its own data table
 * file and one line in a shared time-tag log. UnpackFile opens the input stream once and hands it
 * to one of two profile readers for each profile in the set. The fixed-layout reader picks its
 * record layout from urao.SelectedEFile; the other reads a list of enabled sensor groups at the
 * start of each profile and reads only those groups from every record. Both readers read the
 * stream in order, treating each 4-byte word as either a negative end-block code or a record
 * timestamp. They share the per-profile tag fields and the column widths, and SetPadding must set
 * those widths before any output is written.
 */
using System;
using System.IO;

namespace UnpackerV3
{
	/// <summary>
	/// Per-profile tags and column widths live in instance fields that every UnpackFile call
	/// overwrites, so calls on one instance must not overlap.
	/// </summary>
	public class EngUnpackerClass
	{
		/// <summary>
		/// Collects a progress trail that is reset at the start of each UnpackFile call; after a
		/// failure it ends with the exception message or the end-of-file note.
		/// </summary>
		public string LastError;

		/// <summary>
		/// These are static, so all instances share them, and each UnpackFile call replaces the
		/// values left by the previous call.
		/// </summary>
		private static string gDstFolder;
		private static string gSrcFolder;
		/// <summary>
		/// EngineeringDataHeader uses these to choose the three column labels for the ENG_FLNTU
		/// group; UnpackSmartEngFileProfiles picks one from the first urao option flag that is set.
		/// </summary>
		const short FLBB = 1;
		const short BBFL2 = 2;
		const short FLBBCD = 3;
		const short FLBB2K = 4;
		const short FLNTURTD = 5;
		const short NO_WETLABS = 0;

		/// <summary>
		/// Index into the Sensors array, and also the order in which groups are read from every
		/// smart record and printed in its header, so the file layout must follow this order;
		/// ENG_COUNT sizes both arrays.
		/// </summary>
		const int ENG_CORE = 0;				// core data of which everyone has their own version	
		const int ENG_FLUOR = 1;					// fluorometer portions
		const int ENG_TURB = 2;
		const int ENG_OPT = 3;					// optical oxygen sensor
		const int ENG_PAR = 4;
		const int ENG_BBFL2 = 5;				// backscatter/chlorophyll/cdom sensor
		const int ENG_BIO = 6;
		const int ENG_FLNTU = 7;				// suna/fl/ntu truck sensor
		const int ENG_COUNT = 8;             //max_count

		/// <summary>
		/// Column widths passed to PadLeft. SetPadding sets them to real widths only for
		/// space-separated human-readable output, and to 1 otherwise; PadLeft(1) leaves any
		/// non-empty string unchanged.
		/// </summary>
		int padDATE;
		int padCUR;
		int padVOL;
		int padPRES;
		int padFLUORM;
		int padFLUORG;
		int padTURBM;
		int padTURBG;
		int padOXY;
		int padTEMP;
		int padPAR;
		int padSCAT;
		int padCHL;
		int padCDOM;
		int padBIOTMP;
		int padBIOPAR;
		int padFCLH;
		int padFNTU;
		int padFTMP;

		/*  Engineering file termination conditions  */
		const int PROFILE_COMPLETE = -1;
		/// <summary>
		/// These codes occupy the same 4-byte slot that otherwise holds a record's timestamp, so
		/// the readers tell them apart by value. TELEMETRY_RESTART has no end-block case in the
		/// readers and is handled like a timestamp.
		/// </summary>
		const int PROFILE_RESTART = -2;
		const int RESTART_WITH_BACKTRACK = -3;
		const int PROFILE_NOT_COMPLETED = -4;
		const int DEPLOYMENT_STOPPED = -5;
		const int TELEMETRY_RESTART = -6;

		/*  Profile format termination conditions */
		const short SMOOTH_RUNNING = 0;
		/// <summary>
		/// Possible values of the ramp and profile termination shorts read from an end block.
		/// ProfileTerminationMessage has a case for only some of them; for example,
		/// MISSION_COMPLETE (1) and AVG_PRESSURE (11) fall through to its default text.
		/// </summary>
		const short MISSION_COMPLETE = 1;
		const short OPERATOR_CTRL_C = 2;
		const short TT8_COMM_FAILURE = 3;
		const short CTD_COMM_FAILURE = 4;
		const short ACM_COMM_FAILURE = 5;
		const short TIMER_EXPIRED = 6;
		const short MIN_BATTERY = 7;
		const short AVG_MOTOR_CURRENT = 8;
		const short MAX_MOTOR_CURRENT = 9;
		const short SINGLE_PRESSURE = 10;
		const short AVG_PRESSURE = 11;
		const short AVG_TEMPERATURE = 12;
		const short TOP_PRESSURE = 13;
		const short BOTTOM_PRESSURE = 14;
		const short PRESSURE_RATE_ZERO = 15;
		const short REAL_TIME_TELEMETRY = 16;
		const short STOP_NULL = 17;
		const short FLASH_CARD_FULL = 18;
		const short FILE_SYSTEM_FULL = 19;
		const short TOO_MANY_OPEN_FILES = 20;
		const short STATIONARY_EXPIRED = 21;

		/// <summary>
		/// Tags for the current profile. ClearTags resets them, the start header fills the first
		/// two times, and each end block overwrites the rest, so the tag line reflects the last end
		/// block read; if no end block appears, the stop times remain at their default and both
		/// conditions stay 0.
		/// </summary>
		private DateTime sensor_on_time;
		private DateTime sensor_off_time;
		private DateTime motion_start_time;
		private DateTime motion_stop_time;
		private short profile_termination_condition;
		private short ramp_termination_condition;

		public EngUnpackerClass()
		{
			//... we don't really anything so far in the constructor
		}

		/// <summary>
		/// Lists the engineering files under srcFolder and every subfolder, sorted so that files
		/// are returned in name order.
		/// </summary>
		public string[] GetFileList(string srcFolder)
		{
			try
			{
				String[] rVal = Directory.GetFiles(srcFolder, "E0??????.DAT", SearchOption.AllDirectories);
				Array.Sort(rVal);
				return rVal;
			}
			catch
			{
				// Any failure, such as a missing folder, returns null rather than an empty array,
				// so callers must check for null.
				return null;
			}
		}

		/// <summary>
		/// Returns true only if the last profile unpacked returned true; this is false when the
		/// file ends before the set is full or when any exception is thrown. Each profile reads
		/// onward from where the previous one stopped in the same stream.
		/// </summary>
		public bool UnpackFile(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder, string prefix, bool humanreadable, string separator, bool deletetagfile)
            {
            bool retVal = false;
            FileStream fsInput = null;
            StreamWriter swOutputData = null;
            StreamWriter swOutputTags = null;

            gSrcFolder = srcFolder;
            gDstFolder = dstFolder;

            // Assigning, rather than appending, here starts a fresh trail for this file.
            LastError = "Unpacking Engineering File\r\n";
            try
                {
                LastError += "  Opening input file\r\n";
                // Characters 1 through 7 of the name give the first profile number; for example,
                // "E0000123.DAT" gives 123. A shorter name or non-digit characters throw, and the
                // catch turns that into a false result.
                int fileProfile = Convert.ToInt32(FileName.Substring(1, 7));
                fsInput = new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);

                int ProfilesPerFileSet = urao.ProfilesPerFileSet;
                // A set size of 0 is treated as one profile per file.
                if (ProfilesPerFileSet == 0)
                    {
                    ProfilesPerFileSet = 1;
                    }

                // Must run before either reader, because both the header and the data rows use the
                // pad widths.
                SetPadding(separator, humanreadable);
                for (int i = 0; i < ProfilesPerFileSet; i++)
                    {
                    // A file that ends before its set is full holds no more profiles.
                    if (fsInput.Position == fsInput.Length)
                        {
                        LastError += "  End of file reached before profile " + (fileProfile + i).ToString("D1") + "\r\n";
                        retVal = false;
                        break;
                        }

                    int Profile = fileProfile + i;

                    // For example, prefix "A" and profile 124 give "AE0000124.TXT". An existing
                    // file of that name is overwritten.
                    string FixedFileName = prefix + "E" + Profile.ToString("D7") + ".TXT";
                    LastError += "  Creating output file " + FixedFileName + "\r\n";
                    swOutputData = new StreamWriter(System.IO.Path.Combine(dstFolder, FixedFileName), false);
                    // The tag log is reopened for every profile and appended to, except for the
                    // first profile of the first file, which starts it anew with its header.
                    bool firstTag = deletetagfile && i == 0;
                    // With append set to false the log is truncated; firstTag is also passed on so
                    // that only that profile writes the header rows.
                    swOutputTags = new StreamWriter(System.IO.Path.Combine(dstFolder, prefix + "TIMETAGS.TXT"), !firstTag);

                    if (urao.UseSmartEngFile)
                        {
                        LastError += "  Unpacking Smart Engineering file " + FullFileSpec + "\r\n";
                        // urao is passed by ref, and both readers read the same fsInput, advancing
                        // its position past this profile's bytes.
                        retVal = UnpackSmartEngFileProfiles(ref urao, ref fsInput, ref swOutputData, ref swOutputTags, Profile, humanreadable, separator, firstTag);
                        }
                    else
                        {
                        LastError += "  Unpacking Engineering file " + FullFileSpec + "\r\n";
                        retVal = UnpackEngFileProfiles(ref urao, ref fsInput, ref swOutputData, ref swOutputTags, Profile, humanreadable, separator, firstTag);
                        }

                    // The data file is closed before the result is checked, so its partial text is
                    // kept even when the profile fails.
                    swOutputData.Flush();
                    swOutputData.Close();
                    swOutputData.Dispose();
                    swOutputData = null;

                    // When the loop breaks here, the tag writer is still open and is closed by the
                    // cleanup below.
                    if (!retVal) {
                        break;
                    }

                    swOutputTags.Flush();
                    swOutputTags.Close();
                    swOutputTags.Dispose();
                    swOutputTags = null;
                    }
                LastError += "  Completed Unpacking\r\n";
                }
            catch (Exception e)
                {
                LastError += "  Encountered an Exception while unpacking.\r\n";
                LastError += "  Exception = " + e.Message + "\r\n";
                retVal = false;
                }

            // Each close has its own try block so that a failure closing one stream does not skip
            // the others. After a normal run, only the input stream is still open here.
            try
                {
                if (fsInput != null)
                    {
                    fsInput.Close();
                    fsInput.Dispose();
                    fsInput = null;
                    }
                }
            catch
                {
				}

            try
                {
                if (swOutputData != null)
                    {
                    swOutputData.Flush();
                    swOutputData.Close();
                    swOutputData.Dispose();
                    swOutputData = null;
                    }
                }
            catch
                {
				}

            try
                {
                if (swOutputTags != null)
                    {
                    swOutputTags.Flush();
                    swOutputTags.Close();
                    swOutputTags.Dispose();
                    swOutputTags = null;
                    }
                }
            catch
                {
				}

            return retVal;
            }

		/// <summary>
		/// Reads one profile: an 8-byte start header, then records until PROFILE_COMPLETE,
		/// DEPLOYMENT_STOPPED or end of file. After that it appends the profile's tag line.
		/// Restart, backtrack and not-completed end blocks are printed, and reading continues
		/// within the same profile.
		/// </summary>
		private bool UnpackEngFileProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, ref StreamWriter tagFile, int profile, bool humanreadable, string separator, bool deletetagfile)
		{
			/*****************************************************/
			/* For each profile, read the sensor on time         */
			/* and the ctd start time.  Fill in the tag file     */
			/* fields from the file, and write that file         */
			/* record.                                           */
			/*****************************************************/

			ClearTags();

			LastError += "  Reading STIME structure\r\n";
			// Start header layout: sensor-on time at offset 0 and motion-start time at offset 4,
			// each read by Converter.GetTime_t.
			byte[] btmp = new byte[8];
			inFile.Read(btmp, 0, 8);

			sensor_on_time = Converter.GetTime_t(btmp, 0);
			motion_start_time = Converter.GetTime_t(btmp, 4);

			if (humanreadable)
			{
				outFile.WriteLine();
				outFile.WriteLine(" Profile " + profile.ToString("D1"));
				outFile.WriteLine();
				outFile.WriteLine(" Sensors were turned on at  " + Converter.DateString(sensor_on_time));
				outFile.WriteLine(" Vehicle began profiling at " + Converter.DateString(motion_start_time));
				outFile.WriteLine();

				// The column header is written only in human-readable mode and must match the
				// record layout chosen by the same EFile value below.
				switch (urao.SelectedEFile)
				{
					case EFile.e301:  //E301
						outFile.WriteLine("Date".PadLeft(padDATE) + separator + "[mA]".PadLeft(padCUR) + separator + "[V]".PadLeft(padVOL) + separator + "[dbar]".PadLeft(padPRES));
						break;

					case EFile.e304:  //E304
					case EFile.e310:  //E310
						outFile.WriteLine("Date".PadLeft(padDATE) + separator + "[mA]".PadLeft(padCUR) + separator + "[V]".PadLeft(padVOL) + separator + "[dbar]".PadLeft(padPRES) + separator +
										  "Fluor[mV]".PadLeft(padFLUORM) + separator + "Gain".PadLeft(padFLUORG) + separator + "Turb[mV]".PadLeft(padTURBM) + separator + "Gain".PadLeft(padTURBG));
						break;

					case EFile.e316:  //E316
						outFile.WriteLine("Date".PadLeft(padDATE) + separator + "[mA]".PadLeft(padCUR) + separator + "[V]".PadLeft(padVOL) + separator + "[dbar]".PadLeft(padPRES) + separator +
										  "Fluor[mV]".PadLeft(padFLUORM) + separator + "Gain".PadLeft(padFLUORG) + separator + "Turb[mV]".PadLeft(padTURBM) + separator + "Gain".PadLeft(padTURBG) + separator +
										  "Oxygen[uM]".PadLeft(padOXY) + separator + "Optode Temp[C]".PadLeft(padTEMP));
						break;
				}
			}

			bool quit = false;
			bool End = false;
			int Flag = 0;

			/***********************************************/
			/* Go into a loop to parse the block at a time */
			/* until we hit a -1 DataLog EndProfile        */
			/* indication, or EOF.  If we find -1 DataLog  */
			/* EndProfile, write the time tag and end the  */
			/* loop.  If we hit EOF, just write a trailer  */
			/* record in the data file and exit            */
			/***********************************************/
			while (!quit && !End)
			{
				// Reaching end of file without a final end block still ends the profile normally,
				// and a tag line is still written for it.
				if (inFile.Position == inFile.Length)
				{
					if (humanreadable)
					{
						outFile.Write("\r\n End of file reached\r\n");
					}
					End = true;
					break;
				}

				btmp = new byte[4];
				inFile.Read(btmp, 0, 4);
				// The 4-byte word is either an end-block code or a timestamp for the record that
				// follows it.
				Flag = Converter.GetLong(btmp, 0);

				switch (Flag)
				{
					case PROFILE_NOT_COMPLETED:  /*  END BLOCK  */
					case PROFILE_RESTART:
					case RESTART_WITH_BACKTRACK:
					case PROFILE_COMPLETE:
					case DEPLOYMENT_STOPPED:
						// End block layout: ramp condition short at offset 0, profile condition
						// short at offset 2, motion-stop time at offset 4 and sensor-off time at
						// offset 8.
						btmp = new byte[12];
						inFile.Read(btmp, 0, 12);

						ramp_termination_condition = Converter.GetShort(btmp, 0);
						profile_termination_condition = Converter.GetShort(btmp, 2);
						motion_stop_time = Converter.GetTime_t(btmp, 4);
						sensor_off_time = Converter.GetTime_t(btmp, 8);

						HandleFlag(ref outFile, Flag, humanreadable);

						// Only these two codes end the profile; the other end blocks just update
						// the tags and print their status.
						if ((Flag == PROFILE_COMPLETE) || (Flag == DEPLOYMENT_STOPPED))
						{
							End = true;
						}
						break;

					// A TELEMETRY_RESTART value shares the default branch, so it goes through
					// ToDateTime and a record body is read after it.
					case TELEMETRY_RESTART:   // New Style Telemetry, Power cycle. 
					default:
						DateTime Timestamp;

						Timestamp = Converter.ToDateTime(Flag);

						btmp = new byte[32];

						switch (urao.SelectedEFile)
						{
							case EFile.e301:  // E301
								// E301 record: three floats at offsets 0, 4 and 8, giving current,
								// voltage and pressure (12 bytes).
								inFile.Read(btmp, 0, 12);

								float EciM;
								float EvoltM;
								float Epres1;

								EciM = Converter.GetFloat(btmp, 0);
								EvoltM = Converter.GetFloat(btmp, 4);
								Epres1 = Converter.GetFloat(btmp, 8);

								outFile.WriteLine(Converter.DateString(Timestamp).PadLeft(padDATE) + separator + EciM.ToString("F0").PadLeft(padCUR) + separator + EvoltM.ToString("F1").PadLeft(padVOL) + separator + Epres1.ToString("F3").PadLeft(padPRES));
								break;

							case EFile.e304:	// E304
							case EFile.e310:	// E310
								// E304/E310 record (24 bytes): floats at 0, 4, 8 and 12, a gain
								// short at 16, a float at 18 and a gain short at 22, so the layout
								// is packed with no alignment padding.
								inFile.Read(btmp, 0, 24);

								float EciM_304;
								float EvoltM_304;
								float Epres1_304;
								float EchlM304;
								short EgainC304;
								float EturbM304;
								short EturbG304;

								EciM_304 = Converter.GetFloat(btmp, 0);
								EvoltM_304 = Converter.GetFloat(btmp, 4);
								Epres1_304 = Converter.GetFloat(btmp, 8);
								EchlM304 = Converter.GetFloat(btmp, 12);
								EgainC304 = Converter.GetShort(btmp, 16);
								EturbM304 = Converter.GetFloat(btmp, 18);
								EturbG304 = Converter.GetShort(btmp, 22);

								outFile.WriteLine(Converter.DateString(Timestamp).PadLeft(padDATE) + separator + EciM_304.ToString("F0").PadLeft(padCUR) + separator + EvoltM_304.ToString("F1").PadLeft(padVOL) + separator + Epres1_304.ToString("F3").PadLeft(padPRES) + separator + EchlM304.ToString("F2").PadLeft(padFLUORM) + separator + EgainC304.ToString("D1").PadLeft(padFLUORG) + separator + EturbM304.ToString("F2").PadLeft(padTURBM) + separator + EturbG304.ToString("D1").PadLeft(padTURBG));
								break;

							case EFile.e316:  // E316
								// E316 record (32 bytes): the E304 layout followed by two floats
								// at 24 and 28, for oxygen and optode temperature.
								inFile.Read(btmp, 0, 32);

								float EciM_316;
								float EvoltM_316;
								float Epres1_316;
								float EchlM316;
								short EgainC316;
								float EturbM316;
								short EturbG316;
								float EoxM316;
								float EoxTemp316;

								EciM_316 = Converter.GetFloat(btmp, 0);
								EvoltM_316 = Converter.GetFloat(btmp, 4);
								Epres1_316 = Converter.GetFloat(btmp, 8);
								EchlM316 = Converter.GetFloat(btmp, 12);
								EgainC316 = Converter.GetShort(btmp, 16);
								EturbM316 = Converter.GetFloat(btmp, 18);
								EturbG316 = Converter.GetShort(btmp, 22);
								EoxM316 = Converter.GetFloat(btmp, 24);
								EoxTemp316 = Converter.GetFloat(btmp, 28);

								outFile.WriteLine(Converter.DateString(Timestamp).PadLeft(padDATE) + separator + EciM_316.ToString("F0").PadLeft(padCUR) + separator + EvoltM_316.ToString("F1").PadLeft(padVOL) + separator + Epres1_316.ToString("F3").PadLeft(padPRES) + separator + EchlM316.ToString("F2").PadLeft(padFLUORM) + separator + EgainC316.ToString("D1").PadLeft(padFLUORG) + separator + EturbM316.ToString("F2").PadLeft(padTURBM) + separator + EturbG316.ToString("D1").PadLeft(padTURBG) + separator + EoxM316.ToString("F2").PadLeft(padOXY) + separator + EoxTemp316.ToString("F2").PadLeft(padTEMP));
								break;
						}
						break;
				}//switch

				if ((quit == true) || (End == true))
				{
					break;
				}
			}//while

			// The tag line is written from whatever the tag fields hold at this point, including
			// after reaching end of file.
			if (!quit)
			{
				WriteTimeTags(ref tagFile, profile, humanreadable, deletetagfile);
			}

			return (!quit);
		}//UnpackEngFileProfiles

		/// <summary>
		/// Reads one profile in which a summary of InstrumentCount 2-byte flags comes before the
		/// start header. Those flags decide which groups each record contains and which header
		/// columns are printed. End blocks, end-of-file handling and the tag line work as in
		/// UnpackEngFileProfiles.
		/// </summary>
		private bool UnpackSmartEngFileProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, ref StreamWriter tagFile, int profile, bool humanreadable, string separator, bool deletetagfile)
		{
			int Ix;

			/*****************************************************/
			/* For each profile, read the sensor on time         */
			/* and the ctd start time.  Fill in the tag file     */
			/* fields from the file, and write that file         */
			/* record.                                           */
			/*****************************************************/

			ClearTags();

			LastError += "  Reading FileSummaryTag structure\r\n";
			bool[] Sensors = new bool[ENG_COUNT];
			// Both arrays are sized for ENG_COUNT (8) slots, so urao.InstrumentCount must not
			// exceed 8. For example, a count of 3 reads 6 bytes of flags.
			byte[] btmp = new byte[2 * ENG_COUNT];
			inFile.Read(btmp, 0, urao.InstrumentCount * 2);

			// Slots at or beyond InstrumentCount stay false, so their groups are neither read nor
			// labelled.
			for (int i = 0; i < urao.InstrumentCount; i++)
				Sensors[i] = Converter.GetBool(btmp, i * 2);

			LastError += "  Reading STIME structure\r\n";
			btmp = new byte[8];
			inFile.Read(btmp, 0, 8);

			sensor_on_time = Converter.GetTime_t(btmp, 0);
			motion_start_time = Converter.GetTime_t(btmp, 4);

			if (humanreadable)
			{
				Int16 wetlabs;

				// The first option flag that is set wins, in this order. When none is set,
				// NO_WETLABS makes the ENG_FLNTU header empty.
				if (urao.HasWetlabsFLNTU)
					wetlabs = FLBB;
				else if (urao.HasWetlabsBBFL2)
					wetlabs = BBFL2;
				else if (urao.HasAcousticTransponder)
					wetlabs = FLBBCD;
				else if (urao.HasSpareSensor2)
					wetlabs = FLBB2K;
				else if (urao.aplPR_TimeThreshold)
					wetlabs = FLNTURTD;
				else
					wetlabs = NO_WETLABS;

				outFile.WriteLine();
				outFile.WriteLine(" Profile " + profile.ToString("D1"));
				outFile.WriteLine();
				outFile.WriteLine(" Sensors were turned on at  " + Converter.DateString(sensor_on_time));
				outFile.WriteLine(" Vehicle began profiling at " + Converter.DateString(motion_start_time));
				outFile.WriteLine();

				// Despite its name, this becomes true once any group has been written, so a
				// separator goes before every group after the first.
				bool first = false;
				for (Ix = 0; Ix < urao.InstrumentCount; Ix++)
				{
					if (Sensors[Ix])
					{
						if (first)
							outFile.Write(separator);

						outFile.Write(EngineeringDataHeader(Ix, separator, wetlabs));
						first = true;
					}
				}
				outFile.WriteLine();
			}

			bool quit = false;
			bool End = false;
			int Flag = 0;

			/***********************************************/
			/* Go into a loop to parse the block at a time */
			/* until we hit a -1 DataLog EndProfile        */
			/* indication, or EOF.  If we find -1 DataLog  */
			/* EndProfile, write the time tag and end the  */
			/* loop.  If we hit EOF, just write a trailer  */
			/* record in the data file and exit            */
			/***********************************************/
			while (!quit && !End)
			{
				if (inFile.Position == inFile.Length)
				{
					if (humanreadable)
					{
						outFile.Write("\r\n End of file reached\r\n");
					}
					End = true;
					break;
				}

				btmp = new byte[4];
				inFile.Read(btmp, 0, 4);
				Flag = Converter.GetLong(btmp, 0);

				switch (Flag)
				{
					case PROFILE_NOT_COMPLETED:  /*  END BLOCK  */
					case PROFILE_RESTART:
					case RESTART_WITH_BACKTRACK:
					case PROFILE_COMPLETE:
					case DEPLOYMENT_STOPPED:
						btmp = new byte[12];
						inFile.Read(btmp, 0, 12);

						ramp_termination_condition = Converter.GetShort(btmp, 0);
						profile_termination_condition = Converter.GetShort(btmp, 2);
						motion_stop_time = Converter.GetTime_t(btmp, 4);
						sensor_off_time = Converter.GetTime_t(btmp, 8);

						HandleFlag(ref outFile, Flag, humanreadable);

						if ((Flag == PROFILE_COMPLETE) || (Flag == DEPLOYMENT_STOPPED))
						{
							End = true;
						}
						break;

					case TELEMETRY_RESTART:   // New Style Telemetry, Power cycle. 
					default:
						// new style eng data.  I need to bring it apart
						btmp = new byte[32];

						{ 
							float Ecic, Evolts, Epres1, Eechl, Eeturb, Eeoxy, Eetemp, Eepar;
							int templong;
							short Especial, Espare1, Espare2, Ebiotemp, Ebiopar;
							bool newRecordType = false;
							// Every row starts with the timestamp and a separator. newRecordType
							// plays the same role for the rows that first plays for the header.
							String ReadRecord = Converter.DateString(Converter.ToDateTime(Flag)).PadLeft(padDATE) + separator;

							/**********************/
							/* Input Voltage      */
							/**********************/
							if (Sensors[ENG_CORE])
							{
								// The core group is 12 bytes: current, voltage and pressure
								// floats.
								inFile.Read(btmp, 0, 12);
								Ecic = Converter.GetFloat(btmp, 0);
								Evolts = Converter.GetFloat(btmp, 4);
								Epres1 = Converter.GetFloat(btmp, 8);
								if (newRecordType)
									ReadRecord += separator;
								ReadRecord += Ecic.ToString("F0").PadLeft(padCUR) + separator + Evolts.ToString("F1").PadLeft(padVOL) + separator + Epres1.ToString("F3").PadLeft(padPRES);
								newRecordType = true;
							}

							/**********************/
							/* Ch_sensor b/b2K    */
							/**********************/
							if (Sensors[ENG_FLUOR])
							{
								// The fluorometer and turbidity groups are 8 bytes each: a float
								// reading followed by a 4-byte integer gain.
								inFile.Read(btmp, 0, 8);
								Eechl = Converter.GetFloat(btmp, 0);
								templong = Converter.GetLong(btmp, 4);
								if (newRecordType)
									ReadRecord += separator;
								ReadRecord += Eechl.ToString("F2").PadLeft(padFLUORM) + separator + templong.ToString("D1").PadLeft(padFLUORG);
								newRecordType = true;
							}

							/*******************************/
							/* Turbidity - units NTU       */
							/*******************************/
							if (Sensors[ENG_TURB])
							{
								inFile.Read(btmp, 0, 8);
								Eeturb = Converter.GetFloat(btmp, 0);
								templong = Converter.GetLong(btmp, 4);
								if (newRecordType)
									ReadRecord += separator;
								ReadRecord += Eeturb.ToString("F2").PadLeft(padTURBM) + separator + templong.ToString("D1").PadLeft(padTURBG);
								newRecordType = true;
							}

							/*******************************/
							/* Aanderaa Oxygen             */
							/*******************************/
							if (Sensors[ENG_OPT])
							{
								inFile.Read(btmp, 0, 8);
								Eeoxy = Converter.GetFloat(btmp, 0);
								Eetemp = Converter.GetFloat(btmp, 4);
								if (newRecordType)
									ReadRecord += separator;
								ReadRecord += Eeoxy.ToString("F2").PadLeft(padOXY) + separator + Eetemp.ToString("F2").PadLeft(padTEMP);
								newRecordType = true;
							}

							/*****************/
							/* PAR Sensor    */
							/*****************/
							if (Sensors[ENG_PAR])
							{
								inFile.Read(btmp, 0, 4);
								Eepar = Converter.GetFloat(btmp, 0);
								if (newRecordType)
									ReadRecord += separator;
								ReadRecord += Eepar.ToString("F2").PadLeft(padPAR);
								newRecordType = true;
							}

							/*********************************/
							/* eFlbbcd,  Sea-Bird/WETLabs    */
							/*********************************/
							if (Sensors[ENG_BBFL2])
							{
								// This group is 6 bytes: three shorts printed as raw integers.
								inFile.Read(btmp, 0, 6);

								Especial = Converter.GetShort(btmp, 0);
								Espare1 = Converter.GetShort(btmp, 2);
								Espare2 = Converter.GetShort(btmp, 4);

								if (newRecordType)
									ReadRecord += separator;
								ReadRecord += Especial.ToString("D1").PadLeft(padSCAT) + separator + Espare1.ToString("D1").PadLeft(padCHL) + separator + Espare2.ToString("D1").PadLeft(padCDOM);
								newRecordType = true;
							}

							/*********************************/
							/* SEA-BIRD/ECO FLBBCDRTD        */
							/*********************************/
							if (Sensors[ENG_BIO])
							{
								// This group is 10 bytes: five shorts, the three signal values
								// followed by temperature and PAR.
								inFile.Read(btmp, 0, 10);

								Especial = Converter.GetShort(btmp, 0);
								Espare1 = Converter.GetShort(btmp, 2);
								Espare2 = Converter.GetShort(btmp, 4);
								Ebiotemp = Converter.GetShort(btmp, 6);
								Ebiopar = Converter.GetShort(btmp, 8);

								if (newRecordType)
									ReadRecord += separator;
								ReadRecord += Especial.ToString("D1").PadLeft(padSCAT) + separator + Espare1.ToString("D1").PadLeft(padCHL) + separator + Espare2.ToString("D1").PadLeft(padCDOM) + separator + Ebiotemp.ToString("D1").PadLeft(padBIOTMP) + separator + Ebiopar.ToString("D1").PadLeft(padBIOPAR);
								newRecordType = true;
							}

							/***********************************************/
							/* Sea-Bird/WETLabs FLNTURTD, 7 sensor         */
							/***********************************************/
							if (Sensors[ENG_FLNTU])
							{
								// This group is 6 bytes: three shorts whose header labels depend
								// on the wetlabs choice.
								inFile.Read(btmp, 0, 6);

								Especial = Converter.GetShort(btmp, 0);
								Espare1 = Converter.GetShort(btmp, 2);
								Espare2 = Converter.GetShort(btmp, 4);
								if (newRecordType)
									ReadRecord += separator;
								ReadRecord += Especial.ToString("D1").PadLeft(padFCLH) + separator + Espare1.ToString("D1").PadLeft(padFNTU) + separator + Espare2.ToString("D1").PadLeft(padFTMP);
								newRecordType = true;
							}

							// For example, with only core and turbidity enabled, each record is a
							// 4-byte timestamp plus 12 + 8 bytes. With all eight groups enabled,
							// it is 4 + 62 bytes.
							outFile.WriteLine(ReadRecord);
							break;
						}
				}//switch

				if ((quit == true) || (End == true))
				{
					break;
				}

			}//while

			if (!quit)
			{
				WriteTimeTags(ref tagFile, profile, humanreadable, deletetagfile);
			}

			return (!quit);
		}//UnpackSmartEngFileProfiles

		/*****************************************************************************************/
		/* Create the header for the engineering file output                                     */
		/*****************************************************************************************/
		private string EngineeringDataHeader(int ix, string separator, short Wetlabs)
		{
			// Returns the labels for one sensor group, joined by separator, with the same widths
			// used for its data. Unknown indices return an empty string.
			switch (ix)
			{
				case ENG_CORE:
					return "Date".PadLeft(padDATE) + separator + "[mA]".PadLeft(padCUR) + separator + "[V]".PadLeft(padVOL) + separator + "[dbar]".PadLeft(padPRES);
				case ENG_FLUOR:
					return "Fluor[mV]".PadLeft(padFLUORM) + separator + "Gain".PadLeft(padFLUORG);
				case ENG_TURB:
					return "Turb[mV]".PadLeft(padTURBM) + separator + "Gain".PadLeft(padTURBG);
				case ENG_OPT:
					return "Oxygen[uM]".PadLeft(padOXY) + separator + "Optode Temp[C]".PadLeft(padTEMP);
				case ENG_PAR:
					return "Par[mV]".PadLeft(padPAR);
				case ENG_BBFL2:
					return "scatSig".PadLeft(padSCAT) + separator + "chlSig".PadLeft(padCHL) + separator + "CDOMSig".PadLeft(padCDOM);  // eFlbbcd sensors
				case ENG_BIO:
					return "scatSig".PadLeft(padSCAT) + separator + "chlSig".PadLeft(padCHL) + separator + "CDOMSig".PadLeft(padCDOM) + separator + "Temp[C]".PadLeft(padBIOTMP) + separator + "Par[mV]".PadLeft(padBIOPAR);
				case ENG_FLNTU:
					// For ENG_FLNTU, the same three data columns get labels chosen by Wetlabs.
					// FLBB and FLNTURTD give identical labels.
					switch (Wetlabs)
					{
						case FLBB:
							return "Chl".PadLeft(padFCLH) + separator + "NTU".PadLeft(padFNTU) + separator + "Therm".PadLeft(padFTMP);   //fluor_ntu
						case BBFL2:
							return "Scat".PadLeft(padFCLH) + separator + "Chl".PadLeft(padFNTU) + separator + "CDOM".PadLeft(padFTMP);    //bbfl2
						case FLBBCD:
							return "Chl".PadLeft(padFCLH) + separator + "bb".PadLeft(padFNTU) + separator + "CDOM".PadLeft(padFTMP);
						case FLBB2K:
							return "Sig1".PadLeft(padFCLH) + separator + "Sig2".PadLeft(padFNTU) + separator + "Therm".PadLeft(padFTMP);
						case FLNTURTD:
							return "Chl".PadLeft(padFCLH) + separator + "NTU".PadLeft(padFNTU) + separator + "Therm".PadLeft(padFTMP);
						// NO_WETLABS reaches this case, so the header gets an empty label, while
						// the smart reader still writes a separator before this group.
						default:
							return "";
					}
				default:
					return "";
			}
		}

		/// <summary>
		/// Writes the same exit block that HandleFlag writes for PROFILE_COMPLETE, using the
		/// current tag fields; it writes nothing unless humanreadable is true.
		/// </summary>
		private void WriteTermLogEntry(ref StreamWriter sw, int profile, bool humanreadable)
		{
			if (humanreadable)
			{
				sw.WriteLine();
				sw.WriteLine(" Ramp exit:    " + ProfileTerminationMessage(ramp_termination_condition));
				sw.WriteLine(" Profile exit: " + ProfileTerminationMessage(profile_termination_condition));
				sw.WriteLine();
				sw.WriteLine(" Vehicle motion stopped at " + Converter.DateString(motion_stop_time));
				sw.WriteLine(" Sensor logging stopped at " + Converter.DateString(sensor_off_time));
			}
		}

		/// <summary>
		/// Prints an end block's status from the tag fields just read, and only in human-readable
		/// mode. It decides nothing about whether reading continues; the readers check the flag
		/// themselves.
		/// </summary>
		private void HandleFlag(ref StreamWriter sw, int Flag, bool humanreadable)
		{
			switch (Flag)
			{
				case DEPLOYMENT_STOPPED:
					if (humanreadable)
					{
						sw.WriteLine();
						sw.WriteLine(" Ramp exit:    " + ProfileTerminationMessage(ramp_termination_condition));
						sw.WriteLine(" Profile exit: " + ProfileTerminationMessage(profile_termination_condition));
						sw.WriteLine();
						sw.WriteLine(" Vehicle motion stopped at " + Converter.DateString(motion_stop_time));
						sw.WriteLine(" Sensor logging stopped at " + Converter.DateString(sensor_off_time));
						sw.WriteLine(" Deployment stopped by operator.");
					}
					break;

				case PROFILE_COMPLETE:
					if (humanreadable)
					{
						sw.WriteLine();
						sw.WriteLine(" Ramp exit:    " + ProfileTerminationMessage(ramp_termination_condition));
						sw.WriteLine(" Profile exit: " + ProfileTerminationMessage(profile_termination_condition));
						sw.WriteLine();
						sw.WriteLine(" Vehicle motion stopped at " + Converter.DateString(motion_stop_time));
						sw.WriteLine(" Sensor logging stopped at " + Converter.DateString(sensor_off_time));
					}
					break;

				// Restart, backtrack and not-completed blocks are labelled as status rather than
				// exit. motion_stop_time is shown as the restart time, and sensor_off_time is not
				// printed.
				default:
					if (humanreadable)
					{
						sw.WriteLine();
						sw.WriteLine(" Ramp status:    " + ProfileTerminationMessage(ramp_termination_condition));
						sw.WriteLine(" Profile status: " + ProfileTerminationMessage(profile_termination_condition));
						sw.WriteLine();
						sw.WriteLine(" Profile restarted at      " + Converter.DateString(motion_stop_time));

						switch (Flag)
						{
							case PROFILE_RESTART:
								sw.WriteLine(" Profile Restarted.");
								break;

							case RESTART_WITH_BACKTRACK:
								sw.WriteLine(" Backtrack performed, possible obstruction");
								break;

							case PROFILE_NOT_COMPLETED:
								sw.WriteLine(" Profile could not be completed.");
								break;

							default:
								break;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Sets every column width at once for the current output mode.
		/// </summary>
		private void SetPadding(string separator, bool humanreadable)
		{
			bool humanread = false;

			// Aligned widths are used only when the output is human-readable and the separator is
			// a single space. A human-readable file with a comma separator gets width 1, so its
			// columns are not aligned.
			if (humanreadable && (separator == " "))
				humanread = true;

			// For example, with humanread set, "Date".PadLeft(19) gives 15 spaces followed by
			// "Date"; without it, PadLeft(1) leaves "Date" unchanged.
			padDATE = humanread ? 19 : 1;
			padCUR = humanread ? 6 : 1;
			padVOL = humanread ? 6 : 1;
			padPRES = humanread ? 9 : 1;
			padFLUORM = humanread ? 15 : 1;
			padFLUORG = humanread ? 5 : 1;
			padTURBM = humanread ? 11 : 1;
			padTURBG = humanread ? 6 : 1;
			padOXY = humanread ? 15 : 1;
			padTEMP = humanread ? 15 : 1;
			padPAR = humanread ? 15 : 1;
			padSCAT = humanread ? 9 : 1;
			padCHL = humanread ? 9 : 1;
			padCDOM = humanread ? 9 : 1;
			padBIOTMP = humanread ? 9 : 1;
			padBIOPAR = humanread ? 9 : 1;
			padFCLH = humanread ? 9 : 1;
			padFNTU = humanread ? 9 : 1;
			padFTMP = humanread ? 9 : 1;
		}

		/*****************************************
		/* Write out the Time Tags section
		*/
		private void WriteTimeTags(ref StreamWriter sw, int profile, bool humanreadable, bool deletetagfile)
		{
			// deletetagfile here is the firstTag value from UnpackFile, so the header goes only
			// into a log that was just truncated.
			if (deletetagfile)
			{
				WriteTimeTagHeaders(ref sw, humanreadable);
			}

			// The tag row uses fixed spacing and ignores separator. For example, profile 123
			// prints as a space followed by "    123" (padded to 7).
			sw.Write(" " + profile.ToString("D1").PadLeft(7));
			sw.Write("  " + Converter.DateString(sensor_on_time));
			sw.Write("  " + Converter.DateString(motion_start_time));
			sw.Write("  " + Converter.DateString(motion_stop_time));
			sw.Write("  " + Converter.DateString(sensor_off_time));
			sw.Write("  " + ramp_termination_condition.ToString("D1").PadLeft(7));
			// In machine mode, conditions appear only as numbers; human mode adds the decoded
			// message in brackets.
			if (humanreadable)
			{
				sw.Write(" [" + ProfileTerminationMessage(ramp_termination_condition) + "]");
			}
			sw.Write("  " + profile_termination_condition.ToString("D1").PadLeft(7));
			if (humanreadable)
			{
				sw.Write(" [" + ProfileTerminationMessage(profile_termination_condition) + "]");
			}
			sw.WriteLine();
		}

		/// <summary>
		/// Writes nothing in machine mode, so a machine-mode log has no header rows at all.
		/// </summary>
		private void WriteTimeTagHeaders(ref StreamWriter sw, bool humanreadable)
		{
			if (humanreadable)
			{
				// The embedded CRLF plus WriteLine's own line ending leaves a blank line under the
				// title.
				sw.WriteLine("Profile Termination Log\r\n");
				sw.WriteLine(" Profile  Sensor On            Motion Start         Motion Stop          Sensor Off                  Ramp                       Profile");
				sw.WriteLine(" -------  -------------------  -------------------  -------------------  -------------------         ----                       -------");
			}
		}


		/// <summary>
		/// Runs at the start of each profile so that values from the previous profile never appear
		/// in the next tag line. The times become default DateTime values, and both conditions
		/// become 0, which decodes as SMOOTH RUNNING.
		/// </summary>
		private void ClearTags()
		{
			sensor_on_time = new DateTime();
			sensor_off_time = new DateTime();
			motion_start_time = new DateTime();
			motion_stop_time = new DateTime();
			profile_termination_condition = 0;
			ramp_termination_condition = 0;
		}

		/// <summary>
		/// Decodes ramp and profile termination conditions alike, since both use the same code
		/// table.
		/// </summary>
		private string ProfileTerminationMessage(short profile_termination_status)
		{
			switch (profile_termination_status)
			{
				case SMOOTH_RUNNING:
					return ("SMOOTH RUNNING");
				case OPERATOR_CTRL_C:
					return ("OPERATOR CTRL C");
				case TT8_COMM_FAILURE:
					return ("TT8 COMM FAILURE");
				case CTD_COMM_FAILURE:
					return ("CTD COMM FAILURE");
				case TIMER_EXPIRED:
					return ("TIMER EXPIRED");
				case MIN_BATTERY:
					return ("MIN BATTERY");
				case MAX_MOTOR_CURRENT:
					return ("MAX MOTOR CURRENT");
				case TOP_PRESSURE:
					return ("TOP PRESSURE");
				case BOTTOM_PRESSURE:
					return ("BOTTOM PRESSURE");
				case PRESSURE_RATE_ZERO:
					return ("PRESSURE RATE ZERO");
				case STOP_NULL:
					return ("STOP NULL");
				case FLASH_CARD_FULL:
					return ("FLASH CARD FULL");
				case FILE_SYSTEM_FULL:
					return ("FILE SYSTEM FULL");
				case TOO_MANY_OPEN_FILES:
					return ("TOO MANY OPEN FILES");
				case STATIONARY_EXPIRED:
					return ("STATIONARY EXPIRED");

				// Values without a case here, including negative ones, all produce this text
				// rather than their number.
				default:
					return ("CANNOT IDENTIFY MSG");
			}
		}

	}
}
