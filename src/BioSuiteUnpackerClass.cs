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
	//	unpack one profile, a record with no readings ends it
		private bool UnpackProfiles(ref URAO urao, ref FileStream inFile, ref StreamWriter outFile, int profile, String separator, bool humanreadable)
		{
			bool	wantPAD		= humanreadable && separator == " ";
			int		pad_time	= wantPAD ? 21 : 1;
			int		pad_value	= wantPAD ? 9 : 1;
			string	header		= ("Time").PadLeft(pad_time);
			foreach (string column in new string[] { "scatSig", "chlSig", "CDOMSig", "Temp[C]", "Par[mV]" })
				header	+= separator + column.PadLeft(pad_value);

			return UnpackRecords(inFile, outFile, profile, BIOSUITE_RECORDSIZE, "BIOSUITE", header, humanreadable,
				src => Converter.GetLong(src, 4) == 0 && Converter.GetLong(src, 8) == 0 && Converter.GetShort(src, 12) == 0,
				src =>
				{
					string	line	= Converter.DateString(Converter.GetTime_t(src, 0)).PadLeft(pad_time);
					for (int i = 4; i < BIOSUITE_RECORDSIZE; i += 2)
						line	+= separator + Converter.GetShort(src, i).ToString("D1").PadLeft(pad_value);
					return line;
				});
		}
	}
}
