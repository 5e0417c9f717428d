/*
 * Converts binary CTD profile files into per-profile text files. GetFileList finds and sorts
 * candidate input files. UnpackFile opens one input file and, for each profile in its set, creates
 * an output text file and reads that profile's bytes from the shared input stream with a decoder
 * picked by the URAO selection: the logger selection also writes an .MLHEX JSON sidecar with
 * calibration and hex-encoded raw records, and other selections go through UnpackProfiles. Each
 * profile ends with two 4-byte time values that are handed to Helper.SaveSensorTimes, using the
 * static destination folder that UnpackFile stores first. LastError collects a step-by-step trail,
 * and a false result from any profile ends the loop.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.IO;

namespace UnpackerV3
{
    //**********************************************************************************************************
    // CTD Unpacker
    //**********************************************************************************************************
    public class CtdUnpackerClass
    {
        /// <summary>
        /// Reset at the start of each UnpackFile call and then appended to at each step, so after a
        /// failure it shows how far unpacking got before the exception message.
        /// </summary>
        public string LastError;
        /// <summary>
        /// Static, so it is shared by all instances and holds whatever folder the most recent
        /// UnpackFile call stored; the decoders read it when saving on/off times.
        /// </summary>
        private static string gDstFolder;
        private static string gSrcFolder;


        public bool HasSeaBird_41CPplus { get; private set; }


        /// <summary>
        /// Defaults to 7 and is overwritten from urao.RBRChannels on each logger unpack; it sizes
        /// the calibration read, the coefficient array and each data record (channels * 3 bytes).
        /// Output prints all seven value columns only when it is exactly 7, otherwise the first
        /// three.
        /// </summary>
        private int RBR_CHANNELS = 7;
        /// <summary>
        /// Channel numbers are 1-based and are compared against i + 1 in the record loop; index 0
        /// of RbrChannelName is only a placeholder.
        /// </summary>
        private const int RBR_COND_CHANNEL = 1;
        private const int RBR_TEMP_CHANNEL = 2;
        private const int RBR_PRES_CHANNEL = 3;
        private const int RBR_DISO_CHANNEL = 4;
        private const int RBR_PHPT_CHANNEL = 5;
        private const int RBR_VOL1_CHANNEL = 6;
        private const int RBR_VOL2_CHANNEL = 7;
        /// <summary>
        /// Bytes of calibration per channel; each holds four 16-character hex coefficients starting
        /// at offset 2, so they end at 2 + 4 * 16 = 66, inside the 72-byte block.
        /// </summary>
        private const int RBR_CAL_SIZE = 72;
        private const int RBR_COEFFICIENTS = 4;
        private const int RBR_CAL_COEFFICIENT_SIZE = 16;
        /// <summary>
        /// Read after the calibration blocks, and its size is subtracted from the record-length
        /// counter before records are read.
        /// </summary>
        private const int RBR_PARAMETERBLOCK_SIZE = 48;
        private const int RBR_TIMESTAMP_SIZE = 9;
        /// <summary>
        /// Full scale of a 24-bit reading; dividing counts by it gives a ratio from 0 up to just
        /// under 1.
        /// </summary>
        private const double TwoToThe24th = 16777216.0;

        /// <summary>
        /// Each channel sample is 3 bytes, so 7 channels give the 21 bytes that
        /// RBR_CHANNEL_ARRAY_SIZE sizes the record buffer for.
        /// </summary>
        private int RBR_CHANNEL_BYTES = 3;
        private int RBR_CHANNEL_ARRAY_SIZE = 21;


        /// <summary>
        /// Indexed by the 1-based channel number when the calibration trailer is printed.
        /// </summary>
        string[] RbrChannelName = new string[] { "ERR!", "Cond", "Temp", "Pres", " O2 ", " pH ", " V1 ", " V2 " };
        /// <summary>
        /// Three-letter event codes; a marker record whose bytes 3 to 5 match one of these is
        /// printed as a timestamp.
        /// </summary>
        string[] RbrTypes = new string[] { "TIM", "STP", "CHG", "WRM", "REC", "BST", "RTC", "LUK", "CLD", "TTY", "SER" };



        //----------------------------------------------------------------------------
        public CtdUnpackerClass()
        {
        }


        //----------------------------------------------------------------------------
        public string[] GetFileList(string srcFolder)
        {
            // Any exception, such as a missing folder or denied access, yields null instead of
            // throwing, so callers must check for null.
            try
            {
                // Matches names of "C0" plus six characters with a "D" extension plus two
                // characters, in all subfolders; the sort is by full path string, so folder order
                // comes before name order.
                string[] ctdfilelist = System.IO.Directory.GetFiles(srcFolder, "C0??????.D??", SearchOption.AllDirectories);
                Array.Sort(ctdfilelist);
                return ctdfilelist;
            }
            catch
            {
                return null;
            }
        }

        //----------------------------------------------------------------------------        
        public bool UnpackFile(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder, string prefix, string separator, Boolean humanreadable)
        {
            // Starts false, so an exception before the first profile finishes returns false;
            // otherwise the result is that of the last profile processed.
            bool status = false;

            FileStream inFile = null;
            StreamWriter outFile = null;
            StreamWriter ruskinFile = null;

            // Stored before any decoder runs, because the decoders read gDstFolder when saving
            // sensor times.
            gSrcFolder = srcFolder;
            gDstFolder = dstFolder;

            LastError = "Unpacking CTD File\r\n";

            try
            {
                LastError += "  Opening input file\r\n";
                // Characters 1 to 7 of the name give the first profile number, e.g. "C0001230.D01"
                // gives 1230; a non-numeric or too short name throws, which the catch below turns
                // into false.
                int fileset = Convert.ToInt32(FileName.Substring(1, 7));
                inFile = new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);
                // A set size of 0 is treated as 1 so at least one profile is unpacked.
                int profilesperset = urao.ProfilesPerFileSet;
                if (profilesperset == 0)
                    profilesperset = 1;


                // Every profile of the set is read in turn from the same open stream, so each
                // decoder must leave the stream just past its own profile's trailer for the next
                // one to start correctly.
                for (int i = 0; i < profilesperset; i++)
                {
                    int fileno = fileset + i;
                    // E.g. prefix "X", set 1230 and i = 2 give "XC0001232.TXT"; an existing file
                    // of that name is overwritten.
                    string outFileName = prefix + "C" + fileno.ToString("D7") + ".TXT";
                    LastError += "  Creating output file " + outFileName + "\r\n";
                    outFile = new StreamWriter(Path.Combine(dstFolder, outFileName), false);
                    LastError += "  Unpacking CTD file " + FullFileSpec + "\r\n";

                    if (urao.SelectedCTD == (int)CTD_Manufacturer.RBR_LOGGER)
                    {
                        // The sidecar shares the text file's stem and profile number, with an
                        // .MLHEX extension.
                        string ruskinFileName = prefix + "C" + fileno.ToString("D7") + ".MLHEX";

                        ruskinFile = new StreamWriter(Path.Combine(dstFolder, ruskinFileName), false);

                        LastError += "  Unpacking RBR LOGGER CTD File\r\n";

                        status = UnpackProfilesFromRBR(ref inFile, ref outFile, ref ruskinFile, fileno, separator, humanreadable, urao.RBRChannels);

                        // Closed and set to null per profile so the cleanup after the loop does
                        // not close it again.
                        ruskinFile.Flush();
                        ruskinFile.Close();
                        ruskinFile.Dispose();
                        ruskinFile = null;
                    }
                    else
                    {
                        status = UnpackProfiles(ref urao, ref inFile, ref outFile, fileno, separator, humanreadable);
                    }
                    // Same per-profile close and null as the sidecar, for the text output.
                    outFile.Flush();
                    outFile.Close();
                    outFile.Dispose();
                    outFile = null;
                    // The first failing profile stops the loop, so later profiles of the set get
                    // no output files.
                    if (status == false)
                        break;
                }
                LastError += "  Completed Unpacking\r\n";
            }
            catch (System.Exception ex)
            {
                // The exception text goes into LastError and the result becomes false whatever
                // earlier profiles returned.
                LastError += "  Encountered an Exception while unpacking.\r\n";
                LastError += "  Exception = " + ex.Message + "\r\n";
                status = false;
            }

            // Cleans up any stream still open after an exception; each one has its own try so a
            // failure closing one does not skip the others.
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
            try
            {
                if (ruskinFile != null)
                {
                    ruskinFile.Flush();
                    ruskinFile.Close();
                    ruskinFile.Dispose();
                    ruskinFile = null;
                }
            }
            catch
            {
            }
            return status;
        }

        //****************************************************************************
        private bool UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, Boolean humanreadable)
        {
            // Picks the decoder from urao.SelectedCTD; the two cases of the 41CP decoder differ
            // only in the flag they pass.
            switch (urao.SelectedCTD)
            {
                // FSI DAT is , separated, SEABIRD DAT is space separated...
                case (int)CTD_Manufacturer.SEABIRD_41CPIDO:
                {
                    LastError += "  Unpacking SEABIRD 41CP-IDO CTD File\r\n";
                    return UnpackProfilesFromSeabird52MP(ref inFile, ref outFile, profile, separator, humanreadable);
                }

                case (int)CTD_Manufacturer.SEABIRD_52MP:
                {
                    LastError += "  Unpacking SEABIRD 52MP CTD File\r\n";
                    return UnpackProfilesFromSeabird52MP(ref inFile, ref outFile, profile, separator, humanreadable);
                }

                case (int)CTD_Manufacturer.SEABIRD_41CP:
                {
                    LastError += "  Unpacking SEABIRD 41CP CTD File\r\n";
                    return UnpackProfilesFromSeabird41CP(ref inFile, ref outFile, profile, separator, humanreadable, false);
                }

                case (int)CTD_Manufacturer.SEABIRD_41CPPLUS:
                {
                    LastError += "  Unpacking SEABIRD 41CP+ CTD File\r\n";
                    return UnpackProfilesFromSeabird41CP(ref inFile, ref outFile, profile, separator, humanreadable, true);
                }

                case (int)CTD_Manufacturer.FSI_EM:
                {
                    LastError += "  Unpacking FSI_EM CTD File\r\n";
                    return UnpackProfilesFromFSIEM(ref inFile, ref outFile, profile, separator, humanreadable);
                }
                default:
                {
                    // An unknown selection is logged with its number and returns false, which ends
                    // UnpackFile's profile loop.
                    LastError += "  Unknown or invalid CTD specified (" + urao.SelectedCTD.ToString("D1") + ")\r\n";
                    return false;
                }
            }
        }

        //****************************************************************************
        private bool UnpackProfilesFromRBR(ref FileStream inFile, ref StreamWriter outFile, ref StreamWriter ruskinFile, int profile, string separator, bool humanreadable, int channels)
        {
            // Reads one logger profile in this order: a 4-byte length, channels * 72 bytes of
            // calibration, a 48-byte parameter block, records until the length is used up, then 8
            // bytes of on/off times. Writes data rows, then a coefficient and parameter trailer to
            // outFile, and JSON to the sidecar; returns false if the stream ends before the
            // records do.
            RBR_CHANNELS = channels;

            byte[] fourBytes = new byte[256];


            // pad header elements...
            bool hrpc = (humanreadable && separator == " ");
            // Column widths apply only to human-readable output with a space separator; otherwise
            // width 1 leaves any nonempty value unpadded.
            int cl = hrpc ? 10 : 1;
            int cd = hrpc ? 10 : 1;
            int dp = hrpc ? 9 : 1;
            int doo = hrpc ? 9 : 1;
            int ph = hrpc ? 9 : 1;
            int vo1 = hrpc ? 9 : 1;
            int vo2 = hrpc ? 9 : 1;



            // read and save the length of the cal file...
            inFile.Read(fourBytes, 0, 4);                                               // length of the file
            // Counts the bytes of the parameter block plus all records; it is reduced as each part
            // is consumed and drives the record loop below.
            int lencaldat = Converter.GetLong(fourBytes, 0);



            // read the channel cal data...
            var caldata = new byte[RBR_CHANNELS * RBR_CAL_SIZE];
            // With 7 channels this is 7 * 72 = 504 bytes.
            inFile.Read(caldata, 0, (RBR_CHANNELS * RBR_CAL_SIZE));                     // calibration data

            double[,] calarray = new double[RBR_CHANNELS, RBR_COEFFICIENTS];
            for (int i = 0; i < RBR_CHANNELS; i++)
            {
                for (int j = 0; j < RBR_COEFFICIENTS; j++)
                {
                    // Coefficient j multiplies the j-th power of the scaled reading in
                    // RbrPolynomial.
                    calarray[i, j] = ConvertRbrCoefficient(ref caldata, i, j);
                }
            }


            // A stream ending right after the calibration means no profile here; false stops the
            // remaining profiles.
            if (inFile.Position == inFile.Length)
            {
                if (humanreadable)
                    outFile.Write("\r\n End of file reached\r\n");

                return false;
            }



            // Next is the parameter block...
            byte[] parameterblock = new byte[RBR_PARAMETERBLOCK_SIZE];
            inFile.Read(parameterblock, 0, RBR_PARAMETERBLOCK_SIZE);
            lencaldat -= RBR_PARAMETERBLOCK_SIZE;


            if (humanreadable)
            {
                outFile.WriteLine();
                outFile.WriteLine();
                outFile.WriteLine(" profile " + profile.ToString("D1"));
                outFile.WriteLine();

                // Header columns match the row formats written in the record loop below.
                if (RBR_CHANNELS == 7)
                    outFile.WriteLine("mmho/cm".PadLeft(cl) + separator + "Celcius".PadLeft(cd) + separator + "dbars".PadLeft(dp) + separator + "Dis-O2".PadLeft(doo) + separator + "pH".PadLeft(ph) + separator + "Volts1".PadLeft(vo1) + separator + "Volts2".PadLeft(vo2));
                else
                    outFile.WriteLine("mmho/cm".PadLeft(cl) + separator + "Celcius".PadLeft(cd) + separator + "dbars".PadLeft(dp));

                outFile.WriteLine();
                outFile.WriteLine();
            }


            // Write the ruskin json file...
            //      first the channel data...

            string chpre = "STPDHMM";

            // The JSON is built by hand; the instrument fields are fixed literals, not values read
            // from the file.
            ruskinFile.Write("{\n");
            ruskinFile.Write("    \"fileVersion\": \"1.0\",\n");
            ruskinFile.Write("    \"instrumentModel\": \"RBR XRX-620\",\n");
            ruskinFile.Write("    \"instrumentFirmwareVersion\": \"6.60\",\n");
            ruskinFile.Write("    \"instrumentSerialNumber\": \"018025\",\n");
            ruskinFile.Write("    \"channels\": \n");
            ruskinFile.Write("        {\n");

            // Each channel gets the letter of chpre at position i - 1 as its key; the string has
            // seven letters, one per possible channel.
            for (int i = 1; i <= RBR_CHANNELS; i++)
            {
                ruskinFile.Write("            \"channel" + i.ToString("D1") + "\": [\n");
                ruskinFile.Write("                {\n");
                ruskinFile.Write("                    \"key\": \"" + chpre[(i - 1)] + "\",\n");

                for (int k = 1; k <= RBR_COEFFICIENTS; k++)
                {
                    ruskinFile.Write("                    \"c" + k.ToString("D1") + "\": \"" + calarray[(i - 1), k - 1].ToString() + "\"" + (k < RBR_COEFFICIENTS ? "," : " ") + "\n");
                }

                ruskinFile.Write("                }\n");
                // A comma follows every channel entry but the last so the object stays valid JSON.
                ruskinFile.Write("            ]" + (i < RBR_CHANNELS ? "," : " ") + "\n");
            }

            ruskinFile.Write("        },\n");

            //      now to the parameter block...
            ruskinFile.Write("        \"dataFormat\": \"asciihex\",\n");
            // This string stays open while the record loop appends hex; it is closed after the
            // loop.
            ruskinFile.Write("        \"data\": \"");


            for (int i = 0; i < RBR_PARAMETERBLOCK_SIZE; i++)
            {
                if (i == 6)                                     // we want 31 to be 49, but I don't know why yet...
                    ruskinFile.Write("49");
                else
                    ruskinFile.Write(parameterblock[i].ToString("X2"));
            }



            // Next is list of records...
            var calbytes = new byte[RBR_CHANNEL_ARRAY_SIZE];

            // Each pass consumes either a 12-byte marker record or a channels * 3 byte data record
            // and subtracts that size.
            while (lencaldat > 0)
            {
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable)
                        outFile.Write("\r\n End of file reached\r\n");

                    return false;
                }

                // 9 bytes is the smallest record (3 channels * 3 bytes) and is enough to test the
                // three-byte marker.
                inFile.Read(calbytes, 0, 9);            // get 9 first, since other stuff can be timestamps...

                // A marker record holds three zero bytes, a three-letter code at bytes 3 to 5 and
                // six BCD fields at bytes 6 to 11.
                if (calbytes[0] == 0 && calbytes[1] == 0 && calbytes[2] == 0)            // our activity marker...
                {
                    inFile.Read(calbytes, 9, 3);            /// read three more bytes to get the activity code...

                    // Only known codes produce a TIMESTAMP line and sidecar hex; an unknown marker
                    // is still consumed as 12 bytes.
                    if (IsTimeStampType(calbytes, 3))
                    {
                        int[] timestampdata = new int[6];               // fill with normal decimalts...
                        // Each BCD byte becomes its decimal value, e.g. 0x23 gives 23; the first
                        // three fields print joined by "/" and the last three by ":".
                        timestampdata[0] = BcdToDecimal(calbytes[6]);
                        timestampdata[1] = BcdToDecimal(calbytes[7]);
                        timestampdata[2] = BcdToDecimal(calbytes[8]);
                        timestampdata[3] = BcdToDecimal(calbytes[9]);
                        timestampdata[4] = BcdToDecimal(calbytes[10]);
                        timestampdata[5] = BcdToDecimal(calbytes[11]);

                        // write out the timestap data...
                        outFile.WriteLine("TIMESTAMP: " + ((char)calbytes[3]).ToString() + ((char)calbytes[4]).ToString() + ((char)calbytes[5]).ToString() + " " + timestampdata[0].ToString("D2") + "/" + timestampdata[1].ToString("D2") + "/" + timestampdata[2].ToString("D2") + " " + timestampdata[3].ToString("D2") + ":" + timestampdata[4].ToString("D2") + ":" + timestampdata[5].ToString("D2"));

                        // add to ruskin file...
                        for (int j = 0; j < 12; j++)
                            ruskinFile.Write(calbytes[j].ToString("X2"));
                    }

                    // Subtracted whether or not the code was recognised.
                    lencaldat -= 12;
                }
                else
                {
                    // Reads the rest of the data record: 7 channels need 21 bytes, so 12 more;
                    // with 3 channels the 9 already read are enough.
                    if ((RBR_CHANNELS * RBR_CHANNEL_BYTES) > 9)
                        inFile.Read(calbytes, 9, ((RBR_CHANNELS * RBR_CHANNEL_BYTES) - 9));

                    byte[] chbytes = new byte[4];
                    double[] logvalues = new double[RBR_CHANNELS];


                    // ASSUMPTION!!!!!!!!!!!!!!
                    // THE BYTES returned in calbytes has the LSB come FIRST, yet in converson, it is assumed that LSB comes after MSB...

                    int jj = 0;

                    for (int i = 0; i < RBR_CHANNELS; i++)
                    {
                        // The sample goes into chbytes[1..3] and chbytes[0] is filled separately,
                        // making a 4-byte value for Converter.GetLong.
                        Buffer.BlockCopy(calbytes, jj, chbytes, 1, RBR_CHANNEL_BYTES);      // copy the three channel bytes into array byte 1 through 3...

                        chbytes[0] = 0;
                        // If the top bit of chbytes[1] is set on the pressure channel, the extra
                        // byte becomes 0xFF so the sample is sign-extended and negative pressure
                        // counts stay negative.
                        if (((i + 1) == RBR_PRES_CHANNEL) && (chbytes[1] & 0x80) == 0x80)          // pressure - handle neg values....
                            chbytes[0] = 0xFF;

                        int chVal = Converter.GetLong(chbytes, 0);  // convert chan bytes to int...


                        // Temperature uses a logarithmic transform; every other channel is scaled
                        // linearly.
                        if ((i + 1) == RBR_TEMP_CHANNEL)
                            logvalues[i] = NormalizeRbrTemperature(chVal, calarray, i);       // different function for temp channel...
                        else
                            logvalues[i] = NormalizeRbrChannel(chVal, calarray, i);

                        jj += RBR_CHANNEL_BYTES;
                    }

                    // Conductivity and temperature print with 4 decimals, the other channels with
                    // 3.
                    if (RBR_CHANNELS == 7)
                        outFile.WriteLine(logvalues[0].ToString("F4").PadLeft(cl) + separator + logvalues[1].ToString("F4").PadLeft(cd) + separator + logvalues[2].ToString("F3").PadLeft(dp) + separator + logvalues[3].ToString("F3").PadLeft(doo) + separator + logvalues[4].ToString("F3").PadLeft(ph) + separator + logvalues[5].ToString("F3").PadLeft(vo1) + separator + logvalues[6].ToString("F3").PadLeft(vo2));
                    else
                        outFile.WriteLine(logvalues[0].ToString("F4").PadLeft(cl) + separator + logvalues[1].ToString("F4").PadLeft(cd) + separator + logvalues[2].ToString("F3").PadLeft(dp));


                    // write values to ruskin file...
                    for (int i = 0; i < (RBR_CHANNELS * RBR_CHANNEL_BYTES); i++)
                        ruskinFile.Write(calbytes[i].ToString("X2"));

                    lencaldat -= (RBR_CHANNELS * RBR_CHANNEL_BYTES);
                }
            }

            // Closes the data string and the whole JSON object.
            ruskinFile.Write("\"}\n");



            // read the rbr_on / rbr_off values...
            var item = new byte[8];
            // Two 4-byte time values follow the records: switch-on at offset 0 and switch-off at
            // offset 4.
            inFile.Read(item, 0, 8);
            var rbr_on = Converter.GetTime_t(item, 0);
            var rbr_off = Converter.GetTime_t(item, 4);

            if (humanreadable)
            {
                outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                outFile.WriteLine("\r\n  RBR turned on at " + Converter.DateString(rbr_on));
                outFile.WriteLine("  RBR turned off at " + Converter.DateString(rbr_off));
            }

            // Saved whether or not the output is human-readable, under this sensor's label.
            Helper.SaveSensorTimes(gDstFolder, "RBR", profile, rbr_on, rbr_off);

            // Save some trailer info...
            outFile.WriteLine();
            outFile.WriteLine();
            // The trailer is written even when human-readable output is off.
            outFile.WriteLine("RBR Calibration Coefficients:");

            for (int i = 0; i < RBR_CHANNELS; i++)
            {
                outFile.Write("Channel " + (i + 1).ToString("D1") + " (" + RbrChannelName[i + 1] + ")");
                for (int j = 0; j < RBR_COEFFICIENTS; j++)
                {
                    // Coefficients are labelled from C0 and printed in scientific notation padded
                    // to 15 characters.
                    outFile.Write("  C" + (j).ToString("D1") + ":" + (calarray[i, j].ToString("E")).PadLeft(15));
                }
                outFile.WriteLine();
            }

            outFile.WriteLine();
            outFile.WriteLine("RBR Parameter Block:");

            // Prints the same parameter-block hex that opens the sidecar data string.
            for (int i = 0; i < RBR_PARAMETERBLOCK_SIZE; i++)
            {
                if (i == 6)                                     // we want 31 to be 49, but I don't know why yet...
                    outFile.Write("49");
                else
                    outFile.Write(parameterblock[i].ToString("X2"));
            }
            outFile.WriteLine();


            // True tells UnpackFile to go on to the next profile in the set.
            return true;
        }

        //----------------------------------------------
        private double ConvertRbrCoefficient(ref byte[] caldata, int channel, int index)
        {
            // Coefficient index of a channel starts at channel * 72 + index * 16 + 2, e.g. channel
            // 1, index 2 gives 72 + 32 + 2 = 106. The 16 characters are parsed in pairs into 8
            // bytes, with base RBR_CAL_COEFFICIENT_SIZE, whose value 16 makes it hexadecimal, and
            // then read as a double by BitConverter in machine byte order. Any exception, such as
            // a non-hex character, returns 0.0, silently zeroing that term.
            try
            {
                string hex = "";
                int sOff = (channel * RBR_CAL_SIZE) + (index * RBR_CAL_COEFFICIENT_SIZE) + 2;

                for (int i = 0; i < RBR_CAL_COEFFICIENT_SIZE; i++)
                {
                    hex += ((char)caldata[sOff + i]).ToString();      // hio...https://www.codeproject.com/articles/17756/convert-a-byte-array-to-double
                }

                byte[] bytes = new byte[8];
                for (int i = 0; i < 8; i++)
                {
                    bytes[i] = System.Convert.ToByte(hex.Substring(2 * i, 2), RBR_CAL_COEFFICIENT_SIZE);
                }

                return BitConverter.ToDouble(bytes, 0);
            }
            catch
            {
            }
            return 0.0;
        }

        //------------------------------------------------
        // 2018-10-23: This works because the bytes return by convert are in alignment with what the 
        //             Ruskin Ruby file does, but with the order switched...
        //             I.e. if convert has X, Y and Z, ruby puns Z, Y and X
        private double RbrPolynomial(double[,] calarray, int channel, double R)
        {
            // Cubic c0 + c1*R + c2*R^2 + c3*R^3; e.g. coefficients 1, 2, 0, 0 with R = 0.5 give 2.
            return calarray[channel, 0] + (calarray[channel, 1] * R) + (calarray[channel, 2] * R * R) + (calarray[channel, 3] * R * R * R);
        }

        //-------------------------
        private float NormalizeRbrChannel(int X, double[,] calarray, int channel)
        {
            try
            {
                // Scales counts to a ratio, e.g. 8388608 gives 0.5, before the polynomial is
                // applied.
                double R = Convert.ToDouble(X) / TwoToThe24th;
                return (float)RbrPolynomial(calarray, channel, R);
            }
            catch
            {
                return 0;
            }
        }

        //-------------------------
        private float NormalizeRbrTemperature(int X, double[,] calarray, int channel)
        {
            try
            {
                // R = ln(2^24 / X - 1); e.g. X = 8388608 gives ln(1) = 0, so the result is 1 / c0
                // - 273.15.
                double R = Math.Log(TwoToThe24th / Convert.ToDouble(X) - 1);

                // The polynomial gives the inverse of a Kelvin temperature; its reciprocal minus
                // 273.15 gives Celsius.
                return (float)((1.0 / RbrPolynomial(calarray, channel, R)) - 273.15f);
            }
            catch
            {
                return 0;
            }
        }

        //-------------------------
        private bool IsTimeStampType(byte[] timestamp, int offs)
        {
            // Compares the first three characters of each code with the bytes at offs to offs + 2;
            // the char-to-byte comparison is numeric, so it matches ASCII codes.
            for (int i = 0; i < RbrTypes.Length; i++)
            {
                if (RbrTypes[i][0] == timestamp[offs + 0] && RbrTypes[i][1] == timestamp[offs + 1] && RbrTypes[i][2] == timestamp[offs + 2])
                    return true;
            }

            return false;
        }

        //-------------------------
        private int BcdToDecimal(byte BCD)      // code to fix lower and upper nybble...        
        {
            // Tens from the high nibble and units from the low, e.g. 0x59 gives 59; nibbles above
            // 9 are not checked, so 0x1A gives 20.
            return (((BCD >> 4) & 0x0F) * 10) + ((BCD) & 0x0F);
        }


        //****************************************************************************
        private bool UnpackProfilesFromSeabird41CP(ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, Boolean humanreadable, bool Is41CPplus)
        {
            Is41CPplus = false;

            // Widths are used only for human-readable, space-separated output, as in the other
            // decoders.
            bool hrpc = humanreadable && separator == " ";
            int cd = hrpc ? 9 : 1;
            int cc = hrpc ? 9 : 1;
            int cp = hrpc ? 9 : 1;


            if (humanreadable)
            {
                outFile.WriteLine("\r\n\r\n Profile " + profile.ToString("D1"));
                outFile.WriteLine("\r\n" + "mmho/cm".PadLeft(cd) + separator + "Celsius".PadLeft(cc) + separator + "dbars".PadLeft(cp) + "\r\n");
            }

            int cndvolt = 0;
            int tmpvolt = 0;
            int presvolt = 0;
            // 0xFFFFFF, all 24 bits set; a record with all three readings equal to it ends the
            // profile.
            int negvolt = 16777215;

            byte[] caldata = new byte[(Is41CPplus ? 17 : 9)];
            byte[] val4bytes = new byte[18];

            bool rc = false;
            // Loops until end of stream or the end marker (both return true) or a read or write
            // error (returns false).
            while (rc == false)
            {
                // Running out of data before an end marker still counts as success.
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable)
                        outFile.Write("\r\n End of file reached\r\n");

                    rc = true;
                    break;
                }

                try
                {
                    inFile.Read(caldata, 0, (Is41CPplus ? 17 : 9));


                    // Text branch: three 5-character hex fields in bytes 0 to 14; letters above
                    // '9' are shifted down by 7, so 'A' (65) becomes 58, i.e. 10. Place values
                    // start at 65536, e.g. "0A3F1" gives 40960 + 768 + 240 + 1 = 41969.
                    if (Is41CPplus == true)
                    {
                        int iii = 0;
                        int jj = 65536;

                        cndvolt = 0;

                        while (iii < 5)
                        {
                            // The break leaves iii on the 0xFF byte, so the later field loops see
                            // it too and all following readings also become negvolt, which forms
                            // the end marker.
                            if (caldata[iii] == 255)
                            {
                                cndvolt = negvolt;
                                break;                      // found a FF at the start of a pad so can't contain data...                                
                            }

                            if (caldata[iii] > 57)           // if above 9, will accept A as 10, B as 11, C as 12, etc up to Z as 35..
                                caldata[iii] -= 7;

                            cndvolt += ((caldata[iii] - 48) * jj);
                            iii++;
                            jj /= 16;
                        }

                        tmpvolt = 0;
                        jj = 65536;
                        while (iii < 10)
                        {
                            if (caldata[iii] == 255)
                            {
                                tmpvolt = negvolt;
                                break;                      // found a FF at the start of a pad so can't contain data...                                
                            }

                            if (caldata[iii] > 57)           // if above 9, will accept A as 10, B as 11, C as 12, etc up to Z as 35..
                                caldata[iii] -= 7;

                            tmpvolt += ((caldata[iii] - 48) * jj);
                            iii++;
                            jj /= 16;
                        }

                        presvolt = 0;
                        jj = 65536;
                        while (iii < 15)
                        {
                            if (caldata[iii] == 255)
                            {
                                presvolt = negvolt;
                                break;                      // found a FF at the start of a pad so can't contain data...                                
                            }

                            if (caldata[iii] > 57)           // if above 9, will accept A as 10, B as 11, C as 12, etc up to Z as 35..
                                caldata[iii] -= 7;

                            presvolt += ((caldata[iii] - 48) * jj);
                            iii++;
                            jj /= 16;
                        }
                    }
                    else
                    {

                        // big little endian confusion
                        Buffer.BlockCopy(caldata, 0, val4bytes, 1, 3);          // copy byte 0 into byte 1, 1 into  2, and 2 into 3        
                        Buffer.BlockCopy(caldata, 3, val4bytes, 5, 3);          // copy byte 0 into byte 1, 1 into  2, and 2 into 3        
                        Buffer.BlockCopy(caldata, 6, val4bytes, 9, 3);          // copy byte 0 into byte 1, 1 into  2, and 2 into 3        

                        // Each 3-byte reading sits in the last three bytes of a 4-byte slot whose
                        // first byte stays zero from allocation.
                        cndvolt = Converter.GetLong(val4bytes, 0);
                        tmpvolt = Converter.GetLong(val4bytes, 4);
                        presvolt = Converter.GetLong(val4bytes, 8);
                    }

                }
                catch (Exception)
                {
                    // A read exception stops this profile with false, which also stops the
                    // remaining profiles in UnpackFile.
                    if (humanreadable)
                        outFile.Write("\r\n Error occurred reading from file\r\n");

                    rc = false;
                    break;
                }



                // End marker: the next 8 bytes hold the switch-on and switch-off times.
                if (cndvolt == negvolt && tmpvolt == negvolt && presvolt == negvolt)
                {
                    try
                    {
                        var item = new byte[8];
                        inFile.Read(item, 0, 8);
                        var ctd_on = Converter.GetTime_t(item, 0);
                        var ctd_off = Converter.GetTime_t(item, 4);

                        if (humanreadable)
                        {
                            outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                            outFile.WriteLine("  CTD turned on at " + Converter.DateString(ctd_on));
                            outFile.WriteLine("  CTD turned off at " + Converter.DateString(ctd_off));
                        }

                        // Times are saved under the CTD label whether or not the output is
                        // human-readable.
                        Helper.SaveSensorTimes(gDstFolder, "CTD", profile, ctd_on, ctd_off);
                    }
                    catch
                    {
                        // A failure reading the times is only noted; the profile still ends with
                        // true.
                        if (humanreadable)
                            outFile.Write("\r\n Error occurred reading from file\r\n");
                    }

                    rc = true;
                    break;
                }


                // write a value to file
                try
                {
                    // 41cp
                    // cond = (int2) / 10,000 - 0.5 
                    // temp = (int2) / 10,000 - 5.00 
                    // pres = (int2) / 100 - 10 

                    float dens = 10000.0f;

                    float cond_coef = 0.5f;
                    float temp_coef = 10000.0f;
                    float temp_ccoef = 5.0f;
                    float pres_coef = 100.0f;
                    float pres_ccoef = 10.0f;

                    // E.g. counts 400000 give 40 - 0.5 = 39.5 conductivity, 250000 give 25 - 5 =
                    // 20 temperature, and 5000 give 50 - 10 = 40 pressure.
                    float cond = (float)(Convert.ToSingle(cndvolt) / dens - cond_coef);
                    float temp = (float)(Convert.ToSingle(tmpvolt) / temp_coef - temp_ccoef);
                    float pres = (float)(Convert.ToSingle(presvolt) / pres_coef - pres_ccoef);


                    outFile.Write(cond.ToString("F4").PadLeft(cd) + separator);
                    outFile.Write(temp.ToString("F4").PadLeft(cc) + separator);
                    // Pressure gets 3 decimals and no trailing separator before the CRLF.
                    outFile.Write(pres.ToString("F3").PadLeft(cp));
                    outFile.Write("\r\n");

                }
                catch
                {
                    if (humanreadable)
                        outFile.Write("\r\n Error occurred writing to file\r\n");

                    rc = false;
                    break;
                }
            }

            return rc;
        }

        //****************************************************************************
        private bool UnpackProfilesFromSeabird52MP(ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, Boolean humanreadable)
        {
            // Same flow as the 9-byte decoder, but each 11-byte record holds three 3-byte readings
            // plus a 2-byte frequency value printed as a fourth column.
            bool hrpc = humanreadable && separator == " ";
            int cd = hrpc ? 9 : 1;
            int cc = hrpc ? 9 : 1;
            int cp = hrpc ? 9 : 1;
            int cf = hrpc ? 5 : 1;


            if (humanreadable)
            {
                outFile.WriteLine("\r\n\r\n Profile " + profile.ToString("D1"));
                outFile.WriteLine("\r\n" + "mmho/cm".PadLeft(cd) + separator + "Celsius".PadLeft(cc) + separator + "dbars".PadLeft(cp) + separator + "hz".PadLeft(cf) + "\r\n");
            }

            int cndvolt = 0;
            int tmpvolt = 0;
            int presvolt = 0;
            int flvsf = 0;
            int negvolt = 16777215;

            byte[] caldata = new byte[11];
            byte[] val4bytes = new byte[16];

            bool rc = false;
            while (rc == false)
            {
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable)
                        outFile.Write("\r\n End of file reached\r\n");

                    rc = true;
                    break;
                }

                try
                {
                    // Cleared each pass so a short read at the end of the stream leaves zeros
                    // rather than the previous record's bytes.
                    for (int i = 0; i < 11; i++)
                        caldata[i] = 0;

                    inFile.Read(caldata, 0, 11);


                    // big little endian confusion
                    Buffer.BlockCopy(caldata, 0, val4bytes, 1, 3);          // copy byte 0 into byte 1, 1 into  2, and 2 into 3        
                    Buffer.BlockCopy(caldata, 3, val4bytes, 5, 3);          // copy byte 0 into byte 1, 1 into  2, and 2 into 3        
                    Buffer.BlockCopy(caldata, 6, val4bytes, 9, 3);          // copy byte 0 into byte 1, 1 into  2, and 2 into 3        
                    // The 2-byte frequency goes to bytes 14 and 15, leaving bytes 12 and 13 of
                    // that slot zero.
                    Buffer.BlockCopy(caldata, 9, val4bytes, 14, 2);

                    cndvolt = Converter.GetLong(val4bytes, 0);
                    tmpvolt = Converter.GetLong(val4bytes, 4);
                    presvolt = Converter.GetLong(val4bytes, 8);
                    flvsf = Converter.GetLong(val4bytes, 12);
                }
                catch
                {
                    if (humanreadable)
                        outFile.Write("\r\n Error occurred reading from file\r\n");

                    rc = false;
                    break;
                }



                // Same end-marker rule and 8-byte time trailer as the 9-byte decoder; the
                // frequency value is not part of the test.
                if (cndvolt == negvolt && tmpvolt == negvolt && presvolt == negvolt)
                {
                    try
                    {
                        var item = new byte[8];
                        inFile.Read(item, 0, 8);
                        var ctd_on = Converter.GetTime_t(item, 0);
                        var ctd_off = Converter.GetTime_t(item, 4);

                        if (humanreadable)
                        {
                            outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                            outFile.WriteLine("  CTD turned on at " + Converter.DateString(ctd_on));
                            outFile.WriteLine("  CTD turned off at " + Converter.DateString(ctd_off));
                        }

                        Helper.SaveSensorTimes(gDstFolder, "CTD", profile, ctd_on, ctd_off);
                    }
                    catch
                    {
                        if (humanreadable)
                            outFile.Write("\r\n Error occurred reading from file\r\n");
                    }

                    rc = true;
                    break;
                }


                // write a value to file
                try
                {
                    float cnd_dens = 10000.0f;
                    float cnd_ccoef = 0.5f;

                    float tmp_dens = 10000.0f;
                    float tmp_ccoef = 5.0f;

                    float pres_dens = 100.0f;
                    float pres_ccoef = 10.0f;

                    // author of book had +/- wrong here...

                    // 41cp
                    // cond = (int2) / 10,000 - 0.5 
                    // temp = (int2) / 10,000 - 5.00 
                    // pres = (int2) / 100 - 10 

                    float cond = (float)(Convert.ToSingle(cndvolt) / cnd_dens - cnd_ccoef);
                    // Same scaling as the 9-byte decoder, e.g. 250000 counts give 20 degrees.
                    float temp = (float)(Convert.ToSingle(tmpvolt) / tmp_dens - tmp_ccoef);
                    float pres = (float)(Convert.ToSingle(presvolt) / pres_dens - pres_ccoef);


                    outFile.Write(cond.ToString("F4").PadLeft(cd) + separator);
                    outFile.Write(temp.ToString("F4").PadLeft(cc) + separator);
                    outFile.Write(pres.ToString("F3").PadLeft(cp) + separator);
                    // Frequency prints as a whole number after one extra space.
                    outFile.Write(" " + flvsf.ToString("D1").PadLeft(cf));
                    outFile.Write("\r\n");

                }
                catch
                {
                    if (humanreadable)
                        outFile.Write("\r\n Error occurred writing to file\r\n");

                    rc = false;
                    break;
                }
            }

            return rc;
        }

        //****************************************************************************
        private bool UnpackProfilesFromFSIEM(ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, Boolean humanreadable)
        {
            // Reads 9-byte records with three 3-byte readings; the reads here have no try, so an
            // I/O exception goes to UnpackFile's catch and the result becomes false.
            bool hrpc = humanreadable && separator == " ";
            int cd = hrpc ? 9 : 1;
            int cc = hrpc ? 9 : 1;
            int cp = hrpc ? 9 : 1;

            if (humanreadable)
            {
                outFile.WriteLine("\r\n\r\n Profile " + profile.ToString("D1"));
                outFile.WriteLine("\r\n" + "mmho/cm".PadLeft(cd) + separator + "Celsius".PadLeft(cc) + separator + "dbars".PadLeft(cp) + "\r\n");
            }

            int cndvolt = 0;
            int tmpvolt = 0;
            int presvolt = 0;
            int negvolt = 16777215;

            byte[] caldata = new byte[9];
            byte[] val4bytes = new byte[12];

            bool rc = false;
            while (rc == false)
            {
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable)
                        outFile.Write("\r\n End of file reached\r\n");

                    rc = true;
                    break;
                }

                // Each record is three 3-byte readings, arranged into 4-byte slots as in the other
                // decoders.
                inFile.Read(caldata, 0, 9);

                // big little endian confusion
                Buffer.BlockCopy(caldata, 0, val4bytes, 1, 3);          // copy byte 0 into byte 1, 1 into  2, and 2 into 3        
                Buffer.BlockCopy(caldata, 3, val4bytes, 5, 3);          // copy byte 0 into byte 1, 1 into  2, and 2 into 3        
                Buffer.BlockCopy(caldata, 6, val4bytes, 9, 3);          // copy byte 0 into byte 1, 1 into  2, and 2 into 3        

                cndvolt = Converter.GetLong(val4bytes, 0);
                tmpvolt = Converter.GetLong(val4bytes, 4);
                presvolt = Converter.GetLong(val4bytes, 8);

                // Same end marker and 8-byte time trailer as the other decoders, without a local
                // catch.
                if (cndvolt == negvolt && tmpvolt == negvolt && presvolt == negvolt)
                {
                    byte[] item = new byte[8];
                    inFile.Read(item, 0, 8);
                    var ctd_on = Converter.GetTime_t(item, 0);
                    var ctd_off = Converter.GetTime_t(item, 4);

                    if (humanreadable)
                    {
                        outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                        outFile.WriteLine("  CTD turned on at " + Converter.DateString(ctd_on));
                        outFile.WriteLine("  CTD turned off at " + Converter.DateString(ctd_off));
                    }

                    Helper.SaveSensorTimes(gDstFolder, "CTD", profile, ctd_on, ctd_off);

                    rc = true;
                    break;
                }


                // write a value to file
                float cond, temp, pres;
                // E.g. counts 8400000 give 42 - 2 = 40 conductivity, 10000000 give 25 - 2.5 = 22.5
                // temperature, and 110000 give 50 - 10 = 40 pressure.
                try
                {
                    // cond = (int2) / 200000 - 2
                    // temp = (int2) / 400000 - 2.5
                    // pres = (int2) / 2200 - 10

                    float cond_dens = 200000.0f;
                    float cond_ccoef = 2.0f;

                    float temp_dens = 400000.0f;
                    float temp_ccoef = 2.5f;

                    float pres_dens = 2200.0f;
                    float pres_ccoef = 10.0f;

                    // author of book had +/- wrong here...
                    cond = (float)(Convert.ToSingle(cndvolt) / cond_dens - cond_ccoef);
                    temp = (float)(Convert.ToSingle(tmpvolt) / temp_dens - temp_ccoef);
                    pres = (float)(Convert.ToSingle(presvolt) / pres_dens - pres_ccoef);
                }
                catch
                {
                    // On a conversion failure the row is still written, as zeros, so the row count
                    // matches the records read.
                    cond = 0;
                    temp = 0;
                    pres = 0;
                }

                outFile.Write(cond.ToString("F4").PadLeft(cd) + separator);
                outFile.Write(temp.ToString("F4").PadLeft(cc) + separator);
                outFile.Write(pres.ToString("F3").PadLeft(cp));
                outFile.Write("\r\n");
            }

            // Only the end-of-stream and end-marker exits reach here, so this is always true.
            return rc;
        }
    }
}
