/*
 * Decodes one fixed-size exception-log record at a time from a stream and turns its numeric source
 * code into readable text. Read fills timestamp and source from the stream's current position, so
 * a caller loops it until the stream ends and reads SourceString after each successful call.
 */
using System;
using System.IO;

namespace UnpackerV3
{
	public class IrqXcptLogData
	{
		public const ushort SOURCE_LOG_FILE_CREATION	= 0;
		public const ushort SOURCE_WATCHDOG_HANDLER		= 1;
		public const ushort SOURCE_TRANSPONDER_HANDLER	= 2;
		public const ushort SOURCE_CRITICAL_HANDLER		= 3;
		public const ushort SOURCE_UNATTENDED_RESET		= 4;
		public const ushort SOURCE_WATCHDOG_NOKICK		= 5;
		public const ushort SOURCE_EEPROM_RESET			= 6;
		public const ushort SOURCE_RESET_NEWSCHED		= 7;
		public const ushort SOURCE_RESET_COMMANDED		= 8;
		public DateTime timestamp;
		public ushort source;

		public IrqXcptLogData()
		{
		}

	//	convert from buffer retrieved from file
		public bool Read(ref FileStream inFile)
		{
			// Each record is six bytes: a four-byte time value at offset 0 and a two-byte source
			// code at offset 4.
			byte[]		src	= new byte[6];
		//	read from the file
			try
			{
				// A record cut short by the end of the file is not decoded.
				if (inFile.Read(src, 0, 6) < 6)
					return false;
				//	convert to the data fields
				timestamp	= Converter.GetTime_t(src, 0); 

				source		= Converter.GetUShort(src, 4);
			}
			catch
			{
				// Conversion errors are reported as a failed read rather than thrown.
				return false;
			}
			return true;
		}
	//	source to string
		public string SourceString
		{
			get
			{
				switch(source)
				{
				case SOURCE_LOG_FILE_CREATION:	return "Log file creation time.";
				case SOURCE_WATCHDOG_HANDLER:	return "Watchdog IRQ acknowledged.";
				case SOURCE_TRANSPONDER_HANDLER:return "Transponder IRQ acknowledged.";
				case SOURCE_CRITICAL_HANDLER:	return "Critical fault recovery and reset.";
				case SOURCE_UNATTENDED_RESET:	return "Unattended system reset by watchdog.";
				case SOURCE_WATCHDOG_NOKICK:	return "Timer expired. Watchdog not fed.";
				case SOURCE_EEPROM_RESET:		return "Reset to reclaim EEPROM cycles.";
				case SOURCE_RESET_NEWSCHED:		return "Reset to load new schedule.";
				case SOURCE_RESET_COMMANDED:	return "Reset via telemetry command.";
				// Codes above 8 fall through here with the raw number, e.g. 12 gives "Unknown
				// exception [12]".
				default:						return "Unknown exception [" + source.ToString("D1") + "]";
				}
			}
		}
	}
}
