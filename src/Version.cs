using System.Reflection;

namespace UnpackerV3
{
	/// <summary>
	/// The program's version, as written into the unpack log and the ACM headers.
	/// </summary>
	public static class Version
	{
		public static string VersionString
		{
			get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}
	}
}
