namespace UnpackerV3
{
	public class FluoroProbeUnpackerClass : GenericUnpackerClass
	{
		public FluoroProbeUnpackerClass()
		: base("bbe FluoroProbe", "F")
		{
			DoUnpackFile += new UnpackFileCallback(MyUnpackFileFluoro);
		}
		
		/// <summary>
		/// Copies the file unchanged to the destination, overwriting any earlier copy.
		/// </summary>
		public bool MyUnpackFileFluoro(URAO urao, string FullFileSpec, string FileName, string srcFolder, string dstFolder, string prefix, string separator, bool humanreadable)
		{
			// The file name and prefix are uppercased; the destination folder is kept as it is.
			string FixedFileName = System.IO.Path.Combine(dstFolder, (prefix + FileName).ToUpper().Replace(".DAT", ".TXT"));

			System.IO.File.Copy(FullFileSpec, FixedFileName, true);
			return true;
		}
	}
}
