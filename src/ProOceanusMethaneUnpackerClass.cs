using System;
using System.IO;

namespace UnpackerV3
{
	/// <summary>
	/// Pro Oceanus methane files are already text. They are copied, not decoded.
	/// </summary>
	public class ProOceanusMethaneUnpackerClass : GenericUnpackerClass
	{
	//	constructor
		public ProOceanusMethaneUnpackerClass() : base("Pro Oceanus Methane Logger", "H")
		{
			DoUnpackFile	+= new UnpackFileCallback(MyUnpackFile);
		}
		public bool MyUnpackFile(URAO urao, String FullFileSpec, String FileName, String srcFolder, String dstFolder, String prefix, String separator, bool humanreadable)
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
