/*
 * Loads a profiler deployment record from DEPLOY.DAT into public fields and writes it back out as
 * a DEPLOY.TXT text report. Read takes the version number from the file's first two bytes and
 * stores it in Initialized. Parse and ParseEx then hand off to a version-specific Parse_NNN
 * method, which walks the bytes in a fixed order through small Parse helpers that share the Src
 * buffer and the Offset cursor. Unpack writes whatever the fields hold at that moment through
 * Unpack_Default, so calling it before a successful Read reports Reset defaults or a partly parsed
 * record. ReadProfilesDat derives ProfileCount from PROFILES.DAT on its own. Computed properties
 * turn sensor flags and Selected* codes into labels.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;


namespace UnpackerV3 {
    /// <summary>
    /// Holds one deployment record plus the selections made for unpacking. The hex notes on the
    /// fields follow a firmware layout, but the byte position a field is read from depends only on
    /// where its Parse call sits in the Parse_NNN method for the record's version. Fields a layout
    /// does not read keep whatever value they already had.
    /// </summary>
    public class URAO {
        /// <summary>
        /// Version number of the record. Read sets it from the first short of the file before
        /// dispatch, and each Parse_NNN re-reads the same short from byte 0. A failed parse sets it
        /// back to 0, which turns DeployDatWasRead false. Unpack_Default prints it as the firmware
        /// version.
        /// </summary>
        public short Initialized;           // 0x00
        /// <summary>
        /// Read as 12 characters, and only by Parse_417, which the 430, 440 and 500 paths also end
        /// in. Other layouts leave it as it was, which is empty after Reset.
        /// </summary>
        public string ID_Tag;               // 0x12
        /// <summary>
        /// Read as 3 characters by Parse_310 and as 4 characters by every later layout that reads
        /// it. Parse_301 and Parse_304 do not read it.
        /// </summary>
        public string MooringID;            // 0x2A

        /// <summary>
        /// The 320, 322 and 420 layouts skip this field and the schedule fields after it down to
        /// CheckStopInterval, so for those versions these fields keep their earlier values.
        /// </summary>
        public short CountDownStart;        // 0x30
        public int Deployment_delay;        // 0x32

        /// <summary>
        /// Read from 4 bytes through Converter.GetTime_t. Reset sets it to default(DateTime), and
        /// the report prints it through Converter.DateString.
        /// </summary>
        public DateTime ProfileZeroStart;   // 0x36
        public int PSInterval;              // 0x3A
        /// <summary>
        /// Read from 4 bytes through Converter.GetTime_t. The report prints it as the Profile Start
        /// Reference.
        /// </summary>
        public DateTime PSReference;        // 0x3E
        public int BurstInterval;           // 0x42
        public int ProfilesPerBurst;        // 0x46
        public short PairedProfiles;        // 0x4A
        public float ShallowPLim;           // 0x4C
        public float DeepPLim;              // 0x50
        public float ShallowEBar;           // 0x54
        public float DeepEBar;              // 0x58
        public int ProfileTL;               // 0x5C
        public int CheckStopInterval;       // 0x60

        public float FullSpeed;                 // 0x64
        public float PR_Threshold;              // 0x68
        public int PR_TimeThreshold;            // 0x6C
        /// <summary>
        /// Held as an int, and the report prints it and sensor_warmdown through
        /// Converter.DurationString.
        /// </summary>
        public int sensor_warmup;               // 0x70
        public int sensor_warmdown;             // 0x74

        public short InfiniteDeployment;    // 0x78

        public int ProfilesCommanded;       // 0x7A
        public int ProfilesPerFileSet;      // 0x7E
        /// <summary>
        /// The hex note puts this at 0xA6, but most layouts read it just after the sensor flags,
        /// and from 413 on just after ProfilesPerFileSet.
        /// </summary>
        public int FilesPerFileSet;         // 0xA6
        /// <summary>
        /// Read from a 2-byte slot, from the 310 layout onward, except in 301 and 304.
        /// </summary>
        public bool FileDeleteIsOn;         // 0x94
        public short UseQueueSize;          // 0x98

        public float NominalBatteryEndurance; // 0x82 

        public short AcousticTelemetry;     // 0x86
        public bool InductiveTelemetry;     // 0x88
        public float TelemetryDepth;        // 0x8A
        public int TelemetryDuration;       // 0x8E
        public bool HasAcousticTransponder; // 0x90

        public bool HasAplController;      // 0x9A
        public short aplPR_Threshold;      // 0x9C
        /// <summary>
        /// A bool filled from a 2-byte slot. Only Parse_417 reads it, between aplPR_Threshold and
        /// aplPR_TimeThreshold, so that the cursor stays in step with the file.
        /// </summary>
        public bool spareshort;            // 0x9E
        public bool aplPR_TimeThreshold;   // 0xA0

        public bool HasWetlabsCstar;        // 0xA8

        /// <summary>
        /// Read as a 4-byte int only by Parse_301 and Parse_304, straight after TelemetryDuration.
        /// Other layouts leave the Reset value of 0, which Unpack_Default still prints.
        /// </summary>
        public int TelemetryDecimation;     // 0x80 ??

        public bool HasFSI_EMCTD;           // 0x92

        /// <summary>
        /// In the 417 layout this shares one short with HasSeaBird_41CPplus. Any value of 1 or more
        /// sets this flag, and only the value 2 also sets the plus flag.
        /// </summary>
        public bool HasSeaBird_41CP;        // 0x94
        public bool HasSeaBird_52MP;        // 0x9A

        public bool HasRBRLogger;           // 0xA0

        public bool HasSpareCTD1;           // 0xA4
        public bool HasProMethane;          // 0xA6
        public bool HasProCO2;              // 0xA8

        /// <summary>
        /// Set true by Parse_430 for versions 432 and up, and by Parse_440 and Parse_500 for
        /// versions 442 and up. Only Reset sets it false again. It decides whether Unpack_Default
        /// prints SB41HasDox or "Not Used". It does not decide whether SB41HasDox is read.
        /// </summary>
        public bool SupportsSB41HasDox;
        public bool SB41HasDox;             // 0xAA

        /// <summary>
        /// Set true by Parse_500 when Initialized is 500 or more, and cleared only by Reset. It
        /// decides whether the report prints SB52HasDox.
        /// </summary>
        public bool SupportsSB52HasDox;
        public bool SB52HasDox;             // 0xBE

        /// <summary>
        /// Set true by Parse_430 for versions 437 and up, and by Parse_440 for versions 447 and up.
        /// ParseRBR receives it by value, so it must be set before Parse_417 runs.
        /// </summary>
        public bool SupportsRBRChannels;
        /// <summary>
        /// Defaults to 7. ParseRBR sets it to 3 only when the RBR short is 2 and
        /// SupportsRBRChannels is on. IsRBR_XR_620 reads and writes this value.
        /// </summary>
        public int RBRChannels;             // 0xAA - RBR Channel Count 1-7

        public bool HasFSI_2DACM;           // 0x94
        public bool HasNobskaMAVS3;         // 0x9A
        public bool HasRDI_DVS;             // '9C
        public bool HasAquaDopp;            // 0x9C DR 629
        public bool HasFSI_3DACM;           // 0x9E
        public bool HasFluoroProbe;         // 0xAA
        /// <summary>
        /// Filled from the same short as HasAquaDopp. A value of 2 sets both flags.
        /// </summary>
        public bool HasAquaDopp2;            // 0x9C DR 629

        public bool HasSeaBird_41CPplus;      // 0xA4
        public bool HasMotionPack;          // 0xBA
        public bool HasBioSuite;            // 0xBC

        public bool HasSatlanticSUNA;                             // 0xC2
        /// <summary>
        /// Set together with HasSatlanticSUNA by ParseSuna, and only when the SUNA short is exactly
        /// 2.
        /// </summary>
        public bool HasSatlanticSUNA2;
        /// <summary>
        /// Read only by the 415 and 417 layouts, right after the SUNA flag. The report shows it
        /// only when HasSatlanticSUNA is set.
        /// </summary>
        public short SunaDataSamples;       // 0xC4     424

        public bool HasWetlabsNTNU;         // 0xA0

        public bool HasWetlabsFluor;        // 0xAC

        /// <summary>
        /// Read as a 4-byte float by every layout from 304 on. The report shows it only when a
        /// fluorometer flag is set.
        /// </summary>
        public float FluorometerRange; // +0xD4
        /// <summary>
        /// Read from the 314 layout on, directly after FluorometerRange. Before 413 it follows
        /// FluorometerRange at the end of the settings block.
        /// </summary>
        public short CDOMFluorometerAvgN; // +0xD2

        public bool HasWetlabsBBFL2;        // 0xB0

        public bool HasSeaPointFluor;       // 0x96

        /// <summary>
        /// Read from the 313 layout on, directly before FluorometerGain.
        /// </summary>
        public short FluoroAutoGainFlag;    // 0xA8
        public short FluorometerGain;       // 0xA2
        public short FluorometerAvgN;       // 0xAA

        public bool HasSeaPointTurbidity;   // 0x98

        public short TurbidityAutoGainFlag; // 0xBE
        public short TurbidityGain;         // 0xA4
        public short TurbidityAvgN;         // 0xA8

        /// <summary>
        /// Read by the 316, 403, 409, 411, 413, 415, 417 and 420 layouts. The 400, 401, 315 and 322
        /// layouts do not read it.
        /// </summary>
        public bool HasAanderaaOptode;      // 0x94

        public bool HasBioSpherePar;        // 0xB2
        /// <summary>
        /// Read together with HasBioSpherePar from the 409 layout on. The report prints it even
        /// when the PAR sensor is disabled.
        /// </summary>
        public short ParAvgN;              // 0xC4

        public bool HasWetlabsFLNTU;        // 0xA4
        public bool HasSpareSensor2;        // 0xA6
        public bool HasSpareSensor3;        // 0xA8

        public bool HasSeaPointChlorAFluor; // 0x92
        public bool HasSeapointUVFluor;     // 0x94

        public int SpareLong1;              // 0x7E
        public int SpareTime_t1;            // 0x82
        public float SpareFloat1;           // 0x86

        public bool HasSeaOwl;              // 0x9A

        public bool SpareInt2;              // 0x9C
        public bool SpareInt3;              // 0x9E
        public bool SpareInt4;              // 0xA0
        public bool SpareInt5;              // 0xA2
        public bool SpareInt6;              // 0xA4
        public bool SpareInt7;              // 0xA8
        public bool SpareInt8;              // 0xC4

        public ushort SpareShort2;          // 0xAA
        public int SpareLong2;              // 0xAC
        public int SpareTime_t2;            // 0xB0
        public float SpareFloat2;           // 0xB4
        public string SpareString16_2;      // 0xB6
        public int SpareLong3;              // 0xC8
        public int SpareTime_t3;            // 0xCE
        public float SpareFloat3;           // 0xD2
        public string SpareString16_3;      // 0xD4

        /// <summary>
        /// The last field Parse_417 reads, as 4 characters. It is printed as the final line of the
        /// report.
        /// </summary>
        public string UraoCheck;            // 0xE6

        /// <summary>
        /// Holds the whole DEPLOY.DAT contents from the last Read. Every Parse helper reads from
        /// this buffer, so Parse depends on Read having filled it.
        /// </summary>
        private byte[] Src;
        /// <summary>
        /// Read cursor shared by all the Parse helpers. Each Parse_NNN resets it to 0, and each
        /// helper moves it on by the size it used: 2 for bool, short and ushort, 4 for int, float
        /// and time values, and the given length for strings.
        /// </summary>
        private int Offset;

        /// <summary>
        /// Set true only after ReadProfilesDat has read the count. It is cleared at the start of
        /// that method and by Reset.
        /// </summary>
        public bool ProfilesDatWasRead;
        private int m_ProfileCount;
        public int ProfileCount {
            get { return m_ProfileCount; }
            // Maps -1 to 0 and keeps every other value, including other negatives. ReadProfilesDat
            // stores one more than the file's first long, so a stored 41 gives 42 and a stored -2
            // gives 0.
            set { m_ProfileCount = (value == -1) ? 0 : value; }
        }

        /// <summary>
        /// Code that SelectedFirmwareAsString looks up in URAOList.Versions. Nothing in this class
        /// assigns it.
        /// </summary>
        public short SelectedFirmware;
        /// <summary>
        /// Set true only by Parse_500 and cleared by Reset.
        /// </summary>
        public bool SupportsMultipleSchedules;

        public bool IsRBR_XR_620 {
            // True only when RBRChannels is exactly 3. The setter writes 3 for true and 7 for
            // false, and those are the only two values ParseRBR produces.
            get { return (RBRChannels == 3); }
            set { RBRChannels = value ? 3 : 7; }
        }


        public bool DeployDatWasRead {
            // True whenever Initialized is nonzero. Because Read zeroes Initialized on a failed
            // parse, this also covers failures. A record whose version short is 0 parses through
            // Parse_301 but still reads as not read.
            get { return Initialized != 0; }
        }

        public string SelectedFirmwareAsString {
            get {
                // Linear search over URAOList.Versions; the first entry whose Version equals
                // SelectedFirmware supplies the name.
                for (int x = 0; x < URAOList.Versions.Length; x++) {
                    if (SelectedFirmware == URAOList.Versions[x].Version)
                        return URAOList.Versions[x].Name;
                }
                // Returned when no entry matches, for example when SelectedFirmware keeps its
                // default of 0 and no version entry has that code.
                return "NONE";
            }
        }

        /// <summary>
        /// CTD chosen for unpacking, using one of the CTD_* codes below. Nothing in this class
        /// assigns it. The CTD property derives a code from the parsed flags separately.
        /// </summary>
        public int SelectedCTD;
        public const int CTD_NONE = 0;
        public const int CTD_FSI_EM = 1;
        public const int CTD_SEABIRD_41CP = 2;
        public const int CTD_SEABIRD_41CPIDO = 3;
        public const int CTD_SEABIRD_52MP = 4;
        public const int CTD_RBRLOGGER = 5;
        public const int CTD_SEABIRD_41CPplus = 6;

        /// <summary>
        /// Derives a CTD code from the parsed flags rather than from SelectedCTD.
        /// </summary>
        public int CTD {
            get {
                // The first enabled flag in this order wins: FSI EM, SeaBird 41CP, SeaBird 52MP,
                // RBR logger. A record with both 41CP and RBR enabled gives CTD_SEABIRD_41CP (2).
                // A 41CP+ record, where the short is 2, also gives 2, because that value sets
                // HasSeaBird_41CP as well.
                if (HasFSI_EMCTD)
                    return CTD_FSI_EM;
                if (HasSeaBird_41CP)
                    return CTD_SEABIRD_41CP;
                if (HasSeaBird_52MP)
                    return CTD_SEABIRD_52MP;
                if (HasRBRLogger)
                    return CTD_RBRLOGGER;
                return CTD_NONE;
            }
        }

        public string SelectedCTDAsString {
            get {
                // Maps SelectedCTD to a label. For the RBR code the label follows RBRChannels: 3
                // gives XR-620 and any other value gives XRX-620. Any code outside 1 to 6 gives
                // "NO CTD".
                if (SelectedCTD == CTD_FSI_EM)
                    return "FSI EM CTD";
                else if (SelectedCTD == CTD_SEABIRD_41CP)
                    return "SEABIRD 41CP CTD";
                else if (SelectedCTD == CTD_SEABIRD_41CPplus)
                    return "SEABIRD 41CP+ CTD";
                else if (SelectedCTD == CTD_SEABIRD_41CPIDO)
                    return "SEABIRD 41CP IDO CTD";
                else if (SelectedCTD == CTD_SEABIRD_52MP)
                    return "SEABIRD 52MP CTD";
                else if (SelectedCTD == CTD_RBRLOGGER)
                    return IsRBR_XR_620 ? "RBR XR-620 CTD" : "RBR XRX-620 CTD";
                else
                    return "NO CTD";
            }
        }

        public bool UnpackCTD {
            // True for any nonzero SelectedCTD, including codes that SelectedCTDAsString does not
            // label.
            get { return (SelectedCTD != CTD_NONE); }
        }

        /// <summary>
        /// ACM chosen for unpacking, using one of the ACM_* codes below. Nothing in this class
        /// assigns it.
        /// </summary>
        public int SelectedACM;
        public const int ACM_NONE = 0;
        public const int ACM_FSI2D = 1;
        public const int ACM_NOBSKA_MAVS = 2;
        public const int ACM_RDI_DVS = 3;
        public const int ACM_AQUADOPP = 4;
        public const int ACM_FSI3D = 5;
        public const int ACM_AQUADOPP2 = 6;

        /// <summary>
        /// Derives an ACM code from the parsed flags rather than from SelectedACM.
        /// </summary>
        public int ACM {
            get {
                // The first enabled flag in this order wins: FSI 2D, FSI 3D, Nobska MAVS, RDI DVS,
                // AquaDopp, AquaDopp2. A 417-layout AquaDopp short of 2 sets both AquaDopp flags,
                // so this returns ACM_AQUADOPP (4).
                if (HasFSI_2DACM)
                    return ACM_FSI2D;
                if (HasFSI_3DACM)
                    return ACM_FSI3D;
                if (HasNobskaMAVS3)
                    return ACM_NOBSKA_MAVS;
                if (HasRDI_DVS)
                    return ACM_RDI_DVS;
                if (HasAquaDopp)
                    return ACM_AQUADOPP;
                if (HasAquaDopp2)
                    return ACM_AQUADOPP2;
                return ACM_NONE;
            }
        }

        public string SelectedACMAsString {
            get {
                // Maps SelectedACM to a label, checking 3D before MAVS regardless of the numeric
                // order of the constants. Unknown codes give "NO ACM".
                if (SelectedACM == ACM_FSI2D)
                    return "FSI 2D ACM";
                else if (SelectedACM == ACM_FSI3D)
                    return "FSI 3D ACM";
                else if (SelectedACM == ACM_NOBSKA_MAVS)
                    return "NOBSKA MAVS ACM";
                else if (SelectedACM == ACM_RDI_DVS)
                    return "RDI DVS ACM";
                else if (SelectedACM == ACM_AQUADOPP)
                    return "AquaDopp";
                else if (SelectedACM == ACM_AQUADOPP2)
                    return "AquaDopp2";
                else
                    return "NO ACM";
            }
        }

        public bool UnpackACM {
            // True for any nonzero SelectedACM.
            get { return (SelectedACM != ACM_NONE); }
        }

        public int InstrumentCount;

        /// <summary>
        /// Engineering-file format chosen for unpacking, using one of the EFILE_* or SMART_EFILE_*
        /// codes. Nothing in this class assigns it.
        /// </summary>
        public int SelectedEFile;
        public const int EFILE_NONE = 0;
        public const int EFILE_V301 = 301;
        public const int EFILE_V304 = 304;
        public const int EFILE_V310 = 310;
        public const int EFILE_V316 = 316;
        public const int SMART_EFILE_V404 = 404;
        public const int ENG_COMPONENTS_V404 = 4;
        public const int SMART_EFILE_V409 = 409;
        public const int ENG_COMPONENTS_V409 = 5;
        public const int SMART_EFILE_V413 = 413;
        public const int ENG_COMPONENTS_V413 = 6;
        public const int SMART_EFILE_V420 = 420;
        public const int ENG_COMPONENTS_V420 = 6;       // can't split out O2 because of bug that printed O2 data every 30 sec during burst
        public const int SMART_EFILE_V417 = 417;
        public const int ENG_COMPONENTS_V417 = 7;
        public const int SMART_EFILE_V427 = 427;
        public const int ENG_COMPONENTS_V427 = 7;       // can't split out O2 because of bug that printed O2 data every 30 sec during burst
        public const int SMART_EFILE_V430 = 430;
        public const int ENG_COMPONENTS_V430 = 8;
        public const int SMART_EFILE_V440 = 440;
        public const int ENG_COMPONENTS_V440 = 8;

        public bool UnpackAPL;
        public bool UnpackSUNA;
        public bool UnpackWETLABSCSTAR;
        public bool UnpackWETLABSSEAOWL;
        public bool UnpackBIOSUITE;
        public bool UnpackMOTIONPACK;
        public bool UnpackFLUOROPROBE;
        public bool UnpackPROOCEANUSCO2;
        public bool UnpackPROOCEANUSMETHANE;

        public string SelectedEFileAsString {
            get {
                // Checks the codes newest first. Any value that is not one of the twelve EFILE_*
                // and SMART_EFILE_* codes, including 0, gives "NO EFile".
                if (SelectedEFile == SMART_EFILE_V440)
                    return "Smart EFile for Profiler V4.40+";
				else if( SelectedEFile == SMART_EFILE_V430 )
					return "Smart EFile for Profiler V4.30+";
                else if (SelectedEFile == SMART_EFILE_V427)
                    return "Smart EFile for Profiler V4.27+";
                else if (SelectedEFile == SMART_EFILE_V420)
                    return "Smart EFile for Profiler V4.20+";
                else if (SelectedEFile == SMART_EFILE_V417)
                    return "Smart EFile for Profiler V4.17+";
                else if (SelectedEFile == SMART_EFILE_V413)
                    return "Smart EFile for Profiler V4.13+";
                else if (SelectedEFile == SMART_EFILE_V409)
                    return "Smart EFile for Profiler V4.09+";
                else if (SelectedEFile == SMART_EFILE_V404)
                    return "Smart EFile for Profiler V4.04+";
                else if (SelectedEFile == EFILE_V316)
                    return "EFile for Profiler V3.16+";
                else if (SelectedEFile == EFILE_V310)
                    return "EFile for Profiler V3.10+";
                else if (SelectedEFile == EFILE_V304)
                    return "EFile for Profiler V3.04+";
                else if (SelectedEFile == EFILE_V301)
                    return "EFile for Profiler V3.01+";
                else
                    return "NO EFile";
            }
        }

        public bool UnpackEFILES {
            // True for any nonzero SelectedEFile, even a value with no label in
            // SelectedEFileAsString.
            get { return (SelectedEFile != EFILE_NONE); }
        }

        public bool UseSmartEngFile {
            get {
                // True for the eight SMART_EFILE_* codes, from 404 to 440, and false for the 3xx
                // codes, for 0 and for any other value.
                switch (SelectedEFile) {
                    case SMART_EFILE_V440:
                    case SMART_EFILE_V430:
                    case SMART_EFILE_V427:
                    case SMART_EFILE_V420:
                    case SMART_EFILE_V417:
                    case SMART_EFILE_V413:
                    case SMART_EFILE_V409:
                    case SMART_EFILE_V404:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Starts every instance from the same defaults that Reset applies.
        /// </summary>
        public URAO() {
            Reset();
        }

        /// <summary>
        /// Puts parsed fields back to zero, false, empty strings and default(DateTime). The
        /// exceptions are RBRChannels at 7, aplPR_Threshold at 36 and SUNAFileFilter at its 4
        /// variant. Read does not call this. Reset leaves the Selected* codes, the Unpack flags,
        /// ProfileCount, LastError, HasSeaBird_41CPplus, spareshort and SpareInt2 to SpareInt8
        /// unchanged.
        /// </summary>
        public void Reset() {

            // Clears the PROFILES.DAT flag but keeps ProfileCount.
            ProfilesDatWasRead = false;

            // A zero version also makes DeployDatWasRead false until the next successful Read.
            Initialized = 0;            // 0x00
            CountDownStart = 0;         // 0x30
            Deployment_delay = 0;       // 0x32
            ProfileZeroStart = new DateTime(); // 0x36
            PSInterval = 0;             // 0x3A
            PSReference = new DateTime();  // 0x3E
            BurstInterval = 0;           // 0x42
            ProfilesPerBurst = 0;       // 0x46
            PairedProfiles = 0;         // 0x4A
            ShallowPLim = 0;            // 0x4C
            DeepPLim = 0;                 // 0x50
            ShallowEBar = 0;                // 0x54
            DeepEBar = 0;                    // 0x58
            ProfileTL = 0;                // 0x5C
            CheckStopInterval = 0;      // 0x60

            FullSpeed = 0;              // 0x64 
            PR_Threshold = 0;           // 0x68
            PR_TimeThreshold = 0;       // 0x6C
            sensor_warmup = 0;          // 0x70
            sensor_warmdown = 0;        // 0x74

            InfiniteDeployment = 0;     // 0x78 UMTM/Iridium only
            ProfilesCommanded = 0;      // 0x7A UMTM/Iridium - Profiles Commanded Today
            ProfilesPerFileSet = 0;     // 0x7E UMTM/Iridium - Total Profiles in Eng. files
            NominalBatteryEndurance = 0;// 0x82 ai

            AcousticTelemetry = 0;      // 0x86            
            InductiveTelemetry = false; // 0x88
            TelemetryDepth = 0;         // 0x8A
            TelemetryDuration = 0;      // 0x8E
            // Only the 301 and 304 layouts overwrite this 0, but the report always prints it.
            TelemetryDecimation = 0;
            HasAcousticTransponder = false;         // 0x90

            HasFSI_EMCTD = false;       // 0x92
            HasSeaBird_41CP = false;
            HasSeaBird_52MP = false;

            HasFSI_2DACM = false;       // 0x94
            HasNobskaMAVS3 = false;     // 0x9A

            HasSeaPointChlorAFluor = false;     // 0x92
            HasSeapointUVFluor = false;             // 0x94

            // affects shared channels
            HasSeaPointFluor = false;           // 0x96
            HasWetlabsFluor = false;        // 0xAC
            HasSeaPointTurbidity = false;       // 0x98
            HasAanderaaOptode = false;      // 1.1.0.0

            // affects separate fixed channels
            HasWetlabsBBFL2 = false;
            HasBioSpherePar = false;
            ParAvgN = 0;

            // 2.1.9 USE_ACM_2D
            HasRDI_DVS = false;
            HasRBRLogger = false;           // 2.1.9.4

            // 2.1.9.2 SATLANTIC_SUNA
            HasSatlanticSUNA = false;
            // 2.2.9.3
            HasSatlanticSUNA2 = false;

            // 3.1.0.0 APL
            HasWetlabsNTNU = false;
            HasAquaDopp = false;  // 0x9C DR 629
            HasAquaDopp2 = false;  // 0x9C DR 629

            // 3.1.1 UMTM/Iridium
            HasFSI_3DACM = false;   // 0x9E

            // 3.1.2 0xA2 FluorometerGain & FluorometerAvgN
            // 3.1.2 0xA4 TurbidityGain TurbidityAvgN

            // 3.1.2 spares
            HasSpareCTD1 = false;   // 0xA4           
            HasProMethane = false;  // 0xA6
            HasProCO2 = false;  // 0xA8
            HasFluoroProbe = false; // 0xAA
            HasWetlabsFLNTU = false;    // 0xA4   
            HasSpareSensor2 = false;    // 0xA6
            HasSpareSensor3 = false;    // 0xA8

            SpareFloat1 = 0;        // 0x86
            SpareFloat2 = 0;        // 0xB4
            SpareFloat3 = 0;        // 0xD2

            SpareLong1 = 0;         // 0x7E
            SpareLong2 = 0;         // 0xAC
            SpareLong3 = 0;         // 0xC8

            SB41HasDox = false;     // 0xAA
            SpareShort2 = 0;        // 0xAA

            SB52HasDox = false;     // 0xBE
            HasSeaOwl = false;      // 0x9A    
            SpareString16_2 = "";   // 0xB6
            SpareString16_3 = "";   // 0xDA

            SpareTime_t1 = 0;       // 0x82
            SpareTime_t2 = 0;       // 0xB0 ;
            SpareTime_t3 = 0;       // 0xCE

            // 3.1.3 FilesPerFileSet
            FilesPerFileSet = 0;    // 0xA6

            // 3.1.4 FluorometerGain, FluorometerAvgN, CDOMFluorometerAvgN, FluorometerRange
            FluoroAutoGainFlag = 0;  // 0xA8 WetLabsFluor - FLS2
            FluorometerGain = 0;     // 0xA2 SeaPointFluor - CHLA or UV
            FluorometerAvgN = 0;     // 0xAA SeaPointFluor - CHLA or UV or WETLABS

            FluorometerRange = 0;      // +0xD4 WETLABS FLS-2
            CDOMFluorometerAvgN = 0; // +0xD2 WETLABS FLS-2

            // 3.1.4  TurbidityGain and TurbidityAvgN moved out of spares:
            TurbidityAutoGainFlag = 0;  // 0xBE WETLABS - BB2F & ECO-NTU
            TurbidityGain = 0;          // 0xA4 SEAPOINT - SeaPointTurbidity
            TurbidityAvgN = 0;          // 0xA8

            // 3.1.4  ParAvgN 0xC4

            // 3.1.4 SpareInt8 and SpareShort2 moved out of spares

            // 3.1.5  SunaDataSamples
            SunaDataSamples = 0;    // 0xC4   //SUNA number of samples 

            // 3.1.6  
            FileDeleteIsOn = false; // 0x94
            UseQueueSize = 0;       // 0x98

            // 3.1.7  
            HasAplController = false;   // 0x9A
            // The only numeric parse field with a nonzero default. The 301 to 314 and 320 layouts
            // do not read the APL fields, so for those versions it stays 36, though the report
            // hides it unless HasAplController is set.
            aplPR_Threshold = 36;
            aplPR_TimeThreshold = false;

            HasBioSuite = false;        // 0xBC
            HasMotionPack = false;      // 0xBA
            HasWetlabsCstar = false;    // 0xA8
            // Parse_500 switches this to DefaultSUNAFileFilter5. Every other path leaves this
            // default.
            SUNAFileFilter = DefaultSUNAFileFilter4;
            // Only Parse_500 turns this on, so it reflects the last parsed record only when Reset
            // ran in between.
            SupportsMultipleSchedules = false;

            // With 7 channels, IsRBR_XR_620 reads false, so the RBR label defaults to XRX-620.
            RBRChannels = 7;            // 3.1.7
            // Parse_430, Parse_440 and Parse_500 set these for the versions that have the fields.
            SupportsSB41HasDox = false;
            SupportsSB52HasDox = false;
            SupportsRBRChannels = false;

            // Empty strings keep the PadLeft calls in Unpack_Default from meeting null when a
            // layout does not read these strings.
            ID_Tag = "";                // 0x12
            MooringID = "";             // 0x2A

            UraoCheck = "";             // 0xE6
        }

        /// <summary>
        /// Holds the reason for the last false result from Read, Parse, Unpack or ReadProfilesDat.
        /// Read clears it just before parsing.
        /// </summary>
        public string LastError = "";
        /// <summary>
        /// Loads and parses DEPLOY.DAT from srcFolder. Returns false, with LastError set, when the
        /// file is missing, cannot be read or fails to parse.
        /// </summary>
        public bool Read(string srcFolder) {
            try {
                // The file name is fixed; only the folder comes from the caller.
                string filepath = Path.Combine(srcFolder, "DEPLOY.DAT");
                if (!File.Exists(filepath)) {
                    LastError = "DEPLOY.DAT file not found";
                    return false;
                }
                try {
                    // Reads the whole file into Src, which replaces any buffer from an earlier
                    // Read. If the read throws, Src keeps its old contents.
                    Src = File.ReadAllBytes(filepath);
                }
                catch {
                    LastError = "Error reading DEPLOY.DAT file";
                    return false;
                }
                // Initialized is set before Parse because Parse_430, Parse_440 and Parse_500 test
                // it to turn on optional fields before the layout is walked.
                short id = Initialized = Converter.GetShort(Src, 0);
                LastError = "";
                // A file that could not be parsed whole does not count as read.
                bool parsed = Parse(id);
                if (!parsed)
                    Initialized = 0;
                return parsed;
            }
            catch (Exception e) {
                // Catches anything thrown outside the inner blocks, including the version read
                // from Src.
                LastError = "Exception in Read - " + e.ToString();
                return false;
            }
        }

        public int EFILE = EFILE_V301;
        /// <summary>
        /// File-name pattern with ? wildcards. Reset sets the 4 variant and Parse_500 sets the 5
        /// variant.
        /// </summary>
        public string SUNAFileFilter = DefaultSUNAFileFilter4;
        public const string DefaultSUNAFileFilter4 = "S0??????.D??";
        public const string DefaultSUNAFileFilter5 = "N0??????.D??";

        /// <summary>
        /// Public entry that parses Src for the given version. It turns any exception into false,
        /// with the exception text in LastError. It expects Src to have been filled by Read.
        /// </summary>
        public bool Parse(short id) {
            try {
                return ParseEx(id);
            }
            catch (Exception e) {
                LastError = "Exception in Read - " + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// Chooses a layout by version number. Several versions share one layout: 303 uses 304, 311
        /// and 312 use 310, 330 and 331 use 316, and 427 to 429 use 417 while 420 to 426 use the
        /// shorter 420 layout.
        /// </summary>
        private bool ParseEx(short id) {
            switch (id) {

                case 301: return Parse_301();
                // 303 is read with the 304 layout.
                case 303:
                case 304: return Parse_304();
                case 310:
                case 311:
                case 312: return Parse_310();
                case 313: return Parse_313();
                case 314: return Parse_314();
                case 315: return Parse_315();
                // 316 to 319 and 330 to 331 all use the 316 layout.
                case 316:
                case 317:
                case 318:
                case 319:
                case 330:
                case 331: return Parse_316();
                // 320 and 321 use the short 320 layout, which has no schedule block.
                case 320:
                case 321: return Parse_320();
                case 322: return Parse_322();

                case 400: return Parse_400();

                // 401 and 402 share one layout, which has the same field order as 400.
                case 401:
                case 402: return Parse_401();

                case 403: return Parse_403();

                // 404 to 408 go through Parse_404, which reuses the 403 layout.
                case 404:
                case 405:
                case 406:
                case 407:
                case 408: return Parse_404();

                case 409: return Parse_409();

                case 410: return Parse_410();

                case 411: return Parse_411();
                case 412: return Parse_412();

                case 413:
                case 414: return Parse_413();

                case 415:
                case 416: return Parse_415();

                // 427 to 429 join 417 to 419 on the full 417 layout, while 420 to 426 are handled
                // below.
                case 417:
                case 418:
                case 419:
                case 427:
                case 428:
                case 429: return Parse_417();

                // 420 to 426 use the short 420 layout without the schedule block.
                case 420:
                case 421:
                case 422:
                case 423:
                case 424:
                case 425:
                case 426: return Parse_420();

                case 500:
                    return Parse_500();

                default:
                    // The order of these checks matters: the highest threshold is tested first.
                    // For example, 600 goes to Parse_500, 445 to Parse_440, 430 and 431 to
                    // Parse_430, and unlisted lower values such as 302, 323 or 0 fall back to
                    // Parse_301.
                    if (id >= 500)
                        return Parse_500();
                    if (id >= SMART_EFILE_V440)
                        return Parse_440();
                    if (id >= SMART_EFILE_V430)
                        return Parse_430();
                    return Parse_301();
            }
        }

        /// <summary>
        /// Writes the report for the current fields, turning any exception into false with
        /// LastError set.
        /// </summary>
        public bool Unpack(string dstFolder, string prefix) {
            try {
                return UnpackEx(dstFolder, prefix);
            }
            catch (Exception e) {
                LastError = "Exception in Unpack - " + e.ToString();
                return false;
            }
        }

        private bool UnpackEx(string dstFolder, string prefix) {

            // Svcode uses Initialized value as version number
            if (Initialized < URAOList.DP_INITIALIZED_IS_VERSION) { // version is 3.01?
                return Unpack_Default(dstFolder, prefix);
            }
            else {
                return Unpack_Default(dstFolder, prefix);
            }
        }

        /////////////////////////////////////////////////////
        //                  ProfilesRead   - Profiles.DAT
        /////////////////////////////////////////////////////

        public bool ReadProfilesDat(string srcFolder) {

            try {
                // Cleared first so that any failure below leaves the flag false.
                ProfilesDatWasRead = false;
                string filepath = Path.Combine(srcFolder, "PROFILES.DAT");
                if (!File.Exists(filepath)) {
                    LastError = "PROFILES.DAT file not found";
                    return false;
                }
                try {
                    byte[] src = File.ReadAllBytes(filepath);
                    // The count is one more than the long at the start of the file. The
                    // ProfileCount setter then maps a result of -1 to 0.
                    ProfileCount = 1 + Converter.GetLong(src, 0);
                    ProfilesDatWasRead = true;
                    return true;
                }
                catch {
                    // A file shorter than the long being read, or a read error, ends up here
                    // without changing ProfileCount.
                    LastError = "Error reading PROFILES.DAT file";
                    return false;
                }
            }
            catch (Exception e) {
                LastError = "Exception in ReadProfilesDat - " + e.ToString();
                return false;
            }

        }

        /////////////  301    //////////////////////////////////
        private bool Parse_301() {

            // Layout 301 has no ID or mooring string. With each helper's size, CountDownStart sits
            // at byte 2 rather than 0x30, warmdown ends at byte 74, TelemetryDecimation is read at
            // byte 100, and FilesPerFileSet ends the record at byte 124.
            Offset = 0;
            // Re-reads the same version short that Read already stored, which moves the cursor
            // past it.
            Parse(ref Initialized);  // 0
            // there's an optional instrument ID here
            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only - not affecting eng file unpack
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e
            // Read directly after TelemetryDuration. The 80 in the note does not reflect its
            // position here.
            Parse(ref TelemetryDecimation);     // 80

            // unpack enabled items...

            Parse(ref HasAcousticTransponder);  // 90

            // The CTD and ACM flags are read as consecutive 2-byte slots, even where the hex notes
            // repeat the same address.
            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a
            // Only this layout has the separate chlorophyll and UV SeaPoint flags. Later layouts
            // read one HasSeaPointFluor flag instead.
            Parse(ref HasSeaPointChlorAFluor);  // 92
            Parse(ref HasSeapointUVFluor);      // 94
            Parse(ref HasSeaPointTurbidity);    // 98


            Parse(ref FilesPerFileSet);         // a6
            // The only way to get false is an exception caught in Parse, such as a read past the
            // end of a short file.
            return true;

        }

        private bool Unpack_301(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {

                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        //////////////// 304 ////////////////////////////////////

        private bool Parse_304() {

            // Same front part as 301, including TelemetryDecimation. It replaces the two SeaPoint
            // fluorometer flags with HasSeaPointFluor and adds fluorometer and turbidity settings
            // after FilesPerFileSet.
            Offset = 0;
            Parse(ref Initialized);  // 0
            // there's an optional instrument ID here
            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only - not affecting eng file unpack
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e
            Parse(ref TelemetryDecimation);     // 80

            // unpack enabled items...

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            // A single SeaPoint fluorometer flag takes the place of the chlorophyll and UV pair
            // from layout 301.
            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasSeaPointTurbidity);    // 98

            Parse(ref FilesPerFileSet);         // a6

            // Fluorometer and turbidity settings follow the sensor flags in this and later pre-413
            // layouts.
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            return true;

        }

        private bool Unpack_304(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        /////////////  310    //////////////////////////////////
        private bool Parse_310() {

            // Like 304, but without TelemetryDecimation, and with MooringID, FileDeleteIsOn and
            // UseQueueSize appended at the end.
            Offset = 0;
            Parse(ref Initialized);  // 0
            // there's an optional instrument ID here
            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only           
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e

            // unpack enabled items...

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasSeaPointTurbidity);    // 98

            Parse(ref FilesPerFileSet);         // a6

            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            // Three characters here. Layout 313 and every later layout that reads MooringID use
            // four, which shifts everything after it by one byte.
            Parse(ref MooringID, 3);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98
            return true;

        }

        private bool Unpack_310(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        //////////////// 313 ////////////////////////////////////

        private bool Parse_313() {

            // Extends 310 with HasSeaBird_52MP after the 41CP flag, auto-gain flags ahead of both
            // gain fields, and a 4-character MooringID.
            Offset = 0;
            Parse(ref Initialized);  // 0
            // there's an optional instrument ID here
            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e

            // unpack enabled items...

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            // The 52MP flag enters the layout here, between the 41CP and the ACM flags.
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasSeaPointTurbidity);    // 98

            Parse(ref FilesPerFileSet);         // a6

            // FluoroAutoGainFlag and FluorometerGain precede FluorometerAvgN from this layout on.
            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);        // +0xD4      
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98
            return true;

        }

        public bool Unpack_313(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        //////////////// 314 ////////////////////////////////////

        private bool Parse_314() {

            // Extends 313 with HasWetlabsFluor between the SeaPoint fluorometer and turbidity
            // flags, and CDOMFluorometerAvgN after FluorometerRange.
            Offset = 0;
            Parse(ref Initialized);  // 0

            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            // New in this layout. It shifts the turbidity flag and everything after it by two
            // bytes.
            Parse(ref HasWetlabsFluor);         // ac
            Parse(ref HasSeaPointTurbidity);    // 98

            Parse(ref FilesPerFileSet);         // a6

            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);     // D2
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98
            return true;

        }

        public bool Unpack_314(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        //////////////// 315 ////////////////////////////////////

        private bool Parse_315() {

            // Same as 314, with the APL controller flag and its two thresholds appended at the
            // end.
            Offset = 0;
            Parse(ref Initialized);  // 0

            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasWetlabsFluor);         // ac
            Parse(ref HasSeaPointTurbidity);    // 98

            Parse(ref FilesPerFileSet);         // a6

            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);     // D2
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98

            // First layout with the APL fields. Earlier layouts leave aplPR_Threshold at its Reset
            // value of 36.
            Parse(ref HasAplController);        // 9A
            Parse(ref aplPR_Threshold);         // 9c
            Parse(ref aplPR_TimeThreshold);     // a0
            return true;

        }

        public bool Unpack_315(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }
        //////////////// 316 ////////////////////////////////////

        private bool Parse_316() {

            // Same as 315, with HasAanderaaOptode inserted after the turbidity flag.
            Offset = 0;
            Parse(ref Initialized);  // 0

            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasWetlabsFluor);         // ac
            Parse(ref HasSeaPointTurbidity);    // 98
            Parse(ref HasAanderaaOptode);       // 94

            Parse(ref FilesPerFileSet);         // a6

            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);     // D2
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98

            Parse(ref HasAplController);        // 9A
            Parse(ref aplPR_Threshold);         // 9c
            Parse(ref aplPR_TimeThreshold);     // a0
            return true;

        }

        public bool Unpack_316(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        /// <summary>
        /// Short layout: after the version it goes straight to FullSpeed. The schedule block,
        /// InfiniteDeployment, ProfilesCommanded, TelemetryDepth and TelemetryDuration are not
        /// read, so they keep their earlier values.
        /// </summary>
        private bool Parse_320() {

            Offset = 0;
            Parse(ref Initialized);  // 0

            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasWetlabsFluor);         // ac
            Parse(ref HasSeaPointTurbidity);    // 98

            Parse(ref FilesPerFileSet);         // a6

            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);     // D2
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98
            return true;
        }

        public bool Unpack_320(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }

        /// <summary>
        /// Short layout like 320, but the APL controller fields come right after
        /// HasAcousticTransponder rather than at the end. There is no optode flag.
        /// </summary>
        private bool Parse_322() {

            Offset = 0;
            Parse(ref Initialized);  // 0

            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasAplController);        // 9A
            Parse(ref aplPR_Threshold);         // 9c
            Parse(ref aplPR_TimeThreshold);     // a0


            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasWetlabsFluor);         // ac
            Parse(ref HasSeaPointTurbidity);    // 98

            Parse(ref FilesPerFileSet);         // a6

            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);     // D2
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98
            return true;
        }

        public bool Unpack_322(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }
        /////////////  400    //////////////////////////////////
        private bool Parse_400() {

            // Same field order as 315: the full schedule block, no optode flag, and the APL fields
            // at the end.
            Offset = 0;
            Parse(ref Initialized);  // 0

            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e

            // unpack enabled items...

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasWetlabsFluor);         // ac
            Parse(ref HasSeaPointTurbidity);    // 98

            Parse(ref FilesPerFileSet);         // a6

            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);     // D2
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98

            Parse(ref HasAplController);        // 9A
            Parse(ref aplPR_Threshold);         // 9c
            Parse(ref aplPR_TimeThreshold);     // a0
            return true;

        }

        public bool Unpack_400(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        /////////////  401    //////////////////////////////////
        private bool Parse_401() {

            // Identical in order to Parse_400. ParseEx sends 401 and 402 here.
            Offset = 0;
            Parse(ref Initialized);  // 0
            // there's an optional instrument ID here
            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e

            // unpack enabled items...

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasWetlabsFluor);         // ac
            Parse(ref HasSeaPointTurbidity);    // 98

            Parse(ref FilesPerFileSet);         // a6


            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);     // D2
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98

            Parse(ref HasAplController);        // 9A
            Parse(ref aplPR_Threshold);         // 9c
            Parse(ref aplPR_TimeThreshold);     // a0
            return true;

        }

        public bool Unpack_401(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        //////////////// 403 ////////////////////////////////////

        private bool Parse_403() {

            // Parse_400 plus HasAanderaaOptode after the turbidity flag, which gives the same
            // order as 316.
            Offset = 0;
            Parse(ref Initialized);  // 0
            // there's an optional instrument ID here
            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e

            // unpack enabled items...

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasWetlabsFluor);         // ac
            Parse(ref HasSeaPointTurbidity);    // 98
            Parse(ref HasAanderaaOptode);       // 94           

            Parse(ref FilesPerFileSet);         // a6

            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);     // D2
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98

            Parse(ref HasAplController);        // 9A
            Parse(ref aplPR_Threshold);         // 9c
            Parse(ref aplPR_TimeThreshold);     // a0

            return true;

        }

        public bool Unpack_403(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }
        //////////////// 404 ////////////////////////////////////

        private bool Parse_404() {
            // Versions 404 to 408 share the 403 layout.
            return Parse_403();
        }

        public bool Unpack_404(string dstFolder, string prefix) {
            return Unpack_403(dstFolder, prefix);
        }
        //////////////// 409 ////////////////////////////////////

        private bool Parse_409() {

            // Layout 403 plus HasWetlabsBBFL2, HasBioSpherePar and ParAvgN, placed between the
            // turbidity settings and MooringID.
            Offset = 0;
            Parse(ref Initialized);  // 0

            Parse(ref CountDownStart);       // 30
            Parse(ref Deployment_delay);     // 32
            Parse(ref ProfileZeroStart);     // 36  
            Parse(ref PSInterval);           // 3a 
            Parse(ref PSReference);          // 3e
            Parse(ref BurstInterval);        // 42
            Parse(ref ProfilesPerBurst);     // 46
            Parse(ref PairedProfiles);       // 4a
            Parse(ref ShallowPLim);           // 4c
            Parse(ref DeepPLim);           // 50
            Parse(ref ShallowEBar);           // 54
            Parse(ref DeepEBar);           // 58
            Parse(ref ProfileTL);             // 5c
            Parse(ref CheckStopInterval);     // 60
            Parse(ref FullSpeed);             // 64
            Parse(ref PR_Threshold);          // 68
            Parse(ref PR_TimeThreshold);      // 6c
            Parse(ref sensor_warmup);         // 70
            Parse(ref sensor_warmdown);       // 74

            // UMTM/Iridium only
            Parse(ref InfiniteDeployment);     // 78
            Parse(ref ProfilesCommanded);      // 7a
            Parse(ref ProfilesPerFileSet);     // 7e

            Parse(ref NominalBatteryEndurance); // 82
            Parse(ref AcousticTelemetry);       // 86
            Parse(ref InductiveTelemetry);      // 88
            Parse(ref TelemetryDepth);          // 8a
            Parse(ref TelemetryDuration);       // 8e

            Parse(ref HasAcousticTransponder);  // 90

            Parse(ref HasFSI_EMCTD);            // 92
            Parse(ref HasSeaBird_41CP);         // 94
            Parse(ref HasSeaBird_52MP);         // 9a

            Parse(ref HasFSI_2DACM);            // 94
            Parse(ref HasNobskaMAVS3);          // 9a

            Parse(ref HasSeaPointFluor);        // 96
            Parse(ref HasWetlabsFluor);         // ac
            Parse(ref HasSeaPointTurbidity);    // 98
            Parse(ref HasAanderaaOptode);       // 94           

            Parse(ref FilesPerFileSet);         // a6

            Parse(ref FluoroAutoGainFlag);      // A8
            Parse(ref FluorometerGain);         // aa
            Parse(ref FluorometerAvgN);         // aa
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);     // D2
            Parse(ref TurbidityAutoGainFlag);   // BE
            Parse(ref TurbidityGain);           // a4
            Parse(ref TurbidityAvgN);           // a8
            // BBFL2, PAR and ParAvgN first appear here, ahead of MooringID.
            Parse(ref HasWetlabsBBFL2);         // b0
            Parse(ref HasBioSpherePar);         // b2
            Parse(ref ParAvgN);            // c4
            Parse(ref MooringID, 4);            // 2A
            Parse(ref FileDeleteIsOn);          // 94
            Parse(ref UseQueueSize);            // 98

            Parse(ref HasAplController);        // 9A
            Parse(ref aplPR_Threshold);         // 9c
            Parse(ref aplPR_TimeThreshold);     // a0

            return true;

        }

        public bool Unpack_409(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }

        //////////////// 410 ////////////////////////////////////

        private bool Parse_410() {
            // Version 410 shares the 409 layout.
            return Parse_409();
        }

        public bool Unpack_410(string dstFolder, string prefix) {
            return Unpack_409(dstFolder, prefix);
        }

        //////////////// 411 ////////////////////////////////////

        private bool Parse_411() {

            // Layout 409 with four more flags after the Nobska MAVS flag: RDI DVS, RBR logger,
            // SUNA and Wetlabs NTNU.
            Offset = 0;
            Parse(ref Initialized);                 // 0x00

            Parse(ref CountDownStart);              // 0x30
            Parse(ref Deployment_delay);            // 0x32
            Parse(ref ProfileZeroStart);            // 0x36  
            Parse(ref PSInterval);                  // 0x3a 
            Parse(ref PSReference);                 // 0x3e
            Parse(ref BurstInterval);               // 0x42
            Parse(ref ProfilesPerBurst);            // 0x46
            Parse(ref PairedProfiles);              // 0x4a
            Parse(ref ShallowPLim);                 // 0x4c
            Parse(ref DeepPLim);                    // 0x50
            Parse(ref ShallowEBar);                 // 0x54
            Parse(ref DeepEBar);                    // 0x58
            Parse(ref ProfileTL);                   // 0x5c
            Parse(ref CheckStopInterval);           // 0x60
            Parse(ref FullSpeed);                   // 0x64
            Parse(ref PR_Threshold);                // 0x68
            Parse(ref PR_TimeThreshold);            // 0x6c
            Parse(ref sensor_warmup);               // 0x70
            Parse(ref sensor_warmdown);             // 0x74

            Parse(ref InfiniteDeployment);          // 0x78
            Parse(ref ProfilesCommanded);           // 0x7a
            Parse(ref ProfilesPerFileSet);          // 0x7e

            Parse(ref NominalBatteryEndurance);     // 0x82
            Parse(ref AcousticTelemetry);           // 0x86
            Parse(ref InductiveTelemetry);          // 0x88
            Parse(ref TelemetryDepth);              // 0x8a
            Parse(ref TelemetryDuration);           // 0x8e
            Parse(ref HasAcousticTransponder);      // 0x90

            Parse(ref HasFSI_EMCTD);                // 0x92
            Parse(ref HasSeaBird_41CP);             // 0x94
            Parse(ref HasSeaBird_52MP);             // 0x9a
            Parse(ref HasFSI_2DACM);                // 0x94
            Parse(ref HasNobskaMAVS3);              // 0x9a
            Parse(ref HasRDI_DVS);                  // 0x9c
            // A plain bool here, so RBRChannels keeps its value. Only the 417 layout derives
            // channels through ParseRBR.
            Parse(ref HasRBRLogger);                // 0xA0
            // A plain bool here. HasSatlanticSUNA2 is set only by ParseSuna in the 417 layout.
            Parse(ref HasSatlanticSUNA);            // 0xC2
            Parse(ref HasWetlabsNTNU);              // 0xA0

            Parse(ref HasSeaPointFluor);            // 0x96
            Parse(ref HasWetlabsFluor);             // 0xAC
            Parse(ref HasSeaPointTurbidity);        // 0x98
            Parse(ref HasAanderaaOptode);           // 0x94

            Parse(ref FilesPerFileSet);             // 0xA6
            Parse(ref FluoroAutoGainFlag);          // 0xA8
            Parse(ref FluorometerGain);             // 0xA2
            Parse(ref FluorometerAvgN);             // 0xAA
            Parse(ref FluorometerRange);            // +0xD4      
            Parse(ref CDOMFluorometerAvgN);         // +0xD2
            Parse(ref TurbidityAutoGainFlag);       // 0xBE
            Parse(ref TurbidityGain);               // 0xA4
            Parse(ref TurbidityAvgN);               // 0xA8
            Parse(ref HasWetlabsBBFL2);             // 0xB0
            Parse(ref HasBioSpherePar);             // 0xB2

            Parse(ref ParAvgN);                     // 0xC4

            Parse(ref MooringID, 4);                // 0x2A
            Parse(ref FileDeleteIsOn);              // 0x94
            Parse(ref UseQueueSize);                // 0x98

            Parse(ref HasAplController);            // 0x9A
            Parse(ref aplPR_Threshold);             // 0x9c
            Parse(ref aplPR_TimeThreshold);         // 0xa0
            return true;

        }

        public bool Unpack_411(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        //////////////// 412 ////////////////////////////////////

        private bool Parse_412() {
            // Version 412 shares the 411 layout.
            return Parse_411();
        }

        public bool Unpack_412(string dstFolder, string prefix) {
            return Unpack_411(dstFolder, prefix);
        }


        //////////////// 413 ////////////////////////////////////

        private bool Parse_413() {

            // Regrouped layout. MooringID moves next to the version. The file-set fields follow
            // ProfilesPerFileSet, the APL fields precede the sensors, and each sensor flag is
            // followed by its own settings.
            Offset = 0;
            Parse(ref Initialized);                 // 0x00
            // Reading MooringID here puts CountDownStart at byte 6: 2 bytes of version plus 4
            // characters.
            Parse(ref MooringID, 4);                // 0x2A

            Parse(ref CountDownStart);              // 0x30
            Parse(ref Deployment_delay);            // 0x32
            Parse(ref ProfileZeroStart);            // 0x36  
            Parse(ref PSInterval);                  // 0x3a 
            Parse(ref PSReference);                 // 0x3e
            Parse(ref BurstInterval);               // 0x42
            Parse(ref ProfilesPerBurst);            // 0x46
            Parse(ref PairedProfiles);              // 0x4a
            Parse(ref ShallowPLim);                 // 0x4c
            Parse(ref DeepPLim);                    // 0x50
            Parse(ref ShallowEBar);                 // 0x54
            Parse(ref DeepEBar);                    // 0x58
            Parse(ref ProfileTL);                   // 0x5c
            Parse(ref CheckStopInterval);           // 0x60
            Parse(ref FullSpeed);                   // 0x64
            Parse(ref PR_Threshold);                // 0x68
            Parse(ref PR_TimeThreshold);            // 0x6c
            Parse(ref sensor_warmup);               // 0x70
            Parse(ref sensor_warmdown);             // 0x74

            Parse(ref InfiniteDeployment);          // 0x78
            Parse(ref ProfilesCommanded);           // 0x7a
            Parse(ref ProfilesPerFileSet);          // 0x7e
            // The file-set fields move up from their position after the sensor flags in earlier
            // layouts.
            Parse(ref FilesPerFileSet);             // 0xa6
            Parse(ref FileDeleteIsOn);              // 0x94
            Parse(ref UseQueueSize);                // 0x98

            Parse(ref NominalBatteryEndurance);     // 0x82
            Parse(ref AcousticTelemetry);           // 0x86
            Parse(ref InductiveTelemetry);          // 0x88
            Parse(ref TelemetryDepth);              // 0x8a
            Parse(ref TelemetryDuration);           // 0x8e
            Parse(ref HasAcousticTransponder);      // 0x90

            // The APL fields now sit before the CTD flags rather than at the end.
            Parse(ref HasAplController);            // 0x9A
            Parse(ref aplPR_Threshold);             // 0x9c
            Parse(ref aplPR_TimeThreshold);         // 0xa0

            Parse(ref HasFSI_EMCTD);                // 0x92
            Parse(ref HasSeaBird_41CP);             // 0x94
            Parse(ref HasSeaBird_52MP);             // 0x9a
            Parse(ref HasRBRLogger);                // 0xA0

            Parse(ref HasFSI_2DACM);                // 0x94
            Parse(ref HasNobskaMAVS3);              // 0x9a
            Parse(ref HasRDI_DVS);                  // 0x9c

            Parse(ref HasSatlanticSUNA);            // 0xC2
            Parse(ref HasWetlabsNTNU);              // 0xA0

            // From here each fluorometer or turbidity flag is followed directly by its settings,
            // which is a different order from pre-413 layouts.
            Parse(ref HasWetlabsFluor);             // 0xAC
            Parse(ref FluorometerRange);            // +0xD4      
            Parse(ref CDOMFluorometerAvgN);         // +0xD2

            Parse(ref HasWetlabsBBFL2);             // 0xB0

            Parse(ref HasSeaPointFluor);            // 0x96
            Parse(ref FluoroAutoGainFlag);          // 0xA8
            Parse(ref FluorometerGain);             // 0xA2
            Parse(ref FluorometerAvgN);             // 0xAA

            Parse(ref HasSeaPointTurbidity);        // 0x98
            Parse(ref TurbidityAutoGainFlag);       // 0xBE
            Parse(ref TurbidityGain);               // 0xA4
            Parse(ref TurbidityAvgN);               // 0xA8

            Parse(ref HasAanderaaOptode);           // 0x94

            Parse(ref HasBioSpherePar);             // 0xB2
            Parse(ref ParAvgN);                     // 0xC4

            return true;

        }

        public bool Unpack_413(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        //////////////// 415 ////////////////////////////////////

        private bool Parse_415() {

            // Same as 413, with SunaDataSamples inserted after the SUNA flag.
            Offset = 0;
            Parse(ref Initialized);                 // 0x00
            Parse(ref MooringID, 4);                // 0x2A

            Parse(ref CountDownStart);              // 0x30
            Parse(ref Deployment_delay);            // 0x32
            Parse(ref ProfileZeroStart);            // 0x36  
            Parse(ref PSInterval);                  // 0x3a 
            Parse(ref PSReference);                 // 0x3e
            Parse(ref BurstInterval);               // 0x42
            Parse(ref ProfilesPerBurst);            // 0x46
            Parse(ref PairedProfiles);              // 0x4a
            Parse(ref ShallowPLim);                 // 0x4c
            Parse(ref DeepPLim);                    // 0x50
            Parse(ref ShallowEBar);                 // 0x54
            Parse(ref DeepEBar);                    // 0x58
            Parse(ref ProfileTL);                   // 0x5c
            Parse(ref CheckStopInterval);           // 0x60
            Parse(ref FullSpeed);                   // 0x64
            Parse(ref PR_Threshold);                // 0x68
            Parse(ref PR_TimeThreshold);            // 0x6c
            Parse(ref sensor_warmup);               // 0x70
            Parse(ref sensor_warmdown);             // 0x74

            Parse(ref InfiniteDeployment);          // 0x78
            Parse(ref ProfilesCommanded);           // 0x7a
            Parse(ref ProfilesPerFileSet);          // 0x7e
            Parse(ref FilesPerFileSet);             // 0xa6
            Parse(ref FileDeleteIsOn);              // 0x94
            Parse(ref UseQueueSize);                // 0x98

            Parse(ref NominalBatteryEndurance);     // 0x82
            Parse(ref AcousticTelemetry);           // 0x86
            Parse(ref InductiveTelemetry);          // 0x88
            Parse(ref TelemetryDepth);              // 0x8a
            Parse(ref TelemetryDuration);           // 0x8e
            Parse(ref HasAcousticTransponder);      // 0x90

            Parse(ref HasAplController);            // 0x9A
            Parse(ref aplPR_Threshold);             // 0x9c
            Parse(ref aplPR_TimeThreshold);         // 0xa0

            Parse(ref HasFSI_EMCTD);                // 0x92
            Parse(ref HasSeaBird_41CP);             // 0x94
            Parse(ref HasSeaBird_52MP);             // 0x9a
            Parse(ref HasRBRLogger);                // 0xA0

            Parse(ref HasFSI_2DACM);                // 0x94
            Parse(ref HasNobskaMAVS3);              // 0x9a
            Parse(ref HasRDI_DVS);                  // 0x9c

            Parse(ref HasSatlanticSUNA);            // 0xC2
            // The extra short shifts HasWetlabsNTNU and everything after it by two bytes relative
            // to 413.
            Parse(ref SunaDataSamples);             // 0xC4 Param v1.1.9.7 *** NEW ***
            Parse(ref HasWetlabsNTNU);              // 0xA0

            Parse(ref HasWetlabsFluor);             // 0xAC
            Parse(ref FluorometerRange);            // +0xD4      
            Parse(ref CDOMFluorometerAvgN);         // +0xD2

            Parse(ref HasWetlabsBBFL2);             // 0xB0

            Parse(ref HasSeaPointFluor);            // 0x96
            Parse(ref FluoroAutoGainFlag);          // 0xA8
            Parse(ref FluorometerGain);             // 0xA2
            Parse(ref FluorometerAvgN);             // 0xAA

            Parse(ref HasSeaPointTurbidity);        // 0x98
            Parse(ref TurbidityAutoGainFlag);       // 0xBE
            Parse(ref TurbidityGain);               // 0xA4
            Parse(ref TurbidityAvgN);               // 0xA8

            Parse(ref HasAanderaaOptode);           // 0x94

            Parse(ref HasBioSpherePar);             // 0xB2
            Parse(ref ParAvgN);                     // 0xC4

            return true;

        }

        public bool Unpack_415(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }


        //////////////// 420 ////////////////////////////////////

        private bool Parse_420() {

            // Short layout like 320. It keeps TelemetryDuration but drops NominalBatteryEndurance
            // and TelemetryDepth. It adds the optode, BBFL2 and PAR fields, and ends with
            // MooringID and the APL fields as in 409.
            Offset = 0;
            Parse(ref Initialized);

            Parse(ref FullSpeed);
            Parse(ref PR_Threshold);
            Parse(ref PR_TimeThreshold);
            Parse(ref sensor_warmup);
            Parse(ref sensor_warmdown);

            Parse(ref ProfilesPerFileSet);
            Parse(ref AcousticTelemetry);
            Parse(ref InductiveTelemetry);
            Parse(ref TelemetryDuration);

            Parse(ref HasAcousticTransponder);

            Parse(ref HasFSI_EMCTD);
            Parse(ref HasSeaBird_41CP);
            Parse(ref HasSeaBird_52MP);

            Parse(ref HasFSI_2DACM);
            Parse(ref HasNobskaMAVS3);

            Parse(ref HasSeaPointFluor);
            Parse(ref HasWetlabsFluor);
            Parse(ref HasSeaPointTurbidity);
            Parse(ref HasAanderaaOptode);

            Parse(ref FilesPerFileSet);

            Parse(ref FluoroAutoGainFlag);
            Parse(ref FluorometerGain);
            Parse(ref FluorometerAvgN);
            Parse(ref FluorometerRange);      //   +0xD4      
            Parse(ref CDOMFluorometerAvgN);
            Parse(ref TurbidityAutoGainFlag);
            Parse(ref TurbidityGain);
            Parse(ref TurbidityAvgN);

            Parse(ref HasWetlabsBBFL2);
            Parse(ref HasBioSpherePar);
            Parse(ref ParAvgN);

            Parse(ref MooringID, 4);
            Parse(ref FileDeleteIsOn);
            Parse(ref UseQueueSize);

            Parse(ref HasAplController);
            Parse(ref aplPR_Threshold);
            Parse(ref aplPR_TimeThreshold);
            return true;

        }

        public bool Unpack_420(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }

        //////////////// 417 ////////////////////////////////////

        private bool Parse_417() {

            // Full layout used for 417 to 419, 427 to 429, and through Parse_430, Parse_440 and
            // Parse_500. It starts with ID_Tag and MooringID and ends with the spare block and
            // UraoCheck. Several flags here are decoded from multi-valued shorts rather than read
            // as plain bools.
            Offset = 0;
            Parse(ref Initialized);
            // ID_Tag takes 12 bytes and MooringID 4, so CountDownStart starts at byte 18.
            Parse(ref ID_Tag, 12);
            Parse(ref MooringID, 4);

            Parse(ref CountDownStart);              // 0x30
            Parse(ref Deployment_delay);            // 0x32
            Parse(ref ProfileZeroStart);            // 0x36  
            Parse(ref PSInterval);                  // 0x3a 
            Parse(ref PSReference);                 // 0x3e
            Parse(ref BurstInterval);               // 0x42
            Parse(ref ProfilesPerBurst);            // 0x46
            Parse(ref PairedProfiles);              // 0x4a
            Parse(ref ShallowPLim);                 // 0x4c
            Parse(ref DeepPLim);                    // 0x50
            Parse(ref ShallowEBar);                 // 0x54
            Parse(ref DeepEBar);                    // 0x58
            Parse(ref ProfileTL);                   // 0x5c
            Parse(ref CheckStopInterval);           // 0x60
            Parse(ref FullSpeed);                   // 0x64
            Parse(ref PR_Threshold);                // 0x68
            Parse(ref PR_TimeThreshold);            // 0x6c
            Parse(ref sensor_warmup);               // 0x70
            Parse(ref sensor_warmdown);             // 0x74

            Parse(ref InfiniteDeployment);          // 0x78
            Parse(ref ProfilesCommanded);           // 0x7a
            Parse(ref ProfilesPerFileSet);          // 0x7e
            Parse(ref FilesPerFileSet);             // 0xa6
            Parse(ref FileDeleteIsOn);              // 0x94
            Parse(ref UseQueueSize);                // 0x98

            Parse(ref NominalBatteryEndurance);     // 0x82
            Parse(ref AcousticTelemetry);           // 0x86
            Parse(ref InductiveTelemetry);          // 0x88
            Parse(ref TelemetryDepth);              // 0x8a
            Parse(ref TelemetryDuration);           // 0x8e
            Parse(ref HasAcousticTransponder);      // 0x90

            Parse(ref HasAplController);            // 0x9A
            Parse(ref aplPR_Threshold);             // 0x9c
            // A placeholder slot between the two APL thresholds. Reading it keeps
            // aplPR_TimeThreshold aligned.
            Parse(ref spareshort);                  // 0x9E
            Parse(ref aplPR_TimeThreshold);         // 0xa0

            // The Cstar flag sits between the APL fields and the CTD flags in this layout.
            Parse(ref HasWetlabsCstar);             // 0xA8

            Parse(ref HasFSI_EMCTD);                // 0x92

            // One short decodes to two flags: 0 gives neither, 1 gives 41CP only, 2 gives 41CP and
            // 41CP+, and 3 or more gives 41CP only.
            Parse(ref HasSeaBird_41CP, ref HasSeaBird_41CPplus); // 0x94
            Parse(ref HasSeaBird_52MP);             // 0x9a

            // The support flag goes in by value. Parse_430 or Parse_440 must already have set
            // SupportsRBRChannels for a value of 2 to give 3 channels.
            ParseRBR(ref HasRBRLogger, ref RBRChannels, SupportsRBRChannels); // 0xA0

            Parse(ref HasSpareCTD1);                // 0xA4
            Parse(ref HasProMethane);               // 0xA6
            Parse(ref HasProCO2);                   // 0xA8


            Parse(ref HasFSI_2DACM);                // 0x94
            Parse(ref HasNobskaMAVS3);              // 0x9a
            Parse(ref HasRDI_DVS);                  // 0x9c
            // Same encoding as the 41CP short: 1 or more sets HasAquaDopp, and exactly 2 also sets
            // HasAquaDopp2.
            Parse(ref HasAquaDopp, ref HasAquaDopp2);     // 0x9c
            Parse(ref HasFSI_3DACM);                // 0x9e
            Parse(ref HasFluoroProbe);              // 0xAA

            Parse(ref HasMotionPack);               // 0xBA
            Parse(ref HasBioSuite);                 // 0xBC

            // Unlike the two-flag Parse, only 1 or 2 count as available, so a value of 3 leaves
            // both SUNA flags false.
            ParseSuna(ref HasSatlanticSUNA,
                      ref HasSatlanticSUNA2);       // 0xC2
            Parse(ref SunaDataSamples);             // 0xC4

            Parse(ref HasWetlabsNTNU);              // 0xA0

            Parse(ref HasWetlabsFluor);             // 0xAC
            Parse(ref FluorometerRange);            // +0xD4      
            Parse(ref CDOMFluorometerAvgN);         // +0xD2

            Parse(ref HasWetlabsBBFL2);             // 0xB0

            Parse(ref HasSeaPointFluor);            // 0x96
            Parse(ref FluoroAutoGainFlag);          // 0xA8
            Parse(ref FluorometerGain);             // 0xA2
            Parse(ref FluorometerAvgN);             // 0xAA

            Parse(ref HasSeaPointTurbidity);        // 0x98
            Parse(ref TurbidityAutoGainFlag);       // 0xBE
            Parse(ref TurbidityGain);               // 0xA4
            Parse(ref TurbidityAvgN);               // 0xA8

            Parse(ref HasAanderaaOptode);           // 0x94

            Parse(ref HasBioSpherePar);             // 0xB2
            Parse(ref ParAvgN);                     // 0xC4

            Parse(ref HasWetlabsFLNTU);             // 0xA4           
            Parse(ref HasSpareSensor2);             // 0xA6
            Parse(ref HasSpareSensor3);             // 0xA8
            // Read whatever SupportsSB41HasDox is. The support flag only decides whether
            // Unpack_Default prints this value.
            Parse(ref SB41HasDox);                  // 0xAA

            Parse(ref SpareLong1);                  // 0x7E
            Parse(ref SpareTime_t1);                // 0x82
            Parse(ref SpareFloat1);                 // 0x86

            // HasSeaOwl is read here, followed by the block of spare slots.
            Parse(ref HasSeaOwl);                   // 0x9A

            // v1.1.9.8 *** NEW ***
            Parse(ref SpareInt2);                   // 0x9C
            Parse(ref SpareInt3);                   // 0x9E
            Parse(ref SpareInt4);                   // 0xA0
            Parse(ref SpareInt5);                   // 0xA2
            Parse(ref SpareInt6);                   // 0xA4
            Parse(ref SpareInt7);                   // 0xA8
            Parse(ref SpareInt8);                   // 0xC4
            // The only ushort in any layout, read through Converter.GetUShort.
            Parse(ref SpareShort2);                 // 0xAA

            Parse(ref SpareLong2);                  // 0xAC
            Parse(ref SpareTime_t2);                // 0xB0
            Parse(ref SpareFloat2);                 // 0xB4
            // Fixed 16-byte string. The cursor moves 16 bytes whatever text it holds.
            Parse(ref SpareString16_2, 16);         // 0xB6

            // Read whatever SupportsSB52HasDox is. Only Parse_500 enables printing it.
            Parse(ref SB52HasDox);                  // 0xBE
            Parse(ref SpareLong3);                  // 0xC8
            Parse(ref SpareTime_t3);                // 0xCE
            Parse(ref SpareFloat3);                 // 0xD2
            Parse(ref SpareString16_3, 16);         // 0xDA

            // Final 4 characters of the record. No layout reads past this point.
            Parse(ref UraoCheck, 4);                // 0xE6
            return true;
        }

        public bool Unpack_417(string dstFolder, string prefix) {
            bool result = false;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
            }
            catch {

            }
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }

        //////////////// 430 ////////////////////////////////////

        private bool Parse_430() {
            // Uses the Initialized value that Read stored before dispatch. For example, 435 turns
            // on SB41 dox printing but not RBR channel decoding, while 438 turns on both.
            if (Initialized >= 432)
                SupportsSB41HasDox = true;
            if (Initialized >= 437)
                SupportsRBRChannels = true;
            // The 430 range uses the same byte layout as 417. Only the support flags differ.
            return Parse_417();
        }

        public bool Unpack_430(string dstFolder, string prefix) {
            return Unpack_417(dstFolder, prefix);
        }

        private bool Parse_440() {
            // Same idea for the 440 range: 445 enables SB41 dox, and 447 or higher also enables
            // RBR channel decoding.
            if (Initialized >= 442)
                SupportsSB41HasDox = true;
            if (Initialized >= 447)
                SupportsRBRChannels = true;
            return Parse_417();
        }

        public bool Unpack_440(string dstFolder, string prefix) {
            return Unpack_417(dstFolder, prefix);
        }

        //////////////// 500 ////////////////////////////////////

        /// <summary>
        /// As of v1.2.0.0, Schedule Mode is now available
        /// Added: .SUNA file filter for schedule modes 4 and 5
        /// </summary>
        private bool Parse_500() {
            // Sets the 500 extras before delegating. Because Parse_440 then runs too, a 500 record
            // ends up with SB52 dox, SB41 dox and RBR channel support all on, since 500 is at
            // least 447.
            if (Initialized >= 500)
                SupportsSB52HasDox = true;
            if (Initialized >= 442)
                SupportsSB41HasDox = true;
            // The 5 variant of the SUNA filter replaces the default set by Reset.
            SUNAFileFilter = DefaultSUNAFileFilter5;
            SupportsMultipleSchedules = true;
            return Parse_440();
        }

        public bool Unpack_500(string dstFolder, string prefix) {
            return Unpack_440(dstFolder, prefix);
        }


        ///////////////////////////////////
        // Unpack_Default
        ///////////////////////////////////

        private bool Unpack_Default(string dstFolder, string prefix) {
            // Writes DEPLOY.TXT, prefixed by the caller, into dstFolder, overwriting any existing
            // file. Returns false with LastError set if creating or writing the file throws.
            bool result = true;
            StreamWriter wrt = null;
            try {
                string filename = prefix + "DEPLOY.TXT";
                wrt = new StreamWriter(Path.Combine(dstFolder, filename), false);
                // A placeholder padded to the same 32-character width as the values, so hidden
                // settings keep the column aligned.
                string notUsed = "Not Used".PadLeft(32);

                wrt.WriteLine(" DEPLOYMENT PARAMETERS");
                wrt.WriteLine(" _____________________");
                wrt.WriteLine();
                // Each line is a 26-character label followed by a value right-aligned in 32
                // characters. PadLeft does not truncate, so longer values widen their line.
                wrt.WriteLine(" ID_Tag                   " + ID_Tag.PadLeft(32)); // 0x12
                wrt.WriteLine(" MooringID                " + MooringID.PadLeft(32)); // 0x2A
                wrt.WriteLine();

                // Durations and times are formatted by Converter; the bracketed units are only
                // text appended to the line.
                wrt.WriteLine(" Profile Start Interval   " + Converter.DurationString(PSInterval).PadLeft(32) + " [DDD HH:MM:SS]");
                wrt.WriteLine(" Profile Start Reference  " + Converter.DateString(PSReference).PadLeft(32));
                wrt.WriteLine(" Burst Interval           " + Converter.DurationString(BurstInterval).PadLeft(32) + " [DDD HH:MM:SS]");
                wrt.WriteLine(" Profiles Per Burst       " + ProfilesPerBurst.ToString().PadLeft(32));
                wrt.WriteLine(" Paired Profiles          " + PairedProfiles.ToString().PadLeft(32));
                wrt.WriteLine(" Profiles Per FileSet     " + ProfilesPerFileSet.ToString().PadLeft(32));
                // F1 gives one decimal using the current culture, for example 1500 prints as
                // 1500.0.
                wrt.WriteLine(" Shallow Pressure Lim     " + ShallowPLim.ToString("F1").PadLeft(32) + " [dbars]");
                wrt.WriteLine(" Deep Pressure Lim        " + DeepPLim.ToString("F1").PadLeft(32) + " [dbars]");
                wrt.WriteLine(" Shallow Error Bar        " + ShallowEBar.ToString("F1").PadLeft(32) + " [dbars]");
                wrt.WriteLine(" Deep Error Bar           " + DeepEBar.ToString("F1").PadLeft(32) + " [dbars]");
                wrt.WriteLine(" Profile Time Limit       " + Converter.DurationString(ProfileTL).PadLeft(32) + " [HH:MM:SS]");
                wrt.WriteLine(" Check Stop Interval      " + Converter.DurationString(CheckStopInterval).PadLeft(32) + " [HH:MM:SS]");
                wrt.WriteLine();

                wrt.WriteLine();
                wrt.WriteLine(" SYSTEM CONFIGURATION");
                wrt.WriteLine(" ____________________");
                wrt.WriteLine();

                // This label fills all 26 characters, which is why no space separates it from the
                // value.
                wrt.WriteLine(" Nominal Battery Endurance" + NominalBatteryEndurance.ToString("F1").PadLeft(32) + " aH");
                // EnabledStr returns strings of equal length, so the flag column lines up.
                wrt.WriteLine(" Inductive Telemetry      " + EnabledStr(InductiveTelemetry).PadLeft(32));
                wrt.WriteLine(" Acoustic Transponder     " + EnabledStr(HasAcousticTransponder).PadLeft(32));
                wrt.WriteLine(" Inductive Charger Modem  " + EnabledStr(HasAplController).PadLeft(32));
                wrt.WriteLine(" Telemetry Decimation     " + TelemetryDecimation.ToString().PadLeft(32));
                wrt.WriteLine();


                wrt.WriteLine(" FSI EM        CTD        " + EnabledStr(HasFSI_EMCTD).PadLeft(32));
                wrt.WriteLine(" SeaBird 41CP  CTD        " + EnabledStr(HasSeaBird_41CP).PadLeft(32));
                // Shows the dox value only when the CTD is enabled and the record's version
                // supports the field. Otherwise it shows "Not Used".
                wrt.WriteLine("   SeaBird 41CP Has Dox   " + (HasSeaBird_41CP && SupportsSB41HasDox ? SB41HasDox.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine(" SeaBird 52MP  CTD        " + EnabledStr(HasSeaBird_52MP).PadLeft(32));
                wrt.WriteLine("   SeaBird 52MP Has Dox   " + (HasSeaBird_52MP && SupportsSB52HasDox ? SB52HasDox.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine(" RBRLogger                " + EnabledStr(HasRBRLogger).PadLeft(32));
                wrt.WriteLine(" Spare1        CTD        " + EnabledStr(HasSpareCTD1).PadLeft(32));
                wrt.WriteLine();

                wrt.WriteLine(" FSI 2D        ACM        " + EnabledStr(HasFSI_2DACM).PadLeft(32));
                wrt.WriteLine(" FSI 3D        ACM        " + EnabledStr(HasFSI_3DACM).PadLeft(32));
                wrt.WriteLine(" Nobska MAVS3  ACM        " + EnabledStr(HasNobskaMAVS3).PadLeft(32));
                wrt.WriteLine(" Teledyne RDI  DVS        " + EnabledStr(HasRDI_DVS).PadLeft(32));
                wrt.WriteLine(" AquaDopp      DVS        " + EnabledStr(HasAquaDopp).PadLeft(32));
                wrt.WriteLine(" AquaDopp2     DVS        " + EnabledStr(HasAquaDopp2).PadLeft(32));
                wrt.WriteLine();

                // Any of the four fluorometer flags counts. This decides whether the four settings
                // lines below and the FluorometerRange line near the end are shown.
                bool FluorInUse = HasSeaPointChlorAFluor || HasSeaPointFluor || HasSeapointUVFluor || HasWetlabsFluor;
                wrt.WriteLine(" SeaPoint      Fluorometer" + EnabledStr(HasSeaPointFluor).PadLeft(32));
                wrt.WriteLine(" SeaPoint Ch   Fluorometer" + EnabledStr(HasSeaPointChlorAFluor).PadLeft(32));
                wrt.WriteLine(" Seapoint UV   Fluorometer" + EnabledStr(HasSeapointUVFluor).PadLeft(32));

                wrt.WriteLine("     FluoroAutoGainFlag   " + (FluorInUse ? FluoroAutoGainFlag.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine("     FluorometerGain      " + (FluorInUse ? FluorometerGain.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine("     FluorometerAvgN      " + (FluorInUse ? FluorometerAvgN.ToString().PadLeft(32) : notUsed));
                // CDOMFluorometerAvgN is shown whenever any fluorometer is on, not only the
                // Wetlabs one.
                wrt.WriteLine("     CDOMFluorometerAvgN  " + (FluorInUse ? CDOMFluorometerAvgN.ToString().PadLeft(32) : notUsed));

                wrt.WriteLine(" Wetlabs       Fluorometer" + EnabledStr(HasWetlabsFluor).PadLeft(32));
                wrt.WriteLine();



                wrt.WriteLine(" SeaPoint      Turbidity  " + EnabledStr(HasSeaPointTurbidity).PadLeft(32));
                // The turbidity settings are shown only for the SeaPoint turbidity sensor.
                wrt.WriteLine("     TurbidityAutoGainFlag" + (HasSeaPointTurbidity ? TurbidityAutoGainFlag.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine("     TurbidityGain        " + (HasSeaPointTurbidity ? TurbidityGain.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine("     TurbidityAvgN        " + (HasSeaPointTurbidity ? TurbidityAvgN.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine();

                wrt.WriteLine(" AanderaaOptode           " + EnabledStr(HasAanderaaOptode).PadLeft(32));
                wrt.WriteLine(" WetlabsNTNU              " + EnabledStr(HasWetlabsNTNU).PadLeft(32));
                wrt.WriteLine(" WetlabsBBFL2             " + EnabledStr(HasWetlabsBBFL2).PadLeft(32));
                wrt.WriteLine(" SatlanticSUNA            " + EnabledStr(HasSatlanticSUNA).PadLeft(32));
                // The sample count is shown only when HasSatlanticSUNA is set.
                wrt.WriteLine("     SunaDataSamples      " + (HasSatlanticSUNA ? SunaDataSamples.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine(" Bio Suite                " + EnabledStr(HasBioSuite).PadLeft(32));
                wrt.WriteLine(" WetlabsFLNTU             " + EnabledStr(HasWetlabsFLNTU).PadLeft(32));
                wrt.WriteLine(" BioSpherePar             " + EnabledStr(HasBioSpherePar).PadLeft(32));
                // Printed whether or not the PAR sensor is enabled.
                wrt.WriteLine("     ParAvgN              " + ParAvgN.ToString().PadLeft(32));
                wrt.WriteLine(" Motion Pack              " + EnabledStr(HasMotionPack).PadLeft(32));
                wrt.WriteLine(" Wetlabs Cstar            " + EnabledStr(HasWetlabsCstar).PadLeft(32));
                wrt.WriteLine(" Pro-Oceanus Methane      " + EnabledStr(HasProMethane).PadLeft(32));
                wrt.WriteLine(" Pro-Oceanus CO2          " + EnabledStr(HasProCO2).PadLeft(32));
                wrt.WriteLine(" bbe FluoroProbe          " + EnabledStr(HasFluoroProbe).PadLeft(32));
                wrt.WriteLine();

                wrt.WriteLine(" FileDeleteIsOn           " + FileDeleteIsOn.ToString().PadLeft(32));
                // D1 prints at least one digit, so 0 prints as 0.
                wrt.WriteLine("     UseQueueSize         " + UseQueueSize.ToString("D1").PadLeft(32));
                wrt.WriteLine();
                wrt.WriteLine();

                wrt.WriteLine(" INTERNAL PARAMETERS");
                wrt.WriteLine(" ___________________");
                wrt.WriteLine();

                wrt.WriteLine(" FullSpeed                " + FullSpeed.ToString().PadLeft(32));
                wrt.WriteLine(" PR_Threshold             " + PR_Threshold.ToString().PadLeft(32));
                // This threshold goes through Converter.msDurationString, unlike the other
                // durations, which use DurationString.
                wrt.WriteLine(" PR_TimeThreshold         " + Converter.msDurationString(PR_TimeThreshold).PadLeft(32));
                wrt.WriteLine(" sensor_warmup            " + Converter.DurationString(sensor_warmup).PadLeft(32));
                wrt.WriteLine(" sensor_warmdown          " + Converter.DurationString(sensor_warmdown).PadLeft(32));
                // The APL thresholds show only when the controller flag is set. Otherwise they
                // show "Not Used".
                wrt.WriteLine(" APL PR_Threshold       " + (HasAplController ? aplPR_Threshold.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine(" APL PR_TimeThreshold   " + (HasAplController ? aplPR_TimeThreshold.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine(" InfiniteDeployment       " + InfiniteDeployment.ToString().PadLeft(32));
                wrt.WriteLine();

                // The record's version number is printed as the firmware version.
                wrt.WriteLine(" Firmware Version         " + Initialized.ToString().PadLeft(32));
                wrt.WriteLine(" Count Down delay         " + CountDownStart.ToString().PadLeft(32));
                wrt.WriteLine(" Deployment delay         " + Converter.DurationString(Deployment_delay).PadLeft(32));
                wrt.WriteLine(" Profile Zero Start       " + Converter.DateString(ProfileZeroStart).PadLeft(32));
                wrt.WriteLine(" Profiles Commanded       " + ProfilesCommanded.ToString().PadLeft(32));
                wrt.WriteLine(" Acoustic Telemetry       " + AcousticTelemetry.ToString().PadLeft(32));
                wrt.WriteLine(" Telemetry Depth          " + TelemetryDepth.ToString().PadLeft(32));
                wrt.WriteLine(" Telemetry Duration       " + Converter.DurationString(TelemetryDuration).PadLeft(32));
                wrt.WriteLine(" Files Per FileSet        " + FilesPerFileSet.ToString().PadLeft(32));
                wrt.WriteLine(" FluorometerRange         " + (FluorInUse ? FluorometerRange.ToString().PadLeft(32) : notUsed));
                wrt.WriteLine();
                wrt.WriteLine();

                // Last line of the report: the check string read at the end of the 417 layout,
                // empty for other layouts.
                wrt.WriteLine(" URAO Check               " + UraoCheck.PadLeft(32));
            }
            catch {
                // Any failure, including failing to create the file, lands here. Lines already
                // written stay in the file.
                result = false;
                LastError = "Exception unpacking DEPLOY.DAT";
            }
            // The writer is flushed and closed on both success and failure, which releases the
            // file handle.
            if (wrt != null) {
                wrt.Flush();
                wrt.Close();
                wrt.Dispose();
                wrt = null;
            }
            return result;
        }

        /// <summary>
        /// "disabled" and "ENABLED " are both 8 characters, so right-aligned flags end in the same
        /// column.
        /// </summary>
        string EnabledStr(bool enabled) {
            return enabled == false ? "disabled" : "ENABLED ";
        }
        /// <summary>
        /// Decodes one short into the RBR logger flag and a channel count. Any nonzero value
        /// enables the logger. The count is 3 only when the value is 2 and channel decoding is
        /// supported, and 7 otherwise.
        /// </summary>
        void ParseRBR(ref bool val, ref int ival, bool supported) {
            short sval = 0;

            sval = Converter.GetShort(Src, Offset);
            Offset += 2;
            val = sval != 0;
            // The count is reset to 7 on every call, so a previous 3 does not carry over.
            ival = 7;
            if (supported && 2 == sval)
                ival = 3;
        }

        /// <summary>
        /// Each bool takes a 2-byte slot. Converter.GetBool decides how those bytes map to true.
        /// </summary>
        void Parse(ref bool val) {
            val = Converter.GetBool(Src, Offset);
            Offset += 2;
        }

        /// <summary>
        /// Decodes one short into two flags: 1 or more sets the first, and exactly 2 also sets the
        /// second. For example, 1 gives true/false and 2 gives true/true.
        /// </summary>
        void Parse(ref bool val1, ref bool val2) {
            short sval = 0;
            
            sval = Converter.GetShort(Src, Offset);
            val1 = (sval >= 1);             // available
            val2 = (sval == 2);             // deeper lighter version
            Offset += 2;
        }

        /// <summary>
        /// Like the two-flag Parse, except that only 1 and 2 count as available. A value of 3 gives
        /// false/false here but true/false there.
        /// </summary>
        void ParseSuna(ref bool val1, ref bool val2) {
            short sval = 0;
            
            sval = Converter.GetShort(Src, Offset);
            val1 = (1 == sval || 2 == sval);// available
            val2 = (2 == sval);             // deeper lighter version
            Offset += 2;
        }



        /// <summary>
        /// Shorts take 2 bytes.
        /// </summary>
        void Parse(ref short val) {
            val = Converter.GetShort(Src, Offset);
            Offset += 2;
        }

        /// <summary>
        /// Unsigned shorts take 2 bytes and are read through Converter.GetUShort.
        /// </summary>
        void Parse(ref ushort val) {
            val = Converter.GetUShort(Src, Offset);
            Offset += 2;
        }

        /// <summary>
        /// Ints are read through Converter.GetLong and take 4 bytes.
        /// </summary>
        void Parse(ref int val) {
            val = Converter.GetLong(Src, Offset);
            Offset += 4;
        }

        /// <summary>
        /// Floats take 4 bytes.
        /// </summary>
        void Parse(ref float val) {
            val = Converter.GetFloat(Src, Offset);
            Offset += 4;
        }

        /// <summary>
        /// Strings take exactly len bytes. The cursor moves by len whatever Converter.GetString
        /// returns.
        /// </summary>
        void Parse(ref string val, int len) {
            val = Converter.GetString(Src, Offset, len);
            Offset += len;
        }

        /// <summary>
        /// Times take 4 bytes and are turned into a DateTime by Converter.GetTime_t.
        /// </summary>
        void Parse(ref DateTime val) {
            val = Converter.GetTime_t(Src, Offset);
            Offset += 4;
        }

    }
}
