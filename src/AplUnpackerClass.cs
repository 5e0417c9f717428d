using System;
using System.IO;

namespace UnpackerV3
{
	/// <summary>
	/// Unpacks the inductive charger files (I0??????.D??) and the charge log ICM_CLOG.LOG.
	/// All values are big-endian.
	///
	/// Charger record, 12 bytes: time_t at 0, battery voltage [V] float at 4, charge current [A]
	/// float at 8.
	/// Charger file: per profile, a 2-byte record size (12), the records, then a record whose
	/// voltage and current are both zero, then the charger's on and off times (two time_t), as
	/// the other sensors' files end a profile.
	/// Charge log: charger records back to back up to the end of the file.
	/// </summary>
	public class AplUnpackerClass : GenericUnpackerClass
	{
		private const int CHARGER_RECORDSIZE	= 12;

	//	constructor
		public AplUnpackerClass() : base("Inductive Charger", "I")
		{
			DoUnpackProfiles	+= new UnpackProfilesCallback(UnpackProfiles);
		}
	//	get file list, null when there is nothing
		public string[]	GetFileList(string srcFolder)
		{
			return (GetFileList(true, srcFolder) > 0) ? FileList : null;
		}
	//	unpack the charge log
		public bool UnpackChargeLog(URAO urao, String srcFolder, String dstFolder, String prefix, String separator, bool humanreadable)
		{
			FileStream		inFile	= null;
			StreamWriter	outFile	= null;
			bool			res		= false;
			try
			{
				LastError				= "Error opening input file";
				inFile					= new FileStream(Path.Combine(srcFolder, "ICM_CLOG.LOG"), FileMode.Open);
				LastError				= "Error creating output file";
				outFile					= new StreamWriter(Path.Combine(dstFolder, prefix + "ICM_CLOG.TXT"), false);
				LastError				= "Success";
				WriteHeader(outFile, separator, humanreadable);
				byte[]	src				= new byte[CHARGER_RECORDSIZE];
				res						= true;
				while (inFile.Position < inFile.Length)
				{
					long	position	= inFile.Position;
					if (inFile.Read(src, 0, CHARGER_RECORDSIZE) != CHARGER_RECORDSIZE)
					{
						LastError		= "Error reading from file - record at byte " + position.ToString("D1") + " is cut short";
						res				= false;
						break;
					}
					outFile.WriteLine(RecordString(src, separator, humanreadable));
				}
			}
			catch
			{
				res						= false;
			}
			if (inFile != null)
				inFile.Close();
			if (outFile != null)
				outFile.Close();
			return res;
		}
	//	unpack one profile of a charger file
		private bool UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, String separator, bool humanreadable)
		{
			byte[]	src		= new byte[CHARGER_RECORDSIZE];
			int		records	= 0;
			if (humanreadable)
			{
				outFile.WriteLine();
				outFile.WriteLine();
				outFile.WriteLine(" Profile " + profile.ToString("D1"));
				outFile.WriteLine();
			}
			WriteHeader(outFile, separator, humanreadable);

			if (inFile.Read(src, 0, 2) != 2 || Converter.GetShort(src, 0) != CHARGER_RECORDSIZE)
			{
				LastError	+= "  Error reading from charger file - BytesInRecord incorrect!\r\n";
				return false;
			}
			while (inFile.Read(src, 0, CHARGER_RECORDSIZE) == CHARGER_RECORDSIZE)
			{
			//	a record with no readings ends the profile, the on and off times follow
				if (Converter.GetFloat(src, 4) == 0.0f && Converter.GetFloat(src, 8) == 0.0f)
				{
					if (inFile.Read(src, 0, 8) != 8)
						break;
					DateTime	tmOn	= Converter.GetTime_t(src, 0);
					DateTime	tmOff	= Converter.GetTime_t(src, 4);
					if (humanreadable)
					{
						outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
						outFile.WriteLine("  Inductive charger turned on at "  + Converter.DateString(tmOn));
						outFile.WriteLine("  Inductive charger turned off at " + Converter.DateString(tmOff));
					}
					Helper.SaveSensorTimes(gDstFolder, "INDUCTIVE CHARGER", profile, tmOn, tmOff);
					return true;
				}
				outFile.WriteLine(RecordString(src, separator, humanreadable));
				records++;
			}
			if (humanreadable)
				outFile.Write("\r\n End of file reached\r\n");
			LastError	+= "  End of file reached in profile " + profile.ToString("D1") + " after " + records.ToString("D1") + " records\r\n";
			return false;
		}
	//	column header, human readable output only
		private static void WriteHeader(StreamWriter outFile, String separator, bool humanreadable)
		{
			if (!humanreadable)
				return;
			bool	wantPAD	= separator == " ";
			outFile.WriteLine(("Time").PadLeft(wantPAD ? 21 : 1) + separator + ("Volts").PadLeft(wantPAD ? 8 : 1) + separator + ("Amps").PadLeft(wantPAD ? 8 : 1));
			outFile.WriteLine();
		}
	//	one charger record as a text line
		private static string RecordString(byte[] src, String separator, bool humanreadable)
		{
			bool	wantPAD	= humanreadable && separator == " ";
			return	Converter.DateString(Converter.GetTime_t(src, 0)).PadLeft(wantPAD ? 21 : 1)	+ separator +
					Converter.GetFloat(src, 4).ToString("F2").PadLeft(wantPAD ? 8 : 1)			+ separator +
					Converter.GetFloat(src, 8).ToString("F3").PadLeft(wantPAD ? 8 : 1);
		}
	}
}
