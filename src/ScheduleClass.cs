/*
 * Loads a binary deployment schedule file into fixed-size tables: a header, regular profiles, a
 * special Z profile, patterns of profile items, and a list of schedule entries. The constructor
 * allocates every table at its maximum size; FromFile then reads the whole file and walks it with
 * a running offset, decoding only the in-use entries but stepping over the full reserved area of
 * each table. The header's major version decides the size of each pattern item and so the stride
 * of the pattern area.
 */
using System;
using System.Text;
using System.IO;

namespace UnpackerV3
{
	class ScheduleClass
	{
		public	DEPLOYMENT_INFO							Info;
		public	DEPLOYMENT_PROFILE_DATA[]				Profile;
		public	DEPLOYMENT_PROFILE_DATA					ZProfile;
		public	DEPLOYMENT_PATTERN_DATA[]				Pattern;
		public	DEPLOYMENT_SCHEDULE_DATA				Schedule;

		//	Redeployment limits
		public	const int		MAX_PROFILES_PER_PATTERN	= 100;
		public	const int		MAX_PATTERNS_PER_SCHEDULE	= 12;
		/// <summary>
		/// The profile and pattern areas in the file reserve room for this many entries, whatever
		/// the in-use counts say.
		/// </summary>
		public	const int		MAX_PROFILES				= 25;
		public	const int		MAX_PATTERNS				= MAX_PATTERNS_PER_SCHEDULE;
		//	Profile direction constants
		public	const short		PROFILE_DIRECTION_DOWN			= 0;
		/// <summary>
		/// These match the values stored in a profile's Direction field.
		/// </summary>
		public	const short		PROFILE_DIRECTION_UP			= 1;
		public	const short		PROFILE_DIRECTION_STATIONARY	= 2;

	//	constructor
		public ScheduleClass()
		{
			Info		= new DEPLOYMENT_INFO();
			// Init sets PID to an empty string instead of the struct default of null.
			Info.Init();
		//	create regular profiles
			Profile		= new DEPLOYMENT_PROFILE_DATA[MAX_PROFILES];
			for (int i = 0; i < MAX_PROFILES; i++)
			{
				Profile[i]	= new DEPLOYMENT_PROFILE_DATA();
				Profile[i].Init();
			}
		//	create special Z profile
			ZProfile	= new DEPLOYMENT_PROFILE_DATA();
			ZProfile.Init();
		//	create patterns
			Pattern		= new DEPLOYMENT_PATTERN_DATA[MAX_PATTERNS];
			for (int i = 0; i < MAX_PATTERNS; i++)
			{
				Pattern[i]	= new DEPLOYMENT_PATTERN_DATA();
				Pattern[i].Init(false);
			}
		//	create schedule
			Schedule	= new DEPLOYMENT_SCHEDULE_DATA();
			Schedule.Init();
		}
		/// <summary>
		/// Holds nothing to release; it returns immediately.
		/// </summary>
		public void Dispose()
		{
			return;
		}
	//	read the data from the bpr as read from the file
		public void FromFile(String filename)
		{
			// There is no catch here, so a missing file or an in-use count larger than its table
			// (for example ProfilesInUse above 25) throws to the caller.
			byte[]	src		= File.ReadAllBytes(filename);
			int		offs	= 0;
		//	version
			Info.FromByteArray(src, offs); 			offs += DEPLOYMENT_INFO.SIZE;
		//	profiles
			int		old_offs	= offs;
			for (int i = 0; i < Info.ProfilesInUse; i++)
			{
				// Profile and Pattern are arrays of structs, so calling through the element
				// updates the stored entry in place.
				Profile[i].FromByteArray(src, offs); offs += DEPLOYMENT_PROFILE_DATA.SIZE;
			}
		//	z-profile
			offs		= old_offs + MAX_PROFILES * DEPLOYMENT_PROFILE_DATA.SIZE;
			ZProfile.FromByteArray(src, offs); offs += DEPLOYMENT_PROFILE_DATA.SIZE;
		//	patterns
			old_offs	= offs;
			for (int i = 0; i < Info.PatternsInUse; i++)
			{
				// The version must be set before decoding, because it fixes each item's size and
				// so where the next item begins.
				Pattern[i].SetVersion(Info.MajorVer == 1);
				Pattern[i].FromByteArray(src, offs); offs += Pattern[i].Size;
			}
		//	schedule
			Pattern[0].SetVersion(Info.MajorVer == 1);
			// Version 1 patterns take 2 + 100 × 6 = 602 bytes, so the schedule starts at 984 + 12
			// × 602 = 8208; other versions use 802-byte patterns, giving 984 + 9624 = 10608.
			offs		= old_offs + Pattern[0].Size * MAX_PATTERNS; 
			Schedule.FromByteArray(src, offs); 
			src		= null;
		}
		public struct DEPLOYMENT_INFO
		{
			public	const int		MAX_PID_LEN		= 16;	
			/// <summary>
			/// Five four-byte fields (20), six shorts (12) and the 16-byte PID add up to 48.
			/// </summary>
			public	const int		SIZE			= 48;

			public uint				MajorVer;
			public uint				MinorVer;
			public DateTime			DiveZero;
			public float			TopStop;
			public float			BottomStop;
			public short			MaxProfiles;
			public short			MaxPatterns;
			public short			MaxProfilesPerPattern;
			public short			MaxPatternsPerSchedule;
			public short			ProfilesInUse;
			public short			PatternsInUse; 
			public string			PID;

			public void Init()
			{
				MajorVer				= 0;
				MinorVer				= 0;
				DiveZero				= new DateTime();
				TopStop					= 0.0f;
				BottomStop				= 0.0f;
				MaxProfiles				= 0;
				MaxPatterns				= 0;
				MaxProfilesPerPattern	= 0;
				MaxPatternsPerSchedule	= 0;
				ProfilesInUse			= 0; 
				PatternsInUse			= 0;
				PID						= "";
			}
			public void FromByteArray(byte[] src, int offs)
			{
				MajorVer					= (uint)Converter.GetLong(src, offs); 		offs += sizeof(uint);
				MinorVer					= (uint)Converter.GetLong(src, offs); 		offs += sizeof(uint);
				// The dive-zero time occupies four bytes, like the version fields.
				DiveZero					= Converter.GetTime_t(src, offs); 			offs += sizeof(uint);
				TopStop						= Converter.GetFloat(src, offs); 			offs += sizeof(float);
				BottomStop					= Converter.GetFloat(src, offs); 			offs += sizeof(float);
				MaxProfiles					= Converter.GetShort(src, offs);			offs += sizeof(short); 
				MaxPatterns					= Converter.GetShort(src, offs);			offs += sizeof(short); 
				MaxProfilesPerPattern		= Converter.GetShort(src, offs);			offs += sizeof(short); 
				MaxPatternsPerSchedule		= Converter.GetShort(src, offs);			offs += sizeof(short); 
				ProfilesInUse				= Converter.GetShort(src, offs); 			offs += sizeof(short); 
				PatternsInUse				= Converter.GetShort(src, offs); 			offs += sizeof(short); 
				PID							= Converter.GetString(src, offs, MAX_PID_LEN);offs += MAX_PID_LEN; 

			}
		}
		public struct DEPLOYMENT_PROFILE_DATA
		{
			/// <summary>
			/// 4 + 4 × 4 + 4 + 6 × 2 = 36; each bool is read from a two-byte slot.
			/// </summary>
			public const int		SIZE			= 36;

			public int				DiveTime;						// seconds								(4)
		//	Limit data for this profile
			public float			ShallowPLim;					// shallow stop dbar, ~= meters 		(4)
			public float			DeepPLim;						// deep stop dbar, ~= meters			(4)
			public float			ShallowEBar;					// shallow stop Ebar					(4)
			public float			DeepEBar;						// deep stop Ebar						(4)
		//	timing data for this profile
			public int				CheckStopInterval;				// sec between Stop Checks				(4)
			public bool				TelemetrySession;				// true for telemetry profile			(2)
			public bool 			ACMDecimation;					// true to decimate ACM data by time	(2)
			public short			ACMDecimationVal;				// in seconds							(2)
			public bool 			CTDDecimation;					// true to decimate CTD data by time	(2)
			public short			CTDDecimationVal;				// in seconds							(2)
			public short			Direction;						// 0 = down, 1 = up, 2 = stationary		(2)

			public void Init()
			{
				DiveTime			= 0;
				ShallowPLim			= 0.0f;
				DeepPLim			= 0.0f;
				ShallowEBar			= 0.0f;
				DeepEBar			= 0.0f;
				CheckStopInterval	= 0;
				TelemetrySession	= false ;
				ACMDecimation		= false;
				ACMDecimationVal	= 0;
				CTDDecimation		= false;
				CTDDecimationVal	= 0;
				Direction			= 0;
			}
			public void FromByteArray(byte[] src, int offs)
			{
				DiveTime			= Converter.GetLong(src, offs);					offs += sizeof(uint);
				ShallowPLim			= Converter.GetFloat(src, offs);				offs += sizeof(float);
				DeepPLim			= Converter.GetFloat(src, offs);				offs += sizeof(float);
				ShallowEBar			= Converter.GetFloat(src, offs);				offs += sizeof(float);
				DeepEBar			= Converter.GetFloat(src, offs);				offs += sizeof(float);
				CheckStopInterval	= Converter.GetLong(src, offs);					offs += sizeof(uint);
				TelemetrySession	= Converter.GetBool(src, offs);					offs += 2;
				ACMDecimation		= Converter.GetBool(src, offs);					offs += 2;
				ACMDecimationVal	= Converter.GetShort(src, offs);				offs += sizeof(short);
				CTDDecimation		= Converter.GetBool(src, offs);					offs += 2;
				CTDDecimationVal	= Converter.GetShort(src, offs);				offs += sizeof(short);
				Direction			= Converter.GetShort(src, offs);				offs += sizeof(short);
			}
		}
		public struct DEPLOYMENT_PATTERN_DATA
		{
			public const int		MAX_PROFILES_PER_PATTERN	= 100;
			public bool				IsVersion1;
			public short			ItemCount;					// item count								(2 bytes)
			public DEPLOYMENT_PATTERN_ITEM[] Item;				// pattern items

			public int	Size
			{
				get
				{
					// Every pattern reserves 100 items regardless of ItemCount, so the stride
					// depends only on the version held by Item[0].
					return	2 + MAX_PROFILES_PER_PATTERN * Item[0].Size;
				}
			}

			public void Init(bool isver1)
			{
				IsVersion1	= isver1;
				ItemCount	= 0;
				// All 100 items are created here so Size and SetVersion can reach Item[0] and
				// every entry before any data is read.
				Item		= new DEPLOYMENT_PATTERN_ITEM[MAX_PROFILES_PER_PATTERN];
				for (int i = 0; i < MAX_PROFILES_PER_PATTERN; i++)
				{
					Item[i]	= new DEPLOYMENT_PATTERN_ITEM();
					Item[i].Init(isver1);
				}
			}
			public void SetVersion(bool isver1)
			{
				IsVersion1	= isver1;
				for (int i = 0; i < MAX_PROFILES_PER_PATTERN; i++)
				{
					Item[i].SetVersion(isver1);
				}
			}
			public void FromByteArray(byte[] src, int offs)
			{
				ItemCount			= Converter.GetShort(src, offs); offs += sizeof(short);
				// Only ItemCount items are decoded; a count above 100 overruns Item and throws.
				for (int i = 0; i < ItemCount; i++)
				{
					Item[i].FromByteArray(src, offs);
					offs			+= Item[i].Size;
				}
			}
		}
		public struct DEPLOYMENT_PATTERN_ITEM
		{
			public short Profile;
			public int Duration;
			public short StartNextImmediately;
			public bool IsVersion1;
			public int Size
			{
				get
				{
					// Version 1 items are a two-byte profile plus a four-byte duration; other
					// versions add a two-byte StartNextImmediately.
					return	6 + ((IsVersion1) ? (0) : (2));
				}
			}
			public void Init(bool isver1)
			{
				Profile = 0;
				Duration = 0;
				StartNextImmediately = 0;
				IsVersion1 = isver1;
			}
			public void SetVersion(bool isver1)
			{
				IsVersion1 = isver1;
			}
			public void FromByteArray(byte[] src, int offs)
			{
				Profile	= Converter.GetShort(src, offs);		offs += sizeof(short);
				Duration	= Converter.GetDuration(src, offs);		offs += 4;
				// In version 1 StartNextImmediately keeps its prior value, zero after Init.
				if (!IsVersion1)
				{
					StartNextImmediately = Converter.GetShort(src, offs);
				}
			}
		}
		public struct DEPLOYMENT_SCHEDULE_DATA
		{
			public ushort	ItemCount;				
			public bool		ScheduleRepeats;				
			public DEPLOYMENT_SCHEDULE_ITEM[]
							Item;
			/// <summary>
			/// A two-byte count, a two-byte repeat flag and 12 items of 20 bytes: 4 + 240 = 244.
			/// </summary>
			public const int SIZE = 244;
			public void Init()
			{
				ItemCount				= 0;
				ScheduleRepeats			= false;
				Item					= new DEPLOYMENT_SCHEDULE_ITEM[MAX_PATTERNS_PER_SCHEDULE];
				for (int i = 0; i < MAX_PATTERNS_PER_SCHEDULE; i++)
				{
					Item[i]	= new DEPLOYMENT_SCHEDULE_ITEM();
					Item[i].Init();
				}
			}
			public void FromByteArray(byte[] src, int offs)
			{
				ItemCount				= Converter.GetUShort(src, offs);		offs += sizeof(ushort);
				ScheduleRepeats			= Converter.GetBool(src, offs);			offs	+= 2;
				// ItemCount comes straight from the file; values above 12 overrun Item and throw.
				for (int i = 0; i < ItemCount; i++)
				{
					Item[i].FromByteArray(src, offs);
					offs					+= DEPLOYMENT_SCHEDULE_ITEM.SIZE;
				}
			}
		}					
		public struct DEPLOYMENT_SCHEDULE_ITEM
		{
			public ushort	Pattern;
			public short	tm_sec;
			public short	tm_min;
			public short	tm_hour;
			public short	tm_mday;
			public short	tm_mon;
			public short	tm_year;
			public short	tm_wday;
			public short	tm_yday;
			public short	tm_isdst;
			/// <summary>
			/// A two-byte pattern index followed by nine two-byte broken-down time fields: 2 + 9 ×
			/// 2 = 20.
			/// </summary>
			public const int SIZE = 20;
			public void Init()
			{
				Pattern		= 0;
				tm_sec		= 0;
				tm_min		= 0;
				tm_hour		= 0;
				tm_mday		= 0;
				tm_mon		= 0;
				tm_year		= 0;
				tm_wday		= 0;
				tm_yday		= 0;
				tm_isdst	= 0;
			}
			public void FromByteArray(byte[] src, int offs)
			{
				Pattern			= Converter.GetUShort(src, offs);		offs += sizeof(ushort);
				tm_sec			= Converter.GetShort(src, offs);		offs += sizeof(short);
				tm_min			= Converter.GetShort(src, offs);		offs += sizeof(short);
				tm_hour			= Converter.GetShort(src, offs);		offs += sizeof(short);
				tm_mday			= Converter.GetShort(src, offs);		offs += sizeof(short);
				tm_mon			= Converter.GetShort(src, offs);		offs += sizeof(short);
				tm_year			= Converter.GetShort(src, offs);		offs += sizeof(short);
				tm_wday			= Converter.GetShort(src, offs);		offs += sizeof(short);
				tm_yday			= Converter.GetShort(src, offs);		offs += sizeof(short);
				tm_isdst		= Converter.GetShort(src, offs);		offs += sizeof(short);

			}
		}
	}
}
