/*
 * Converts binary C-STAR files named like T0??????.D?? into text files, one output file per
 * profile. GetFileList finds and sorts the inputs. UnpackFile derives the first profile number
 * from the file name and calls UnpackProfiles once per profile on one shared open stream, so each
 * profile resumes where the previous one stopped. UnpackProfiles reads 14-byte records, each
 * preceded by a 2-byte length, and decodes them with the nested record class. A profile ends at a
 * marker record followed by 8 bytes of start and stop times. Progress and errors accumulate in
 * LastError, and the destination folder is kept in a static field shared by all instances.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;


namespace  UnpackerV3
{
    public class WetlabsCstarUnpackerClass
    {
        #region Records

         
        /// <summary>
        /// Holds one decoded 14-byte sample: shorts at offsets 0, 2, 4, 6 and 12, and a float at
        /// offset 8, which together fill WETLABSCSTAR_BINARY_RECORDSIZE. UnpackProfiles reuses one
        /// instance for every record, so each decode overwrites all fields.
        /// </summary>
        private class WETLABSCSTAR_BINARY_RECORD
        {
            public System.Int16 serial;			/* instrument serial # */
            public System.Int16 reference;			/* reference raw counts */
            public System.Int16 signal;			/* transmittance raw counts */
            public System.Int16 rawcounts;		/* orig value from instrument. Raw counts = reference - signal*/
            public System.Single beamc;			/* beam attenuation */
            public System.Int16 thermister;		/* raw counts */

            public WETLABSCSTAR_BINARY_RECORD()
            {
            }
            /// <summary>
            /// True when serial, reference and thermister are all zero; signal, rawcounts and beamc
            /// are not checked. UnpackProfiles treats such a record as the end-of-data marker that
            /// precedes the 8 bytes of start and stop times.
            /// </summary>
            public bool IsNull
            {
                get
                {
                    if (serial == 0 && reference == 0 && thermister == 0)
                        return true;
                    else
                        return false;
                }
            }

            /// <summary>
            /// Decodes src into the fields; src must hold at least 14 bytes from offset 0.
            /// </summary>
            public void FromByteArray(ref byte[] src)
            {
                try
                {
                    serial = Converter.GetShort(src, 0);
                    reference = Converter.GetShort(src, 2);
                    signal = Converter.GetShort(src, 4);
                    rawcounts = Converter.GetShort(src, 6);
                    beamc = Converter.GetFloat(src, 8);
                    thermister = Converter.GetShort(src, 12);
                }
                catch
                {
                    // If any read throws, every field is zeroed, so IsNull becomes true and the
                    // caller handles the record as the end-of-data marker.
                    serial = reference = signal = rawcounts = thermister = 0;
                    beamc = 0;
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
        /// Length of one record body, excluding its 2-byte length prefix; any other prefix value
        /// stops the profile with an error.
        /// </summary>
        const int WETLABSCSTAR_BINARY_RECORDSIZE = 14;
 
        public WetlabsCstarUnpackerClass()
        {
        }
        /// <summary>
        /// Returns the full paths of files under srcFolder and all its subdirectories whose names
        /// match T0??????.D??, where each ? stands for one character. The paths are sorted with the
        /// default string comparer, and the method returns null on any exception, such as a missing
        /// folder.
        /// </summary>
        public string[] GetFileList(string srcFolder)
        {
            try 
            {
                String[] list = Directory.GetFiles(srcFolder, @"T0??????.D??", SearchOption.AllDirectories);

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
        /// count is zero. Characters 1 to 7 of FileName give the first profile: T0001234.D01 gives
        /// 1234, so with prefix "X" the outputs are XT0001234.TXT, XT0001235.TXT, and so on.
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
            
             LastError = "Unpacking Wetlabs Cstar File\r\n";

            try
            {
                LastError += "  Opening input file\r\n";
                // Throws for names shorter than 8 characters or with non-digits in that span; the
                // catch below turns this into a false result.
                Int32 Startprofile = Convert.ToInt32(FileName.Substring(1, 7));
                inFile = new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);

                int nCstars = urao.ProfilesPerFileSet;
                if (nCstars == 0)
                    nCstars = 1;


                // Every iteration reads from the same inFile, so profile i+1 starts at the byte
                // after profile i's time trailer. A negative count skips the loop and leaves
                // RetVal false.
                for (int i = 0; i < nCstars; i++)
                {
                    int profile = Startprofile + i;
                    string OutFileName = prefix + "T" + profile.ToString("D7") + ".TXT";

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
        /// when the marker record and its times are reached. Reaching the end of file first, or
        /// finding a length prefix other than 14, returns false.
        /// </summary>
        private bool UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile,
            string separator, bool humanreadable)
        {
            byte[] Buffer = new byte[WETLABSCSTAR_BINARY_RECORDSIZE];
            WETLABSCSTAR_BINARY_RECORD cstarr = new WETLABSCSTAR_BINARY_RECORD();
            Int32 BytesInRecord;
            Int32 NofRecords = 0;
            // With readable output and a single-space separator, columns are right-aligned to
            // width 5, or 10 for beam. Otherwise a width of 1 leaves every value unpadded, as
            // "ref".PadLeft(1) is still "ref".
            bool FlushCSTAR = (humanreadable && (separator == " "));

            int NofSamples = FlushCSTAR ? 5 : 1;
            int NofRefs = FlushCSTAR ? 5 : 1;
            int NofSigs = FlushCSTAR ? 5 : 1;
            int NofRawCounts = FlushCSTAR ? 5 : 1;
            int NofBeamCs = FlushCSTAR ? 10 : 1;
            int NofTherms = FlushCSTAR ? 5 : 1;


            /////////////////////////////////////////////////////////////////
            //  Write to file header
            if (humanreadable)
            {
                outFile.WriteLine();
                outFile.WriteLine();
                outFile.WriteLine(" Profile " + profile.ToString("D1"));
                outFile.WriteLine();

                outFile.Write("s/n".PadLeft(NofSamples) + separator);
                outFile.Write("ref".PadLeft(NofRefs) + separator);
                outFile.Write("sig".PadLeft(NofSigs) + separator);
                outFile.Write("raw".PadLeft(NofRawCounts) + separator);
                outFile.Write("beam".PadLeft(NofBeamCs) + separator);
                outFile.Write("therm".PadLeft(NofTherms));

                outFile.WriteLine();
                outFile.WriteLine();
            }


            /////////////////////////////////////////////////////////////////
            // Determine first record size.
            /////////////////////////////////////////////////////////////////
            inFile.Read(Buffer, 0, 2);
            // Each record is preceded by a 2-byte length. The first one is read here, and each
            // following one after its record.
            BytesInRecord = Converter.GetShort(Buffer, 0);


            bool Done = false;
            bool Error = false;
            // Each pass checks for end of file, then the length prefix, then reads and decodes one
            // record. The loop ends only through one of the breaks below.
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
                // Check if record size is bad
                /////////////////////////////////////////////////////////////////
                if (BytesInRecord != WETLABSCSTAR_BINARY_RECORDSIZE)
                {
                    // A prefix of any other size, including one read after a record, rejects the
                    // rest of the profile.
                    LastError += "  Error reading from WETLABS CSTAR file - BytesInRecord incorrect!\r\n";

                    Done = true;
                    Error = true;
                    break;
                }


                /////////////////////////////////////////////////////////////////
                // Read a record
                /////////////////////////////////////////////////////////////////
                inFile.Read(Buffer, 0, BytesInRecord);
                // The record class zeroes every field when decoding throws, which makes the IsNull
                // test below true.
                cstarr.FromByteArray(ref Buffer);

                /////////////////////////////////////////////////////////////////
                // Determine start/stop time portion of file
                /////////////////////////////////////////////////////////////////
                if (cstarr.IsNull)
                {
                    // The marker is followed by 8 bytes: the start time at offset 0 and the stop
                    // time at offset 4. Each is read both as a DateTime and as a raw Int32 for the
                    // rate calculation.
                    byte[] inBuf = new byte[8];
                    inFile.Read(inBuf, 0, 8);

                    DateTime StartTime = Converter.GetTime_t(inBuf, 0);
                    DateTime StopTime = Converter.GetTime_t(inBuf, 4);

                    Int32 StartTime_t = Converter.GetLong(inBuf, 0);
                    Int32 StopTime_t = Converter.GetLong(inBuf, 4);


                    /////////////////////////////////////////////////////////////
                    // Writeout time record
                    /////////////////////////////////////////////////////////////
                    if (humanreadable)
                    {
                        outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));

                        outFile.WriteLine("\r\n  C-STAR turned on at " + Converter.DateString(StartTime));
                        outFile.WriteLine("  C-STAR turned off at " + Converter.DateString(StopTime));
                        // The rate is the number of data rows divided by the difference of the raw
                        // times: 600 rows between 1000 and 1300 gives 600 / 300 = 2.00 Hz.
                        outFile.WriteLine("  " + NofRecords.ToString("D1") + " samples at ~" + ((float)NofRecords / (float)(StopTime_t - StartTime_t)).ToString("F2") + " Hz");
                    }

                    // The times are saved whether or not the output is human-readable.
                    Helper.SaveSensorTimes(gDstFolder, "C-STAR", profile, StartTime, StopTime);

                    Done = true;
                    Error = false;
                    break;
                }

                // Builds one row: integers with at least one digit and beamc with three decimals.
                // Each value is padded to its column width and followed by separator, except the
                // last.
                System.Text.StringBuilder stb = new System.Text.StringBuilder(512);
                stb.Append(cstarr.serial.ToString("D1").PadLeft(NofSamples) + separator);
                stb.Append(cstarr.reference.ToString("D1").PadLeft(NofRefs) + separator);
                stb.Append(cstarr.signal.ToString("D1").PadLeft(NofSigs) + separator);
                stb.Append(cstarr.rawcounts.ToString("D1").PadLeft(NofRawCounts) + separator);
                stb.Append(cstarr.beamc.ToString("F3").PadLeft(NofBeamCs) + separator);
                stb.Append(cstarr.thermister.ToString("D1").PadLeft(NofTherms));

                outFile.WriteLine(Convert.ToString(stb));
                // Counts data rows only; the marker record is not counted.
                NofRecords++;

                // Reads the next length prefix. If the file ends here, the end-of-file check at
                // the top of the next pass stops the loop with an error.
                inFile.Read(Buffer, 0, 2);
                BytesInRecord = Converter.GetShort(Buffer, 0);
            }

            /////////////////////////////////////////////////////////////////
            // Return profile conversion status
            /////////////////////////////////////////////////////////////////
            return (!Error);
        }

        #endregion Unpack CTDO Profiles

        #endregion Data and Methods
    } // End WetlabsCstarUnpackerClass Class
} // End namespace
