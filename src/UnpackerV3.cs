/*
 * Finds an instrument's data files and turns each one into one text file per profile. GetFileList
 * fills FileList by matching a name mask in every subfolder. UnpackFile either hands the whole job
 * to DoUnpackFile or runs its own loop, calling DoUnpackProfiles once per profile. Those callbacks
 * can use UnpackRecords, which writes the sensor on and off times through Helper.SaveSensorTimes
 * into gDstFolder. The default path of UnpackFile must set gDstFolder before any records are read.
 */
using System;
using System.IO;

namespace UnpackerV3
{
    public class GenericUnpackerClass
    {
        protected delegate bool UnpackFileCallback(URAO urao, string FullFileSpec, string srcFile, string srcFolder, string dstFolder, string prefix, string separator, bool humanreadable);
        protected delegate bool UnpackProfilesCallback(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable);

        /// <summary>
        /// When set, this replaces the whole default routine, so LastError, gSrcFolder and
        /// gDstFolder are not reset by UnpackFile.
        /// </summary>
        protected UnpackFileCallback DoUnpackFile;
        /// <summary>
        /// Every call gets the same open input stream, so each profile starts reading where the
        /// previous call stopped.
        /// </summary>
        protected UnpackProfilesCallback DoUnpackProfiles;

        /// <summary>
        /// The default UnpackFile resets this and then adds one line per step, so after a failure
        /// it shows the last step reached.
        /// </summary>
        public string LastError;
        /// <summary>
        /// UnpackRecords reads this as the folder for SNSRTIME.TXT; only the default UnpackFile
        /// sets it.
        /// </summary>
        protected string gDstFolder;
        string gSrcFolder;
        public string[] FileList;
        string gSearchMask = "X0??????.D??";
        string gFilePrefix = "X";
        string gInstrumentName = "unknown";
        public GenericUnpackerClass(string instrument, string fileprefix)
        {
            gInstrumentName = instrument;
            gFilePrefix = fileprefix;
            // With prefix "Y" the mask is "Y0??????.D??": the prefix, a zero, six characters, then
            // an extension of D and two characters.
            gSearchMask = fileprefix + "0??????.D??";
        }
        /// <summary>
        /// Returns 0 when disabled or when the search throws; in those cases FileList keeps
        /// whatever it held before.
        /// </summary>
        public int GetFileList(bool enabled, string srcFolder)
        {

            if (!enabled)
                return 0;
            try
            {
                FileList = Directory.GetFiles(srcFolder, gSearchMask, SearchOption.AllDirectories);
                Array.Sort(FileList);
                return FileList.Length;
            }
            catch
            {
                return 0;
            }
        }
        public bool UnpackFile(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder, string prefix, string separator, bool humanreadable)
        {
            if (DoUnpackFile != null)
            {
                return DoUnpackFile(urao, FullFileSpec, FileName, srcFolder, dstFolder, prefix, separator, humanreadable);
            }

            bool result = false;
            FileStream inFile = null;
            StreamWriter outFile = null;
            gSrcFolder = srcFolder;
            gDstFolder = dstFolder;
            LastError = "Unpacking " + gInstrumentName + " File\r\n";
            try
            {
                LastError += "  Opening input file\r\n";


                // Takes characters 1 to 7 of the name as a number; "X0123456.D01" gives 123456. A
                // non-numeric value throws and is caught below.
                int dateandtime = Convert.ToInt32(FileName.Substring(1, 7));
                inFile = new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);

                int nprofiles = urao.ProfilesPerFileSet;
                // A count of zero is treated as one, so one output file is still written.
                if (nprofiles == 0){nprofiles = 1;}

                for (int profile = 0; profile < nprofiles; profile++)
                {
                    int autonumber_location = dateandtime + profile;
                    // With 123456 and profile 2 the number is 123458, and D7 pads it to "0123458",
                    // giving prefix + "X0123458.TXT".
                    string outputName = prefix + gFilePrefix + autonumber_location.ToString("D7") + ".TXT";
                    LastError += "  Creating output file " + outputName + "\r\n";
                    outFile = new StreamWriter(Path.Combine(dstFolder, outputName), false);
                    LastError += "  Unpacking file " + FullFileSpec + "\r\n";
                    // If no callback is set, result stays false, so the loop ends after writing
                    // one empty file.
                    if (DoUnpackProfiles != null)
                    {
                        result = DoUnpackProfiles(ref urao, ref inFile, ref outFile, autonumber_location, separator, humanreadable);
                    }
                    outFile.Flush();
                    outFile.Close();
                    outFile.Dispose();
                    outFile = null;
                    // Stops at the first failed profile; output files already written are kept.
                    if (result == false) break;
                }
                LastError += "  Completed Unpacking\r\n";
            }
            catch (Exception ex)
            {
                LastError += "  Encountered an Exception while unpacking.\r\n";
                LastError += "  Exception = " + ex.Message + "\r\n";
                result = false;
            }

            // Each close has its own try so that a failure on one stream does not skip the other.
            // outFile is only non-null here if an exception interrupted a profile.
            try
            {
                if (inFile != null)
                {
                    inFile.Close();
                    inFile.Dispose();
                    inFile = null;
                }
            }
            catch { }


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
            catch { }

            return result;
        }


        /// <summary>
        /// Reads one profile laid out as the sensor files lay it out: a 2-byte record size, the
        /// records, a record that isNull marks as the last, then the sensor's on and off times.
        /// Each other record becomes one line. False on a wrong record size or at the end of the
        /// file, with LastError saying where it stopped.
        /// </summary>
        protected bool UnpackRecords(FileStream inFile, StreamWriter outFile, int profile, int recordSize, string sensor, string header, bool humanreadable, Func<byte[], bool> isNull, Func<byte[], string> line)
        {
            // This buffer also holds the 2-byte size field read first.
            byte[] src = new byte[recordSize];
            int records = 0;
            if (humanreadable)
            {
                outFile.WriteLine();
                outFile.WriteLine();
                outFile.WriteLine(" Profile " + profile.ToString("D1"));
                outFile.WriteLine();
                outFile.WriteLine(header);
                outFile.WriteLine();
            }
            // The leading size field must equal recordSize, or nothing is read and no lines are
            // written.
            if (inFile.Read(src, 0, 2) != 2 || Converter.GetShort(src, 0) != recordSize)
            {
                LastError += "  Error reading from " + sensor + " file - BytesInRecord incorrect!\r\n";
                return false;
            }
            // A partial record at the end of the file ends the loop the same way a clean end of
            // file does.
            while (inFile.Read(src, 0, recordSize) == recordSize)
            {
                if (isNull(src))
                {
                    byte[] times = new byte[8];
                    // If fewer than 8 time bytes remain, the loop ends and the profile is reported
                    // as reaching end of file.
                    if (inFile.Read(times, 0, 8) != 8)
                        break;
                    // The on time is at offset 0 and the off time at offset 4.
                    DateTime tmOn = Converter.GetTime_t(times, 0);
                    DateTime tmOff = Converter.GetTime_t(times, 4);
                    if (humanreadable)
                    {
                        outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                        outFile.WriteLine("  " + sensor + " turned on at " + Converter.DateString(tmOn));
                        outFile.WriteLine("  " + sensor + " turned off at " + Converter.DateString(tmOff));
                    }
                    Helper.SaveSensorTimes(gDstFolder, sensor, profile, tmOn, tmOff);
                    return true;
                }
                outFile.WriteLine(line(src));
                records++;
            }
            if (humanreadable)
                outFile.Write("\r\n End of file reached\r\n");
            LastError += "  End of file reached in profile " + profile.ToString("D1") + " after " + records.ToString("D1") + " records\r\n";
            return false;
        }
    }
    public class Helper
    {
        /// <summary>
        /// Opens SNSRTIME.TXT in DstFolder for appending on every call, so repeated profiles
        /// accumulate two lines each. The finally block closes the file even if a write throws.
        /// </summary>
        public static void SaveSensorTimes(string DstFolder, string instrument, int profile, DateTime ontime, DateTime offtime)
        {
            StreamWriter SNSRfile = new StreamWriter(Path.Combine(DstFolder, "SNSRTIME.TXT"), true);
            try
            {
                SNSRfile.WriteLine("\r\n Profile " + profile.ToString("D1") + " " + instrument + " turned on at   " + Converter.DateString(ontime));
                SNSRfile.WriteLine(" Profile " + profile.ToString("D1") + " " + instrument + " turned off at  " + Converter.DateString(offtime));
                SNSRfile.Flush();
            }
            finally
            {
                SNSRfile.Close();
                SNSRfile.Dispose();
                SNSRfile = null;
            }
        }
    }
}
