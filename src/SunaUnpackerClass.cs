// SUNA Unpacker/Decoder

using System;
using System.Linq;
using System.Text;
using System.IO;

namespace UnpackerV3
{
    /// <summary>
    /// Unpacks binary SUNA files into text. UnpackFile opens one input file and, for each profile
    /// of the file set, creates an output file and calls UnpackProfiles. UnpackProfiles picks the
    /// V1 or V2 frame reader from the URAO flag. Each reader writes an optional header, then one
    /// line per frame, and stops when an all-zero instrument name marks the on/off record that
    /// closes the profile.
    /// </summary>
    public class SunaUnpackerClass
    {
        /// <summary>
        /// Builds up a CRLF-separated log of the steps of the latest UnpackFile call. It is reset
        /// at the start of each call, and the frame readers append size errors to it.
        /// </summary>
        public string LastError;
        /// <summary>
        /// Static and shared by all instances. gDstFolder is the folder handed to
        /// Helper.SaveSensorTimes, so it reflects the most recent UnpackFile call on any instance.
        /// </summary>
        static private string gDstFolder;
        static private string gSrcFolder;

        /// <summary>
        /// Size of the instrument name that starts every frame, and the number of bytes
        /// InstrumentIsNull tests.
        /// </summary>
        private const int SUNA_NAME_SIZE      = 10;

        /// <summary>
        /// A V1 frame is the 10-byte name plus the data block: 10 + 501 = 511.
        /// </summary>
        private const int SUNA_V1_BINARY_FRAMESIZE = 511;
        /// <summary>
        /// 501 bytes is eleven 4-byte values (44) + two 2-byte averages (4) + 226 two-byte channels
        /// (452) + 1 checksum byte.
        /// </summary>
        private const int SUNA_V1_DATA_SIZE        = 501;
        /// <summary>
        /// 72 + 154 gives 226 channel values per V1 frame.
        /// </summary>
        private const int SUNA_V1_CHANNELS         = 72 + 154;

        /// <summary>
        /// A V2 frame is 10 + 623 = 633 bytes, name included.
        /// </summary>
        private const int SUNA_V2_BINARY_FRAMESIZE = 633;  
        /// <summary>
        /// 623 bytes is 4 (date) + 8 (time) + 20 (five floats) + 4 (two shorts) + 2 single bytes +
        /// 512 (256 channels) + 72 (eighteen 4-byte values) + 1 checksum byte.
        /// </summary>
        private const int SUNA_V2_DATA_SIZE        = 623;
        private const int SUNA_V2_CHANNELS         = 256;

        public SunaUnpackerClass()
        {
        }

		/// <summary>
		/// Returns every match of the caller's filter in srcFolder and its subfolders, sorted as
		/// full-path strings. Returns null on any exception.
		/// </summary>
		public string[] GetFileList(string srcFolder, string SearchFilter)
		{
			try
			{
				string[] files = Directory.GetFiles(srcFolder, SearchFilter, SearchOption.AllDirectories);
				Array.Sort(files);
				return files;
			}
			catch
			{
				return null;
			}
		}

        /// <summary>
        /// Writes profilesPerFileSet text files, all read one after another from the same open
        /// stream, so each profile's frames must follow the previous profile's on/off record.
        /// Returns true only if every profile ended at its on/off record. The first failing profile
        /// stops the loop. Any exception is logged with its message in LastError and returns false.
        /// With humanreadable false, no titles or column headers are written.
        /// </summary>
        public bool UnpackFile(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder, string prefix, string separator, bool humanreadable)
        {
            bool success = false;
            FileStream inFile = null;
	        StreamWriter outFile = null;
	        int count;
            long i;

            gSrcFolder = srcFolder;
            gDstFolder = dstFolder;

            LastError = "Unpacking Satlantic SUNA File\r\n";
	        try
	        {
                LastError += "  Opening input file\r\n";
		        // Characters 1 to 7 of FileName are read as a number, so "N0000042.DAT" gives 42.
		        // A name shorter than 8 characters, or with non-digits there, throws and ends in
		        // the catch.
		        count = Convert.ToInt32(FileName.Substring(1,7));

                inFile = new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);

                // A value of 0 is treated as 1, so at least one output file is attempted.
                int profilesPerFileSet = urao.ProfilesPerFileSet;
                if (profilesPerFileSet == 0)
                {
                    profilesPerFileSet = 1;
                }

                for (i = 0; i < profilesPerFileSet; i++)
                {
		            // Output numbers count up from the input file's own number.
		            int file = count + (int)i;
                    string outFilename;

			        // Open up an output file
			        char File = FileName[0];
			        // The first letter of the input name is kept. With an empty prefix, FileName
			        // "N0000042.DAT" and three profiles give N0000042.TXT, N0000043.TXT and
			        // N0000044.TXT.
			        outFilename = prefix + File + file.ToString("D7") + ".TXT";
                    LastError += "  Creating output file " + outFilename + "\r\n";
		            // Passing false overwrites an existing file of that name.
		            outFile = new StreamWriter(Path.Combine(dstFolder, outFilename), false);

			        // One set of profiles per input file
                    LastError += "  Unpacking file " + FullFileSpec + "\r\n";
			        // inFile stays open across iterations, so this call continues reading exactly
			        // where the previous profile stopped.
			        success = UnpackProfiles(ref urao, ref inFile, ref outFile, file, separator, humanreadable);

			        // Each writer is closed and set to null before the next is created. The
			        // cleanup below therefore only finds one open when an exception cut a profile
			        // short.
			        outFile.Flush();
			        outFile.Close();
                    outFile.Dispose();
			        outFile = null;

			        // The file of the failed profile is kept, holding whatever lines were written
			        // before the failure.
			        if (false == success)
			        {
				        break;
			        }
                }

                LastError += "  Completed Unpacking\r\n";
	        }
	        catch (System.Exception exc)
	        {
                LastError += "  Encountered an Exception while unpacking.\r\n";
                LastError += "  Exception = " + exc.Message + "\r\n";
                success = false;
	        }

	        // This cleanup runs after both success and failure. Exceptions from closing are
	        // swallowed, so they cannot change the return value or LastError.
	        try
	        {
                // closing the input file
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

	        // Closes a writer left open by an exception inside the loop, ignoring any error from
	        // flushing it.
	        try
	        {
                // closing the output file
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

            return success;
		}

        // private stuff after here..
		
        private struct SUNA_V1_BINARY_FRAME
        {
			/// <summary>
			/// Fields are in the order they appear in the data block that follows the 10-byte name,
			/// and From_V1_ByteArray fills them by position.
			/// </summary>
			public float          TIMEFIELD;
			public float	      NITRATE_UM;
			public float	      NITRATE_MG;
			public float	      ERRORFIT;
			public float	      T_LAMP;
			public float	      T_SPEC;
			public uint	          LAMP_TIME;
			public float	      HUMIDITY;
			public float	      VOLT_12;
			public float	      VOLT_REG;
			public float	      VOLT_MAIN;
			public ushort         SPEC_AVG;
			public ushort         DARK_AVG;
			/// <summary>
			/// Only the int constructor allocates this array. A frame made with default or the
			/// implicit parameterless constructor has it null, so From_V1_ByteArray would throw.
			/// </summary>
			public ushort[]       CHANNEL; //uint16[SUNA_V1_CHANNELS]
			public byte           CHECKSUM;

			/// <summary>
			/// dummy only selects this constructor, whose real job is allocating CHANNEL with
			/// SUNA_V1_CHANNELS entries.
			/// </summary>
			public SUNA_V1_BINARY_FRAME(int dummy)
            {
                TIMEFIELD=0;
			    NITRATE_UM=0;
			    NITRATE_MG=0;
			    ERRORFIT=0;
			    T_LAMP=0;
			    T_SPEC=0;
			    LAMP_TIME=0;
			    HUMIDITY=0;
			    VOLT_12=0;
			    VOLT_REG=0;
			    VOLT_MAIN=0;
			    SPEC_AVG=0;
			    DARK_AVG=0;

                CHANNEL = new ushort[SUNA_V1_CHANNELS];
			    CHECKSUM=0;
            }

			/// <summary>
			/// Reads at fixed offsets from the start of src: eleven 4-byte values at 0–43, SPEC_AVG
			/// at 44, DARK_AVG at 46, channels at 48–499 and the checksum at 500. src must
			/// therefore hold at least 501 bytes. Byte order is whatever Converter uses, and src is
			/// passed by ref but never replaced.
			/// </summary>
			public void From_V1_ByteArray(ref byte[] src)
			{
				int index=0;
				TIMEFIELD=Converter.GetFloat(src, index);          index+=4;
				NITRATE_UM=Converter.GetFloat(src, index);         index+=4;
				NITRATE_MG=Converter.GetFloat(src, index);         index+=4;
				ERRORFIT=Converter.GetFloat(src, index);           index+=4;
				T_LAMP=Converter.GetFloat(src, index);             index+=4;
				T_SPEC=Converter.GetFloat(src, index);             index+=4;
				LAMP_TIME=(uint)Converter.GetLong(src, index);     index+=4;
				HUMIDITY=Converter.GetFloat(src, index);           index+=4;
				VOLT_12=Converter.GetFloat(src, index);            index+=4;
				VOLT_REG=Converter.GetFloat(src, index);           index+=4;
				VOLT_MAIN=Converter.GetFloat(src, index);          index+=4;
				SPEC_AVG=(ushort)Converter.GetShort(src, index);   index+=2;
				DARK_AVG=(ushort)Converter.GetShort(src, index);   index+=2;
				{
					// 226 channels at 2 bytes each advance index from 48 to 500, which is where
					// the checksum byte sits.
					for (int i=0;i<SUNA_V1_CHANNELS;i++)
					{
						CHANNEL[i]=(ushort)Converter.GetShort(src, index); index+=2;
                    }
                }
				CHECKSUM=src[index];
			}
		}

        /// <summary>
        /// Field order of the V2 data block. Pad1 stands for one skipped byte, and Pad2 is not read
        /// from the block at all.
        /// </summary>
        private struct SUNA_V2_BINARY_FRAME
        {
			public int	       DateField;
			public double	   TimeField;
			public float	   NitrateConcentration;
			public float	   NitrogenInNitrate;
			public float	   AbsorbanceAt254;
			public float	   AbsorbanceAt350;
			public float	   BromideTrace;
			public ushort	   SpectrumAverage;
			public ushort	   DarkValueUsedForFit;
			public byte        IntegrationTimeFactor;
			public byte        Pad1;
			public ushort[]    Spectrum; // uint16 [SUNA_V2_CHANNELS]
			public float	   InternalTemperature;
			public float	   SpectrometerTemperature;
			public float	   LampTemperature;
			public uint	       CumulativeLampOntime;
			public float	   RelativeHumidity;
			public float	   MainVoltage;
			public float	   LampVoltage;
			public float	   InternalVoltage;
			public float	   MainCurrent;
			public float	   FitAux1;
			public float	   FitAux2;
			public float	   FitBase1;
			public float	   FitBase2;
			public float       FitRMSE;
			public uint	       CTDTime;
			public float	   CTDSalinity;
			public float	   CTDTemperature;
			public float	   CTDPressure;
			public byte        CheckSum;
			public byte        Pad2;

			/// <summary>
			/// As in V1, the parameter only selects a constructor that allocates Spectrum; without
			/// it Spectrum is null.
			/// </summary>
			public SUNA_V2_BINARY_FRAME(int dummy)
            {
				DateField=0;
				TimeField=0.0;
				NitrateConcentration=0.0f;
				NitrogenInNitrate=0.0f;
				AbsorbanceAt254=0.0f;
				AbsorbanceAt350=0.0f;
				BromideTrace=0.0f;
				SpectrumAverage=0;
				DarkValueUsedForFit=0;
				IntegrationTimeFactor=0;
				Pad1=0;
				Spectrum = new ushort[SUNA_V2_CHANNELS];
				InternalTemperature=0.0f;
				SpectrometerTemperature=0.0f;
				LampTemperature=0.0f;
				CumulativeLampOntime=0;
				RelativeHumidity=0.0f;
				MainVoltage=0.0f;
				LampVoltage=0.0f;
				InternalVoltage=0.0f;
				MainCurrent=0.0f;
				FitAux1=0.0f;
				FitAux2=0.0f;
				FitBase1=0.0f;
				FitBase2=0.0f;
				FitRMSE=0.0f;
				CTDTime=0;
				CTDSalinity=0.0f;
				CTDTemperature=0.0f;
				CTDPressure=0.0f;
				CheckSum=0;
				Pad2=0;
            }

			/// <summary>
			/// Offsets: date 0, 8-byte time 4, five floats 12–31, spectrum average 32, dark value
			/// 34, integration factor byte 36, pad byte 37, 256 spectrum values 38–549, eighteen
			/// 4-byte values 550–621 and the checksum at 622. src must hold 623 bytes.
			/// </summary>
			public void From_V2_ByteArray(ref byte[] src)
			{
				int index=0;
				DateField                     = Converter.GetLong(src, index);    index+=4;
				TimeField                     = Converter.GetDouble(src, index);  index+=8;
				NitrateConcentration          = Converter.GetFloat(src, index);   index+=4;
				NitrogenInNitrate             = Converter.GetFloat(src, index);   index+=4;
				AbsorbanceAt254               = Converter.GetFloat(src, index);   index+=4;
				AbsorbanceAt350               = Converter.GetFloat(src, index);   index+=4;
				BromideTrace                  = Converter.GetFloat(src, index);   index+=4;
				SpectrumAverage               = (ushort)Converter.GetShort(src, index); index+=2;
				DarkValueUsedForFit           = (ushort)Converter.GetShort(src, index); index+=2;
				IntegrationTimeFactor         = src[index]; index++;
				// The pad byte at offset 37 is skipped unread, so the spectrum starts at offset
				// 38.
				Pad1=0; index++;
				for (int i=0;i<SUNA_V2_CHANNELS;i++)
				{
					Spectrum[i]               = (ushort)Converter.GetShort(src, index); index+=2;
				}
				InternalTemperature           = Converter.GetFloat(src, index); index+=4;
				SpectrometerTemperature       = Converter.GetFloat(src, index); index+=4;
				LampTemperature               = Converter.GetFloat(src, index); index+=4;
				CumulativeLampOntime          = (uint) Converter.GetLong(src, index); index+=4;
				RelativeHumidity              = Converter.GetFloat(src, index); index+=4;
				MainVoltage                   = Converter.GetFloat(src, index); index+=4;
				LampVoltage                   = Converter.GetFloat(src, index); index+=4;
				InternalVoltage               = Converter.GetFloat(src, index); index+=4;
				MainCurrent                   = Converter.GetFloat(src, index); index+=4;
				FitAux1                       = Converter.GetFloat(src, index); index+=4;
				FitAux2                       = Converter.GetFloat(src, index); index+=4;
				FitBase1                      = Converter.GetFloat(src, index); index+=4;
				FitBase2                      = Converter.GetFloat(src, index); index+=4;
				FitRMSE                       = Converter.GetFloat(src, index); index+=4;
				CTDTime                       = (uint)Converter.GetLong(src, index); index+=4;
				CTDSalinity                   = Converter.GetFloat(src, index); index+=4;
				CTDTemperature                = Converter.GetFloat(src, index); index+=4;
				CTDPressure                   = Converter.GetFloat(src, index); index+=4;
				CheckSum                      = src[index];
				Pad2                          = 0;
            }
        }

        /// <summary>
        /// Reads one 4-byte frame-size header, then name-plus-data frames, until it meets an
        /// all-zero name. Returns true only in that case. Reaching end of file first returns false
        /// and adds a note to the output when humanreadable. A size other than 511 also returns
        /// false and adds a line to LastError.
        /// </summary>
        private bool Unpack_V1_Profiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable)
        {
		    byte[] fileHeader = new byte[4];
		    int bytesRead;
            int BytesInFrame;

            byte[] name       = new byte[SUNA_NAME_SIZE];
            byte[] data       = new byte[SUNA_V1_DATA_SIZE];

            SUNA_V1_BINARY_FRAME frame = new SUNA_V1_BINARY_FRAME(0);
            // Widths apply only to human-readable output with a single-space separator. Otherwise
            // every width is 1, which leaves non-empty values unchanged, so columns are separated
            // by the separator alone.
            bool aligned = ((true == humanreadable) && (separator == " "));
            int padInstrument = aligned ? 9 : 1;
            int padTimeField = aligned ? 9 : 1;
            int padNitrateUM = aligned ? 9 : 1;
            int padNitrateMG = aligned ? 9 : 1;
            int padErrorFit = aligned ? 8 : 1;
            int padLampTemp = aligned ? 5 : 1;
            int padSpecTemp = aligned ? 5 : 1;
            int padLampTime = aligned ? 8 : 1;
            int padHumidity = aligned ? 4 : 1;
            int padVolt12 = aligned ? 5 : 1;
            int padVoltReg = aligned ? 5 : 1;
            int padVoltMain = aligned ? 5 : 1;
            int padSpecAvg = aligned ? 6 : 1;
            int padDarkAvg = aligned ? 6 : 1;
            int padChannel = aligned ? 6 : 1;

            if (humanreadable)
            {
                outFile.WriteLine();
                outFile.WriteLine(" Profile " + profile.ToString("D1"));
                outFile.WriteLine();

                // Header titles use the same widths as the data lines so the columns line up. The
                // channels are named Ch1 to Ch226, and the last title, ChkSum, has no trailing
                // separator.
                StringBuilder header = new StringBuilder(512);
                header.Append("Instrument".PadLeft(padInstrument) + separator);
                header.Append("Timefield".PadLeft(padTimeField) + separator);
                header.Append("NitrateUM".PadLeft(padNitrateUM) + separator);
                header.Append("NitrateMG".PadLeft(padNitrateMG) + separator);
                header.Append("FitError".PadLeft(padErrorFit) + separator);
                header.Append("LampT".PadLeft(padLampTemp) + separator);
                header.Append("SpecT".PadLeft(padSpecTemp) + separator);
                header.Append("LampTime".PadLeft(padLampTime) + separator);
                header.Append("Hum".PadLeft(padHumidity) + separator);
                header.Append("Vlt12".PadLeft(padVolt12) + separator);
                header.Append("VltRg".PadLeft(padVoltReg) + separator);
                header.Append("VltMn".PadLeft(padVoltMain) + separator);
                header.Append("SpecAv".PadLeft(padSpecAvg) + separator);
                header.Append("DarkAv".PadLeft(padDarkAvg) + separator);
                for (int ch = 1; ch <= SUNA_V1_CHANNELS; ch++)
                {
                    string channelName = "Ch" + ch.ToString("D1");
                    header.Append(channelName.PadLeft(padChannel) + separator);
                }
                header.Append("ChkSum");

                outFile.WriteLine(Convert.ToString(header));
                outFile.WriteLine();
            }

            // Only one size header is read per profile, and its value is tested on every pass, so
            // all frames in the profile are taken as 511 bytes.
            bytesRead = inFile.Read(fileHeader, 0, 4);
            BytesInFrame = Converter.GetLong(fileHeader, 0);
            bool break_loops = false;
            bool error_exit = false;
            while (!break_loops)
            {
                // End of file before the on/off record counts as failure, which makes UnpackFile
                // stop after this profile.
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable)
                    {
                        outFile.Write("\r\n End of file reached\r\n");
                    }
                    break_loops = true;
                    error_exit = true;
                    break;
                }

				if (BytesInFrame != SUNA_V1_BINARY_FRAMESIZE)
                {
                    LastError += "  Error reading from SUNA file - BytesInFrame incorrect!\r\n";
                    break_loops = true;
                    error_exit = true;
                    break;
                }

			    // Name and data are read into separate buffers and together make up the 511-byte
			    // frame.
			    bytesRead = inFile.Read(name, 0, SUNA_NAME_SIZE);
			    bytesRead = inFile.Read(data, 0, SUNA_V1_DATA_SIZE);

			    // an empty serial number means ON / OFF times follow
                if (InstrumentIsNull(ref name))
                {
			        // The data block of the marker frame has already been read and is ignored. The
			        // next 8 bytes hold two times read with GetTime_t: on at offset 0 and off at
			        // offset 4.
			        DateTime on, off;
                    byte[] temp = new byte[8];
                    bytesRead = inFile.Read(temp, 0, 8);

                    on = Converter.GetTime_t(temp, 0);
                    off = Converter.GetTime_t(temp, 4);

                    if (humanreadable)
                    {
                        outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                        outFile.WriteLine("  SUNA turned on at " + Converter.DateString(on));
                        outFile.WriteLine("  SUNA turned off at " + Converter.DateString(off));
                    }
                    // The times are saved whatever humanreadable is, and this is the only path
                    // that returns true. The stream is left just after the 8 time bytes, where the
                    // next profile's size header is read.
                    Helper.SaveSensorTimes(gDstFolder, "SUNA", profile, on, off);
                    break_loops = true;
                    error_exit = false;
                    break;
                }


			    // one output line per measurement
			    frame.From_V1_ByteArray(ref data);
                string serial_no;
                // The serial number is taken from the 10 name bytes by Converter.GetString.
                serial_no = Converter.GetString(name, 0, SUNA_NAME_SIZE);

                StringBuilder lineout = new StringBuilder(512);
                lineout.Append(serial_no.PadLeft(padInstrument) + separator);
			    // Decimal places per column: time 3; nitrate and fit error 6; temperatures and
			    // humidity 1; voltages 2. Integer counts print without leading zeros.
			    lineout.Append(frame.TIMEFIELD.ToString("F3").PadLeft(padTimeField) + separator);
			    lineout.Append(frame.NITRATE_UM.ToString("F6").PadLeft(padNitrateUM) + separator);
			    lineout.Append(frame.NITRATE_MG.ToString("F6").PadLeft(padNitrateMG) + separator);
			    lineout.Append(frame.ERRORFIT.ToString("F6").PadLeft(padErrorFit) + separator);
			    lineout.Append(frame.T_LAMP.ToString("F1").PadLeft(padLampTemp) + separator);
			    lineout.Append(frame.T_SPEC.ToString("F1").PadLeft(padSpecTemp) + separator);
                lineout.Append(frame.LAMP_TIME.ToString("D1").PadLeft(padLampTime) + separator);
			    lineout.Append(frame.HUMIDITY.ToString("F1").PadLeft(padHumidity) + separator);
			    lineout.Append(frame.VOLT_12.ToString("F2").PadLeft(padVolt12) + separator);
			    lineout.Append(frame.VOLT_REG.ToString("F2").PadLeft(padVoltReg) + separator);
			    lineout.Append(frame.VOLT_MAIN.ToString("F2").PadLeft(padVoltMain) + separator);
			    lineout.Append(frame.SPEC_AVG.ToString("D1").PadLeft(padSpecAvg) + separator);
			    lineout.Append(frame.DARK_AVG.ToString("D1").PadLeft(padDarkAvg) + separator);
			    for (int i=0;i<SUNA_V1_CHANNELS;i++)
                {
				    lineout.Append(frame.CHANNEL[i].ToString("D1").PadLeft(padChannel) + separator);
                }
			    // The checksum is printed as read, as two uppercase hex digits after " 0x"; 10
			    // prints as 0x0A.
			    lineout.Append(" 0x" + frame.CHECKSUM.ToString("X2"));

                outFile.WriteLine(Convert.ToString(lineout));
            }
			return !error_exit;
        }

        /// <summary>
        /// Same flow as Unpack_V1_Profiles for the 633-byte V2 frame. It returns true only on
        /// reaching the all-zero name and its on/off times, and false on end of file or a wrong
        /// frame size.
        /// </summary>
        private bool Unpack_V2_Profiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable)
        {
		    byte[] fileHeader = new byte[4];
		    int bytesRead;
            int BytesInFrame;

            byte[] name = new byte[SUNA_NAME_SIZE];
            byte[] data = new byte[SUNA_V2_DATA_SIZE];

            SUNA_V2_BINARY_FRAME frame = new SUNA_V2_BINARY_FRAME(0);
            bool aligned = ((true == humanreadable) && (separator == " "));
            // The instrument column is exactly as wide as the 10-byte name.
            int padInstrument = aligned ? SUNA_NAME_SIZE : 1;
            int padDateField = aligned ? 9 : 1;
            int padTimeField = aligned ? 9 : 1;
            int padNitrateConcentration = aligned ? 12 : 1;
            int padNitrogenInNitrate = aligned ? 12 : 1;
            int padAbsorbanceAt254 = aligned ? 12 : 1;
            int padAbsorbanceAt350 = aligned ? 12 : 1;
            int padBromideTrace = aligned ? 12 : 1;
            int padSpectrumAverage = aligned ? 9 : 1;
            int padDarkValueUsedForFit = aligned ? 9 : 1;
            int padIntegrationTimeFactor = aligned ? 9 : 1;
            int padInternalTemperature = aligned ? 9 : 1;
            int padSpectrometerTemperature = aligned ? 9 : 1;
            int padLampTemperature = aligned ? 9 : 1;
            int padCumulativeLampOntime = aligned ? 9 : 1;
            int padRelativeHumidity = aligned ? 9 : 1;
            int padMainVoltage = aligned ? 9 : 1;
            int padLampVoltage = aligned ? 9 : 1;
            int padInternalVoltage = aligned ? 9 : 1;
            int padMainCurrent = aligned ? 9 : 1;
            int padFitAux1 = aligned ? 12 : 1;
            int padFitAux2 = aligned ? 12 : 1;
            int padFitBase1 = aligned ? 12 : 1;
            int padFitBase2 = aligned ? 12 : 1;
            int padFitRMSE = aligned ? 12 : 1;
            int padCTDTime = aligned ? 9 : 1;
            int padCTDSalinity = aligned ? 12 : 1;
            int padCTDTemperature = aligned ? 9 : 1;
            int padCTDPressure = aligned ? 12 : 1;
            int padSpectrum = aligned ? 5 : 1;

            if (humanreadable)
            {
                outFile.WriteLine();
                outFile.WriteLine(" Profile " + profile.ToString("D1"));
                outFile.WriteLine();

                StringBuilder header = new StringBuilder(512);
                header.Append("Instrument".PadLeft(padInstrument) + separator);
                // These two titles label the DateField and TimeField columns printed below.
                header.Append("YYYYddd".PadLeft(padDateField) + separator);
                header.Append("HH.hhhhhh".PadLeft(padTimeField) + separator);
                header.Append("NitConcentra".PadLeft(padNitrateConcentration) + separator);
                header.Append("NitInNitrate".PadLeft(padNitrogenInNitrate) + separator);
                header.Append("Absorban@254".PadLeft(padAbsorbanceAt254) + separator);
                header.Append("Absorban@350".PadLeft(padAbsorbanceAt350) + separator);
                header.Append("BromideTrace".PadLeft(padBromideTrace) + separator);
                header.Append("SpectrAvg".PadLeft(padSpectrumAverage) + separator);
                header.Append("DkVal4Fit".PadLeft(padDarkValueUsedForFit) + separator);
                header.Append("IntTimFac".PadLeft(padIntegrationTimeFactor) + separator);
                header.Append("InternTmp".PadLeft(padInternalTemperature) + separator);
                header.Append("SpectrTmp".PadLeft(padSpectrometerTemperature) + separator);
                header.Append("LampTempe".PadLeft(padLampTemperature) + separator);
                header.Append("CumLampTm".PadLeft(padCumulativeLampOntime) + separator);
                header.Append("RelHumidi".PadLeft(padRelativeHumidity) + separator);
                header.Append("MainVolta".PadLeft(padMainVoltage) + separator);
                header.Append("LampVolta".PadLeft(padLampVoltage) + separator);
                header.Append("IntVoltag".PadLeft(padInternalVoltage) + separator);
                header.Append("MainCurre".PadLeft(padMainCurrent) + separator);
                header.Append("FitAux1".PadLeft(padFitAux1) + separator);
                header.Append("FitAux2".PadLeft(padFitAux2) + separator);
                header.Append("FitBase1".PadLeft(padFitBase1) + separator);
                header.Append("FitBase2".PadLeft(padFitBase2) + separator);
                header.Append("FitRMSE".PadLeft(padFitRMSE) + separator);
                header.Append("CTDTime".PadLeft(padCTDTime) + separator);
                header.Append("CTDSalinity".PadLeft(padCTDSalinity) + separator);
                header.Append("CTDTmptur".PadLeft(padCTDTemperature) + separator);
                header.Append("CTDPressure".PadLeft(padCTDPressure) + separator);
                // The V2 spectrum columns run from Ch1 to Ch256, each 5 characters wide when
                // aligned.
                for (int ch = 1; ch <= SUNA_V2_CHANNELS; ch++)
                {
                    string channelName = "Ch" + ch.ToString("D1");
                    header.Append(channelName.PadLeft(padSpectrum) + separator);
                }
                header.Append("CkSum");

                outFile.WriteLine(Convert.ToString(header));
                outFile.WriteLine();
            }

            bytesRead = inFile.Read(fileHeader, 0, 4);
            // The V2 size header holds one less than the frame length, so 632 in the file becomes
            // 633 and passes the check below.
            BytesInFrame = Converter.GetLong(fileHeader, 0) + 1;
            bool break_loops = false;
            bool error_exit = false;
            while (!break_loops)
            {
                if (inFile.Position == inFile.Length)
                {
                    if (humanreadable)
                    {
                        outFile.Write("\r\n End of file reached\r\n");
                    }
                    break_loops = true;
                    error_exit = true;
                    break;
                }

				// Any other size fails the profile and adds a line to LastError. The same value is
				// tested on every pass of the loop.
				if (BytesInFrame != SUNA_V2_BINARY_FRAMESIZE)
                {
                    LastError += "  Error reading from SUNA file - BytesInFrame incorrect!\r\n";
                    break_loops = true;
                    error_exit = true;
                    break;
                }

                // The 10-byte name and the 623-byte data block together make up one 633-byte
                // frame.
                bytesRead = inFile.Read(name, 0, SUNA_NAME_SIZE);
			    bytesRead = inFile.Read(data, 0, SUNA_V2_DATA_SIZE);

			    // an empty serial number means ON / OFF times follow
                if (InstrumentIsNull(ref name))
                {
			        DateTime on, off;
                    byte[] temp = new byte[8];
                    bytesRead = inFile.Read(temp, 0, 8);

                    // As in V1, the on time is at offset 0 and the off time at offset 4 of the 8
                    // bytes that follow the marker frame.
                    on = Converter.GetTime_t(temp, 0);
                    off = Converter.GetTime_t(temp, 4);

                    if (humanreadable)
                    {
                        outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
                        outFile.WriteLine("  SUNA turned on at " + Converter.DateString(on));
                        outFile.WriteLine("  SUNA turned off at " + Converter.DateString(off));
                    }
                    // This is the only path that returns true. It leaves the stream where the next
                    // profile's size header starts.
                    Helper.SaveSensorTimes(gDstFolder, "SUNA", profile, on, off);
                    break_loops = true;
                    error_exit = false;
                    break;
                }


			    // one output line per measurement
			    frame.From_V2_ByteArray(ref data);
                string serial_no;
                serial_no = Converter.GetString(name, 0, SUNA_NAME_SIZE);

                StringBuilder lineout = new StringBuilder(512);
                lineout.Append(serial_no.PadLeft(padInstrument) + separator);
                // DateField prints as a plain integer and TimeField with six decimals, since
                // TimeField is a double.
                lineout.Append(frame.DateField.ToString("D1").PadLeft(padDateField) + separator);
			    lineout.Append(frame.TimeField.ToString("F6").PadLeft(padTimeField) + separator);
                lineout.Append(frame.NitrateConcentration.ToString("F6").PadLeft(padNitrateConcentration) + separator);
			    lineout.Append(frame.NitrogenInNitrate.ToString("F6").PadLeft(padNitrogenInNitrate) + separator);
			    lineout.Append(frame.AbsorbanceAt254.ToString("F6").PadLeft(padAbsorbanceAt254) + separator);
			    lineout.Append(frame.AbsorbanceAt350.ToString("F6").PadLeft(padAbsorbanceAt350) + separator);
                lineout.Append(frame.BromideTrace.ToString("F6").PadLeft(padBromideTrace) + separator);
			    lineout.Append(frame.SpectrumAverage.ToString("D1").PadLeft(padSpectrumAverage) + separator);
			    lineout.Append(frame.DarkValueUsedForFit.ToString("D1").PadLeft(padDarkValueUsedForFit) + separator);
			    lineout.Append(frame.IntegrationTimeFactor.ToString("D1").PadLeft(padIntegrationTimeFactor) + separator);
			    lineout.Append(frame.InternalTemperature.ToString("F2").PadLeft(padInternalTemperature) + separator);
			    lineout.Append(frame.SpectrometerTemperature.ToString("F2").PadLeft(padSpectrometerTemperature) + separator);
			    lineout.Append(frame.LampTemperature.ToString("F2").PadLeft(padLampTemperature) + separator);
			    lineout.Append(frame.CumulativeLampOntime.ToString("D1").PadLeft(padCumulativeLampOntime) + separator);
			    lineout.Append(frame.RelativeHumidity.ToString("F2").PadLeft(padRelativeHumidity) + separator);
			    lineout.Append(frame.MainVoltage.ToString("F2").PadLeft(padMainVoltage) + separator);
                lineout.Append(frame.LampVoltage.ToString("F2").PadLeft(padLampVoltage) + separator);
			    lineout.Append(frame.InternalVoltage.ToString("F2").PadLeft(padInternalVoltage) + separator);
                lineout.Append(frame.MainCurrent.ToString("F2").PadLeft(padMainCurrent) + separator);
                lineout.Append(frame.FitAux1.ToString("F6").PadLeft(padFitAux1) + separator);
                lineout.Append(frame.FitAux2.ToString("F6").PadLeft(padFitAux2) + separator);
                lineout.Append(frame.FitBase1.ToString("F6").PadLeft(padFitBase1) + separator);
                lineout.Append(frame.FitBase2.ToString("F6").PadLeft(padFitBase2) + separator);
                lineout.Append(frame.FitRMSE.ToString("F6").PadLeft(padFitRMSE) + separator);
                lineout.Append(frame.CTDTime.ToString("D1").PadLeft(padCTDTime) + separator);
                lineout.Append(frame.CTDSalinity.ToString("F6").PadLeft(padCTDSalinity) + separator);
                lineout.Append(frame.CTDTemperature.ToString("F2").PadLeft(padCTDTemperature) + separator);
                lineout.Append(frame.CTDPressure.ToString("F6").PadLeft(padCTDPressure) + separator);
			    // Spectrum values come after the CTD columns in the output, although they sit
			    // before them in the data block.
			    for (int i=0;i<SUNA_V2_CHANNELS;i++)
                {
				    lineout.Append(frame.Spectrum[i].ToString("D1").PadLeft(padSpectrum) + separator);
                }
			    // The checksum is printed as two uppercase hex digits after " 0x".
			    lineout.Append(" 0x" + frame.CheckSum.ToString("X2"));

                outFile.WriteLine(Convert.ToString(lineout));
            }
			return !error_exit;
        }

        /// <summary>
        /// HasSatlanticSUNA2 selects the V2 layout; otherwise V1 is used. The ref parameters are
        /// passed straight through, so both readers share UnpackFile's open stream and writer.
        /// </summary>
        private bool UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, string separator, bool humanreadable)
        {
            if (!urao.HasSatlanticSUNA2)
            {
                return Unpack_V1_Profiles(ref urao, ref inFile, ref outFile, profile, separator, humanreadable);
            }
            else
            {
                return Unpack_V2_Profiles(ref urao, ref inFile, ref outFile, profile, separator, humanreadable);
            }
        }

        /// <summary>
        /// Returns true only when all 10 name bytes are zero, which marks the on/off record; any
        /// single nonzero byte makes it a data frame.
        /// </summary>
        private bool InstrumentIsNull (ref byte[] name)
        {
            for (int i = 0; i < SUNA_NAME_SIZE; i++)
            {
                if (0 != name[i])
                {
                    return false;
                }
            }
            return true;
        }
	}
}
