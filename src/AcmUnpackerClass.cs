/*
 * Unpacks binary current-meter profile files into per-profile output files, most of them aligned
 * or separated text. UnpackFile is the entry point. It sends RDI DVS and Nobska MAVS selections to
 * their own file-level methods. For every other selection it opens the input once, creates one
 * output per profile and calls UnpackProfiles, which picks a format decoder from URAO.SelectedACM.
 * Each decoder reads records in order from the shared input stream, continuing from where the
 * previous profile stopped, until it reaches a trailing 8-byte on/off time record; it passes those
 * times to Helper.SaveSensorTimes under the static gDstFolder. Progress and errors build up in
 * LastError, and the FSI 3D decoder must run ParseHeader before its flag properties are read.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnpackerV3
{
    /// <summary>
    /// An instance keeps LastError, the FSI header flag bytes, the MAVS presets and the MAVS column
    /// widths between calls. Every file-level or profile-level call overwrites them, so whatever
    /// the last call set is what the next reader sees. The two folder fields are static, so they
    /// are shared by every instance.
    /// </summary>
    public class AcmUnpackerClass
    {
        /// <summary>
        /// Each file-level method resets this log and then appends one line per step. After a false
        /// return, the last line shows which step was reached, and any exception text follows it.
        /// </summary>
        public string LastError;
        /// <summary>
        /// Assigned at the start of each file-level unpack and read by every decoder when it calls
        /// Helper.SaveSensorTimes. Because the field is static, the most recent call on any
        /// instance decides where sensor times go.
        /// </summary>
        static string gDstFolder;
        /// <summary>
        /// Assigned from srcFolder next to gDstFolder at the start of each file-level unpack.
        /// </summary>
        static string gSrcFolder;

        /// <summary>
        /// These seven bytes are copied by ParseHeader from header offsets 0x104 to 0x10A of the
        /// most recent FSI 3D header. The OP_FLAG properties read them, so their values are
        /// meaningful only after ParseHeader has run for the current profile.
        /// </summary>
        private byte op_flag1;
        private byte op_flag2;
        private byte op_flag3;
        private byte op_flag4;
        private byte op_flag5;
        private byte op_mode1;
        private byte op_mode;

        /// <summary>
        /// Describes the layout of one Nobska MAVS sample and how it is written out.
        /// UnpackNobskaMavsFile fills it with one of the two setters, based on the sample length
        /// word at the start of each profile. UnpackMAVS and WriteHeaders then read it field by
        /// field.
        /// </summary>
        public struct MAVS_DEPLOY_STRUCT
        {
            /// <summary>
            /// These two sizes are compared with the length word that opens a Nobska profile. A
            /// length of 26 selects the T0 preset, and any other length, 18 included, selects the
            /// P0 preset.
            /// </summary>
            public const short MAVS41P0_SAMPLESIZE = 18;		// number of bytes in a sample
            public const short MAVS41T0_SAMPLESIZE = 26;		// number of bytes in a sample

            /// <summary>
            /// Codes for the FRAME field. UnpackMAVS tests only NO_FRAME, which leaves out the
            /// velocity block, and R_THETA_W, which turns velocities into magnitude and direction.
            /// Any other code writes the three scaled velocities unchanged.
            /// </summary>
            public const short RAW = 1;			// Raw Sensor values
            public const short CAL = 2;			// Calibrated Sensor values
            public const short NO_FRAME = 3;		// no framing transformations
            public const short MAVS = 4;			// MAVS Earth Frame
            public const short CARTESIAN = 5;		// Cartesian chart Earth Frame
            public const short R_THETA_W = 6;		// R-THETA-W chart Earth Frame

            /// <summary>
            /// Descriptive text set by each preset; nothing in this class writes it out.
            /// </summary>
            public string line1;			// Description of DEPLOYMENT_SCRIPT
            /// <summary>
            /// Copied from the matching size constant by each preset. The file-level read size
            /// comes from the profile's own length word rather than from this field.
            /// </summary>
            public short BytesPerSample;		// Number of bytes in one set of collected sensor readings
            public bool StoreTime;
            public bool StoreFractionalTime;
            public bool StoreRawPaths;
            /// <summary>
            /// Both presets set NO_FRAME. As a result UnpackMAVS reads and writes the four raw
            /// paths, and it never reads the velocity block for these presets.
            /// </summary>
            public short FRAME;			// 1=RAW, 2=CAL, 3=NO_FRAME
            /// <summary>
            /// Selects the path format in UnpackMAVS. 'D' writes raw counts in decimal and 'S'
            /// writes counts multiplied by twice V_scale; any other character, 'H' included, falls
            /// to the default case and writes four hex digits.
            /// </summary>
            public char PathUnits;

            /// <summary>
            /// The P0 sample adds up to 18 bytes: 8 for the four paths, 6 for the compass and 4 for
            /// the tilt pair. It has no time, velocity, thermistor, pressure or gyro bytes, which
            /// matches MAVS41P0_SAMPLESIZE.
            /// </summary>
            public void SetMAVS41P0()
            {
                line1 = "Moored Profiler";

                BytesPerSample = MAVS41P0_SAMPLESIZE;
                StoreTime = false;
                StoreFractionalTime = false;
                StoreRawPaths = true;
                FRAME = NO_FRAME;
                PathUnits = 'S';   //'H'=hex, 'S'=signed decimal, 'D'=decimal
            }

            /// <summary>
            /// The T0 sample adds up to 26 bytes: 8 for the paths, 6 for the compass and 12 for
            /// three rate-gyro and three accelerometer words. Tilt is off, which matches
            /// MAVS41T0_SAMPLESIZE.
            /// </summary>
            public void SetMAVS41T0()
            {
                line1 = "Ice Tethered Profiler";

                BytesPerSample = MAVS41T0_SAMPLESIZE;
                StoreTime = false;
                StoreFractionalTime = false;
                StoreRawPaths = true;
                FRAME = NO_FRAME;
                PathUnits = 'S';   //'H'=hex, 'S'=signed decimal, 'D'=decimal
            }
        };

        /// <summary>
        /// Lists which sensor blocks are present in a MAVS sample and gives their scale factors.
        /// UnpackMAVS reads the blocks in a fixed order, and each block is read only when its flag
        /// here is true; this is how the byte offset stays in step with the sample layout.
        /// </summary>
        public struct MAVS_CONFIG_STRUCT
        {
            /// <summary>
            /// Identifiers that the presets copy into VersionNumber. The decoding in this class
            /// never reads them back.
            /// </summary>
            public const int MAVS41P0 = 10410;                // MAVS 4.1 General Purpose Profiler
            public const int MAVS41T0 = 20410;                // MAVS 4.1T Ice Teathered Profiler

            // Sensor orientation constants
            public const short DOWN = 7;                // Sensor pointing down
            /// <summary>
            /// Of the orientation codes, only UP changes decoding: it reverses the sign of the
            /// pitch that UnpackMAVS derives from tilt. Both presets set PROFILER, so the sign
            /// stays as computed.
            /// </summary>
            public const short UP = 8;                  // Sensor pointing up
            public const short SIDE = 9;                // Sensor pointing horizontal
            public const short LEFT = 10;               // Sensor pointing horizontal with right handed axes pointing right
            public const short RIGHT = 11;              // Sensor pointing horizontal with right handed axes pointing left
            public const short H_DOWN = 12;             // Sensor pointing down with H-frame axes, electronics pointed up
            public const short H_UP = 13;               // Sensor pointing up with H-frame axes, electronics pointed up
            public const short PROFILER = 14;           // Sensor is a roaming profiler

            public short VersionNumber;       // Version number from setup file
            /// <summary>
            /// UnpackMAVS doubles this value for path counts and quadruples it for velocities. For
            /// example, a path count of 1000 becomes 1000 × 0.0056066 = 5.6066 and is printed as
            /// "5.6".
            /// </summary>
            public float V_scale;             // Velocity scaling factor
            public bool AnalogOut;            // Using analog output
            public bool Compass;              // Using compass
            public bool Tilt;                 // Using Tilt
            public bool FastSensor;           // Using fast sensor
            public bool Thermistor;           // Using thermistor
            public bool Pressure;             // Using pressure
            public bool Auxiliary1;           // Using auxiliary 1
            public bool Auxiliary2;           // Using auxiliary 2
            public bool Auxiliary3;           // Using auxiliary 3

            /// <summary>
            /// Both presets set PROFILER. Only a value of UP changes the pitch sign in UnpackMAVS.
            /// </summary>
            public short SensorOrientation;   // Orientation of sensor, see T_SENSORORIENTATION

            // If SensorOrientation is DOWN, UP, SIDE, LEFT, RIGHT we have a MAVS profiler,
            // if it is H_DOWN, H_UP, PROFILER then we have an ADP (HV profiler style),
            // values not listed aren't used

            public bool RateGyros;            // Using Rate Gyros
            /// <summary>
            /// These tilt scales feed the arcsine in UnpackMAVS, TX_scale for roll and TY_scale for
            /// pitch. A raw tilt count above about 4095 in magnitude pushes the arcsine argument
            /// past 1, which makes the result NaN.
            /// </summary>
            public double TX_scale;           // Tilt X scale factor
            public double TY_scale;           // Tilt Y scale factor

            /// <summary>
            /// The P0 preset turns on compass and tilt and leaves rate gyros off. Its block order
            /// in UnpackMAVS is therefore paths, then compass, then pitch and roll.
            /// </summary>
            public void SetMAVS41P0()
            {
                VersionNumber = MAVS41P0;
                V_scale = 0.0028033f;
                AnalogOut = false;
                Compass = true;
                Tilt = true;
                FastSensor = true;
                Thermistor = false;
                Pressure = false;
                Auxiliary1 = false;
                Auxiliary2 = false;
                Auxiliary3 = false;
                SensorOrientation = PROFILER;
                RateGyros = false;
                TX_scale = 0.01244f;
                TY_scale = 0.01221f;
            }

            /// <summary>
            /// The T0 preset differs from P0 in two flags only: Tilt is off and RateGyros is on.
            /// UnpackMAVS therefore writes gyro and accelerometer columns after the compass instead
            /// of pitch and roll.
            /// </summary>
            public void SetMAVS41T0()
            {
                VersionNumber = MAVS41T0;
                V_scale = 0.0028033f;
                AnalogOut = false;
                Compass = true;
                Tilt = false;
                FastSensor = true;
                Thermistor = false;
                Pressure = false;
                Auxiliary1 = false;
                Auxiliary2 = false;
                Auxiliary3 = false;
                SensorOrientation = PROFILER;
                RateGyros = true;
                TX_scale = 0.01244f;
                TY_scale = 0.01221f;
            }
        };

        /// <summary>
        /// Each Nobska profile resets this struct through a preset before any of its samples are
        /// decoded.
        /// </summary>
        MAVS_DEPLOY_STRUCT MAVS_Deploy = new MAVS_DEPLOY_STRUCT();
        /// <summary>
        /// This field is public but is overwritten by a preset at the start of every Nobska
        /// profile. Values set from outside last only until the next profile begins.
        /// </summary>
        public MAVS_CONFIG_STRUCT MAVS_Config = new MAVS_CONFIG_STRUCT();

        /// <summary>
        /// Column widths set by SetPadding and read by WriteHeaders and UnpackMAVS. SetPadding must
        /// run first, because until then every width is 0 and PadLeft leaves each value unpadded.
        /// </summary>
        int padPATH;
        int padV0;
        int padV1;
        int padV2;
        int padMX;
        int padMY;
        int padMZ;
        int padP;
        int padR;
        int padXG;
        int padYG;
        int padZG;
        int padXA;
        int padYA;
        int padZA;

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public AcmUnpackerClass()
        {
        }

        /// <summary>
        /// Searches srcFolder and all of its subfolders for data-file names such as A0010002.DEC
        /// and returns their full paths, sorted with the default string comparer. Any failure, such
        /// as a missing or unreadable folder, returns null instead of an empty array, so callers
        /// must check for null.
        /// </summary>
        public string[] GetFileList(string srcFolder)
        {
            string[] fileEntries;

            try
            {
                // The question-mark wildcards allow varying characters after "A0" and after ".D".
                // The results include files found in subfolders, and each entry is a full path,
                // not a bare name.
                fileEntries = Directory.GetFiles(srcFolder, "A0??????.D??", SearchOption.AllDirectories);
                Array.Sort(fileEntries);
            }
            catch
            {
                fileEntries = null;
            }
            return fileEntries;
        }

        //-----------------------------------------------
        // Main function to unpack a specified ACM file
        //-----------------------------------------------
        // Format for file name A0010002.DEC
        //   A - indicates a data file
        //   0010002 - profile number of first profile in the file. Profile numbers are assigned
        //             consecutively but can overrun between ACM with underrunning. We need this
        //             number to properly assign profile numbers to all the files.
        //   DEC - indicates the file is decimated.
        public bool UnpackFile(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder, string prefix, string separator, bool humanreadable)
        {
            // RDI and Nobska selections return here, before any shared state is touched. Their own
            // methods set the folders and LastError themselves.
            if (urao.SelectedACM == URAO.ACM_RDI_DVS)
                return UnpackRDIFile(urao, FullFileSpec, FileName, srcFolder, dstFolder, prefix, separator, humanreadable);
            if (urao.SelectedACM == URAO.ACM_NOBSKA_MAVS)
                return UnpackNobskaMavsFile(urao, FullFileSpec, FileName, srcFolder, dstFolder, prefix, separator, humanreadable);

            bool success = false;

            // The streams are declared outside the try block so the cleanup below can reach them
            // whether the body finished or threw.
            FileStream inFile = null;
            StreamWriter outFile = null;

            // The folders must be set before any decoder runs, because the decoders read
            // gDstFolder when they save sensor times.
            gSrcFolder = srcFolder;
            gDstFolder = dstFolder;

            LastError = "Unpacking ACM File\r\n";

            try
            {
                LastError = LastError + "  Opening input file\r\n";
                // Characters 1 to 7 of the name hold the first profile number. For example,
                // "A0010002.DEC" gives "0010002", which is 10002. A name that is too short or has
                // non-digits there throws, and the catch below turns that into a false result.
                int baseProfileNumber = Convert.ToInt32(FileName.Substring(1, 7));

                // One input stream serves every profile in the set. Each UnpackProfiles call
                // continues from the position where the previous one stopped.
                inFile = new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);

                // One input file holds ProfilesPerFileSet consecutive profiles, 0 meaning one. Each
                // is written to its own output, and the first failure stops the remaining profiles.
                for (int fileIndex = 0; fileIndex < Math.Max(urao.ProfilesPerFileSet, 1); fileIndex++)
                {
                    // For example, a base of 10002 with fileIndex 1 gives profile 10003.
                    int profileNumber = baseProfileNumber + fileIndex;
                    // Characters 9 to 11 are the extension after the dot. Only "DEC" or "dec"
                    // count, so a mixed-case "Dec" is treated as not decimated, and a name shorter
                    // than 12 characters throws.
                    bool DecimatedFile = (FileName.Substring(9, 3) == "DEC" || FileName.Substring(9, 3) == "dec");
                    // For example, prefix "X", profile 10003 and a decimated file give
                    // "XA0010003.DEC.TXT"; without decimation the name is "XA0010003.TXT".
                    string outputFileName = prefix + "A" + profileNumber.ToString("D7") + (DecimatedFile ? ".DEC" : "") + ".TXT";

                    LastError = LastError + "  Creating output file " + outputFileName + "\r\n";
                    // Passing false means any existing file with this name is overwritten rather
                    // than appended to.
                    outFile = new StreamWriter(Path.Combine(dstFolder, outputFileName), false);

                    LastError = LastError + "  Unpacking ACM file " + FullFileSpec + "\r\n";
                    // The shared stream is passed by reference, so the input position the decoder
                    // leaves behind is where the next profile starts.
                    success = UnpackProfiles(ref urao, ref inFile, ref outFile, profileNumber, separator, humanreadable, DecimatedFile);

                    // The output is closed before success is tested, so a failed profile still
                    // leaves its partial text on disk.
                    outFile.Flush();
                    outFile.Close();
                    outFile.Dispose();

                    // Clearing the reference stops the cleanup below from closing this writer a
                    // second time.
                    outFile = null;

                    // After the first failing profile, the remaining profiles in the set are never
                    // created.
                    if (success == false)
                        break;
                }

                LastError = LastError + "  Completed Unpacking\r\n";
            }
            catch (Exception exc)
            {
                LastError = LastError + "  Encountered an Exception while unpacking.\r\n";
                // Only the exception message is kept; the stack trace is dropped.
                LastError = LastError + "  Exception = " + exc.Message + "\r\n";

                success = false;
            }

            // Each close is wrapped in its own empty catch, so a failure while cleaning up cannot
            // change the result that was already decided.
            try { if (inFile != null) { inFile.Close(); inFile.Dispose(); inFile = null; } } catch { }
            try { if (outFile != null) { outFile.Flush(); outFile.Close(); outFile.Dispose(); outFile = null; } } catch { }

            return success;
        }

        //---------------------------------------------------
        // Unpacking function for current file
        //---------------------------------------------------
        private Boolean UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable, bool DecimatedFile)
        {
            // FSI 2D, FSI 3D, AquaDopp and AquaDopp2 reach here. Nobska MAVS and RDI DVS are
            // routed earlier in UnpackFile, and anything else fails.
            switch (urao.SelectedACM)
            {
                // Each case adds one line to LastError and returns the decoder's own result. Each
                // decoder reads from the input's current position and writes to the writer it is
                // given.
                case URAO.ACM_FSI3D:
                    LastError = LastError + "  Unpacking FSI-3DACM ACM File\r\n";
                    return UnpackProfilesFromFSI3DACM(ref inFile, ref outFile, profile, separator, humanreadable);
                
                case URAO.ACM_FSI2D:
                    LastError = LastError + "  Unpacking FSI-2DACM ACM File\r\n";
                    return UnpackProfilesFromFSI2DACM(ref inFile, ref outFile, profile, separator, humanreadable);

                case URAO.ACM_AQUADOPP:
                    LastError = LastError + "  Unpacking AquaDopp ACM File\r\n";
                    return UnpackProfilesFromAquaDopp(ref inFile, ref outFile, profile, separator, humanreadable);

                case URAO.ACM_AQUADOPP2:
                    LastError = LastError + "  Unpacking AquaDopp2CP ACM File\r\n";
                    // The decimated flag matters only for AquaDopp2. A decimated file uses the
                    // reduced, selection-driven record layout instead of the full binary record.
                    if(DecimatedFile)
                        return UnpackReducedProfilesFromAquaDopp2CP(ref inFile, ref outFile, profile, separator, humanreadable);
                    else
                        return UnpackProfilesFromAquaDopp2CP(ref inFile, ref outFile, profile, separator, humanreadable);

                default:
                    // Any selection with no case here, including an RDI or Nobska value that
                    // somehow reaches this switch, logs its number and makes the method return
                    // false.
                    LastError = LastError + "  Unknown or invalid ACM specified (" + urao.SelectedACM.ToString("D1") + ")\r\n";
                    break;
            }
            return false;
        }

        //-----------------------------------------------
        // Main function to unpack a specified ACM file
        //-----------------------------------------------
        // Format for file name A0010002.P20
        //   A - indicates a data file
        //   0010002 - profile number of first profile in the file. Profile numbers are assigned
        //             consecutively but can overrun between ACM with underrunning.
        private bool UnpackRDIFile(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder, string prefix, string separator, bool humanreadable)
        {
            // Each profile is copied as raw binary into a .P20 file and not decoded, which is why
            // the output here is a FileStream rather than a text writer.
            bool success = false;

            FileStream inFile = null;
            FileStream outFile = null;

            gSrcFolder = srcFolder;
            gDstFolder = dstFolder;

            LastError = "Unpacking ACM File\r\n";

            try
            {
                LastError = LastError + "  Opening input file\r\n";
                // The profile number is parsed the same way as in UnpackFile. For example,
                // "A0010002.P20" gives a base of 10002.
                int baseProfileNumber = Convert.ToInt32(FileName.Substring(1, 7));

                inFile = new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);

                for (int fileIndex = 0; fileIndex < Math.Max(urao.ProfilesPerFileSet, 1); fileIndex++)
                {
                    int profileNumber = baseProfileNumber + fileIndex;
                    // The .P20 name ignores any decimation marker in the input name. For example,
                    // profile 10003 with prefix "X" gives "XA0010003.P20".
                    string outputFileName = prefix + "A" + profileNumber.ToString("D7") + ".P20";

                    LastError = LastError + "  Creating output file " + outputFileName + "\r\n";
                    // FileMode.Create replaces any existing file with the same name.
                    outFile = new FileStream(Path.Combine(dstFolder, outputFileName), FileMode.Create);

                    LastError = LastError + "  Unpacking ACM file " + FullFileSpec + "\r\n";
                    // The copy method reads its own byte count and time record, leaving the input
                    // positioned at the start of the next profile.
                    success = UnpackProfilesFromRDIDVS(ref inFile, ref outFile, profileNumber, separator, humanreadable);

                    outFile.Flush();
                    outFile.Close();
                    outFile.Dispose();

                    outFile = null;

                    if (success == false)
                        break;
                }

                LastError = LastError + "  Completed Unpacking\r\n";
            }
            catch (Exception exc)
            {
                LastError = LastError + "  Encountered an Exception while unpacking.\r\n";
                LastError = LastError + "  Exception = " + exc.Message + "\r\n";

                success = false;
            }

            // Unlike UnpackFile, these closes are not inside try blocks. An exception raised while
            // closing here reaches the caller instead of being swallowed.
            if (inFile != null)
            {
                inFile.Close();
                inFile.Dispose();
                inFile = null;
            }
            if (outFile != null)
            {
                outFile.Flush();
                outFile.Close();
                outFile.Dispose();
                outFile = null;
            }

            return success;
        }

        //-----------------------------------------------
        // Main function to unpack a specified Nobska MAVS file
        //-----------------------------------------------
        // Format for file name A0010002.BIN
        //   A - indicates a data file
        //   0010002 - profile number of first profile in the file. Profile numbers are assigned
        //             consecutively but can overrun between ACM with underrunning.
        public bool UnpackNobskaMavsFile(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder, string prefix, string separator, bool humanreadable)
        {
            // Each profile produces two outputs: a .BIN file holding the sample bytes as they were
            // read, and a .TXT file holding the decoded columns.
            bool success = false;
            FileStream inFile = null;
            FileStream binFile = null;
            StreamWriter outFile = null;

            gSrcFolder = srcFolder;
            gDstFolder = dstFolder;
            LastError = "Unpacking ACM File\r\n";

            try
            {
                LastError += "  Opening input file\r\n";
                // Parsed as in UnpackFile: characters 1 to 7 of, for example, "A0010002.BIN" give
                // 10002.
                int baseProfileNumber = Convert.ToInt32(FileName.Substring(1, 7));
                inFile = new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);

                for (int fileIndex = 0; fileIndex < Math.Max(urao.ProfilesPerFileSet, 1); fileIndex++)
                {
                    int profileNumber = baseProfileNumber + fileIndex;

                    // The name of the raw copy for this profile. For example, prefix "X" and
                    // profile 10002 give "XA0010002.BIN".
                    string binFileName = prefix + "A" + profileNumber.ToString("D7") + ".BIN";
                    LastError += "  Creating output binary file " + binFileName + "\r\n";
                    binFile = new FileStream(Path.Combine(dstFolder, binFileName), FileMode.Create);

                    string txtFileName = prefix + "A" + profileNumber.ToString("D7") + ".TXT";
                    LastError += "  Creating output text file " + txtFileName + "\r\n";
                    // Opened with append set to false, so an existing text file with this name is
                    // overwritten.
                    outFile = new StreamWriter(Path.Combine(dstFolder, txtFileName), false);

                    LastError += "  Unpacking Nobska MAVS ACM File\r\n";

                    // Both outputs are written in step by the decoder: each data sample goes to
                    // the binary file first and is then decoded into the text file.
                    success = UnpackProfilesFromNobskaMavs(ref inFile, ref outFile, ref binFile, profileNumber, separator, humanreadable);

                    // Both outputs are closed before success is tested, so a failed profile still
                    // leaves whatever it managed to write.
                    binFile.Flush(); binFile.Close(); binFile.Dispose(); binFile = null;
                    outFile.Flush(); outFile.Close(); outFile.Dispose(); outFile = null;

                    if (success == false)
                        break;
                }

                LastError += "  Completed Unpacking\r\n";
            }
            catch (Exception exc)
            {
                LastError += "  Encountered an Exception while unpacking.\r\n";
                LastError = LastError + "  Exception = " + exc.Message + "\r\n";
                success = false;
            }

            try { if (inFile != null) { inFile.Close(); inFile.Dispose(); inFile = null; } } catch { }
            // Each stream has its own empty catch, so a failure closing one of them does not stop
            // the others from being closed.
            try { if (binFile != null) { binFile.Close(); binFile.Dispose(); binFile = null; } } catch { }
            try { if (outFile != null) { outFile.Flush(); outFile.Close(); outFile.Dispose(); outFile = null; } } catch { }

            return success;
        }

        //-----------------------------------------------
        // Main function to unpack FSI-2DACM ACM file
        //-----------------------------------------------
        private Boolean UnpackProfilesFromFSI2DACM(ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable)
        {
            // Padding applies only when human-readable output is requested and the separator is
            // exactly one space. Otherwise every width is 1, and PadLeft(1) leaves any non-empty
            // value unchanged.
            bool HumanReadable = humanreadable && (separator == " ");

            int padTX = (HumanReadable ? 8 : 1);
            int padTY = (HumanReadable ? 8 : 1);
            int padHX = (HumanReadable ? 9 : 1);
            int padHY = (HumanReadable ? 9 : 1);
            int padHZ = (HumanReadable ? 9 : 1);
            int padVPAB = (HumanReadable ? 9 : 1);
            int padVPCD = (HumanReadable ? 9 : 1);
            int padVPEF = (HumanReadable ? 9 : 1);
            int padVPGH = (HumanReadable ? 9 : 1);

            // The profile title and column headings depend on the humanreadable flag alone, so
            // they appear even when the separator is not a space.
            if (humanreadable == true)
            {
                outFile.WriteLine("\r\n\r\n Profile " + profile.ToString("D1"));
                outFile.WriteLine("\r\n" + "TX".PadLeft(padTX) + separator + "TY".PadLeft(padTY) + separator + "HX".PadLeft(padHX) + separator + "HY".PadLeft(padHY) + separator + "HZ".PadLeft(padHZ) + separator + "VPAB".PadLeft(padVPAB) + separator + "VPCD".PadLeft(padVPCD) + separator + "VPEF".PadLeft(padVPEF) + separator + "VPGH".PadLeft(padVPGH) + "\r\n");
            }

            // An FSI 2D reading is a fixed 18 bytes, made of nine 16-bit words in the order tilt X
            // and Y, magnetometer X, Y and Z, and the four path values.
            Byte[] rawData = new Byte[18];

            ushort TiltX, TiltY, MagX, MagY, MagZ, PathAB, PathCD, PathEF, PathGH;
            // A reading whose nine words are all 0xFFFF is not data. It marks the end of the
            // profile, and 8 bytes of on and off times follow it.
            ushort errorFlag = 0xFFFF;
            Boolean done = false;

            while (done == false)
            {
                // This check runs before each reading. Reaching the end of the file counts as
                // success, because done is set to true.
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n End of file reached\r\n");
                    done = true;
                    break;
                }

                try
                {
                    inFile.Read(rawData, 0, 18);
                    // Offsets step by 2 through the buffer, one word per field, in the order given
                    // above.
                    TiltX = Converter.GetUShort(rawData, 0);
                    TiltY = Converter.GetUShort(rawData, 2);
                    MagX = Converter.GetUShort(rawData, 4);
                    MagY = Converter.GetUShort(rawData, 6);
                    MagZ = Converter.GetUShort(rawData, 8);
                    PathAB = Converter.GetUShort(rawData, 10);
                    PathCD = Converter.GetUShort(rawData, 12);
                    PathEF = Converter.GetUShort(rawData, 14);
                    PathGH = Converter.GetUShort(rawData, 16);
                }
                catch
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n Error occurred reading from file\r\n");
                    // Setting done to false before breaking makes the method return failure.
                    done = false;
                    break;
                }

                // All nine words must equal the flag. A reading with only some words at 0xFFFF is
                // still converted as ordinary data.
                if (TiltX == errorFlag && TiltY == errorFlag && MagX == errorFlag && MagY == errorFlag && MagZ == errorFlag &&
                    PathAB == errorFlag && PathCD == errorFlag && PathEF == errorFlag && PathGH == errorFlag)
                {
                    try 
                    {
                        Byte[] dateTimeData = new Byte[8];
                        inFile.Read(dateTimeData, 0, 8);
                        // The two 4-byte halves of the time buffer are converted separately, the
                        // on time from offset 0 and the off time from offset 4.
                        DateTime ACM_On = Converter.GetTime_t(dateTimeData, 0);
                        DateTime ACM_Off = Converter.GetTime_t(dateTimeData, 4);
                        if (humanreadable == true)
                        {
                            outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                            outFile.WriteLine("  ACM turned on at " + Converter.DateString(ACM_On));
                            outFile.WriteLine("  ACM turned off at " + Converter.DateString(ACM_Off));
                        }
                        // The times are saved under the "ACM" tag in gDstFolder, whether or not
                        // they were also written to the text output.
                        Helper.SaveSensorTimes(gDstFolder, "ACM", profile, ACM_On, ACM_Off);
                    }
                    catch
                    {
                        if (humanreadable == true)
                            outFile.Write("\r\n Error occurred reading from file\r\n");
                    }
                    // The end marker finishes the profile with success even when reading the times
                    // failed, because the inner catch above only writes a message.
                    done = true;
                    break;

                }

                try
                {
                    const float factor1000 = 1000.0f;
                    const float off30 = 30.0f;
                    const float factor30000 = 30000.0f;
                    const float off1 = 1.0f;
                    const float factor100 = 100.0f;
                    const float off300 = 300.0f;

                    // Each conversion is raw / scale - offset. For example, a tilt word of 31000
                    // gives 1.00, and a magnetometer word of 60000 gives 1.0000.
                    float TX = (Convert.ToSingle(TiltX) / factor1000) - off30;
                    float TY = (Convert.ToSingle(TiltY) / factor1000) - off30;
                    float HX = (Convert.ToSingle(MagX) / factor30000) - off1;
                    float HY = (Convert.ToSingle(MagY) / factor30000) - off1;
                    float HZ = (Convert.ToSingle(MagZ) / factor30000) - off1;
                    // A path word of 30500 gives 305.00 − 300 = 5.00, and a word of 0 gives
                    // −300.00, the lowest value this formula can produce.
                    float VPAB = (Convert.ToSingle(PathAB) / factor100) - off300;
                    float VPCD = (Convert.ToSingle(PathCD) / factor100) - off300;
                    float VPEF = (Convert.ToSingle(PathEF) / factor100) - off300;
                    float VPGH = (Convert.ToSingle(PathGH) / factor100) - off300;

                    // Tilts and paths print with 2 decimals and magnetometer values with 4. Each
                    // value is right-aligned to its heading's width.
                    outFile.WriteLine(TX.ToString("F2").PadLeft(padTX) + separator + TY.ToString("F2").PadLeft(padTY) + separator + HX.ToString("F4").PadLeft(padHX) + separator + HY.ToString("F4").PadLeft(padHY) + separator + HZ.ToString("F4").PadLeft(padHZ) + separator + VPAB.ToString("F2").PadLeft(padVPAB) + separator + VPCD.ToString("F2").PadLeft(padVPCD) + separator + VPEF.ToString("F2").PadLeft(padVPEF) + separator + VPGH.ToString("F2").PadLeft(padVPGH) );
                }
                catch
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n Error occurred writing to file\r\n");
                    done = false;
                    break;
                }
            }

            return done;
        }

        //-----------------------------------------------
        // Main function to unpack FSI-3DACM ACM file
        //-----------------------------------------------
        private Boolean UnpackProfilesFromFSI3DACM(ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable)
        {
            // The count of bytes still to read in this profile. It starts from the length word at
            // the front of the header and drops by one reading size for each reading read.
            int numBytesLeft = 0;

            // 283 is exactly the sum of the field sizes that WriteHeader steps through, from
            // FILELEN at offset 0 to start at offsets 279 to 282.
            const int headerSize = 283;
            Byte[] header = new Byte[headerSize];

            try
            {
                inFile.Read(header, 0, headerSize);
                // The first 4 header bytes hold the length, the same value WriteHeader prints as
                // FILELEN.
                numBytesLeft = Converter.GetLong(header, 0);
                // The length counts the bytes after its own 4-byte word, so the other 279 header
                // bytes are subtracted. For example, a length of 1000 leaves 721 bytes of readings
                // plus the trailing 8-byte time record.
                numBytesLeft -= headerSize - 4;

                // ParseHeader writes the sample-rate line and stores the flag bytes. It must run
                // before the flag tests below, which would otherwise see the previous profile's
                // flags.
                ParseHeader(header, ref outFile, separator, humanreadable);
            }
            catch
            {
                if (humanreadable == true)
                    outFile.Write("\r\n Error occurred reading from file\r\n");
                return false;
            }

            Int32 rLength;
            int offset;
            Byte[] rawData;
            float HDNG;
            float TX;
            float TY;
            float HX;
            float HY;
            float HZ;
            float VPAB;
            float VPCD;
            float VPEF;
            float VPGH;
            byte Month;
            byte Day;
            byte Hour;
            byte Minute;
            byte Second;
            ushort Year;

            //
            // Check for flag settings that are not supported by this version of the unpacker
            //
            if (OP_FLAG1_UNSUPPORTED || OP_FLAG2_UNSUPPORTED || OP_FLAG3_UNSUPPORTED || OP_FLAG4_UNSUPPORTED || OP_FLAG5_UNSUPPORTED)
            {
                // A set bit in any unsupported mask stops the profile. In flag 1 only TIME (0x08)
                // and HDNG (0x20) are allowed, in flag 2 the VX, VY and VZ bits are rejected, any
                // flag 3 bit is rejected, in flag 4 AVSP and AVDR are rejected, and the flag 5
                // mask is zero.
                string errMsg = "  Error occurred reading from file\r\n  The data includes settings that are not supported by this version of the Unpacker\r\n  Contact RentaTor Research to see if a newer version is available\r\n";
                if (humanreadable == true)
                    outFile.Write( errMsg );
                LastError += errMsg;
                // The header dump is still written before this early return, so the rejected
                // settings can be read in the output.
                WriteHeader(outFile, header);
                return false;
            }

            //
            // Get the length of each compressed reading based on the options selected
            //
            rLength = 0;
            // The reading size is the sum of the enabled fields, in the same order they are
            // decoded below. For example, TIME, HDNG, TX and TY give 7 + 4 + 4 + 4 = 19 bytes, and
            // every supported field together gives 47 bytes.
            if (OP_FLAG1_TIME)
                rLength += 7;
            if (OP_FLAG1_HDNG)
                rLength += 4;
            if (OP_FLAG2_TX)
                rLength += 4;
            if (OP_FLAG2_TY)
                rLength += 4;
            if (OP_FLAG2_HX)
                rLength += 4;
            if (OP_FLAG2_HY)
                rLength += 4;
            if (OP_FLAG2_HZ)
                rLength += 4;
            if (OP_FLAG4_VPTH)
                rLength += 16;


            // Padding follows the same rule as in the 2D decoder: widths apply only with
            // human-readable output and a single-space separator.
            bool HumanReadable = humanreadable && (separator == " ");

            // A width of 22 fits the 19-character time text with room to spare. Tilts and heading
            // use 8 and the other values use 9.
            int padTime = (HumanReadable ? 22 : 1);
            int padHDNG = (HumanReadable ? 8 : 1);
            int padTX = (HumanReadable ? 8 : 1);
            int padTY = (HumanReadable ? 8 : 1);
            int padHX = (HumanReadable ? 9 : 1);
            int padHY = (HumanReadable ? 9 : 1);
            int padHZ = (HumanReadable ? 9 : 1);
            int padVPAB = (HumanReadable ? 9 : 1);
            int padVPCD = (HumanReadable ? 9 : 1);
            int padVPEF = (HumanReadable ? 9 : 1);
            int padVPGH = (HumanReadable ? 9 : 1);

            // Write headings
            if (humanreadable == true)
            {
                outFile.WriteLine("\r\n\r\n Profile " + profile.ToString("D1"));

                string headings = "";
                // The headings are built in the same order and under the same flags as the value
                // columns below, so each heading lines up with its column.
                if (OP_FLAG1_TIME)
                    headings += ("MM-DD-YYYY HH:MM:SS").PadLeft(padTime) + separator;
                if (OP_FLAG1_HDNG)
                    headings += "HDNG".PadLeft(padHDNG) + separator;
                if (OP_FLAG2_TX)
                    headings += "TX".PadLeft(padTX) + separator;
                if (OP_FLAG2_TY)
                    headings += "TY".PadLeft(padTY) + separator;
                if (OP_FLAG2_HX)
                    headings += "HX".PadLeft(padHX) + separator;
                if (OP_FLAG2_HY)
                    headings += "HY".PadLeft(padHY) + separator;
                if (OP_FLAG2_HZ)
                    headings += "HZ".PadLeft(padHZ) + separator;
                if (OP_FLAG4_VPTH)
                    headings += "VPAB".PadLeft(padVPAB) + separator + "VPCD".PadLeft(padVPCD) + separator + "VPEF".PadLeft(padVPEF) + separator + "VPGH".PadLeft(padVPGH);

                outFile.WriteLine("\r\n" + headings + "\r\n");
            }

            // With no field switched on a reading has no bytes, so the data cannot be stepped through
            if (rLength == 0 && numBytesLeft > 8)
            {
                if (humanreadable == true)
                    outFile.Write("\r\n Error occurred reading from file\r\n");
                // This is logged in LastError whether or not the text output is human-readable.
                LastError += "  Error reading from 3DACM file - no fields are switched on\r\n";
                return false;
            }

            // Process the data
            rawData = new Byte[rLength];
            // The done flag becomes true only at end of file or after the time record. Every
            // failure path breaks with it false.
            Boolean done = false;

            while (done == false)
            {
                // The end-of-file test comes before the byte-count test, so a file that ends early
                // still counts as success.
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n End of file reached\r\n");
                    done = true;
                    break;
                }

                // The last bytes of the profile hold the on/off times
                if (numBytesLeft <= 8)
                {
                    // Once 8 or fewer bytes are left, the next 8 bytes are read as the on and off
                    // times and the profile ends. For example, 46 bytes left with 19-byte readings
                    // gives two readings (46, then 27, then 8) and then the times.
                    try
                    {
                        Byte[] dateTimeData = new Byte[8];
                        inFile.Read(dateTimeData, 0, 8);
                        DateTime ACM_On = Converter.GetTime_t(dateTimeData, 0);
                        DateTime ACM_Off = Converter.GetTime_t(dateTimeData, 4);
                        if (humanreadable == true)
                        {
                            outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                            outFile.WriteLine("  ACM turned on at " + Converter.DateString(ACM_On));
                            outFile.WriteLine("  ACM turned off at " + Converter.DateString(ACM_Off));
                        }
                        Helper.SaveSensorTimes(gDstFolder, "ACM", profile, ACM_On, ACM_Off);
                    }
                    catch
                    {
                        if (humanreadable == true)
                            outFile.Write("\r\n Error occurred reading from file\r\n");
                    }
                    done = true;
                    break;
                }

                try
                {
                    // A single buffer of rLength bytes is reused for every reading.
                    inFile.Read(rawData, 0, rawData.Length);
                    // The count drops by the buffer length, the same rLength for every reading.
                    numBytesLeft -= rawData.Length;
                }
                catch
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n Error occurred reading from file\r\n");
                    done = false;
                    break;
                }

                // decode date-time and TX
                try
                {
                    // The offset starts again at 0 for each reading. All fields are zeroed so
                    // every variable is definitely assigned, even though only the enabled fields
                    // are written out.
                    offset = 0;

                    HDNG = TX = TY = 0;
                    Minute = Month = Day = Hour = Second = 0;
                    HX = HY = HZ = 0;
                    VPAB = VPCD = VPEF = VPGH = 0;
                    Year = 0;
                    if (OP_FLAG1_TIME)
                    {
                        // Time fields take one byte each, in the order hour, minute, second, month
                        // and day. The year follows as a 2-byte value in the machine's byte order,
                        // as BitConverter reads it.
                        Hour = rawData[offset + 0];    //Hour
                        Minute = rawData[offset + 1];  //Minute
                        Second = rawData[offset + 2];  //Second
                        Month = rawData[offset + 3];   //Month
                        Day = rawData[offset + 4];     //Day
                        Year = System.BitConverter.ToUInt16(rawData,offset+5);
                        offset += 7;
                    }
                    if (OP_FLAG1_HDNG)
                    {
                        // Each enabled value is a 4-byte float read with BitConverter at the
                        // current offset. Every read moves the offset forward by 4.
                        HDNG = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                    }
                    if (OP_FLAG2_TX)
                    {
                        TX = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                    }
                    if (OP_FLAG2_TY)
                    {
                        TY = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                    }
                    if (OP_FLAG2_HX)
                    {
                        HX = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                    }
                    if (OP_FLAG2_HY)
                    {
                        HY = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                    }
                    if (OP_FLAG2_HZ)
                    {
                        HZ = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                    }
                    if (OP_FLAG4_VPTH)
                    {
                        // The path block is always four floats in a row, AB, CD, EF and GH, so it
                        // takes 16 bytes.
                        VPAB = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                        VPCD = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                        VPEF = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                        VPGH = System.BitConverter.ToSingle(rawData, offset);
                        offset += 4;
                    }
                }
                catch
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n Error occurred reading from file\r\n");
                    done = false;
                    break;
                }

                try
                {
                    string headings = "";
                    string aTime   ="";
                    if (OP_FLAG1_TIME)
                    {
                        // The date text follows the month-day-year order of the heading
                        // "MM-DD-YYYY HH:MM:SS", and every part except the 4-digit year is
                        // zero-padded to 2 digits.
                        aTime = Month.ToString("D2") + "-" + Day.ToString("D2") + "-" + Year.ToString("D4") + " " + Hour.ToString("D2") + ":" + Minute.ToString("D2") + ":" + Second.ToString("D2");
                        headings += aTime.PadLeft(padTime) + separator;
                    }
                    if (OP_FLAG1_HDNG)
                        headings += HDNG.ToString("F2").PadLeft(padHDNG) + separator;
                    if (OP_FLAG2_TX)
                        headings += TX.ToString("F2").PadLeft(padTX) + separator;
                    if (OP_FLAG2_TY)
                        headings += TY.ToString("F2").PadLeft(padTY) + separator;
                    if (OP_FLAG2_HX)
                        headings += HX.ToString("F4").PadLeft(padHX) + separator;
                    if (OP_FLAG2_HY)
                        headings += HY.ToString("F4").PadLeft(padHY) + separator;
                    if (OP_FLAG2_HZ)
                        headings += HZ.ToString("F4").PadLeft(padHZ) + separator;
                    if (OP_FLAG4_VPTH)
                        headings += VPAB.ToString("F2").PadLeft(padVPAB) + separator + VPCD.ToString("F2").PadLeft(padVPCD) + separator + VPEF.ToString("F2").PadLeft(padVPEF) + separator + VPGH.ToString("F2").PadLeft(padVPGH);

                    // Despite its name, this variable holds one line of data values, not headings.
                    outFile.WriteLine(headings);
                }
                catch
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n Error occurred writing to file\r\n");
                    done = false;
                    break;
                }
            }

            // The header dump is appended after the readings on every exit from the loop, whether
            // the loop ended in success or failure.
            WriteHeader(outFile, header);
            return done;
        }

        /// <summary>
        /// Offset 63 is where SRate starts in the layout WriteHeader uses: after FILELEN 4,
        /// cal_date 3, ser_num 4, three 4-byte delay values, UserID 32, BaudRate 4 and InitValue 4
        /// bytes. The sample-rate line is written even when the output is not human-readable.
        /// </summary>
        private void ParseHeader(byte[] header, ref StreamWriter outFile, string separator, bool humanreadable)
        {
            // Try to pull out the sample rate
            try
            {
                double sampleRate = System.BitConverter.ToDouble(header, 63);
                outFile.WriteLine("Sample rate: " + sampleRate.ToString("F4") + " Hz");
            }
            catch
            {
                outFile.WriteLine("Sample rate could not be determined");
            }

            // 0x104 is 260, the offset WriteHeader reaches for op_flag1. The other six bytes
            // follow it in order, up to op_mode at 0x10A.
            op_flag1 = header[0x104];
            op_flag2 = header[0x105];
            op_flag3 = header[0x106];
            op_flag4 = header[0x107];
            op_flag5 = header[0x108];
            op_mode1 = header[0x109];
            op_mode = header[0x10A];
        }

        // Define FSI 3DACM setup flags
        private bool OP_FLAG1_AVN { get { return Convert.ToBoolean(op_flag1 & 0x01); } }
        /// <summary>
        /// Each property masks one bit of its stored flag byte. Convert.ToBoolean turns any nonzero
        /// result into true.
        /// </summary>
        private bool OP_FLAG1_AVE { get { return Convert.ToBoolean(op_flag1 & 0x02); } }
        private bool OP_FLAG1_ATLT { get { return Convert.ToBoolean(op_flag1 & 0x04); } }
        /// <summary>
        /// When this bit is set, every reading starts with 7 bytes of time: five single bytes and a
        /// 2-byte year.
        /// </summary>
        private bool OP_FLAG1_TIME { get { return Convert.ToBoolean(op_flag1 & 0x08); } }
        private bool OP_FLAG1_CTD { get { return Convert.ToBoolean(op_flag1 & 0x10); } }
        private bool OP_FLAG1_HDNG { get { return Convert.ToBoolean(op_flag1 & 0x20); } }
        private bool OP_FLAG1_BATT { get { return Convert.ToBoolean(op_flag1 & 0x40); } }
        private bool OP_FLAG1_AVU { get { return Convert.ToBoolean(op_flag1 & 0x80); } }

        private bool OP_FLAG2_VX { get { return Convert.ToBoolean(op_flag2 & 0x01); } }
        private bool OP_FLAG2_VY { get { return Convert.ToBoolean(op_flag2 & 0x02); } }
        private bool OP_FLAG2_VZ { get { return Convert.ToBoolean(op_flag2 & 0x04); } }
        /// <summary>
        /// The TX through HZ bits of flag 2 each add one 4-byte float to a reading, placed after
        /// the heading and in this bit order.
        /// </summary>
        private bool OP_FLAG2_TX { get { return Convert.ToBoolean(op_flag2 & 0x08); } }
        private bool OP_FLAG2_TY { get { return Convert.ToBoolean(op_flag2 & 0x10); } }
        private bool OP_FLAG2_HX { get { return Convert.ToBoolean(op_flag2 & 0x20); } }
        private bool OP_FLAG2_HY { get { return Convert.ToBoolean(op_flag2 & 0x40); } }
        private bool OP_FLAG2_HZ { get { return Convert.ToBoolean(op_flag2 & 0x80); } }

        private bool OP_FLAG3_VN { get { return Convert.ToBoolean(op_flag3 & 0x01); } }
        private bool OP_FLAG3_VE { get { return Convert.ToBoolean(op_flag3 & 0x02); } }
        private bool OP_FLAG3_STMP { get { return Convert.ToBoolean(op_flag3 & 0x04); } }
        private bool OP_FLAG3_SV { get { return Convert.ToBoolean(op_flag3 & 0x08); } }
        private bool OP_FLAG3_SPRE { get { return Convert.ToBoolean(op_flag3 & 0x10); } }
        private bool OP_FLAG3_AUX1 { get { return Convert.ToBoolean(op_flag3 & 0x20); } }
        private bool OP_FLAG3_AUX2 { get { return Convert.ToBoolean(op_flag3 & 0x40); } }
        private bool OP_FLAG3_VUP { get { return Convert.ToBoolean(op_flag3 & 0x80); } }

        private bool OP_FLAG4_TILT { get { return Convert.ToBoolean(op_flag4 & 0x01); } }
        private bool OP_FLAG4_COMP { get { return Convert.ToBoolean(op_flag4 & 0x02); } }
        /// <summary>
        /// When set, this bit adds the 16-byte block of four path floats at the end of each
        /// reading.
        /// </summary>
        private bool OP_FLAG4_VPTH { get { return Convert.ToBoolean(op_flag4 & 0x04); } }
        private bool OP_FLAG4_CDIR { get { return Convert.ToBoolean(op_flag4 & 0x00); } }
        private bool OP_FLAG4_AVSP { get { return Convert.ToBoolean(op_flag4 & 0x10); } }
        private bool OP_FLAG4_AVDR { get { return Convert.ToBoolean(op_flag4 & 0x20); } }
        private bool OP_FLAG4_BATT { get { return Convert.ToBoolean(op_flag4 & 0x00); } }
        private bool OP_FLAG4_ACSP { get { return Convert.ToBoolean(op_flag4 & 0x00); } }

        private bool OP_FLAG5_ID { get { return Convert.ToBoolean(op_flag5 & 0x01); } }
        private bool OP_FLAG5_ECHO { get { return Convert.ToBoolean(op_flag5 & 0x02); } }
        private bool OP_FLAG5_VBSE { get { return Convert.ToBoolean(op_flag5 & 0x04); } }
        private bool OP_FLAG5_KEYP { get { return Convert.ToBoolean(op_flag5 & 0x08); } }
        private bool OP_FLAG5_KS { get { return Convert.ToBoolean(op_flag5 & 0x10); } }
        private bool OP_FLAG5_LOG { get { return Convert.ToBoolean(op_flag5 & 0x20); } }
        private bool OP_FLAG5_SCOP { get { return Convert.ToBoolean(op_flag5 & 0x40); } }
        private bool OP_FLAG5_NU2 { get { return Convert.ToBoolean(op_flag5 & 0x80); } }

        /// <summary>
        /// Each mask gathers the bits of one flag byte that the 3D decoder cannot handle. Any
        /// overlap with the stored byte rejects the profile before any reading is decoded.
        /// </summary>
        private bool OP_FLAG1_UNSUPPORTED { get { return Convert.ToBoolean(op_flag1 & 0xD7); } }
        private bool OP_FLAG2_UNSUPPORTED { get { return Convert.ToBoolean(op_flag2 & 0x07); } }
        private bool OP_FLAG3_UNSUPPORTED { get { return Convert.ToBoolean(op_flag3 & 0xFF); } }
        private bool OP_FLAG4_UNSUPPORTED { get { return Convert.ToBoolean(op_flag4 & 0x30); } }
        private bool OP_FLAG5_UNSUPPORTED { get { return Convert.ToBoolean(op_flag5 & 0x00); } }

        /// <summary>
        /// Prints every header field by name. Each helper returns the offset just past the field it
        /// printed, so the call order alone defines the layout, and the last field ends at byte
        /// 283. Any exception replaces the rest of the dump with a single error line.
        /// </summary>
        private void WriteHeader(StreamWriter outFile, byte[] header)
        {
            try
            {
                outFile.WriteLine();
                outFile.WriteLine("ACM+ Header Contents:");
                outFile.WriteLine();
                int offset = 0;
                // Read with the same Converter.GetLong call that produces numBytesLeft in the 3D
                // decoder.
                offset = writeHeaderLong(outFile, "FILELEN", header, offset);
                offset = writeHeaderHex(outFile, "cal_date", header, offset, 3);
                offset = writeHeaderUInt(outFile, "ser_num", header, offset);
                offset = writeHeaderDlyType(outFile, "mux", header, offset);
                offset = writeHeaderDlyType(outFile, "wdly", header, offset);
                offset = writeHeaderDlyType(outFile, "mux2", header, offset);
                // Zero bytes inside the 32-byte field are dropped from the printed text.
                offset = writeHeaderStr(outFile, "UserID", header, offset, 32);
                offset = writeHeaderFloat(outFile, "BaudRate", header, offset);
                offset = writeHeaderInt(outFile, "InitValue", header, offset);
                // SRate occupies bytes 63 to 70, the same double that ParseHeader prints at the
                // top of the output.
                offset = writeHeaderDouble(outFile, "SRate", header, offset);
                offset = writeHeaderDouble(outFile, "Latitude", header, offset);
                offset = writeHeaderDouble(outFile, "Longitude", header, offset);
                offset = writeHeaderFloat(outFile, "abof", header, offset);
                offset = writeHeaderFloat(outFile, "cdof", header, offset);
                offset = writeHeaderFloat(outFile, "efof", header, offset);
                offset = writeHeaderFloat(outFile, "ghof", header, offset);
                offset = writeHeaderFloat(outFile, "absl", header, offset);
                offset = writeHeaderFloat(outFile, "cdsl", header, offset);
                offset = writeHeaderFloat(outFile, "efsl", header, offset);
                offset = writeHeaderFloat(outFile, "ghsl", header, offset);
                offset = writeHeaderFloat(outFile, "K1", header, offset);
                offset = writeHeaderFloat(outFile, "K2", header, offset);
                offset = writeHeaderFloat(outFile, "K3", header, offset);
                offset = writeHeaderFloat(outFile, "K4", header, offset);
                offset = writeHeaderFloat(outFile, "K5", header, offset);
                offset = writeHeaderFloat(outFile, "K6", header, offset);
                offset = writeHeaderFloat(outFile, "K7", header, offset);
                offset = writeHeaderFloat(outFile, "K8", header, offset);
                offset = writeHeaderFloat(outFile, "tilt_temp0", header, offset);
                offset = writeHeaderFloat(outFile, "K9", header, offset);
                offset = writeHeaderFloat(outFile, "sal", header, offset);
                offset = writeHeaderFloat(outFile, "dbar", header, offset);
                offset = writeHeaderFloat(outFile, "seatoff", header, offset);
                offset = writeHeaderFloat(outFile, "seatslp", header, offset);
                offset = writeHeaderFloat(outFile, "velscl", header, offset);
                offset = writeHeaderFloat(outFile, "zhx", header, offset);
                offset = writeHeaderFloat(outFile, "zhy", header, offset);
                offset = writeHeaderFloat(outFile, "zhz", header, offset);
                offset = writeHeaderFloat(outFile, "T11", header, offset);
                offset = writeHeaderFloat(outFile, "T21", header, offset);
                offset = writeHeaderFloat(outFile, "T31", header, offset);
                offset = writeHeaderFloat(outFile, "T12", header, offset);
                offset = writeHeaderFloat(outFile, "T22", header, offset);
                offset = writeHeaderFloat(outFile, "T32", header, offset);
                offset = writeHeaderFloat(outFile, "T13", header, offset);
                offset = writeHeaderFloat(outFile, "T23", header, offset);
                offset = writeHeaderFloat(outFile, "T33", header, offset);
                offset = writeHeaderFloat(outFile, "dex", header, offset);
                offset = writeHeaderFloat(outFile, "dey", header, offset);
                offset = writeHeaderFloat(outFile, "dez", header, offset);
                offset = writeHeaderInt(outFile, "aux_delay", header, offset);
                offset = writeHeaderHex(outFile, "avgintv", header, offset, 3);
                offset = writeHeaderHex(outFile, "intv", header, offset, 3);
                offset = writeHeaderHex(outFile, "on", header, offset, 3);
                offset = writeHeaderHex(outFile, "dly_strt", header, offset, 8);
                // Each name string holds eight 4-character names, one for each bit from lowest to
                // highest. For example, op_flag1 of 0x28 prints "28 :  TIME HDNG", because bit 3
                // maps to characters 12 to 15 and bit 5 to characters 20 to 23.
                offset = writeHeaderFlags(outFile, "op_flag1", header, offset, "AVN AVE ATLTTIMECTD HDNGBATTAVU ");
                offset = writeHeaderFlags(outFile, "op_flag2", header, offset, "VX  VY  VZ  TX  TY  HX  HY  HZ  ");
                offset = writeHeaderFlags(outFile, "op_flag3", header, offset, "VN  VE  STMPSV  SPREAUX1AUX2VUP ");
                offset = writeHeaderFlags(outFile, "op_flag4", header, offset, "TILTCOMPVPTHCDIRAVSPAVDRBATTACSP");
                offset = writeHeaderFlags(outFile, "op_flag5", header, offset, "ID  ECHOVBSEKEYPKS  LOG SCOPNU2 ");
                offset = writeHeaderFlags(outFile, "op_mode1", header, offset, "DLYDINTVONT INTVDLYTDLYSLOG AVG ");
                offset = writeHeaderFlags(outFile, "op_mode", header, offset, "B30 B12 B96 B192NRMLCOP CKS ADRO");
                // After the seven flag bytes at 260 to 266, version takes 7 bytes (267 to 273),
                // Declination 4, checksum 1, and start the last 4 bytes.
                offset = writeHeaderStr(outFile, "version", header, offset, 7);
                offset = writeHeaderFloat(outFile, "Declination", header, offset);
                offset = writeHeaderHex(outFile, "checksum", header, offset, 1);
                offset = writeHeaderStr(outFile, "start", header, offset, 4);
            }
            catch
            {
                outFile.WriteLine("ERROR WRITING HEADER");
            }
        }

        /// <summary>
        /// Writes one line made of the tag padded on the right to 12 characters, then ": ", then
        /// val. For example, the sample rate prints as "SRate       : " followed by its value to 4
        /// decimals.
        /// </summary>
        private void writeHeaderItem(StreamWriter outFile, string tag, byte[] src, int offs, int len, string val)
        {
            string byteHex = "";
            const int maxHexLen = 8;
            if (len > maxHexLen)
                len = maxHexLen;
            for (int i = 0; i < len; i++)
                byteHex += src[offs + i].ToString("X2") + " ";

            outFile.WriteLine(tag.PadRight(12) + ": " + val);
        }

        /// <summary>
        /// Prints each byte as two hex digits followed by a space. For example, bytes 01 and 0A
        /// print as "01 0A ".
        /// </summary>
        private int writeHeaderHex(StreamWriter outFile, string tag, byte[] src, int offs, int len)
        {
            string toPrint = "";
            for (int i = 0; i < len; i++)
                toPrint += src[offs + i].ToString("X2") + " ";

            writeHeaderItem(outFile, tag, src, offs, len, toPrint);
            return offs + len;
        }

        /// <summary>
        /// Each byte is cast straight to a char, so the bytes are read as single-byte characters,
        /// and zero bytes are skipped instead of ending the text.
        /// </summary>
        private int writeHeaderStr(StreamWriter outFile, string tag, byte[] src, int offs, int len)
        {
            string toPrint = "";
            for (int i = 0; i < len; i++)
            {
                char c = (char)src[offs + i];
                if (c != 0)
                    toPrint = toPrint + c;
            }
            writeHeaderItem(outFile, tag, src, offs, len, toPrint);
            return offs + len;
        }

        /// <summary>
        /// BitConverter reads the 4 bytes in the machine's byte order, which can differ from the
        /// Converter helper used for FILELEN.
        /// </summary>
        private int writeHeaderInt(StreamWriter outFile, string tag, byte[] src, int offs)
        {
            Int32 val = BitConverter.ToInt32(src, offs);
            writeHeaderItem(outFile, tag, src, offs, 4, val.ToString("D1"));
            return offs + 4;
        }

        private int writeHeaderUInt(StreamWriter outFile, string tag, byte[] src, int offs)
        {
            UInt32 val = BitConverter.ToUInt32(src, offs);
            writeHeaderItem(outFile, tag, src, offs, 4, val.ToString("D1"));
            return offs + 4;
        }

        /// <summary>
        /// Uses the same Converter.GetLong that gives the 3D decoder its byte count, so FILELEN
        /// prints the value that decoder started from.
        /// </summary>
        private int writeHeaderLong(StreamWriter outFile, string tag, byte[] src, int offs)
        {
            int val = Converter.GetLong(src, offs);
            writeHeaderItem(outFile, tag, src, offs, 4, val.ToString("D1"));
            return offs + 4;
        }

        private int writeHeaderFloat(StreamWriter outFile, string tag, byte[] src, int offs)
        {
            Single val = BitConverter.ToSingle(src, offs);
            writeHeaderItem(outFile, tag, src, offs, 4, val.ToString("F4"));
            return offs + 4;
        }

        private int writeHeaderDouble(StreamWriter outFile, string tag, byte[] src, int offs)
        {
            double val = BitConverter.ToDouble(src, offs);
            writeHeaderItem(outFile, tag, src, offs, 8, val.ToString("F4"));
            return offs + 8;
        }

        /// <summary>
        /// A delay-type field is printed as a plain 4-byte signed integer.
        /// </summary>
        private int writeHeaderDlyType(StreamWriter outFile, string tag, byte[] src, int offs)
        {
            return writeHeaderInt(outFile, tag, src, offs);
        }

        /// <summary>
        /// Prints the flag byte in hex, then the name of each set bit from lowest to highest. A
        /// byte of 0 prints only its hex digits.
        /// </summary>
        private int writeHeaderFlags(StreamWriter outFile, string tag, byte[] src, int offs, string flags)
        {
            byte op_flg = src[offs];
            string toPrint = op_flg.ToString("X2") + " : ";
            if (Convert.ToBoolean(op_flg & 0x01))
                toPrint = toPrint + " " + flags.Substring(0, 4);
            if (Convert.ToBoolean(op_flg & 0x02))
                toPrint = toPrint + " " + flags.Substring(4, 4);
            if (Convert.ToBoolean(op_flg & 0x04))
                toPrint = toPrint + " " + flags.Substring(8, 4);
            if (Convert.ToBoolean(op_flg & 0x08))
                toPrint = toPrint + " " + flags.Substring(12, 4);
            if (Convert.ToBoolean(op_flg & 0x10))
                toPrint = toPrint + " " + flags.Substring(16, 4);
            if (Convert.ToBoolean(op_flg & 0x20))
                toPrint = toPrint + " " + flags.Substring(20, 4);
            if (Convert.ToBoolean(op_flg & 0x40))
                toPrint = toPrint + " " + flags.Substring(24, 4);
            if (Convert.ToBoolean(op_flg & 0x80))
                toPrint = toPrint + " " + flags.Substring(28, 4);
            writeHeaderItem(outFile, tag, src, offs, 1, toPrint);
            return offs + 1;
        }

        private Boolean UnpackProfilesFromNobskaMavs(ref FileStream inFile, ref StreamWriter outFile, ref FileStream binFile, int profile, string separator, bool humanreadable)
        {
            // Writes a trace of the profile number to the console on every call, whatever the
            // output settings are.
            Console.WriteLine("UnpackProfilesFromNobskaMavs(profile=" + profile.ToString("D1"));

            // Get the sample length
            Int16 totLength;
            Byte[] totLengthBuffer;

            try
            {
                // Four bytes are consumed, but only the first 2 are decoded as the sample length.
                totLengthBuffer = new Byte[4];
                inFile.Read(totLengthBuffer, 0, 4);
                totLength = Converter.GetShort(totLengthBuffer, 0);
            }
            catch
            {
                if (humanreadable == true)
                    outFile.WriteLine("\r\n Error occurred reading from file");
                return false;
            }

            try
            {
                // A length of 26 selects the T0 presets and any other length selects P0. The
                // per-sample read below still uses the length word itself, not the preset's size.
                if (totLength == MAVS_DEPLOY_STRUCT.MAVS41T0_SAMPLESIZE)
                {
                    MAVS_Deploy.SetMAVS41T0();
                    MAVS_Config.SetMAVS41T0();
                }
                else
                {
                    MAVS_Deploy.SetMAVS41P0();
                    MAVS_Config.SetMAVS41P0();
                }
            }
            catch
            {
                if (humanreadable == true)
                    outFile.WriteLine("\r\n Error occurred initializing conversion");
                return false;
            }

            // The widths must be set before WriteHeaders and UnpackMAVS run, because both read the
            // shared pad fields.
            SetPadding(separator, humanreadable);


            // Write headings
            try
            {
                if (humanreadable == true)
                {
                    outFile.WriteLine("\r\n\r\n Profile " + profile.ToString("D1"));
                    WriteHeaders(ref outFile, separator);
                }
            }
            catch
            {
                if (humanreadable == true)
                    outFile.WriteLine("\r\n Error occurred writing to file");
                return false;
            }

            // Process the data
            try
            {
                // A negative length word makes this allocation throw, and the outer catch then
                // returns failure.
                Byte[] bdata = new Byte[totLength];
                while (true)
                {
                    // Reaching the end of the file before the all-0xFF record still counts as
                    // success.
                    if (inFile.Position == inFile.Length)
                    {
                        if (humanreadable == true)
                            outFile.WriteLine("\r\n End of file reached");
                        return true;
                    }

                    // Read the sample from the profile
                    try
                    {
                        // The sample is read one byte at a time into a buffer reused for every
                        // sample.
                        for (Int16 i = 0; i < totLength; i++)
                        {
                            inFile.Read(bdata, i, 1);
                        }
                    }
                    catch
                    {
                        if (humanreadable == true)
                            outFile.WriteLine("\r\n Error occurred reading from file");
                        return false;
                    }

                    // Check if the bytes are all 0xFF, if so, it's the date/time record at the end of the file,
                    // so don't try to unpack it as normal sensor data.
                    bool notAllFF = false;
                    // A single byte that is not 0xFF is enough to treat the sample as data. Only a
                    // sample made entirely of 0xFF bytes is taken as the end marker.
                    for (Int16 i = 0; i < totLength; i++)
                    {
                        if (bdata[i] != 0xFF)
                        {
                            notAllFF = true;
                        }
                    }

                    if (notAllFF)
                    {
                        // Write the binary data to a file
                        try
                        {
                            // The raw sample is copied to the binary file before it is decoded, so
                            // a decoding failure still leaves that sample in the .BIN output.
                            binFile.Write(bdata, 0, totLength);
                        }
                        catch
                        {
                            if (humanreadable == true)
                                outFile.WriteLine("\r\n Error occurred writing to binary file");
                            return false;
                        }

                        // Process the binary data
                        try
                        {
                            // UnpackMAVS writes exactly one text line per sample, laid out by the
                            // current presets.
                            UnpackMAVS(ref bdata, ref outFile, humanreadable, separator);
                        }
                        catch
                        {
                            if (humanreadable == true)
                                outFile.WriteLine("\r\n Error occurred writing to binary file");
                            return false;
                        }
                    }
                    else
                    {
                        // This should be the last time record in the MAVS file
                        try
                        {
                            // The 8 bytes after the all-0xFF sample hold the on time at offset 0
                            // and the off time at offset 4.
                            Byte[] lbdata = new Byte[8];
                            inFile.Read(lbdata, 0, 8);
                            DateTime ACM_On = Converter.GetTime_t(lbdata, 0);
                            DateTime ACM_Off = Converter.GetTime_t(lbdata, 4);
                            if (humanreadable == true)
                            {
                                outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                                outFile.WriteLine("  ACM turned on at " + Converter.DateString(ACM_On));
                                outFile.WriteLine("  ACM turned off at " + Converter.DateString(ACM_Off));
                            }
                            Helper.SaveSensorTimes(gDstFolder, "ACM", profile, ACM_On, ACM_Off);
                        }
                        catch
                        {
                            if (humanreadable == true)
                                outFile.WriteLine("\r\n Error occurred reading from file");
                            return false;
                        }
                        // The time record ends the profile, and the input is left at the first
                        // byte after it.
                        return true;
                    }
                }
            }
            catch
            {
                if (humanreadable == true)
                    outFile.WriteLine("\r\n Error unpacking MAVS ACM file");
                return false;
            }
        }

        /// <summary>
        /// Builds the column-heading line. Its blocks follow the same presets and order as
        /// UnpackMAVS, and it never writes headings for thermistor or pressure because those values
        /// are not output. For the P0 preset the headings are pth0 to pth3, MX, MY, MZ, P and R.
        /// </summary>
        private void WriteHeaders(ref StreamWriter outFile, string separator)
        {
            bool prevOutput = false;
            StringBuilder sb = new StringBuilder(256);

            if (MAVS_Deploy.StoreTime || MAVS_Deploy.StoreFractionalTime)
            {
                if (prevOutput == true)
                    sb.Append(separator);
                prevOutput = true;
            }

            // Paths are written when raw paths are stored or when no frame transform applies, the
            // same test UnpackMAVS uses before reading them.
            if (MAVS_Deploy.StoreRawPaths || MAVS_Deploy.FRAME == MAVS_DEPLOY_STRUCT.NO_FRAME)
            {
                if (prevOutput == true)
                    sb.Append(separator);
                sb.Append(("pth0").PadLeft(padPATH) + separator + ("pth1").PadLeft(padPATH) + separator + ("pth2").PadLeft(padPATH) + separator + ("pth3").PadLeft(padPATH));
                prevOutput = true;
            }

            if (MAVS_Deploy.FRAME != MAVS_DEPLOY_STRUCT.NO_FRAME)
            {
                if (prevOutput == true)
                    sb.Append(separator);
                sb.Append(("V0").PadLeft(padV0) + separator + ("V1").PadLeft(padV1) + separator + ("V2").PadLeft(padV2));
                prevOutput = true;
            }

            if (MAVS_Config.Compass)
            {
                if (prevOutput == true)
                    sb.Append(separator);
                sb.Append(("MX").PadLeft(padMX) + separator + ("MY").PadLeft(padMY) + separator + ("MZ").PadLeft(padMZ));
                prevOutput = true;
            }

            if (MAVS_Config.Tilt)
            {
                if (prevOutput == true)
                    sb.Append(separator);
                sb.Append(("P").PadLeft(padP) + separator + ("R").PadLeft(padR));
                prevOutput = true;
            }

            if (MAVS_Config.RateGyros)
            {
                if (prevOutput == true)
                    sb.Append(separator);
                sb.Append(("XG").PadLeft(padXG) + separator + ("YG").PadLeft(padYG) + separator + ("ZG").PadLeft(padZG) + separator + ("XA").PadLeft(padXA) + separator + ("YA").PadLeft(padYA) + separator + ("ZA").PadLeft(padZA));
                prevOutput = true;
            }

            // The line is written even when every block is off, in which case it is empty.
            outFile.WriteLine(Convert.ToString(sb));
            sb.Length = 0;
            sb = null;
        }

        /// <summary>
        /// Decodes one sample buffer in a fixed block order: time, paths, velocities, thermistor,
        /// pressure, compass, tilt and gyros. Each present block moves the offset forward by its
        /// size, and any block missing from the presets must also be missing from the sample bytes,
        /// or every later field is read from the wrong place.
        /// </summary>
        private void UnpackMAVS(ref Byte[] bdata, ref StreamWriter outFile, bool humanreadable, string separator)
        {
            bool prevOutput = false;
            StringBuilder sb = new StringBuilder(256);
            int offset = 0;

            Int16[] raw_path = new Int16[4];
            Int16[] raw_v = new Int16[3];
            Int16 raw_TH, raw_P, raw_MX, raw_MY, raw_MZ, raw_TX, raw_TY, raw_TZ, raw_AX, raw_AY, raw_AZ;

            // For example, a V_scale of 0.0028033 gives 0.0056066 for paths and 0.0112132 for
            // velocities.
            float v_scale_factor = (MAVS_Config.V_scale * 2);
            float v_scale_asl = (MAVS_Config.V_scale * 4);

            if (MAVS_Deploy.StoreTime || MAVS_Deploy.StoreFractionalTime)
            {
                // The 4 time bytes are skipped, and nothing is written for them.
                offset += 4;
            }

            if (MAVS_Deploy.StoreRawPaths || MAVS_Deploy.FRAME == MAVS_DEPLOY_STRUCT.NO_FRAME)
            {
                if (prevOutput == true)
                    sb.Append(separator);

                // The four path words are read as signed 16-bit values, one after another.
                raw_path[0] = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_path[1] = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_path[2] = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_path[3] = Converter.GetShort(bdata, offset);
                offset += 2;

                switch (MAVS_Deploy.PathUnits)
                {
                    case 'D':  //decimal counts
                        sb.Append(raw_path[0].ToString("D1").PadLeft(padPATH) + separator +
                                  raw_path[1].ToString("D1").PadLeft(padPATH) + separator +
                                  raw_path[2].ToString("D1").PadLeft(padPATH) + separator +
                                  raw_path[3].ToString("D1").PadLeft(padPATH));
                        break;
                    case 'S':  // Signed decimal values
                        // For example, a raw path of −500 gives −500 × 0.0056066 = −2.8033, which
                        // prints as "-2.8".
                        float fpath0 = v_scale_factor * Convert.ToSingle(raw_path[0]);
                        float fpath1 = v_scale_factor * Convert.ToSingle(raw_path[1]);
                        float fpath2 = v_scale_factor * Convert.ToSingle(raw_path[2]);
                        float fpath3 = v_scale_factor * Convert.ToSingle(raw_path[3]);
                        sb.Append(fpath0.ToString("F1").PadLeft(padPATH) + separator +
                                  fpath1.ToString("F1").PadLeft(padPATH) + separator +
                                  fpath2.ToString("F1").PadLeft(padPATH) + separator +
                                  fpath3.ToString("F1").PadLeft(padPATH));
                        break;
                    default:  // Hexidecimal values
                        // The X4 format on an Int16 writes its 16-bit two's-complement pattern, so
                        // −1 prints as "FFFF".
                        sb.Append(raw_path[0].ToString("X4").PadLeft(padPATH) + separator +
                                  raw_path[1].ToString("X4").PadLeft(padPATH) + separator +
                                  raw_path[2].ToString("X4").PadLeft(padPATH) + separator +
                                  raw_path[3].ToString("X4").PadLeft(padPATH));
                        break;
                }
                prevOutput = true;
            }

            if (MAVS_Deploy.FRAME != MAVS_DEPLOY_STRUCT.NO_FRAME)
            {
                // The three velocity words are decoded only when a frame transform is selected.
                // Both presets set NO_FRAME, so they never reach this block.
                float[] fv = new float[3];
                raw_v[0] = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_v[1] = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_v[2] = Converter.GetShort(bdata, offset);
                offset += 2;

                // Check if the value is 0x8000 == -32768, indicating a bad value
                if ((ushort)raw_v[0] == 0x8000)
                {
                    // 999 in every component marks a bad velocity. With the R_THETA_W frame the
                    // direction column is set to 0 instead.
                    fv[0] = fv[1] = fv[2] = 999.0f;

                    // For bad velocities, only set the speed, default the direction to 0
                    if (MAVS_Deploy.FRAME == MAVS_DEPLOY_STRUCT.R_THETA_W)
                    {
                        fv[1] = 0.0f;
                    }
                }
                else
                {
                    fv[0] = Convert.ToSingle(raw_v[0]) * v_scale_asl;
                    fv[1] = Convert.ToSingle(raw_v[1]) * v_scale_asl;
                    fv[2] = Convert.ToSingle(raw_v[2]) * v_scale_asl;

                    // R_THETA_W conversion
                    if (MAVS_Deploy.FRAME == MAVS_DEPLOY_STRUCT.R_THETA_W)
                    {
                        // The magnitude is the length of the full three-component vector, vertical
                        // part included.
                        float rthetaw_v = (float)Math.Sqrt(fv[0] * fv[0] + fv[1] * fv[1] + fv[2] * fv[2]);

                        // This is done on asl_v, not the unscaled version...
                        float rthetaw_theta = (float)(-Math.Atan2(-fv[0], fv[1]) * 57.29577951308232);
                        if (rthetaw_theta < 0.0f)
                            rthetaw_theta = 360.0f + rthetaw_theta;

                        fv[0] = rthetaw_v;
                        fv[1] = rthetaw_theta;
                    }
                }

                if (prevOutput == true)
                    sb.Append(separator);

                if (MAVS_Deploy.FRAME == MAVS_DEPLOY_STRUCT.R_THETA_W)
                {
                    // In this frame the direction prints with no decimals, while magnitude and
                    // vertical keep 1 decimal.
                    sb.Append(fv[0].ToString("F1").PadLeft(padV0) + separator +
                        fv[1].ToString("F0").PadLeft(padV1) + separator +
                        fv[2].ToString("F1").PadLeft(padV2));
                }
                else
                {
                    sb.Append(fv[0].ToString("F1").PadLeft(padV0) + separator +
                        fv[1].ToString("F1").PadLeft(padV1) + separator +
                        fv[2].ToString("F1").PadLeft(padV2));
                }
                prevOutput = true;
            }

            // Skip thermistor and pressure if they exist
            if (MAVS_Config.Thermistor)
            {
                // The thermistor and pressure words are read only to move the offset past them.
                // Their values are never written out.
                raw_TH = Converter.GetShort(bdata, offset);
                offset += 2;
            }
            if (MAVS_Config.Pressure)
            {
                raw_P = Converter.GetShort(bdata, offset);
                offset += 2;
            }

            // Write compass data if it's available
            if (MAVS_Config.Compass)
            {
                raw_MX = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_MY = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_MZ = Converter.GetShort(bdata, offset);
                offset += 2;

                // Normalize compass vectors
                float fMX = Convert.ToSingle(raw_MX);
                float fMY = Convert.ToSingle(raw_MY);
                float fMZ = Convert.ToSingle(raw_MZ);
                // The output is the unit vector, each component divided by the vector's length.
                // For example, raw (300, 400, 0) gives a length of 500 and prints 0.60, 0.80 and
                // 0.00.
                float vecLen = (float)Math.Sqrt(fMX * fMX + fMY * fMY + fMZ * fMZ);
                if (vecLen != 0.0f)
                {
                    if (prevOutput == true)
                        sb.Append(separator);

                    float fX = fMX / vecLen;
                    float fY = fMY / vecLen;
                    float fZ = fMZ / vecLen;
                    sb.Append(fX.ToString("F2").PadLeft(padMX) + separator + fY.ToString("F2").PadLeft(padMY) + separator + fZ.ToString("F2").PadLeft(padMZ));
                    prevOutput = true;
                }
                else
                {
                    // A zero-length vector cannot be normalized, so all three columns print
                    // −999.00.
                    if (prevOutput == true)
                        sb.Append(separator);
                    float fX = -999.0f;
                    float fY = -999.0f;
                    float fZ = -999.0f;
                    sb.Append(fX.ToString("F2").PadLeft(padMX) + separator + fY.ToString("F2").PadLeft(padMY) + separator + fZ.ToString("F2").PadLeft(padMZ));
                    prevOutput = true;
                }
            }

            // Write tilt data if it's available
            if (MAVS_Config.Tilt)
            {
                const double TA = 5.0;   // Max out put and not expected max reading.
                const double myRad2Deg = (180.0 / Math.PI);
                const double TAdiv = TA * 2.0;

                // The Y tilt word comes before the X word in the sample, and this read order
                // follows that.
                raw_TY = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_TX = Converter.GetShort(bdata, offset);
                offset += 2;

                double atilty = Convert.ToDouble(raw_TY);
                double atiltx = Convert.ToDouble(raw_TX);

                // Each count is scaled, then divided by 5 and by 10, and passed through the
                // arcsine. For example, a raw TY of 1000 with a scale of 0.01221 gives 0.2442,
                // which is about 14.13°, so p prints as −14.1.
                double p = -myRad2Deg * Math.Asin((atilty * MAVS_Config.TY_scale / TA / TAdiv));
                if (MAVS_Config.SensorOrientation == MAVS_CONFIG_STRUCT.UP)
                    p = -p;
                double r = -myRad2Deg * Math.Asin((atiltx * MAVS_Config.TX_scale / TA / TAdiv));

                // Write output file
                if (prevOutput == true)
                    sb.Append(separator);

                sb.Append(p.ToString("F1").PadLeft(padP) + separator + r.ToString("F1").PadLeft(padR));
                prevOutput = true;
            }

            // Write rate gyros if it's available
            if (MAVS_Config.RateGyros)
            {
                const float RATEGYROSCALE = (0.03663f);  //   2.7505(4.81)^2(2pi/360) = 0.03663
                const float ACCELSCALE = (2.522f);       // 1.22(9.81)^2/4000 = 2.522

                raw_TX = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_TY = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_TZ = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_AX = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_AY = Converter.GetShort(bdata, offset);
                offset += 2;
                raw_AZ = Converter.GetShort(bdata, offset);
                offset += 2;

                // The × 4 and ÷ 4 cancel, so each rate is count × 0.03663. For example, a count of
                // 100 gives 3.66300.
                float fg1 = Convert.ToSingle(raw_TX) * 4.0f * RATEGYROSCALE / 4.0f;
                float fg2 = Convert.ToSingle(raw_TY) * 4.0f * RATEGYROSCALE / 4.0f;
                float fg3 = Convert.ToSingle(raw_TZ) * 4.0f * RATEGYROSCALE / 4.0f;
                // Each acceleration is count × 4 × 2.522 / 4000, which is count × 0.002522. For
                // example, a count of 1000 gives 2.522000.
                float fx1 = Convert.ToSingle(raw_AX) * 4.0f * ACCELSCALE / 4000.0f;
                float fx2 = Convert.ToSingle(raw_AY) * 4.0f * ACCELSCALE / 4000.0f;
                float fx3 = Convert.ToSingle(raw_AZ) * 4.0f * ACCELSCALE / 4000.0f;

                // Write output file
                if (prevOutput == true)
                    sb.Append(separator);

                sb.Append(fg1.ToString("F5").PadLeft(padXG) + separator + fg2.ToString("F5").PadLeft(padYG) + separator + fg3.ToString("F5").PadLeft(padZG) + separator + fx1.ToString("F6").PadLeft(padXA) + separator + fx2.ToString("F6").PadLeft(padYA) + separator + fx3.ToString("F6").PadLeft(padZA));
                prevOutput = true;
            }

            outFile.WriteLine(Convert.ToString(sb));
            sb.Length = 0;
            sb = null;
        }

        /// <summary>
        /// Sets the shared widths for the Nobska headings and values. Without a single-space
        /// separator and human-readable output, every width is 1, which leaves non-empty values
        /// unpadded.
        /// </summary>
        public void SetPadding(string separator, bool humanreadable)
        {
            bool HumanReadable = humanreadable && (separator == " ");

            padPATH = (HumanReadable ? 8 : 1);
            padV0 = (HumanReadable ? 8 : 1);
            padV1 = (HumanReadable ? 8 : 1);
            padV2 = (HumanReadable ? 8 : 1);
            padMX = (HumanReadable ? 8 : 1);
            padMY = (HumanReadable ? 8 : 1);
            padMZ = (HumanReadable ? 8 : 1);
            padP = (HumanReadable ? 7 : 1);
            padR = (HumanReadable ? 7 : 1);
            padXG = padYG = padZG = (HumanReadable ? 17 : 1);
            padXA = padYA = padZA = (HumanReadable ? 17 : 1);
        }


        // -----------------------------------------------
        // RDI Routines
        // -----------------------------------------------
        private Boolean UnpackProfilesFromRDIDVS(ref FileStream inFile, ref FileStream outFile, int profile, string separator, bool humanreadable)
        {
            // The 1024-byte buffer serves both the 4-byte count and every copy chunk.
            Byte[] rawData = new Byte[1024];

            inFile.Read(rawData, 0, 4);
            // The first 4 bytes give how many data bytes this profile holds. Those bytes are
            // copied as they are, without being decoded.
            int numBytesLeft = Converter.GetLong(rawData, 0);

            LastError = LastError + "Unpacking " + numBytesLeft.ToString("D1") + " bytes from RDI DVS file\r\n";

            Boolean isEOF = false;

            // The bytes are copied in pieces of at most 1024. For example, 2500 bytes go out as
            // 1024, 1024 and 452. A count of zero or less skips the copy and goes straight to the
            // times.
            while (isEOF == false && numBytesLeft > 0)
            {
                // If the file ends before the count runs out, isEOF is set, which skips the time
                // read and makes the method return failure.
                if (inFile.Position == inFile.Length)
                {
                    isEOF = true;
                    break;
                }

                int chunkSize = (numBytesLeft > 1024 ? 1024 : numBytesLeft);

                inFile.Read(rawData, 0, chunkSize);
                outFile.Write(rawData, 0, chunkSize);

                numBytesLeft -= chunkSize;
            }

            // Read start time and end time
            if (isEOF == false)
            {
                // The 8 bytes right after the data hold the on and off times, which are saved but
                // not written to the binary output.
                Byte[] dateTimeData = new Byte[8];
                inFile.Read(dateTimeData, 0, 8);
                DateTime ACM_On = Converter.GetTime_t(dateTimeData, 0);
                DateTime ACM_Off = Converter.GetTime_t(dateTimeData, 4);
                Helper.SaveSensorTimes(gDstFolder, "ACM", profile, ACM_On, ACM_Off);
            }

            // Success means the whole byte count was copied before the file ended.
            return !isEOF;
        }

        //---------------------------------------------------
        // AquaDopp Routines
        //---------------------------------------------------
        private Boolean UnpackProfilesFromAquaDopp(ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable)
        {
            // The buffer is 2048 bytes, so a record size above that makes the read below throw.
            Byte[] rawData = new Byte[2048];
            AQUADOPP_BINARY_RECORD ad = new AQUADOPP_BINARY_RECORD();
            int recordSize;
            StringBuilder sb = new StringBuilder(512);

            bool HumanReadable = humanreadable && (separator == " ");
            // Widths follow the usual rule: they apply only with human-readable output and a
            // single-space separator.
            int padTime = (HumanReadable ? 9 : 1);
            int padV = (HumanReadable ? 9 : 1);
            int padT = (HumanReadable ? 9 : 1);
            int padCmp = (HumanReadable ? 9 : 1);
            int padP = (HumanReadable ? 9 : 1);
            int padR = (HumanReadable ? 9 : 1);
            int padM = (HumanReadable ? 9 : 1);
            int padVel = (HumanReadable ? 5 : 1);
            int padAmp = (HumanReadable ? 3 : 1);

            // Write file header
            if (humanreadable == true)
            {
                sb.Length = 0;
                outFile.WriteLine();
                outFile.WriteLine();
                outFile.WriteLine(" Profile " + profile.ToString("D1"));
                outFile.WriteLine();
                sb.Append("HH:MM:SS".PadLeft(padTime) + separator);
                sb.Append("Volts".PadLeft(padV) + separator);
                sb.Append("TmpC".PadLeft(padT) + separator);
                sb.Append("Heading".PadLeft(padCmp) + separator);
                sb.Append("Pitch".PadLeft(padP) + separator);
                sb.Append("Roll".PadLeft(padR) + separator);
                sb.Append("Meters".PadLeft(padM));
                outFile.WriteLine(Convert.ToString(sb));
                outFile.WriteLine();
            }

            // Read the record size
            inFile.Read(rawData, 0, 2);
            // The record size comes from the first 2 bytes of the profile, and every record read
            // below uses this one size.
            recordSize = Converter.GetShort(rawData, 0);

            // Start reading through the data file
            Boolean IsEOF = false;
            Boolean IsError = false;

            while (IsEOF == false)
            {
                // Unlike the FSI decoders, reaching the end of the file here counts as failure,
                // because IsError is set.
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n End of file reached\r\n");
                    IsEOF = true;
                    IsError = true;
                    break;
                }

                // Read in the next data record
                inFile.Read(rawData, 0, recordSize);
                // The record's fixed fields are decoded, and its RecordSize gives the offset where
                // the per-cell data starts: byte 54 for a complete decode.
                ad.FromByteArray(ref rawData);

                // Output data in specified format
                sb.Length = 0;
                sb.Append((ad.Hour.ToString("D2") + ":" + ad.Minute.ToString("D2") + ":" + ad.Second.ToString("D2")).PadLeft(padTime) + separator);
                sb.Append(ad.Battery.ToString("F1").PadLeft(padV) + separator);
                sb.Append(ad.Temperature.ToString("F1").PadLeft(padT) + separator);
                sb.Append(ad.Heading.ToString("F1").PadLeft(padCmp) + separator);
                sb.Append(ad.Pitch.ToString("F1").PadLeft(padP) + separator);
                sb.Append(ad.Roll.ToString("F1").PadLeft(padR) + separator);
                sb.Append(ad.Pressure.ToString("F1").PadLeft(padM));
                outFile.WriteLine(Convert.ToString(sb));

                // Process the rest of the data
                int v = ad.RecordSize;

                // The data arrays are grouped by beam. Each block holds every cell of beam 0, then
                // every cell of beam 1, and so on. For example, 3 beams and 10 cells give 30
                // velocities (60 bytes), a 2-byte checksum, 30 amplitudes and 30 correlations.
                int ncols = ad.Beams * ad.Cells;
                short[] vel = new short[ncols];
                sbyte[] amp = new sbyte[ncols];
                sbyte[] cor = new sbyte[ncols];

                int j;

                for (j = 0; j < ncols; j++)
                {
                    vel[j] = Converter.GetLittleEndianShort(rawData, v);
                    v += 2;
                }
                // The 2 checksum bytes between the velocity and amplitude blocks are skipped
                // without being checked.
                v += 2; /* skip checksum in processing */

                for (j = 0; j < ncols; j++)
                {
                    amp[j] = (sbyte)rawData[v++];
                }

                for (j = 0; j < ncols; j++)
                {
                    cor[j] = (sbyte)rawData[v++];
                }

                if (humanreadable == true)
                {
                    outFile.WriteLine();
                    sb.Length = 0;
                    sb.Append("Bin".PadLeft(padAmp));

                    for (j = 0; j < ad.Beams; j++)
                    {
                        sb.Append(separator + ("Vel" + (j + 1).ToString("D1")).PadLeft(padVel));
                    }
                    for (j = 0; j < ad.Beams; j++)
                    {
                        sb.Append(separator + ("Amp" + (j + 1).ToString("D1")).PadLeft(padVel));
                    }
                    for (j = 0; j < ad.Beams; j++)
                    {
                        sb.Append(separator + ("Cor" + (j + 1).ToString("D1")).PadLeft(padVel));
                    }
                    outFile.WriteLine(Convert.ToString(sb));
                }

                int i;
                // Each output row is one cell, and each beam contributes a velocity, an amplitude
                // and a correlation column.
                for (i = 0; i < ad.Cells; i++)
                {
                    sb.Length = 0;
                    sb.Append(i.ToString("D1").PadLeft(padAmp));

                    for (j = 0; j < ad.Beams; j++)
                    {
                        // Because the arrays are grouped by beam, the index is beam × Cells +
                        // cell. For example, beam 1, cell 4 with 10 cells is index 14.
                        short tmpshort = vel[j * ad.Cells + i];
                        sb.Append(separator + tmpshort.ToString("D1").PadLeft(padVel));
                    }
                    for (j = 0; j < ad.Beams; j++)
                    {
                        sbyte tmpbyte = amp[j * ad.Cells + i];
                        sb.Append(separator + tmpbyte.ToString("D1").PadLeft(padVel));
                    }
                    for (j = 0; j < ad.Beams; j++)
                    {
                        sbyte tmpbyte = cor[j * ad.Cells + i];
                        sb.Append(separator + tmpbyte.ToString("D1").PadLeft(padVel));
                    }
                    outFile.WriteLine(Convert.ToString(sb));
                }

                // Check if we hit and of file
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n End of file reached\r\n");
                    IsEOF = true;
                    IsError = true;
                    break;
                }

                // Skip over the trailing record
                inFile.Read(rawData, 0, recordSize);

                // Check if we hit and of file
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n End of file reached\r\n");
                    IsEOF = true;
                    IsError = true;
                    break;
                }

                // Read start time and end time
                byte[] dateTimeData = new Byte[8];
                // The 8 bytes after the trailing record hold the on and off times, saved under the
                // "AquaDopp" tag.
                inFile.Read(dateTimeData, 0, 8);
                DateTime ACM_On = Converter.GetTime_t(dateTimeData, 0);
                DateTime ACM_Off = Converter.GetTime_t(dateTimeData, 4);
                if (humanreadable == true)
                {
                    outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                    outFile.WriteLine("  AquaDopp turned on at " + Converter.DateString(ACM_On));
                    outFile.WriteLine("  AquaDopp turned off at " + Converter.DateString(ACM_Off));
                }
                Helper.SaveSensorTimes(gDstFolder, "AquaDopp", profile, ACM_On, ACM_Off);

                // Exit the loop
                IsEOF = true;
                // Every path through the loop ends it, so each call decodes at most one data
                // record per profile.
                IsError = false;
            }

            return !IsError;
        }

        //---------------------------------------------------
        // AquaDopp2 Routines
        //---------------------------------------------------
        private Boolean UnpackProfilesFromAquaDopp2CP(ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable)
        {
            // A single record object is reused for every record in the profile. Its buffer and
            // RecordSize carry over from one read to the next.
            AQUADOPP2CP_BINARY_RECORD adr = new AQUADOPP2CP_BINARY_RECORD();
            int recordSize;
            StringBuilder sb = new StringBuilder(512);
            int nRows = 0;
            long scrTxtPos = 0;
            ushort[] beamsUsed = null;

            bool HumanReadable = humanreadable && (separator == " ");
            int padTime = (HumanReadable ? 24 : 1);
            int padV = (HumanReadable ? 15 : 1);
            int padT = (HumanReadable ? 15 : 1);
            int padCmp = (HumanReadable ? 15 : 1);
            int padP = (HumanReadable ? 15 : 1);
            int padR = (HumanReadable ? 15 : 1);
            int padM = (HumanReadable ? 15 : 1);
            int padVel = (HumanReadable ? 15 : 1);
            int padAmp = (HumanReadable ? 15 : 1);

            byte[] tmpInBuffer = new byte[4];
            inFile.Read(tmpInBuffer, 0, 4);
            // The first 4 bytes give this profile's byte count. Each record's size is subtracted
            // from it, and once 8 or fewer bytes are left the times follow. For example, 1008 with
            // 500-byte records goes to 508, then 8.
            recordSize = Converter.GetLong(tmpInBuffer, 0);

            bool isFirst = true;
            bool IsEOF = false;
            bool IsError = false;
            while (IsEOF == false)
            {
                // Running out of file before the time record counts as failure.
                if (inFile.Position >= inFile.Length)
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n End of file reached\r\n");
                    IsEOF = true;
                    IsError = true;
                    break;
                }

                //if last record is reached
                if (recordSize <= 8)//8 bytes(1 long and 1 int) represent begin/end date
                {
                    //Read begin and end os session
                    byte[] dateTimeData = new Byte[8];
                    // The on and off times are the last 8 bytes of the profile, stored under the
                    // "AquaDopp2" tag.
                    inFile.Read(dateTimeData, 0, 8);
                    DateTime ACM_On = Converter.GetTime_t(dateTimeData, 0);
                    DateTime ACM_Off = Converter.GetTime_t(dateTimeData, 4);
                    if (humanreadable)
                    {
                        outFile.WriteLine("\r\n  AquaDopp2 turned on at " + Converter.DateString(ACM_On));
                        outFile.WriteLine("  AquaDopp2 turned off at " + Converter.DateString(ACM_Off));
                    }
                    Helper.SaveSensorTimes(gDstFolder, "AquaDopp2", profile, ACM_On, ACM_Off);
                    IsEOF = true;
                    IsError = false;
                    break;
                }

                try
                {
                    //Read next data block
                    adr.Read(ref inFile);
                    // RecordSize here is the header size plus the data size of the record just
                    // read.
                    recordSize -= adr.RecordSize;

                    // The descriptive header is written once, using the first record's values, and
                    // only for human-readable output.
                    if (isFirst && humanreadable)
                    {
                        sb.Length = 0;
                        outFile.WriteLine();
                        outFile.WriteLine();
                        outFile.WriteLine("* RentaTor Unpacker = " + Version.VersionString);
                        outFile.WriteLine("* Nortek Data Record Definition = DF" + adr.version.ToString("D1"));//Inelligent data format
                        outFile.WriteLine("* AQDII SN = " + adr.serialNumber.ToString("D4"));
                        outFile.WriteLine("* Pressure Valid = " + (adr.PressureSensorValid ? "1" : "0"));
                        outFile.WriteLine("* Temperature Valid = " + (adr.TemperatureSensorValid ? "1" : "0"));
                        outFile.WriteLine("* Compass Valid = " + (adr.CompassSensorValid ? "1" : "0"));
                        outFile.WriteLine("* Tilt Valid = " + (adr.TiltSensorValid ? "1" : "0"));
                        outFile.WriteLine("* Config Bit 4 = " + (adr.HeadConfigBit4 ? "1" : "0"));
                        outFile.WriteLine("* Velocity Included = " + (adr.VelocityDataIncluded ? "1" : "0"));
                        outFile.WriteLine("* Amplitude Included = " + (adr.AmplitudeDataIncluded ? "1" : "0"));
                        outFile.WriteLine("* Correlation Included = " + (adr.CorrelationDataIncluded ? "1" : "0"));
                        outFile.WriteLine("* Config Bit 8-15 = " + adr.headconfig.ToString("D1"));
                        outFile.WriteLine("* Speed of Sound = " + adr.SoundSpeed.ToString("F4"));
                        outFile.WriteLine("* Coord System = " + adr.CoordSystem.ToString("D2"));//employ translation 
                        outFile.WriteLine("* Num Cells = " + adr.Cells.ToString("D1"));
                        outFile.WriteLine("* Num Beams = BEAM " + adr.Beams.ToString("D1"));
                        // Keeps the nonzero beam numbers in their field order. For example, a
                        // description word of 0xD1 gives beams 1, 2 and 3, and beam4 and beam5 are
                        // 0.
                        beamsUsed = new[] {adr.beam1,adr.beam2,adr.beam3,adr.beam4,adr.beam5 }.Where(beam => beam != 0).ToArray();
                        outFile.WriteLine("* Beams Used = " + string.Join(";", beamsUsed.Select(beam => beam.ToString("D1"))));
                        outFile.WriteLine("* Cell Size = " + adr.CellSize.ToString("D1"));//Not in SuiteIS
                        outFile.WriteLine("* Blanking = " + adr.Blanking.ToString("D1"));//Not in SuiteIS
                        outFile.WriteLine("* Velocity Range = " + adr.VelocityRange.ToString("D1"));//Not in SuiteIS
                        outFile.WriteLine("* Power Level = " + adr.PowerLevel.ToString("D1"));//Not in SuiteIS
                        // The column count is the timestamp, 16 scalar columns and four columns
                        // each for velocity, amplitude and correlation, for 29 in all.
                        outFile.WriteLine("* nColumns = 29");
                        outFile.WriteLine("* nRows = --------");
                        // After a flush the stream position is just past "* nRows = --------";
                        // stepping back over the line break and the 8 dashes finds where the row
                        // count is written later.
                        outFile.Flush();
                        // The calculation treats characters as bytes. That holds here because the
                        // header text is ASCII, and the writer's default UTF-8 encoding stores
                        // each ASCII character in one byte.
                        scrTxtPos = outFile.BaseStream.Position - outFile.NewLine.Length - 8;
                        outFile.WriteLine("* Profile = " + profile.ToString("D1"));
                        outFile.WriteLine();

                        sb.Append(("MM-DD-YYYY HH:MM:SS.fff").PadLeft(padTime));
                        sb.Append((separator + "Temperature").PadLeft(padT));
                        sb.Append((separator + "Pressure").PadLeft(padT));
                        sb.Append((separator + "Heading").PadLeft(padCmp));
                        sb.Append((separator + "Pitch").PadLeft(padP));
                        sb.Append((separator + "Roll").PadLeft(padR));
                        sb.Append((separator + "Error").PadLeft(padV));
                        sb.Append((separator + "Status").PadLeft(padV));
                        sb.Append((separator + "Battery").PadLeft(padT));
                        sb.Append((separator + "MagX").PadLeft(padM));
                        sb.Append((separator + "MagY").PadLeft(padM));
                        sb.Append((separator + "MagZ").PadLeft(padM));
                        sb.Append((separator + "AccelX").PadLeft(padM));
                        sb.Append((separator + "AccelY").PadLeft(padM));
                        sb.Append((separator + "AccelZ").PadLeft(padM));
                        sb.Append((separator + "Tr Energy").PadLeft(padM));
                        sb.Append((separator + "Ambig Vel").PadLeft(padVel));
                        for (int i = 1; i < 5; i++)
                            sb.Append((separator + "Vel" + i.ToString("D1")).PadLeft(padVel));
                        for (int j = 1; j < 5; j++)
                            sb.Append((separator + "Amp" + j.ToString("D1")).PadLeft(padVel));
                        for (int k = 1; k < 5; k++)
                            sb.Append((separator + "Corr" + k.ToString("D1")).PadLeft(padVel));
                        outFile.WriteLine(Convert.ToString(sb));
                        outFile.WriteLine();
                    }

                    // When the output is not human-readable the header block is skipped, so the
                    // beam list is built here from the first record instead.
                    if (beamsUsed == null)
                        beamsUsed = new[] { adr.beam1, adr.beam2, adr.beam3, adr.beam4, adr.beam5 }.Where(beam => beam != 0).ToArray();

                    isFirst = false;
                    nRows++;

                    sb.Length = 0;

                    // The field counts units of 100 microseconds, so dividing by 10 gives
                    // milliseconds. For example, 1234 becomes 123 and prints as ".123".
                    ushort ms100 = adr.microSeconds100;
                    ms100 /= 10;

                    sb.Append((adr.Month.ToString("D2") + "-" + adr.Day.ToString("D2") + "-" + adr.Year.ToString("D4") + " " + adr.Hour.ToString("D2") + ":" + adr.Minute.ToString("D2") + ":" + adr.Second.ToString("D2") + "." + ms100.ToString("D3")).PadLeft(padTime));
                    sb.Append((separator + adr.Temperature.ToString("F4")).PadLeft(padT));
                    sb.Append((separator + adr.Pressure.ToString("F4")).PadLeft(padT));
                    sb.Append((separator + adr.Heading.ToString("F4")).PadLeft(padCmp));
                    sb.Append((separator + adr.Pitch.ToString("F4")).PadLeft(padP));
                    sb.Append((separator + adr.Roll.ToString("F4")).PadLeft(padR));
                    sb.Append((separator + adr.Error.ToString("D1")).PadLeft(padV));
                    sb.Append((separator + adr.Status.ToString("D1")).PadLeft(padV));
                    sb.Append((separator + adr.Battery.ToString("F4")).PadLeft(padT));
                    sb.Append((separator + adr.magnRawX.ToString("D1")).PadLeft(padM));
                    sb.Append((separator + adr.magnRawY.ToString("D1")).PadLeft(padM));
                    sb.Append((separator + adr.magnRawZ.ToString("D1")).PadLeft(padM));
                    sb.Append((separator + adr.accelRawX.ToString("D1")).PadLeft(padM));
                    sb.Append((separator + adr.accelRawY.ToString("D1")).PadLeft(padM));
                    sb.Append((separator + adr.accelRawZ.ToString("D1")).PadLeft(padM));
                    sb.Append((separator + adr.transmitEnergy.ToString("D1")).PadLeft(padM));
                    sb.Append((separator + adr.ambVelocityScalled.ToString("F5")).PadLeft(padVel));
                    // Beam numbers 1 to 4 each get a column, filled from the position of that
                    // number in beamsUsed. For example, with beams [2, 3, 4], Vel1 prints NaN and
                    // Vel2 takes row 0. Only cell 0 is output, and beam 5 never gets a column.
                    for (ushort i = 1; i < 5; i++)
                    {
                        if (beamsUsed.Contains(i))
                        {
                            sb.Append((separator + adr.VelData[Array.IndexOf(beamsUsed, i), 0].ToString("F5")).PadLeft(padVel));
                        }
                        else
                        {
                            sb.Append((separator + "NaN").PadLeft(padVel));
                        }
                    }
                    for (ushort i = 1; i < 5; i++)
                    {
                        if (beamsUsed.Contains(i))
                        {
                            sb.Append((separator + adr.AmplData[Array.IndexOf(beamsUsed, i), 0].ToString("D3")).PadLeft(padVel));
                        }
                        else
                        {
                            sb.Append((separator + "NaN").PadLeft(padVel));
                        }
                    }
                    for (ushort i = 1; i < 5; i++)
                    {
                        if (beamsUsed.Contains(i))
                        {
                            sb.Append((separator + adr.CorrData[Array.IndexOf(beamsUsed, i), 0].ToString("D3")).PadLeft(padVel));
                        }
                        else
                        {
                            sb.Append((separator + "NaN").PadLeft(padVel));
                        }
                    }
                    outFile.WriteLine(Convert.ToString(sb));
                }
                catch
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n Exception Encountered\r\n");
                    IsEOF = true;
                    IsError = true;
                    break;
                }
            }
            // The flush empties the writer's buffer, so the seek below moves the file to the right
            // place before the row count is written.
            outFile.Flush();
            if (scrTxtPos > 0)
            {
                outFile.BaseStream.Seek(scrTxtPos, SeekOrigin.Begin);
                // Exactly 8 characters replace the dashes. For example, 57 rows become "57"
                // followed by six spaces. The caller's flush and close then write them at the
                // seeked position.
                outFile.Write(nRows.ToString().PadRight(8).ToCharArray(), 0, 8);//Replace -------- with actual number of rows
            }
            return !IsError;
        }

        /// <summary>
        /// Decodes a decimated AquaDopp2 profile whose records hold only the fields selected by a
        /// 26-byte table at the start of the profile. Every record has the same computed size, and
        /// a record made entirely of zero bytes marks the end, after which 8 bytes of on and off
        /// times follow.
        /// </summary>
        private Boolean UnpackReducedProfilesFromAquaDopp2CP(ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable)
        {
            AQUADOPP2CP_REDUCED_RECORD adr = new AQUADOPP2CP_REDUCED_RECORD();
            bool isReadOperationSuccessful = true;
            StringBuilder sb = new StringBuilder(512);
            int nRows = 0;
            long scrTxtPos = 0;
            ushort[] beamsUsed = null;

            bool HumanReadable = humanreadable && (separator == " ");
            int padTime = (HumanReadable ? 24 : 1);
            int padV = (HumanReadable ? 15 : 1);
            int padT = (HumanReadable ? 15 : 1);
            int padCmp = (HumanReadable ? 15 : 1);
            int padP = (HumanReadable ? 15 : 1);
            int padR = (HumanReadable ? 15 : 1);
            int padM = (HumanReadable ? 15 : 1);
            int padVel = (HumanReadable ? 15 : 1);
            int padAmp = (HumanReadable ? 15 : 1);

            // The selection table is the first 26 bytes of the profile, one byte per field in
            // SelectionMapping order, and only the value 1 turns a field on.
            inFile.Read(adr.Selection, 0, adr.FIELDS);
            adr.RecordSize = 0;
            // The sizes here must match the bytes FromByteArray consumes for each field, or its
            // final check throws. For example, time, temperature, heading, pitch, roll and all
            // nine velocity, amplitude and correlation fields give 6 + 8 + 6 + 3 + 3 = 26 bytes.
            if (adr.Selection[(int)SelectionMapping.Time] == 1)
                adr.RecordSize += 6;
            if (adr.Selection[(int)SelectionMapping.SoundSpeed] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.TempC] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.Heading] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.Pitch] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.Roll] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.magX] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.magY] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.magZ] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.Beams] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Cells] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Beam1] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Beam2] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Beam3] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Beam4] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Beam5] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Vscale] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Vel0] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.Vel1] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.Vel2] == 1)
                adr.RecordSize += 2;
            if (adr.Selection[(int)SelectionMapping.Amp0] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Amp1] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Amp2] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Cor0] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Cor1] == 1)
                adr.RecordSize += 1;
            if (adr.Selection[(int)SelectionMapping.Cor2] == 1)
                adr.RecordSize += 1;

            bool isFirst = true;
            bool IsEOF = false;
            bool IsError = false;
            while (IsEOF == false)
            {
                // Running out of file before the all-zero record counts as failure.
                if (inFile.Position >= inFile.Length)
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n End of file reached\r\n");
                    IsEOF = true;
                    IsError = true;
                    break;
                }

                //if last record is reached
                if (!isReadOperationSuccessful)//8 bytes(1 long and 1 int) represent begin/end date
                {
                    //Read begin and end os session
                    byte[] dateTimeData = new Byte[8];
                    // The previous read returned false because the record was all zeros, so the
                    // next 8 bytes are the on and off times.
                    inFile.Read(dateTimeData, 0, 8);
                    DateTime ACM_On = Converter.GetTime_t(dateTimeData, 0);
                    DateTime ACM_Off = Converter.GetTime_t(dateTimeData, 4);
                    if (humanreadable)
                    {
                        outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                        outFile.WriteLine("  AquaDopp2 turned on at " + Converter.DateString(ACM_On));
                        outFile.WriteLine("  AquaDopp2 turned off at " + Converter.DateString(ACM_Off));
                    }
                    Helper.SaveSensorTimes(gDstFolder, "AquaDopp2", profile, ACM_On, ACM_Off);
                    IsEOF = true;
                    IsError = false;
                    break;
                }

                try
                {
                    //Read next data block
                    isReadOperationSuccessful = adr.Read(ref inFile);

                    // The header is written after the first read even if that read found the end
                    // marker, in which case the values it prints come from a record that was never
                    // decoded.
                    if (isFirst && humanreadable)
                    {
                        sb.Length = 0;
                        outFile.WriteLine();
                        outFile.WriteLine();
                        outFile.WriteLine("* RentaTor Unpacker = " + Version.VersionString);
                        outFile.WriteLine("* Nortek Data Record Definition = NaN");//Inelligent data format
                        outFile.WriteLine("* AQDII SN = NaN");
                        outFile.WriteLine("* Pressure Valid = NaN");
                        outFile.WriteLine("* Temperature Valid = NaN");
                        outFile.WriteLine("* Compass Valid = NaN");
                        outFile.WriteLine("* Tilt Valid = NaN");
                        outFile.WriteLine("* Config Bit 4 = NaN");
                        outFile.WriteLine("* Velocity Included = NaN");
                        outFile.WriteLine("* Amplitude Included = NaN");
                        outFile.WriteLine("* Correlation Included = NaN");
                        outFile.WriteLine("* Config Bit 8-15 = NaN");

                        // The speed of sound, cell count and beam count come from the first record
                        // only when they are selected; otherwise they print NaN.
                        if (adr.Selection[(int)SelectionMapping.SoundSpeed] == 1)
                            outFile.WriteLine("* Speed of Sound = " + adr.SoundSpeed.ToString("F4"));
                        else
                            outFile.WriteLine("* Speed of Sound = NaN");

                        outFile.WriteLine("* Coord System = NaN");//employ translation 

                        if (adr.Selection[(int)SelectionMapping.Cells] == 1)
                            outFile.WriteLine("* Num Cells = " + adr.Cells.ToString("D1"));
                        else
                            outFile.WriteLine("* Num Cells = NaN");

                        if (adr.Selection[(int)SelectionMapping.Beams] == 1)
                            outFile.WriteLine("* Num Beams = BEAM " + adr.Beams.ToString("D1"));
                        else
                            outFile.WriteLine("* Num Beams = BEAM NaN");

                        // Here the beam list feeds only the header line. Data rows take their
                        // columns from the selection table instead.
                        beamsUsed = new[] { adr.beam1, adr.beam2, adr.beam3, adr.beam4, adr.beam5 }.Where(beam => beam != 0).ToArray();
                        outFile.WriteLine("* Beams Used = " + string.Join(";", beamsUsed.Select(beam => beam.ToString("D1"))));
                        outFile.WriteLine("* Cell Size = NaN");//Not in SuiteIS
                        outFile.WriteLine("* Blanking = NaN");//Not in SuiteIS
                        outFile.WriteLine("* Velocity Range = NaN");//Not in SuiteIS
                        outFile.WriteLine("* Power Level = NaN");//Not in SuiteIS
                        outFile.WriteLine("* nColumns = 29");
                        outFile.WriteLine("* nRows = --------");
                        outFile.Flush();
                        scrTxtPos = outFile.BaseStream.Position - outFile.NewLine.Length - 8;
                        outFile.WriteLine("* Profile = " + profile.ToString("D1"));
                        outFile.WriteLine();

                        sb.Append(("MM-DD-YYYY HH:MM:SS.fff").PadLeft(padTime));
                        sb.Append((separator + "Temperature").PadLeft(padT));
                        sb.Append((separator + "Pressure").PadLeft(padT));
                        sb.Append((separator + "Heading").PadLeft(padCmp));
                        sb.Append((separator + "Pitch").PadLeft(padP));
                        sb.Append((separator + "Roll").PadLeft(padR));
                        sb.Append((separator + "Error").PadLeft(padV));
                        sb.Append((separator + "Status").PadLeft(padV));
                        sb.Append((separator + "Battery").PadLeft(padT));
                        sb.Append((separator + "MagX").PadLeft(padM));
                        sb.Append((separator + "MagY").PadLeft(padM));
                        sb.Append((separator + "MagZ").PadLeft(padM));
                        sb.Append((separator + "AccelX").PadLeft(padM));
                        sb.Append((separator + "AccelY").PadLeft(padM));
                        sb.Append((separator + "AccelZ").PadLeft(padM));
                        sb.Append((separator + "Tr Energy").PadLeft(padM));
                        sb.Append((separator + "Ambig Vel").PadLeft(padVel));
                        for (int i = 1; i < 5; i++)
                            sb.Append((separator + "Vel" + i.ToString("D1")).PadLeft(padVel));
                        for (int j = 1; j < 5; j++)
                            sb.Append((separator + "Amp" + j.ToString("D1")).PadLeft(padVel));
                        for (int k = 1; k < 5; k++)
                            sb.Append((separator + "Corr" + k.ToString("D1")).PadLeft(padVel));
                        outFile.WriteLine(Convert.ToString(sb));
                        outFile.WriteLine();
                    }

                    isFirst = false;

                    // Only decoded records count toward nRows. The all-zero end record produces no
                    // row.
                    if (isReadOperationSuccessful)
                    {
                        nRows++;
                        sb.Length = 0;
                        // The reduced time has no sub-second part, so ".000" is always appended.
                        if (adr.Selection[(int)SelectionMapping.Time] == 1)
                            sb.Append((adr.Month.ToString("D2") + "-" + adr.Day.ToString("D2") + "-" + adr.Year.ToString("D4") + " " + adr.Hour.ToString("D2") + ":" + adr.Minute.ToString("D2") + ":" + adr.Second.ToString("D2") + ".000").PadLeft(padTime));
                        else
                            sb.Append(("NaN").PadLeft(padTime));

                        if (adr.Selection[(int)SelectionMapping.TempC] == 1)
                            sb.Append((separator + adr.Temperature.ToString("F4")).PadLeft(padT));
                        else
                            sb.Append((separator + "NaN").PadLeft(padT));

                        // The reduced record has no pressure field, so this column is always NaN.
                        sb.Append((separator + "NaN").PadLeft(padT));

                        if (adr.Selection[(int)SelectionMapping.Heading] == 1)
                            sb.Append((separator + adr.Heading.ToString("F4")).PadLeft(padCmp));
                        else
                            sb.Append((separator + "NaN").PadLeft(padCmp));

                        if (adr.Selection[(int)SelectionMapping.Pitch] == 1)
                            sb.Append((separator + adr.Pitch.ToString("F4")).PadLeft(padP));
                        else
                            sb.Append((separator + "NaN").PadLeft(padP));

                        if (adr.Selection[(int)SelectionMapping.Roll] == 1)
                            sb.Append((separator + adr.Roll.ToString("F4")).PadLeft(padR));
                        else
                            sb.Append((separator + "NaN").PadLeft(padR));

                        // Error, Status and Battery have no reduced fields, so each prints NaN to
                        // keep the 29 columns in place.
                        sb.Append((separator + "NaN").PadLeft(padV));
                        sb.Append((separator + "NaN").PadLeft(padV));
                        sb.Append((separator + "NaN").PadLeft(padT));
                        if (adr.Selection[(int)SelectionMapping.magX] == 1)
                            sb.Append((separator + adr.magnMaxHx.ToString("D1")).PadLeft(padM));
                        else
                            sb.Append((separator + "NaN").PadLeft(padM));

                        if (adr.Selection[(int)SelectionMapping.magY] == 1)
                            sb.Append((separator + adr.magnMaxHy.ToString("D1")).PadLeft(padM));
                        else
                            sb.Append((separator + "NaN").PadLeft(padM));

                        if (adr.Selection[(int)SelectionMapping.magZ] == 1)
                            sb.Append((separator + adr.magnMaxHz.ToString("D1")).PadLeft(padM));
                        else
                            sb.Append((separator + "NaN").PadLeft(padM));

                        // Acceleration, transmit energy and ambiguity velocity are never present
                        // in reduced records, so these four columns and the ambiguity column print
                        // NaN.
                        sb.Append((separator + "NaN").PadLeft(padM));
                        sb.Append((separator + "NaN").PadLeft(padM));
                        sb.Append((separator + "NaN").PadLeft(padM));
                        sb.Append((separator + "NaN").PadLeft(padM));
                        sb.Append((separator + "NaN").PadLeft(padVel));

                        // Velocities 0 to 2 fill Vel1 to Vel3, and Vel4 always prints NaN. The
                        // amplitude and correlation blocks below follow the same pattern.
                        for (ushort i = 0; i < 3; i++)
                        {
                            if (adr.Selection[(int)SelectionMapping.Vel0 + i] == 1)
                                sb.Append((separator + adr.VelData[i, 0].ToString("F5")).PadLeft(padVel));
                            else
                                sb.Append((separator + "NaN").PadLeft(padVel));
                        }

                        sb.Append((separator + "NaN").PadLeft(padVel));
                        for (ushort i = 0; i < 3; i++)
                        {
                            if (adr.Selection[(int)SelectionMapping.Amp0 + i] == 1)
                                sb.Append((separator + adr.AmplData[i, 0].ToString("D3")).PadLeft(padVel));
                            else
                                sb.Append((separator + "NaN").PadLeft(padVel));
                        }

                        sb.Append((separator + "NaN").PadLeft(padVel));
                        for (ushort i = 0; i < 3; i++)
                        {
                            if (adr.Selection[(int)SelectionMapping.Cor0 + i] == 1)
                                sb.Append((separator + adr.CorrData[i, 0].ToString("D3")).PadLeft(padVel));
                            else
                                sb.Append((separator + "NaN").PadLeft(padVel));
                        }

                        sb.Append((separator + "NaN").PadLeft(padVel));
                        outFile.WriteLine(Convert.ToString(sb));
                    }
                }
                catch
                {
                    if (humanreadable == true)
                        outFile.Write("\r\n Exception Encountered\r\n");
                    IsEOF = true;
                    IsError = true;
                    break;
                }
            }
            outFile.Flush();
            // The offset is above zero only when the header with its placeholder was written,
            // which happens only for human-readable output.
            if (scrTxtPos > 0)
            {
                outFile.BaseStream.Seek(scrTxtPos, SeekOrigin.Begin);
                outFile.Write(nRows.ToString().PadRight(8).ToCharArray(), 0, 8);//Replace -------- with actual number of rows
            }
            return !IsError;
        }

        // AquaDopp binary record structure
        private class AQUADOPP_BINARY_RECORD
        {
            /// <summary>
            /// Fixed fields of a record, filled in file order by FromByteArray. The per-cell data
            /// after them is decoded by the caller, starting from RecordSize.
            /// </summary>
            public char Sync;
            public char Id;
            public short Size;
            public short Minute;
            public short Second;
            public short Day;
            public short Hour;
            public short Year;
            public short Month;
            public short Milliseconds;
            public short Error;
            public float Battery;
            public short SoundSpeed;
            public float Heading;
            public float Pitch;
            public float Roll;
            public float Pressure;
            public char Status;
            public float Temperature;
            public short Analn1;
            public short Analn2;
            public int Beams;
            public int Cells;
            public short[] VelLag2;
            public char[] AmpLag2;
            public char[] CorrLag2;
            public short[] Spare;
            /// <summary>
            /// The offset just past the fixed fields after a decode. A complete decode makes this
            /// 54.
            /// </summary>
            public int RecordSize;   // Size of full record in bytes

            // public ATTRIBUTES: constructor
            public AQUADOPP_BINARY_RECORD()
            {
                // The arrays have three entries each, for the three values stored with each
                // record.
                VelLag2 = new short[3];
                AmpLag2 = new char[3];
                CorrLag2 = new char[3];
                Spare = new short[3];
            }

            //public ATTRIBUTES: initialize all parameters
            public void Init()
            {
                // Zeroes the fixed fields after a failed decode. RecordSize and Beams and Cells...
                // RecordSize keeps its earlier value.
                Sync = '\x00';
                Id = '\x00';
                Size = (Minute = (Second = (Day = (Hour = (Year =
                (Month = (Milliseconds = (Error = (SoundSpeed = 0
                )))))))));
                Battery = (Heading = (Pitch = (Roll = 0.0f)));
                Status = '\x00';
                Pressure = (Temperature = 0.0f);
                Analn1 = (Analn2 = 0);
                Beams = (Cells = 0);
                VelLag2[0] = VelLag2[1] = VelLag2[2] = 0;
                AmpLag2[0] = AmpLag2[1] = AmpLag2[2] = '\x00';
                CorrLag2[0] = CorrLag2[1] = CorrLag2[2] = '\x00';
                Spare[0] = Spare[1] = Spare[2] = 0;
            }

            //public ATTRIBUTES: convert byte array to data
            public void FromByteArray(ref byte[] src)
            {
                try
                {
                    int j = 0;

                    // Data ready for retrieval
                    Sync = (char)src[j++];
                    Id = (char)src[j++];

                    Size = Converter.GetLittleEndianShort(src, j);
                    j += 2;

                    // Infos related to averaging interval
                    // Profile start time
                    Minute = Converter.GetBcd(src, j++);
                    Second = Converter.GetBcd(src, j++);
                    Day = Converter.GetBcd(src, j++);
                    Hour = Converter.GetBcd(src, j++);
                    Year = Converter.GetBcd(src, j++);
                    Month = Converter.GetBcd(src, j++);

                    Milliseconds = Converter.GetLittleEndianShort(src, j);
                    j += 2;

                    // Number of measurements in current burst/average
                    Error = Converter.GetLittleEndianShort(src, j);

                    // Battery voltage, corrected for diode drop in A/D converter
                    // (always returns the battery voltage in the range 0.0 - 31.9)
                    j += 2;
                    short ish = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    // Battery is stored in tenths of a volt. For example, 125 gives 12.5.
                    Battery = (Convert.ToSingle(ish) / 10);

                    // Speed of Sound (unit is in m/sec, derived from temperature, salinity
                    // and pressure)
                    SoundSpeed = Converter.GetLittleEndianShort(src, j);
                    j += 2;

                    // Heading (in degrees, corrected for tiltmisalignments)
                    ish = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    Heading = (Convert.ToSingle(ish) / 10);

                    // Pitch (in degrees, corrected from unit misalignment)
                    ish = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    Pitch = (Convert.ToSingle(ish) / 10);

                    // Roll (in degrees, corrected from unit misalignment)
                    ish = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    Roll = (Convert.ToSingle(ish) / 10);

                    // This byte is the high part of the 24-bit pressure. It is combined with the
                    // 16-bit word read after Status once all fields are read.
                    byte bp1 = src[j++];
                    Status = (char)src[j++];

                    ushort us = Converter.GetLittleEndianUShort(src, j);
                    j += 2;

                    ish = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    // Temperature is stored in hundredths of a degree. For example, 2150 gives
                    // 21.5.
                    Temperature = (Convert.ToSingle(ish) / 100);

                    Analn1 = Converter.GetLittleEndianShort(src, j);
                    j += 2;

                    Analn2 = Converter.GetLittleEndianShort(src, j);
                    j += 2;

                    // The following parameters are only included if the header sync pattern
                    // is A7/01 (','). Note that the exact record size (in bytes) is determined
                    // by the actual configuration (Beams & Cells)

                    Beams = src[j++];
                    Cells = src[j++];

                    VelLag2[0] = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    VelLag2[1] = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    VelLag2[2] = Converter.GetLittleEndianShort(src, j);
                    j += 2;

                    AmpLag2[0] = (char)src[j++];
                    AmpLag2[1] = (char)src[j++];
                    AmpLag2[2] = (char)src[j++];

                    CorrLag2[0] = (char)src[j++];
                    CorrLag2[1] = (char)src[j++];
                    CorrLag2[2] = (char)src[j++];

                    Spare[0] = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    Spare[1] = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    Spare[2] = Converter.GetLittleEndianShort(src, j);
                    j += 2;

                    // Pressure is calculated from a 24bit unsigned integer
                    int i = (bp1 * 65536) + us;
                    Pressure = (Convert.ToSingle(i) / 1000);
                    // Counting every field above: 2 + 2 + 6 + 2 + 2 + 2 + 2 + 6 + 2 + 2 + 2 + 2 +
                    // 2 + 6 + 3 + 3 + 6 = 54 bytes.
                    RecordSize = j;
                }
                catch
                {
                    // Any index error while decoding leaves the fixed fields zeroed.
                    Init();
                    return;
                }
            }

        }

        // AquaDopp2 binary record structure
        private class AQUADOPP2CP_BINARY_RECORD
        {
            /// <summary>
            /// Holds the bytes of the latest record. The first Read allocates 1024 bytes, and later
            /// reads reuse the same buffer.
            /// </summary>
            private byte[] src;        //src buffer
            public byte sync;         // always 0xA5
            public byte hdrSize;      // sequential raw data byte count from sync to header data
            public byte ID;           // Will be 0x15
            public byte family;
            public ushort dataSize;   // total number of bytes in the structure
            public ushort dataChecksum; // contains Mod-65536 sum of nDataSize - 4 bytes, starting with 16bit sync and family
            public ushort hdrChecksum;  // contains Mod-65536 sum of nHdrSize - 2 bytes.
            public byte version;      // data structure version number (not related to the software version)
            public byte offsetOfData; // offset from first byte in structure to the start of profile data
            public int serialNumber;

            public ushort headconfig;
            public Boolean PressureSensorValid { get { return (headconfig & 0x1) == 0x1; } }
            public Boolean TemperatureSensorValid { get { return (headconfig & 0x2) == 0x2; } }
            public Boolean CompassSensorValid { get { return (headconfig & 0x4) == 0x4; } }
            public Boolean TiltSensorValid { get { return (headconfig & 0x8) == 0x8; } }
            public Boolean HeadConfigBit4 { get { return (headconfig & 0x10) == 0x10; } }
            public Boolean VelocityDataIncluded { get { return (headconfig & 0x20) == 0x20; } }
            public Boolean AmplitudeDataIncluded { get { return (headconfig & 0x40) == 0x40; } }
            public Boolean CorrelationDataIncluded { get { return (headconfig & 0x80) == 0x80; } }

            public short Year;        // Time stamp - 1900 (noted if you add this to the dTime, the time in matlab transfer properly)
            public short Month;       // Time stamp
            public short Day;         // Time stamp
            public short Hour;        // Time stamp
            public short Minute;      // Time stamp
            public short Second;      // Time stamp
            public ushort microSeconds100;// 100 microseconds (i.e. 123 == 12300 microseconds) causes later computations to overflow
            public float SoundSpeed;         // derived from temperature, salinity and pressure
            public float Temperature;          // compensated nortek temperature sensor
            public float Pressure;          // 24 bit sensor data
            public float Heading;          // Heading (in degrees, corrected for tilt misalignments)
            public float Pitch;            // Pitch (in degrees, corrected for tilt misalignments)
            public float Roll;             // Roll (in degrees, corrected for tilt misalignments)
            public ushort Error;          // Error code for instrument
            public ushort Status;         // Status code for instrument
            public int Beams;           // Number of measurement beams
            public int Cells;           // Number of measurement cells
            public int CoordSystem;     // 00b = ENU,01b = XYZ, 10b = BEAM(default)   Needs to be evaluated to todays standards.
            public int CellSize;        // in centimeters
            public int Blanking;        // blanking distance in centimeters
            public int VelocityRange;   // vel scale 0=250cm/s, 1=62.5cm/sn
            public float Battery;          // Battery voltage (in 1/10's)
            public short magnRawX;        // Raw compass X axes counts
            public short magnRawY;        // Raw compass Y axes counts
            public short magnRawZ;        // Raw compass Z axes counts
            public short accelRawX;       // Raw x accelometer raw data
            public short accelRawY;       // Raw y accelometer raw data
            public short accelRawZ;       // Raw z accelometer raw data
            public ushort ambVelocity;     // Raw Ambiguity velocity
            public double ambVelocityScalled;     // Scalled Ambiguity velocity
            public ushort dataSetDescription;// Beam that data was trandmitted on multiple beams will be ORed
            public ushort beam1;//  = dataSetDescription& 0x7 ;
            public ushort beam2;//  = dataSetDescription & 0x38) >> 3;
            public ushort beam3;//  = dataSetDescription & 0x1C0) >> 6;
            public ushort beam4;//  = dataSetDescription & 0xE00) >> 9;
            public ushort beam5;//  = dataSetDescription & 0x7000) >> 12;
            public ushort transmitEnergy;// A measure of how much power is being transmitted
            public int VelocityScaling;//  very header claims signed char this should be 8 bit signed value used to scale velocity.
            public int PowerLevel;//  not used.Give no description.
            public double[,] VelData;//  with NumCellsount 3rd dimension
            public byte[,] AmplData;//  with NumCellsount 3rd dimension
            public byte[,] CorrData;//  with NumCellsount 3rd dimension


            /// <summary>
            /// Set by FromByteArray to hdrSize plus dataSize. Read uses it both to move to the next
            /// record after the first read and as the length of every later read.
            /// </summary>
            public int RecordSize;//Size of full record in bytes

            // public ATTRIBUTES: constructor
            public AQUADOPP2CP_BINARY_RECORD()
            {
            }
            //public ATTRIBUTES: initialize all parameters
            public void Init()
            {
                sync = 0; hdrSize = 0; dataSize = 0;
            }

            //public ATTRIBUTES: read file to bytes
            public void Read(ref FileStream inFile)
            {
                //is this first data block or same as chunk used for previous datablock
                if (RecordSize > 0 && src != null)
                {
                    inFile.Read(src, 0, RecordSize);//read len of datablock(from position reached at last iteration)
                    FromByteArray();
                    return;
                }
                //this is first iteration, read 1KiB or till EOF, to read header(not datablock) and 1 datablock
                src = new byte[1024];
                var len = 1024;
                // The read is capped at 4 bytes short of the file length. For a small file this
                // keeps it from asking past the end.
                if ((len > inFile.Length - 4))
                    len = (int)inFile.Length - 4;//there will be 2 checksum bytes at EOF(4 due to i already read 4 at beginning)
                var initialPos = inFile.Position;
                inFile.Read(src, 0, len);//read from current position
                FromByteArray();//read datablock to record
                if(RecordSize<=0)
                    throw  new Exception("Record size of 0 detected");
                // The 1 KiB read moved the file well past the record, so the position is set back
                // to the record's start plus RecordSize.
                inFile.Position = initialPos+(RecordSize);//move cursor to the first byte of next datablock
                //We must move cursor to this position specially prior go to next iteration bcs
                //further buffer reads will also change position of cursor, and thus must check position before read begins
            }



            /// <summary>
            /// Convert byte array to data structure
            /// </summary>
            private void FromByteArray()
            {
                // The fixed header fields take 78 bytes, and velocity data starts at offset 78.
                int j = 0;

                // Data ready for retrieval
                sync = src[j++]; //0xA5
                hdrSize = src[j++]; 
                ID = src[j++]; //0x15
                family = src[j++]; //0x10
                dataSize = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                dataChecksum = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                hdrChecksum = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                version = src[j++]; //0x03
                offsetOfData = src[j++];
                serialNumber = Converter.GetLittleEndianLong(src, j);
                j += 4;
                
                headconfig = Converter.GetLittleEndianUShort(src, j);
                j += 2;

                // Year adds 1900 to its byte and Month adds 1 to its byte, so month bytes start at
                // 0.
                Year = (short) (1900 + src[j++]);//Time stamp - 1900 (noted if you add this to the dTime, the time in matlab transfer properly)
                Month = (short)(1 + src[j++]);
                Day = src[j++];
                Hour = src[j++];
                Minute = src[j++];
                Second = src[j++];

                microSeconds100 = Converter.GetLittleEndianUShort(src, j);
                j += 2;

                ushort us = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                // Speed of sound is stored in tenths. For example, 15000 gives 1500.0.
                SoundSpeed = (Convert.ToSingle(us) / 10);

                short ish = Converter.GetLittleEndianShort(src, j);
                j += 2;
                Temperature = (Convert.ToSingle(ish) / 100);

                ulong ui = Converter.GetLittleEndianULong(src, j);
                j += 4;
                // Pressure is a 4-byte unsigned value in thousandths. For example, 100000 gives
                // 100.0.
                Pressure = (Convert.ToSingle(ui)/1000);

                us = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                Heading = (Convert.ToSingle(us) / 10);

                ish = Converter.GetLittleEndianShort(src, j);
                j += 2;
                Pitch = (Convert.ToSingle(ish) / 10);

                ish = Converter.GetLittleEndianShort(src, j);
                j += 2;
                Roll = (Convert.ToSingle(ish) / 10);

                Error = Converter.GetLittleEndianUShort(src, j);
                j += 2;

                Status = Converter.GetLittleEndianUShort(src, j);
                j += 2;

                us = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                // Cells are bits 0-9 of the word and CoordSystem bits 10-11. For example, us =
                // 0x3814 gives Cells = 20, CoordSystem = 2 and Beams = 3.
                Cells = Convert.ToInt32(us & 0x3FF);
                CoordSystem = Convert.ToInt32((us >> 10) & 0x3);
                Beams = Convert.ToInt32(us >> 12);

                us = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                CellSize = Convert.ToInt32(us);//in centimeters

                us = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                Blanking = Convert.ToInt32(us);

                us = Converter.GetLittleEndianUShort(src, j);
                j += 2; 
                VelocityRange = Convert.ToInt32(us);

                us = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                Battery = (Convert.ToSingle(us) / 10);//Battery voltage (in 1/10's)

                magnRawX = Converter.GetLittleEndianShort(src, j);
                j += 2;
                magnRawY = Converter.GetLittleEndianShort(src, j);
                j += 2;
                magnRawZ = Converter.GetLittleEndianShort(src, j);
                j += 2;

                accelRawX = Converter.GetLittleEndianShort(src, j);
                j += 2;
                accelRawY = Converter.GetLittleEndianShort(src, j);
                j += 2;
                accelRawZ = Converter.GetLittleEndianShort(src, j);
                j += 2;

                ambVelocity = Converter.GetLittleEndianUShort(src, j);
                j += 2;

                dataSetDescription = Converter.GetLittleEndianUShort(src, j);
                j += 2;
                // Each beam number takes 3 bits. For example, 0xD1 gives beam1 = 1, beam2 = 2 and
                // beam3 = 3, and beam4 and beam5 are 0.
                beam1 = (ushort)(dataSetDescription & 0x7);
                beam2 = (ushort)((dataSetDescription & 0x38) >> 3);
                beam3 = (ushort)((dataSetDescription & 0x1C0) >> 6);
                beam4 = (ushort) ((dataSetDescription & 0xE00) >> 9);
                beam5 = (ushort)((dataSetDescription & 0x7000) >> 12);

                transmitEnergy = Converter.GetLittleEndianUShort(src, j);
                j += 2;

                sbyte bi = (sbyte)src[j++];
                VelocityScaling = Convert.ToInt32(bi);//very header claims signed char this should be 8 bit signed value used to scale velocity.
                
                sbyte c = (sbyte)src[j++];
                PowerLevel = Convert.ToInt32(c);//not used.Give no description.
                
                // The 4 reserved bytes are skipped, which brings the offset to 78.
                j += 4;//reserved bytes

                // The signed scale byte is used as a power of ten. For example, a scale of −3
                // turns a raw velocity of 1500 into 1.5.
                double scalingMultiplyer = Math.Pow(10, Convert.ToDouble(VelocityScaling));
                VelData = new double[Beams, Cells];
                for (var i = 0; i < Beams; i++)
                    for (var k = 0; k < Cells; k++)
                    {
                        ish = Converter.GetLittleEndianShort(src, j);
                        j += 2;
                        // Velocities are stored grouped by beam, one signed 16-bit word per cell,
                        // and every one is multiplied by the power-of-ten factor.
                        VelData[i, k] = Convert.ToDouble(ish)*scalingMultiplyer;//2d with Beams & Cellscount 3rd dimension
                    }
                // The ambiguity velocity uses the same factor as the profile velocities.
                ambVelocityScalled = Convert.ToDouble(ambVelocity) * scalingMultiplyer;
                AmplData = new byte[Beams, Cells];
                for (var i = 0; i < Beams; i++)
                    for (var k = 0; k < Cells; k++)
                    {
                        AmplData[i, k] = src[j++];
                    }
                CorrData = new byte[Beams, Cells];
                for (var i = 0; i < Beams; i++)
                    for (var k = 0; k < Cells; k++)
                    {
                        CorrData[i, k] = src[j++];
                    }
                // The record length is the header size plus the data size. Read moves to the next
                // record by this amount.
                RecordSize = Convert.ToInt32(hdrSize) + Convert.ToInt32(dataSize);
                if (RecordSize == 0)
                    throw new Exception("Invalid Data");
            }
        }
        // AquaDopp reduced record structure
        private class AQUADOPP2CP_REDUCED_RECORD
        {
            private byte[] src;//src buffer
            public short Year;
            public short Month;       // Time stamp
            public short Day;         // Time stamp
            public short Hour;        // Time stamp
            public short Minute;      // Time stamp
            public short Second;      // Time stamp
            public float SoundSpeed;         // derived from temperature, salinity and pressure
            public float Temperature;          // compensated nortek temperature sensor
            public float Heading;          // Heading (in degrees, corrected for tilt misalignments)
            public float Pitch;            // Pitch (in degrees, corrected for tilt misalignments)
            public float Roll;             // Roll (in degrees, corrected for tilt misalignments)
            public short magnMaxHx;        // Raw compass X axes counts
            public short magnMaxHy;        // Raw compass Y axes counts
            public short magnMaxHz;        // Raw compass Z axes counts
            public int Beams;           // Number of measurement beams
            public int Cells;           // Number of measurement cells
            public ushort beam1;//  = dataSetDescription& 0x7 ;
            public ushort beam2;//  = dataSetDescription & 0x38) >> 3;
            public ushort beam3;//  = dataSetDescription & 0x1C0) >> 6;
            public ushort beam4;//  = dataSetDescription & 0xE00) >> 9;
            public ushort beam5;//  = dataSetDescription & 0x7000) >> 12;
            public int VelocityScaling;//  very header claims signed char this should be 8 bit signed value used to scale velocity.
            public double[,] VelData;//  with NumCellsount 3rd dimension
            public byte[,] AmplData;//  with NumCellsount 3rd dimension
            public byte[,] CorrData;//  with NumCellsount 3rd dimension


            /// <summary>
            /// Not set by this class. The caller computes it from the selection table before the
            /// first Read, and Read throws when it is zero or less.
            /// </summary>
            public int RecordSize;//Size of full record in bytes
            /// <summary>
            /// One byte per field, in SelectionMapping order. A value of 1 means the field is
            /// present in every record.
            /// </summary>
            public byte[] Selection;
            /// <summary>
            /// 26 equals the number of SelectionMapping members, and FromByteArray checks that it
            /// stepped through exactly this many entries.
            /// </summary>
            public int FIELDS = 26;

            // public ATTRIBUTES: constructor
            public AQUADOPP2CP_REDUCED_RECORD()
            {
                // The 1024-byte buffer limits the size of a reduced record.
                src = new byte[1024];
                Selection = new byte[FIELDS];
            }
            //public ATTRIBUTES: initialize all parameters
            public void Init()
            {
                src = new byte[1024];
                Selection = new byte[FIELDS];
            }

            //public ATTRIBUTES: read file to bytes
            public bool Read(ref FileStream inFile)
            {
                //is this first data block or same as chunk used for previous datablock
                if (RecordSize > 0 && src != null)
                {
                    // Each read fills the buffer with one record. The backward scan stops at the
                    // first nonzero byte, so only a record made entirely of zero bytes returns
                    // false, which the caller takes as the end marker.
                    var s = RecordSize;
                    inFile.Read(src, 0, RecordSize);//read len of datablock(from position reached at last iteration)
                    while (s-- > 0)
                    {
                        if (src[s] != 0)
                        {
                            FromByteArray();
                            return true;
                        }
                    }
                }
                else if (RecordSize <= 0)
                    throw new Exception("Record size of 0 detected");
                return false;
            }

            /// <summary>
            /// Convert byte array to data structure
            /// </summary>
            private void FromByteArray()
            {
                int j = 0;

                // Data ready for retrieval
                int i = 0;
                // Fields are taken in SelectionMapping order, and each selected field consumes its
                // bytes at the current offset. The table index i and the byte offset j therefore
                // advance separately.
                if (Selection[i++] == 1)
                {
                    Year = (short)(1900 + src[j++]);//Time stamp - 1900 (noted if you add this to the dTime, the time in matlab transfer properly)
                    Month = (short)(1 + src[j++]);
                    Day = src[j++];
                    Hour = src[j++];
                    Minute = src[j++];
                    Second = src[j++];
                }

                short ish;
                ushort us;

                if (Selection[i++] == 1)
                {
                    us = Converter.GetLittleEndianUShort(src, j);
                    j += 2;
                    SoundSpeed = (Convert.ToSingle(us) / 10);
                }

                if (Selection[i++] == 1)
                {
                    ish = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    Temperature = (Convert.ToSingle(ish) / 100);
                }

                if (Selection[i++] == 1)
                {
                    us = Converter.GetLittleEndianUShort(src, j);
                    j += 2;
                    Heading = (Convert.ToSingle(us) / 10);
                }

                if (Selection[i++] == 1)
                {
                    ish = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    Pitch = (Convert.ToSingle(ish) / 10);
                }

                if (Selection[i++] == 1)
                {
                    ish = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                    Roll = (Convert.ToSingle(ish) / 10);
                }

                if (Selection[i++] == 1)
                {
                    magnMaxHx = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                }

                if (Selection[i++] == 1)
                {
                    magnMaxHy = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                }

                if (Selection[i++] == 1)
                {
                    magnMaxHz = Converter.GetLittleEndianShort(src, j);
                    j += 2;
                }

                if (Selection[i++] == 1)
                {
                    Beams = Convert.ToUInt16(src[j++]);
                }

                if (Selection[i++] == 1)
                {
                    Cells = Convert.ToUInt16(src[j++]);
                }

                if (Selection[i++] == 1)
                {
                    beam1 = Convert.ToUInt16(src[j++]);
                }

                if (Selection[i++] == 1)
                {
                    beam2 = Convert.ToUInt16(src[j++]);
                }

                if (Selection[i++] == 1)
                {
                    beam3 = Convert.ToUInt16(src[j++]);
                }

                if (Selection[i++] == 1)
                {
                    beam4 = Convert.ToUInt16(src[j++]);
                }

                if (Selection[i++] == 1)
                {
                    beam5 = Convert.ToUInt16(src[j++]);
                }

                if (Selection[i++] == 1)
                {
                    // The scale byte is read as signed. For example, 0xFD becomes −3, which gives
                    // a factor of 0.001.
                    VelocityScaling = Convert.ToInt16((sbyte)(src[j++]));//very header claims signed char this should be 8 bit signed value used to scale velocity.
                }
                else
                {
                    // When the scale byte is not selected, VelocityScaling is 1, so velocities are
                    // multiplied by 10.
                    VelocityScaling = 1;
                }

                double scalingMultiplyer = Math.Pow(10, Convert.ToDouble(VelocityScaling));
                // Only three velocities of one cell are stored, at their table positions, and
                // unselected entries stay 0.
                VelData = new double[3, 1];//2d with Beams & Cellscount 3rd dimension
                for (var n = 0; n < 3; n++)
                {
                    if (Selection[i + n] == 1)
                    {
                        for (var k = 0; k < 1; k++)
                        {
                            ish = Converter.GetLittleEndianShort(src, j);
                            j += 2;
                            VelData[n, k] = Convert.ToDouble(ish) * scalingMultiplyer;
                        }
                    }
                }
                i += 3;

                AmplData = new byte[3, 1];//2d with Beams & Cellscount 3rd dimension
                for (var n = 0; n < 3; n++)
                {
                    if (Selection[i + n] == 1)
                    {
                        for (var k = 0; k < 1; k++)
                        {
                            AmplData[n, k] = src[j++];
                        }
                    }
                }
                i += 3;
                CorrData = new byte[3, 1];//2d with Beams & Cellscount 3rd dimension
                for (var n = 0; n < 3; n++)
                {
                    if (Selection[i + n] == 1)
                    {
                        for (var k = 0; k < 1; k++)
                        {
                            CorrData[n, k] = src[j++];
                        }
                    }
                }
                i += 3;
                // Seventeen single steps and three blocks of three bring i to 26, which matches
                // FIELDS.
                if(i!=FIELDS)
                    throw new Exception("Wrong number of fields [1]");
                // The bytes consumed must equal the size the caller computed from the same table.
                // This check catches any mismatch between the size rules and the decoding rules.
                if(RecordSize!=j)
                    throw new Exception("Invalid Data");
            }
        }

        /// <summary>
        /// Gives each field's position in the selection table. The order must match both the size
        /// table in UnpackReducedProfilesFromAquaDopp2CP and the read order in FromByteArray, since
        /// both assume it.
        /// </summary>
        private enum SelectionMapping : int
        {
            Time = 0,
            SoundSpeed = 1,
            TempC = 2,
            Heading = 3,
            Pitch = 4,
            Roll = 5,
            magX = 6,
            magY = 7,
            magZ = 8,
            Beams = 9,
            Cells = 10,
            Beam1 = 11,
            Beam2 = 12,
            Beam3 = 13,
            Beam4 = 14,
            Beam5 = 15,
            Vscale = 16,
            Vel0 = 17,
            Vel1 = 18,
            Vel2 = 19,
            Amp0 = 20,
            Amp1 = 21,
            Amp2 = 22,
            Cor0 = 23,
            Cor1 = 24,
            Cor2 = 25,
        }
    }
}
