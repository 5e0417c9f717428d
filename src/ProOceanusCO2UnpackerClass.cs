using System;
using System.IO;

namespace UnpackerV3
{
/// <summary>
/// Pro Oceanus CO2 files are already text. They are copied, not decoded.
/// </summary>
public class ProOceanusCO2UnpackerClass : GenericUnpackerClass
{
	//	constructor
		public ProOceanusCO2UnpackerClass() : base("Pro Oceanus CO2 Logger", "O")
		{
			DoUnpackFile	+= new UnpackFileCallback(MyUnpackFileCO2);
		}
		public bool MyUnpackFileCO2(URAO urao, String FullFileSpec, String FileName, String srcFolder, String dstFolder, String prefix, String separator, bool humanreadable)
		{
			// ToUpper runs first so ".dat" in any case matches; only the file name ends up in
			// upper case.
			String		outFilename	= Path.Combine(dstFolder, (prefix + FileName).ToUpper().Replace(".DAT", ".TXT"));
			// An existing output file is overwritten.
			File.Copy(FullFileSpec, outFilename, true);
			return true;
		}
	}
}
