using System;
using System.IO;

namespace UnpackerV3
{
	/// <summary>
	/// Unpacks BioSuite files (B0??????.D??), one text file per profile. All values are
	/// big-endian.
	///
	/// Record, 14 bytes: time_t at 0, then 2-byte counts: scatSig at 4, chlSig at 6, CDOMSig at
	/// 8, Temp at 10, Par at 12, as the engineering file's BioSuite block holds them.
	/// Per profile: a 2-byte record size (14), the records, then a record whose five readings
	/// are all zero, then the sensor's on and off times (two time_t), as the other sensors' files
	/// end a profile.
	/// </summary>
	public class BioSuiteUnpackerClass : GenericUnpackerClass
	{
		private const int BIOSUITE_RECORDSIZE	= 14;

	//	constructor
		public BioSuiteUnpackerClass() : base("BioSuite", "B")
		{
			DoUnpackProfiles	+= new UnpackProfilesCallback(UnpackProfiles);
		}
	//	get file list, null when there is nothing
		public string[]	GetFileList(string srcFolder)
		{
			return (GetFileList(true, srcFolder) > 0) ? FileList : null;
		}
	//	unpack one profile
		private bool UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, String separator, bool humanreadable)
		{
			byte[]	src		= new byte[BIOSUITE_RECORDSIZE];
			int		records	= 0;
			bool	wantPAD	= humanreadable && separator == " ";
			int		pad_time	= wantPAD ? 21 : 1;
			int		pad_value	= wantPAD ? 9 : 1;
		//	write header
			if (humanreadable)
			{
				outFile.WriteLine();
				outFile.WriteLine();
				outFile.WriteLine(" Profile " + profile.ToString("D1"));
				outFile.WriteLine();
				outFile.Write(("Time").PadLeft(pad_time)		+ separator);
				outFile.Write(("scatSig").PadLeft(pad_value)	+ separator);
				outFile.Write(("chlSig").PadLeft(pad_value)		+ separator);
				outFile.Write(("CDOMSig").PadLeft(pad_value)	+ separator);
				outFile.Write(("Temp[C]").PadLeft(pad_value)	+ separator);
				outFile.Write(("Par[mV]").PadLeft(pad_value));
				outFile.WriteLine();
				outFile.WriteLine();
			}

			if (inFile.Read(src, 0, 2) != 2 || Converter.GetShort(src, 0) != BIOSUITE_RECORDSIZE)
			{
				LastError	+= "  Error reading from BIOSUITE file - BytesInRecord incorrect!\r\n";
				return false;
			}
			while (inFile.Read(src, 0, BIOSUITE_RECORDSIZE) == BIOSUITE_RECORDSIZE)
			{
			//	a record with no readings ends the profile, the on and off times follow
				if (Converter.GetLong(src, 4) == 0 && Converter.GetLong(src, 8) == 0 && Converter.GetShort(src, 12) == 0)
				{
					if (inFile.Read(src, 0, 8) != 8)
						break;
					DateTime	tmOn	= Converter.GetTime_t(src, 0);
					DateTime	tmOff	= Converter.GetTime_t(src, 4);
					if (humanreadable)
					{
						outFile.WriteLine("\r\n Profile " + profile.ToString("D1"));
						outFile.WriteLine("  BIOSUITE turned on at "  + Converter.DateString(tmOn));
						outFile.WriteLine("  BIOSUITE turned off at " + Converter.DateString(tmOff));
					}
					Helper.SaveSensorTimes(gDstFolder, "BIOSUITE", profile, tmOn, tmOff);
					return true;
				}
				System.Text.StringBuilder	sb	= new System.Text.StringBuilder(128);
				sb.Append(Converter.DateString(Converter.GetTime_t(src, 0)).PadLeft(pad_time) + separator);
				for (int i = 4; i < BIOSUITE_RECORDSIZE; i += 2)
					sb.Append(Converter.GetShort(src, i).ToString("D1").PadLeft(pad_value) + (i < BIOSUITE_RECORDSIZE - 2 ? separator : ""));
				outFile.WriteLine(sb);
				records++;
			}
			if (humanreadable)
				outFile.Write("\r\n End of file reached\r\n");
			LastError	+= "  End of file reached in profile " + profile.ToString("D1") + " after " + records.ToString("D1") + " records\r\n";
			return false;
		}
	}
}
