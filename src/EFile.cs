namespace UnpackerV3
{
	/// <summary>
	/// Classic engineering file layouts. Int constants, so they serve as case labels of a switch
	/// on urao.SelectedEFile.
	/// </summary>
	public static class EFile
	{
		public const int e301 = URAO.EFILE_V301;
		public const int e304 = URAO.EFILE_V304;
		public const int e310 = URAO.EFILE_V310;
		public const int e316 = URAO.EFILE_V316;
	}
}
