using System;
using System.IO;

namespace UnpackerV3
{
	/// <summary>
	/// Turns the exception/reset log into one text line per 6-byte record. LastError holds the step
	/// that was running when the method last stopped.
	/// </summary>
	public class IrqUnpackerClass
	{
		public string	LastError;

	//	constructor
		public IrqUnpackerClass()
		{

		}
	//	verify charge log files exist in specified folder
		public bool GetChargeLogFile(URAO urao, String srcFolder)
		{
			try
			{
				// Only checks that the file exists; nothing is opened or read.
				string strSrcFullPath = System.IO.Path.Combine(srcFolder, "ICM_CLOG.LOG");
				return File.Exists(strSrcFullPath);
			}
			catch
			{
				return false;
			}
		}
	//	unpack irq log
		public bool UnpackIrqLog(URAO urao, String srcFolder, String dstFolder, String prefix, bool humanreadable)
		{
			FileStream			inFile		= null;
			StreamWriter		outFile		= null;
			bool				res			= true;
			gSrcFolder = srcFolder;
			gDstFolder = dstFolder;
			try
			{
			//	open input file
				LastError						= "Error opening input file";
				string		strFileName			= "IRQ_XCPT.LOG";
				string		strSrcFullPath		= Path.Combine(srcFolder, strFileName);
				// The open happens inside the try, so a missing log makes the method return false
				// with LastError left at this message.
				inFile							= new FileStream(strSrcFullPath, FileMode.Open, FileAccess.Read);
			//	create output file
				LastError						= "Error creating output file";
				string		strOutFilename		= prefix + "IRQ_XCPT.TXT";
				string		strDstFullPath		= Path.Combine(dstFolder, strOutFilename);
				outFile							= new StreamWriter(strDstFullPath, false);
			//	unpack
				LastError	= "Success";
				bool fEndFile	= false;
				IrqXcptLogData	xdata				= new IrqXcptLogData();
				// The loop stops only at exact end of stream or when a read fails; a short final
				// record fails the read.
				while (!fEndFile)
				{
				//	test for end of file
					if (inFile.Position == inFile.Length)
					{
						res			= true;
						fEndFile	= true;
						break;
					}
				//	retrieve from file
					if (!xdata.Read(ref inFile))
					{
						LastError	= "Error reading from file";
						res			= false;
						fEndFile	= true;
						break;
					}
				//	save to output file
					outFile.WriteLine(" " + Converter.DateString(xdata.timestamp) + "  " + xdata.SourceString);
				}
			}
			catch
			{
				res			= false;
			}
		//	close streams and dispose them
			if (inFile != null)
			{
				inFile.Close();
				inFile.Dispose();
				inFile	= null;
			}
			if (outFile != null)
			{
				outFile.Flush();
				outFile.Close();
				outFile.Dispose();
				outFile	= null;
			}
			return res;
		}
		private static string gSrcFolder;
		private static string gDstFolder;

	}
}
