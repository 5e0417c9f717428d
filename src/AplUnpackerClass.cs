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
				inFile					= new FileStream(Path.Combine(srcFolder, "ICM_CLOG.LOG"), FileMode.Open, FileAccess.Read);
				LastError				= "Error creating output file";
				outFile					= new StreamWriter(Path.Combine(dstFolder, prefix + "ICM_CLOG.TXT"), false);
				LastError				= "Success";
				if (humanreadable)
				{
					outFile.WriteLine(Header(separator));
					outFile.WriteLine();
				}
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
	//	unpack one profile of a charger file, a record with no readings ends it
		private bool UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, String separator, bool humanreadable)
		{
			return UnpackRecords(inFile, outFile, profile, CHARGER_RECORDSIZE, "INDUCTIVE CHARGER", Header(separator), humanreadable,
				src => Converter.GetFloat(src, 4) == 0.0f && Converter.GetFloat(src, 8) == 0.0f,
				src => RecordString(src, separator, humanreadable));
		}
	//	column header of human readable output
		private static string Header(String separator)
		{
			bool	wantPAD	= separator == " ";
			return ("Time").PadLeft(wantPAD ? 21 : 1) + separator + ("Volts").PadLeft(wantPAD ? 8 : 1) + separator + ("Amps").PadLeft(wantPAD ? 8 : 1);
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
