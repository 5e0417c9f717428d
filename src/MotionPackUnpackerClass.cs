/*
 * Converts binary motion-sensor data files into text tables, one output file per profile.
 * GetFileList finds and sorts the input files; UnpackFile opens one file, works out its first
 * profile number from the name and calls UnpackProfiles once per profile, passing the same input
 * stream so each call resumes where the last stopped. UnpackProfiles writes an optional header,
 * then one line per 56-byte record until an all-zero record marks the profile's end, followed by
 * the sensor's on and off times. Progress and errors accumulate in LastError as CRLF-terminated
 * lines.
 */
using System;
using System.IO;

namespace UnpackerV3
{
	public class MotionPackUnpackerClass
	{
		public string	LastError;

	//	constructor
		public MotionPackUnpackerClass()
		{

		}
	//	get file list
		public string[]	GetFileList(string srcFolder)
		{
			try
			{
				// Searches subfolders too; names must be M0 plus six characters with an extension
				// of D plus two characters. Any error, such as a missing folder, returns null
				// instead of an empty array.
				string[]	files	= Directory.GetFiles(srcFolder, "M0??????.D??", SearchOption.AllDirectories);
				Array.Sort(files);
				return files;
			}
			catch
			{
				return null;
			}
		}
	//	unpack single file
		public bool UnpackFile(URAO urao, String FullFileSpec, String FileName, String srcFolder, String dstFolder, String prefix, String separator, bool humanreadable)
		{
			bool		res			= false;
			FileStream	inFile		= null;
			StreamWriter	outFile	= null;
			gSrcFolder		= srcFolder;
			gDstFolder		= dstFolder;
			LastError		= "Unpacking Motion Pack File\r\n";
			try
			{
			//	determine profile offset
				LastError		+= "  Opening input file\r\n";
				// Characters 1 to 7 of the name are the first profile number, e.g. M0000123.DAT
				// gives 123; a shorter or non-numeric name throws into the catch below.
				Int32		offset	= Convert.ToInt32(FileName.Substring(1, 7));
			//	open input file
				inFile					= new FileStream(FullFileSpec, FileMode.Open, FileAccess.Read);
			//	create output files
				int			fps			= urao.ProfilesPerFileSet;
				// A file set size of zero is treated as one profile per file.
				if (fps == 0)
					fps = 1;
				for (int i = 0; i < fps; i++)
				{
				//	determine file number
					int			profile				= offset + i;
				//	create output file name
					string		outfilename			= prefix + "M" + profile.ToString("D7") + ".TXT";
					LastError	+= "  Creating output file " + outfilename + "\r\n";
					// The name is prefix, M, seven-digit profile and .TXT; prefix X_ with profile
					// 124 gives X_M0000124.TXT, overwritten if present.
					outFile							= new StreamWriter(Path.Combine(dstFolder, outfilename), false);
				//	unpack this profile
					LastError	+= "  Unpacking file " + FullFileSpec + "\r\n";
					// inFile is shared across iterations, so profiles must follow each other in
					// the file and each call starts right after the previous profile's on/off
					// times.
					res				= UnpackProfiles(ref urao, ref inFile, ref outFile, profile, separator, humanreadable);

					outFile.Flush();
					outFile.Close();
					outFile.Dispose();
					outFile	= null;

					// The output file is closed before this check, so a failed profile still
					// leaves its partial table on disk and later profiles are not written.
					if (!res)
						break;
				}
				LastError		+= "  Completed Unpacking\r\n";
			}
			catch(Exception ex)
			{
				LastError		+= "  Encountered an Exception while unpacking.\r\n";
				LastError		+= "  Exception = " + ex.Message + "\r\n";
				res				= false;
			}
		//	close streams
			try
			{
				if (inFile != null)
				{
					inFile.Close();
					inFile.Dispose();
					inFile = null;
				}
			}
			catch {}
			try
			{
				// outFile is still open here only when an exception was thrown between creating it
				// and closing it in the loop.
				if (outFile != null)
				{
					outFile.Flush();
					outFile.Close();
					outFile.Dispose();
					outFile = null;
				}
			}
			catch {}
		//	return result code
			return res;
		}
	//	unpack the profile data and write to the file
		private bool UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, String separator, bool humanreadable)
		{
			byte[]									src				= new byte[MOTIONPACK_BINARY_RECORDSIZE];
			MOTIONPACK_BINARY_RECORD				rdata			= new MOTIONPACK_BINARY_RECORD();
			bool									fEndFile;
			bool									fFailed			= false;
			int											count;
			// Fixed column widths apply only to human-readable output with a single-space
			// separator; otherwise width 1 leaves every nonempty value unpadded, giving plain
			// delimited fields.
			bool	wantPAD		= humanreadable && separator == " ";
			// 21 leaves two spaces before the 19-character MM/dd/yyyy HH:mm:ss timestamp.
			int			pad_timestamp	= wantPAD	?	21 : 1;
			int			pad_pressure	= wantPAD	?	7 : 1;
			int			pad_azimuth		= wantPAD	?	7 : 1;
			int			pad_pitch		= wantPAD	?	7 : 1;
			int			pad_roll		= wantPAD	?	7 : 1;
			int			pad_temp		= wantPAD	?	7 : 1;
			int			pad_vmag		= wantPAD	?	7 : 1;
			int			pad_xmag		= wantPAD	?	7 : 1;
			int			pad_ymag		= wantPAD	?	7 : 1;
			int			pad_zmag		= wantPAD	?	7 : 1;
			int			pad_vacc		= wantPAD	?	7 : 1;
			int			pad_xacc		= wantPAD	?	7 : 1;
			int			pad_yacc		= wantPAD	?	7 : 1;
			int			pad_zacc		= wantPAD	?	7 : 1;
		//	write header
			if (humanreadable)
			{
				outFile.WriteLine();
				outFile.WriteLine();
				outFile.WriteLine(" Profile " + profile.ToString("D1"));
				outFile.WriteLine();
				outFile.Write(("Time").PadLeft(pad_timestamp)	+ separator);
				outFile.Write(("Pres").PadLeft(pad_pressure)	+ separator);
				outFile.Write(("Azim").PadLeft(pad_azimuth)		+ separator);
				outFile.Write(("Pitch").PadLeft(pad_pitch)		+ separator);
				outFile.Write(("Roll").PadLeft(pad_roll)		+ separator);
				outFile.Write(("Temp").PadLeft(pad_temp)		+ separator);
				outFile.Write(("Vmag").PadLeft(pad_vmag)		+ separator);
				outFile.Write(("Xmag").PadLeft(pad_xmag)		+ separator);
				outFile.Write(("Ymag").PadLeft(pad_ymag)		+ separator);
				outFile.Write(("Zmag").PadLeft(pad_zmag)		+ separator);
				outFile.Write(("Vacc").PadLeft(pad_vacc)		+ separator);
				outFile.Write(("Xacc").PadLeft(pad_xacc)		+ separator);
				outFile.Write(("Yacc").PadLeft(pad_yacc)		+ separator);
				outFile.Write(("Zacc").PadLeft(pad_zacc));
				outFile.WriteLine();
				outFile.WriteLine();
			}

			// The two-byte count ahead of the records is read once and applies to every record of
			// this profile; any value other than 56 stops with failure.
			inFile.Read(src, 0, 2);
			count	= Converter.GetShort(src, 0); 

			fEndFile = false;
			while (!fEndFile)
			{
			//	test for end of file
				if (inFile.Position == inFile.Length)
				{
					if (humanreadable)
						outFile.Write("\r\n End of file reached\r\n");
					fEndFile		= true;
					fFailed			= true;
					break;
				}
			//	test the byte count
				if (count != MOTIONPACK_BINARY_RECORDSIZE)
				{
					LastError	+= "  Error reading from MOTIONPACK file - BytesInRecord incorrect!\r\n";
					fEndFile		= true;
					fFailed			= true;
					break;
				}
			//	retrieve from file
				inFile.Read(src, 0, count);
				// A record whose conversion throws is zeroed by FromByteArray, so it passes the
				// IsNull test below and ends the profile.
				rdata.FromByteArray(ref src);
			//	check for null sample, if all fields are 0 then we treat it as a null sample
				if(rdata.IsNull)
				{
				//	get profile on/off times
					byte[]	buff		= new byte[8];
					// The eight bytes after the zero record hold the on and off times at offsets 0
					// and 4; they are passed to Helper.SaveSensorTimes with the static gDstFolder
					// set by UnpackFile.
					inFile.Read(buff, 0, 8);
					DateTime	tmOn	= Converter.GetTime_t(buff, 0);
					DateTime	tmOff	= Converter.GetTime_t(buff, 4);
					if (humanreadable)
					{
						outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
						outFile.WriteLine("  MOTIONPACK turned on at "  + Converter.DateString(tmOn));
						outFile.WriteLine("  MOTIONPACK turned off at " + Converter.DateString(tmOff));
					}
					Helper.SaveSensorTimes(gDstFolder, "MOTIONPACK", profile, tmOn, tmOff);
					fEndFile	= true;
					fFailed		= false;
					break;
				}
			//	save to output file
				System.Text.StringBuilder		sb			= new System.Text.StringBuilder(512);
				// Measurements are fixed-point text: pressure and magnetic values with two
				// decimals, angles and temperature with one, accelerations with three.
				sb.Append(rdata.Timestamp.ToString("MM/dd/yyyy HH:mm:ss").PadLeft(pad_timestamp)	+ separator);
				sb.Append(rdata.Pressure.ToString("F2").PadLeft(pad_pressure)						+ separator);
				sb.Append(rdata.Azimuth.ToString("F1").PadLeft(pad_azimuth)							+ separator);
				sb.Append(rdata.Pitch.ToString("F1").PadLeft(pad_pitch)								+ separator);
				sb.Append(rdata.Roll.ToString("F1").PadLeft(pad_roll)								+ separator);
				sb.Append(rdata.Temperature.ToString("F1").PadLeft(pad_temp)						+ separator);
				sb.Append(rdata.Vmag.ToString("F2").PadLeft(pad_vmag)								+ separator);
				sb.Append(rdata.Xmag.ToString("F2").PadLeft(pad_xmag)								+ separator);
				sb.Append(rdata.Ymag.ToString("F2").PadLeft(pad_ymag)								+ separator);
				sb.Append(rdata.Zmag.ToString("F2").PadLeft(pad_zmag)								+ separator);
				sb.Append(rdata.Vacc.ToString("F3").PadLeft(pad_vacc)								+ separator);
				sb.Append(rdata.Xacc.ToString("F3").PadLeft(pad_xacc)								+ separator);
				sb.Append(rdata.Yacc.ToString("F3").PadLeft(pad_yacc)								+ separator);
				sb.Append(rdata.Zacc.ToString("F3").PadLeft(pad_zacc));

				outFile.WriteLine(sb);
			}
			return !fFailed;
		}
		private static string gSrcFolder;
		/// <summary>
		/// Static, so the folder is shared by every instance and reflects the most recent
		/// UnpackFile call.
		/// </summary>
		private static string gDstFolder;
		/// <summary>
		/// A four-byte timestamp plus thirteen four-byte floats: 4 + 13 × 4 = 56.
		/// </summary>
		private const int MOTIONPACK_BINARY_RECORDSIZE	= 56;
	//	object for a single profile entry
		private class MOTIONPACK_BINARY_RECORD
		{
			public DateTime	Timestamp;
			public float	Pressure;
			public float	Azimuth;
			public float	Pitch;
			public float	Roll;
			public float	Temperature;
			public float	Vmag;
			public float	Xmag;
			public float	Ymag;
			public float	Zmag;
			public float	Vacc;
			public float	Xacc;
			public float	Yacc;
			public float	Zacc;
		//	test whether all fields are zero
			public bool	IsNull	
			{
				get
				{
					// Timestamp is not checked, so a record with a nonzero time but all-zero
					// measurements still counts as the terminator.
					return	(Pressure == 0.0f) && (Azimuth == 0.0f) && (Pitch == 0.0f) && (Roll == 0.0f) && 
							(Temperature == 0.0f) && (Vmag == 0.0f) && (Xmag == 0.0f) && (Ymag == 0.0f) && 
							(Zmag == 0.0f) && (Vacc == 0.0f) && (Xacc == 0.0f) && (Yacc == 0.0f) && (Zacc == 0.0f);
				}
			}

			//	convert from buffer retrieved from file
			public void FromByteArray(ref byte[] src)
			{
				try
				{
					//	convert to the data fields
					Timestamp		= Converter.GetTime_t(src, 0); 
					Pressure		= Converter.GetFloat(src, 0+4); 
					Azimuth			= Converter.GetFloat(src, 0+8);
					Pitch			= Converter.GetFloat(src, 0+12); 
					Roll			= Converter.GetFloat(src, 0+16); 
					Temperature		= Converter.GetFloat(src, 0+20); 
					Vmag			= Converter.GetFloat(src, 0+24); 
					Xmag			= Converter.GetFloat(src, 0+28); 
					Ymag			= Converter.GetFloat(src, 0+32); 
					Zmag			= Converter.GetFloat(src, 0+36); 
					Vacc			= Converter.GetFloat(src, 0+40); 
					Xacc			= Converter.GetFloat(src, 0+44); 
					Yacc			= Converter.GetFloat(src, 0+48); 
					Zacc			= Converter.GetFloat(src, 0+52); 
				}
				catch
				{
					Timestamp		= DateTime.MinValue; 
					Pressure		= 0.0f; 
					Azimuth			= Pitch	= Roll = 0.0f;
					Temperature		= 0.0f;
					Vmag			= Xmag = Ymag = Zmag = 0.0f;
					Vacc			= Xacc = Yacc = Zacc = 0.0f;
				}
			}
		}
	}
}
