namespace UnpackerV3
{
	/// <summary>
	/// The firmware versions whose DEPLOY.DAT layouts URAO knows, as offered in the firmware list.
	/// </summary>
	public static class URAOList
	{
		/// <summary>
		/// The first Initialized value that is a version number rather than a plain flag.
		/// </summary>
		public const short DP_INITIALIZED_IS_VERSION = 301;

		public class URAOVersion
		{
			public short	Version;
			public string	Name;

			public URAOVersion(short version)
			{
				Version	= version;
				Name	= (version / 100).ToString("D1") + "." + (version % 100).ToString("D2");
			}

			public override string ToString()
			{
				return Name;
			}
		}

		public static readonly URAOVersion[] Versions = new URAOVersion[]
		{
			new URAOVersion(301), new URAOVersion(304), new URAOVersion(310), new URAOVersion(313),
			new URAOVersion(314), new URAOVersion(315), new URAOVersion(316), new URAOVersion(320),
			new URAOVersion(322), new URAOVersion(400), new URAOVersion(401), new URAOVersion(403),
			new URAOVersion(404), new URAOVersion(409), new URAOVersion(410), new URAOVersion(411),
			new URAOVersion(412), new URAOVersion(413), new URAOVersion(415), new URAOVersion(417),
			new URAOVersion(420), new URAOVersion(430), new URAOVersion(440), new URAOVersion(500)
		};
	}
}
