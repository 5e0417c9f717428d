/*
 * Converts binary SeaOWL files named like W0??????.D?? into text files, one output file per
 * profile. GetFileList finds and sorts the inputs. UnpackFile derives the first profile number
 * from the file name and calls UnpackProfiles once per profile on one shared open stream, so each
 * profile continues where the previous one ended. Each profile starts with a 14-byte block,
 * followed by fixed 30-byte records without length prefixes, which are decoded into a timestamp
 * and thirteen shorts. A profile ends at a marker record followed by 8 bytes of start and stop
 * times. Progress and errors accumulate in LastError, and the destination folder sits in a static
 * field shared by all instances.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;


namespace UnpackerV3
{
    public class WetlabsSeaOwlUnpackerClass
    {
        #region Records

        /// <summary>
        /// One decoded 30-byte sample: a 4-byte time at offset 0, read both as a DateTime and as a
        /// raw Int32, then thirteen shorts at offsets 4 through 28 (4 + 13 × 2 = 30).
        /// UnpackProfiles reuses a single instance for every record.
        /// </summary>
        private class WETLABSSEAOWL_BINARY_RECORD
        {
            public System.DateTime Clock;		    /* UTC time */
            public Int32 Lclock;

            public System.Int16 ChLed;				/*  CDOM Excitation LED Current */
            public System.Int16 ChLoG;				/* CDOM PMT Voltage*/
            public System.Int16 ChHiG;				/* CDOM Emission Raw Counts */
            public System.Int16 ChRep;				/* CDOM Repeats of Signal Measurements */

            public System.Int16 bbLed;				/* backscatter LED Current */
            public System.Int16 bbLoG;				/* Backscatter PMT Voltage */
            public System.Int16 bbHiG;				/* Backscatter Raw Counts  */
            public System.Int16 bbRep;				/* Backscatter Repeats of Signal Measurements */

            public System.Int16 FDLe1;				/* Chl 1 LED */
            public System.Int16 FDLe2;				/* Chl 2 LED*/
            public System.Int16 FDLoG;				/* Fluorescence PMT Voltage*/
            public System.Int16 FDHiG;				/* Chlorophyll Raw Counts  */
            public System.Int16 FDRep;				/* Fluorescence Repeats of Signal Measurements*/

            public WETLABSSEAOWL_BINARY_RECORD()
            {
            }
            /// <summary>
            /// True when the raw time and all three repeat counts are zero; the other fields are
            /// not checked. UnpackProfiles treats such a record as the end-of-data marker that
            /// precedes the start and stop times.
            /// </summary>
            public bool IsNull
            {
                get
                {
                    if (Lclock == 0 && ChRep == 0 && bbRep == 0 && FDRep == 0)
                        return true;
                    else
                        return false;
                }
            }

            /// <summary>
            /// Decodes src into the fields; src must hold at least 30 bytes from offset 0.
            /// </summary>
            public void FromByteArray(ref byte[] src)
            {
                try
                {
                    Clock = Converter.GetTime_t(src, 0);
                    Lclock = Converter.GetLong(src, 0);
                    ChLed = Converter.GetShort(src, 4);
                    ChLoG = Converter.GetShort(src, 6);
                    ChHiG = Converter.GetShort(src, 8);
                    ChRep = Converter.GetShort(src, 10);
                    bbLed = Converter.GetShort(src, 12);
                    bbLoG = Converter.GetShort(src, 14);
                    bbHiG = Converter.GetShort(src, 16);
                    bbRep = Converter.GetShort(src, 18);
                    FDLe1 = Converter.GetShort(src, 20);
                    FDLe2 = Converter.GetShort(src, 22);
                    FDLoG = Converter.GetShort(src, 24);
                    FDHiG = Converter.GetShort(src, 26);
                    FDRep = Converter.GetShort(src, 28);
                }
                catch
                {
                    // A failed decode zeroes everything except Clock, including Lclock and the
                    // three repeat counts, so IsNull becomes true and the caller treats the record
                    // as the marker.
                    ChLed = ChLoG = ChHiG = ChRep = bbLed = bbLoG = bbHiG = bbRep = FDLe1 = FDLe2 = FDLoG = FDHiG = FDRep = 0;
                    Lclock = 0;
                }
            }
        }
        #endregion

        #region Data and Methods
        /// <summary>
        /// Log of the most recent UnpackFile call: reset at its start, appended at each step, and
        /// ending with the exception message if one was thrown.
        /// </summary>
        public string LastError = "";

        /// <summary>
        /// Static, so it is shared by every instance; UnpackFile sets it before calling
        /// UnpackProfiles, which passes it to Helper.SaveSensorTimes.
        /// </summary>
        private static string gDstFolder = "";
        private static string gSrcFolder = "";
    
        /// <summary>
        /// Fixed record length; records in this format carry no length prefix, so every read takes
        /// exactly this many bytes.
        /// </summary>
        const int WETLABSSEAOWL_BINARY_RECORDSIZE = 30;
 
        public WetlabsSeaOwlUnpackerClass()
        {
        }
        /// <summary>
        /// Returns the full paths of files under srcFolder and all its subdirectories whose names
        /// match W0??????.D??, where each ? stands for one character. The paths are sorted with the
        /// default string comparer, and the method returns null on any exception, such as a missing
        /// folder.
        /// </summary>
        public string[] GetFileList(string srcFolder)
        {
            try
            {
                String[] list = Directory.GetFiles(srcFolder, @"W0??????.D??", SearchOption.AllDirectories);

                System.Array.Sort(list);

                return list;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unpacks one input into urao.ProfilesPerFileSet text files, or into one file when that
        /// count is zero. Characters 1 to 7 of FileName give the first profile: W0001234.D01 gives
        /// 1234, so with prefix "X" the outputs are XW0001234.TXT, XW0001235.TXT, and so on.
        /// Returns false if any profile fails or anything throws.
        /// </summary>
        public bool UnpackFile(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder,
            string prefix, string separator, bool humanreadable)
        {
            bool RetVal = false;
            FileStream inFile = null;
            StreamWriter outFile = null;

            gSrcFolder = srcFolder;
            gDstFolder = dstFolder;

            LastError = "Unpacking Wetlabs SeaOwl File\r\n";

            try
            {
                LastError += "  Opening input file\r\n";
                // Throws for names shorter than 8 characters or with non-digits in that span; the
                // catch below turns this into a false result.
                Int32 Startprofile = Convert.ToInt32(FileName.Substring(1, 7));
                inFile = new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);

                int nSeaOwls = urao.ProfilesPerFileSet;
                if (nSeaOwls == 0)
                    nSeaOwls = 1;

                // Every iteration reads from the same inFile, so each profile starts at the byte
                // after the previous profile's time trailer. A negative count skips the loop and
                // leaves RetVal false.
                for (int i = 0; i < nSeaOwls; i++)
                {
                    int profile = Startprofile + i;
                    string OutFileName = prefix + "W" + profile.ToString("D7") + ".TXT";

                    LastError += @"  Creating output file " + OutFileName + "\r\n";

                    // Passing false overwrites any existing file with this name.
                    outFile = new StreamWriter(Path.Combine(dstFolder, OutFileName), false);

                    LastError += @"  Unpacking file " + FullFileSpec + "\r\n";

                    RetVal = UnpackProfiles(ref urao, ref inFile, ref outFile, profile, separator, humanreadable);

                    outFile.Flush();
                    outFile.Close();
                    outFile.Dispose();

                    outFile = null;

                    // The first failed profile ends the loop; its output file is already closed at
                    // this point.
                    if (RetVal == false)
                        break;
                }

                LastError += "  Completed Unpacking\r\n";
            }
            catch (Exception e)
            {
                LastError += "  Encountered an Exception while unpacking.\r\n";
                LastError += "  Exception = " + e.Message + "\r\n";
                RetVal = false;
            }
            // Cleanup runs on both success and failure. outFile is non-null here only when an
            // exception interrupted a profile before the loop closed it.
            try
            {
                if (inFile != null)
                {
                    inFile.Close();
                    inFile.Dispose();
                    inFile = null;
                }
            }
            catch
            {
            }
            try
            {
                if (outFile != null)
                {
                    outFile.Flush();
                    outFile.Close();
                    outFile.Dispose();
                    outFile = null;
                }
            }
            catch
            {
            }

            return RetVal;
        }


        #region Unpack CTDO Profiles
        /// <summary>
        /// Writes one profile, starting at inFile's current position, to outFile. Returns true only
        /// when the marker record and its times are reached. Reaching the end of file, or a short
        /// read of a record, returns false.
        /// </summary>
        private bool UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile,
            string separator, bool humanreadable)
        {
            byte[] Buffer = new byte[WETLABSSEAOWL_BINARY_RECORDSIZE];
            WETLABSSEAOWL_BINARY_RECORD seaowlr = new WETLABSSEAOWL_BINARY_RECORD();

            // With readable output and a single-space separator, columns are right-aligned to
            // width 5, and the clock to 19. Otherwise a width of 1 leaves every value unpadded.
            bool FlushSeaOwl = (humanreadable && (separator == " "));

            int NofClocks = (FlushSeaOwl) ? 19 : 1;

            int NofCLedCurrs = (FlushSeaOwl) ? 5 : 1;
            int NofCLoGs = (FlushSeaOwl) ? 5 : 1;
            int NofCHiGs = (FlushSeaOwl) ? 5 : 1;
            int NofCReps = (FlushSeaOwl) ? 5 : 1;

            int NofbLedCurrs = (FlushSeaOwl) ? 5 : 1;
            int NofbLoGs = (FlushSeaOwl) ? 5 : 1;
            int NofbHiGs = (FlushSeaOwl) ? 5 : 1;
            int NofbReps = (FlushSeaOwl) ? 5 : 1;

            int NofCHLe1s = (FlushSeaOwl) ? 5 : 1;
            int NofCHLe2s = (FlushSeaOwl) ? 5 : 1;
            int NofCHLoGs = (FlushSeaOwl) ? 5 : 1;
            int NofCHHiGs = (FlushSeaOwl) ? 5 : 1;
            int NofCHReps = (FlushSeaOwl) ? 5 : 1;

            // Consumes the 14-byte block at the start of each profile even when no header is
            // written. The header prints its first 13 bytes as characters after the profile
            // number. Buffer is overwritten by the first record read below.
            inFile.Read(Buffer, 0, 14);

            /////////////////////////////////////////////////////////////////
            //  Write to file header
            if (humanreadable)
            {
                outFile.WriteLine();

                outFile.Write(" Profile " + profile.ToString("D1") + ", ");
                for (int j = 0; j < 13; j++)
                    outFile.Write((char)Buffer[j]);
                outFile.WriteLine();
                outFile.WriteLine();

                // This caption is 19 characters long, matching the clock column width NofClocks.
                outFile.Write("mm/dd/yyyy hh:mm:ss".PadLeft(NofClocks) + separator);

                outFile.Write("ChLed".PadLeft(NofCLedCurrs) + separator);
                outFile.Write("ChLoG".PadLeft(NofCLoGs) + separator);
                outFile.Write("ChHiG".PadLeft(NofCHiGs) + separator);
                outFile.Write("ChRep".PadLeft(NofCReps) + separator);

                outFile.Write("bbLed".PadLeft(NofbLedCurrs) + separator);
                outFile.Write("bbLoG".PadLeft(NofbLoGs) + separator);
                outFile.Write("bbHiG".PadLeft(NofbHiGs) + separator);
                outFile.Write("bbRep".PadLeft(NofbReps) + separator);

                outFile.Write("FDLe1".PadLeft(NofCHLe1s) + separator);
                outFile.Write("FDLe2".PadLeft(NofCHLe2s) + separator);
                outFile.Write("FDLoG".PadLeft(NofCHLoGs) + separator);
                outFile.Write("FDHiG".PadLeft(NofCHHiGs) + separator);
                outFile.Write("FDRep".PadLeft(NofCHReps));

                outFile.WriteLine();
                outFile.WriteLine();
            }


            bool Done = false;
            bool Error = false;
            // Each pass checks for end of file, then reads and decodes one full record. The loop
            // ends only through one of the breaks below.
            while (!Done)
            {
                /////////////////////////////////////////////////////////////////
                // Determine end of file
                /////////////////////////////////////////////////////////////////
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable)
                        outFile.Write("\r\n End of file reached\r\n");
                    Done = true;
                    // Reaching the end before any marker counts as failure, so UnpackFile attempts
                    // no further profiles.
                    Error = true;
                    break;
                }


                /////////////////////////////////////////////////////////////////
                // Read a record
                /////////////////////////////////////////////////////////////////
                if (inFile.Read(Buffer, 0, WETLABSSEAOWL_BINARY_RECORDSIZE) < WETLABSSEAOWL_BINARY_RECORDSIZE)
                {
                    // Fewer than 30 bytes means the file ended inside a record, which also counts
                    // as failure.
                    if (humanreadable)
                        outFile.Write("\r\n End of file reached\r\n");
                    Done = true;
                    Error = true;
                    break;
                }
 
                // The record class zeroes the tested fields when decoding throws, which makes the
                // IsNull test below true.
                seaowlr.FromByteArray(ref Buffer);


                /////////////////////////////////////////////////////////////////
                // Determine start/stop time portion of file
                /////////////////////////////////////////////////////////////////
                if (seaowlr.IsNull)
                {
                    // The marker is followed by 8 bytes: the start time at offset 0 and the stop
                    // time at offset 4. No sample count or rate is reported for this sensor.
                    byte[] inBuf = new byte[8];
                    inFile.Read(inBuf, 0, 8);

                    DateTime StartTime = Converter.GetTime_t(inBuf, 0);
                    DateTime StopTime = Converter.GetTime_t(inBuf, 4);

                    /////////////////////////////////////////////////////////////
                    // Writeout time record
                    /////////////////////////////////////////////////////////////
                    if (humanreadable)
                    {
                        outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                        outFile.WriteLine("\r\n  SEAOWL turned on at " + Converter.DateString(StartTime));
                        outFile.WriteLine("  SEAOWL turned off at " + Converter.DateString(StopTime));
                    }
                    // The times are saved whether or not the output is human-readable.
                    Helper.SaveSensorTimes(gDstFolder, "SEAOWL", profile, StartTime, StopTime);

                    Done = true;
                    Error = false;
                    break;
                }


                System.Text.StringBuilder stbc = new System.Text.StringBuilder(512);
                // The timestamp is written straight to outFile, and the WriteLine below finishes
                // the same line. Each row is therefore the clock followed by the thirteen values
                // in record order.
                outFile.Write(Converter.DateString(seaowlr.Clock).PadLeft(NofClocks) + separator);

                // Integers are formatted with at least one digit, padded to their column width and
                // followed by separator, except the last.
                stbc.Append(seaowlr.ChLed.ToString("D1").PadLeft(NofCLedCurrs) + separator);
                stbc.Append(seaowlr.ChLoG.ToString("D1").PadLeft(NofCLoGs) + separator);
                stbc.Append(seaowlr.ChHiG.ToString("D1").PadLeft(NofCHiGs) + separator);
                stbc.Append(seaowlr.ChRep.ToString("D1").PadLeft(NofCReps) + separator);

                stbc.Append(seaowlr.bbLed.ToString("D1").PadLeft(NofbLedCurrs) + separator);
                stbc.Append(seaowlr.bbLoG.ToString("D1").PadLeft(NofbLoGs) + separator);
                stbc.Append(seaowlr.bbHiG.ToString("D1").PadLeft(NofbHiGs) + separator);
                stbc.Append(seaowlr.bbRep.ToString("D1").PadLeft(NofbReps) + separator);

                stbc.Append(seaowlr.FDLe1.ToString("D1").PadLeft(NofCHLe1s) + separator);
                stbc.Append(seaowlr.FDLe2.ToString("D1").PadLeft(NofCHLe2s) + separator);
                stbc.Append(seaowlr.FDLoG.ToString("D1").PadLeft(NofCHLoGs) + separator);
                stbc.Append(seaowlr.FDHiG.ToString("D1").PadLeft(NofCHHiGs) + separator);
                stbc.Append(seaowlr.FDRep.ToString("D1").PadLeft(NofCHReps));

                outFile.WriteLine(Convert.ToString(stbc));
            }

            /////////////////////////////////////////////////////////////////
            // Return profile conversion status
            /////////////////////////////////////////////////////////////////
            return (!Error);
        }

        #endregion Unpack CTDO Profiles

        #endregion Data and Methods
    } // End WetlabsSeaOwlUnpackerClass Class
} // End namespace
