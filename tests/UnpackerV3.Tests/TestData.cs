/*
 * Builds the binary input files that the unpacker tests read. Bytes appends fixed-width fields to
 * an in-memory stream through chained calls, then writes the result to a path and creates the
 * parent folder first. TestData lays out DEPLOY.DAT by walking a per-version field-order string,
 * takes values by field name from a dictionary and writes zero elsewhere. DeploymentFolder pairs
 * that file with PROFILES.DAT in a new folder under one shared temporary root. The static
 * constructor clears that root once per run, before any folder is made, and the assembly attribute
 * turns off parallel tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnpackerV3.Tests
{
    /// <summary>
    /// Writes the profiler's big-endian fields, and the files built from them, into a fresh
    /// temporary folder for each test.
    /// </summary>
    public class Bytes
    {
        /// <summary>
        /// The stream only grows, and ToArray copies everything written so far, so one Bytes can be
        /// written out more than once.
        /// </summary>
        private readonly MemoryStream ms = new MemoryStream();

        public Bytes Raw(params byte[] b) { ms.Write(b, 0, b.Length); return this; }
        /// <summary>
        /// Two bytes, big-endian, low 16 bits only: 56 gives 00 38 and -1 gives FF FF.
        /// </summary>
        public Bytes Short(int v) { return Raw((byte)(v >> 8), (byte)v); }
        /// <summary>
        /// Little-endian, unlike the other writers: 0x1234 gives 34 12.
        /// </summary>
        public Bytes LE16(int v) { return Raw((byte)v, (byte)(v >> 8)); }
        /// <summary>
        /// The low half goes first, then the high half, so all four bytes come out least
        /// significant first.
        /// </summary>
        public Bytes LE32(int v) { return LE16(v).LE16(v >> 16); }
        /// <summary>
        /// Only the low 32 bits are written, big-endian: -1 gives FF FF FF FF, and any higher bits
        /// are dropped.
        /// </summary>
        public Bytes Long(long v) { return Raw((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v); }
        /// <summary>
        /// Three bytes, big-endian: 150000 is 0x0249F0, which gives 02 49 F0.
        /// </summary>
        public Bytes U24(int v) { return Raw((byte)(v >> 16), (byte)(v >> 8), (byte)v); }
        /// <summary>
        /// BitConverter uses host byte order, so the reversal yields a big-endian IEEE single on a
        /// little-endian host.
        /// </summary>
        public Bytes Float(float v) { byte[] b = BitConverter.GetBytes(v); Array.Reverse(b); return Raw(b); }
        public Bytes Double(double v) { byte[] b = BitConverter.GetBytes(v); Array.Reverse(b); return Raw(b); }
        /// <summary>
        /// Whole seconds since 1970 (the DateTime kind is ignored), truncated and written as four
        /// bytes through Long.
        /// </summary>
        public Bytes Time(DateTime t) { return Long((long)(t - new DateTime(1970, 1, 1)).TotalSeconds); }
        /// <summary>
        /// Zero-padded to len bytes. s must fit, or GetBytes throws, and characters outside ASCII
        /// become '?'.
        /// </summary>
        public Bytes Text(string s, int len) { byte[] b = new byte[len]; Encoding.ASCII.GetBytes(s, 0, s.Length, b, 0); return Raw(b); }
        public Bytes Zeros(int n) { return Raw(new byte[n]); }
        public byte[] ToArray() { return ms.ToArray(); }
        /// <summary>
        /// The parent is created first, so paths into subfolders such as SCICCMP1 need no separate
        /// setup.
        /// </summary>
        public void WriteTo(string path) { Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllBytes(path, ToArray()); }
    }

    public static class TestData
    {
        /// <summary>
        /// The base time for every timestamp the tests write; OnOff offsets it by whole hours per
        /// profile.
        /// </summary>
        public static readonly DateTime T0 = new DateTime(2024, 3, 5, 10, 20, 30);

        /// <summary>
        /// The folders of one test run, removed at the start of the next.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "unpackerv3-tests");

        /// <summary>
        /// Runs once, before the first use of TestData, so an earlier run's folders are gone before
        /// NewFolder makes any; Root is already set because field initializers run before this
        /// body.
        /// </summary>
        static TestData()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }

        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits without hyphens, and each call gets a folder of
            // its own.
            string path = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// DEPLOY.DAT field order of URAO.Parse_417, which 417 and later versions read. 'h' is a
        /// 2-byte field, 'i' a 4-byte integer or time, 'f' a float, a number a text field.
        /// </summary>
        private const string Layout417 =
            "Initialized:h ID_Tag:12 MooringID:4 CountDownStart:h Deployment_delay:i ProfileZeroStart:i PSInterval:i " +
            "PSReference:i BurstInterval:i ProfilesPerBurst:i PairedProfiles:h ShallowPLim:f DeepPLim:f ShallowEBar:f " +
            "DeepEBar:f ProfileTL:i CheckStopInterval:i FullSpeed:f PR_Threshold:f PR_TimeThreshold:i sensor_warmup:i " +
            "sensor_warmdown:i InfiniteDeployment:h ProfilesCommanded:i ProfilesPerFileSet:i FilesPerFileSet:i " +
            "FileDeleteIsOn:h UseQueueSize:h NominalBatteryEndurance:f AcousticTelemetry:h InductiveTelemetry:h " +
            "TelemetryDepth:f TelemetryDuration:i HasAcousticTransponder:h HasAplController:h aplPR_Threshold:h " +
            "spareshort:h aplPR_TimeThreshold:h HasWetlabsCstar:h HasFSI_EMCTD:h HasSeaBird_41CP:h HasSeaBird_52MP:h " +
            "HasRBRLogger:h HasSpareCTD1:h HasProMethane:h HasProCO2:h HasFSI_2DACM:h HasNobskaMAVS3:h HasRDI_DVS:h " +
            "HasAquaDopp:h HasFSI_3DACM:h HasFluoroProbe:h HasMotionPack:h HasBioSuite:h Suna:h SunaDataSamples:h " +
            "HasWetlabsNTNU:h HasWetlabsFluor:h FluorometerRange:f CDOMFluorometerAvgN:h HasWetlabsBBFL2:h " +
            "HasSeaPointFluor:h FluoroAutoGainFlag:h FluorometerGain:h FluorometerAvgN:h HasSeaPointTurbidity:h " +
            "TurbidityAutoGainFlag:h TurbidityGain:h TurbidityAvgN:h HasAanderaaOptode:h HasBioSpherePar:h ParAvgN:h " +
            "HasWetlabsFLNTU:h HasSpareSensor2:h HasSpareSensor3:h SB41HasDox:h SpareLong1:i SpareTime_t1:i " +
            "SpareFloat1:f HasSeaOwl:h SpareInt2:h SpareInt3:h SpareInt4:h SpareInt5:h SpareInt6:h SpareInt7:h " +
            "SpareInt8:h SpareShort2:h SpareLong2:i SpareTime_t2:i SpareFloat2:f SpareString16_2:16 SB52HasDox:h " +
            "SpareLong3:i SpareTime_t3:i SpareFloat3:f SpareString16_3:16 UraoCheck:4";

        /// <summary>
        /// DEPLOY.DAT field order of URAO.Parse_301.
        /// </summary>
        private const string Layout301 =
            "Initialized:h CountDownStart:h Deployment_delay:i ProfileZeroStart:i PSInterval:i PSReference:i " +
            "BurstInterval:i ProfilesPerBurst:i PairedProfiles:h ShallowPLim:f DeepPLim:f ShallowEBar:f DeepEBar:f " +
            "ProfileTL:i CheckStopInterval:i FullSpeed:f PR_Threshold:f PR_TimeThreshold:i sensor_warmup:i " +
            "sensor_warmdown:i InfiniteDeployment:h ProfilesCommanded:i ProfilesPerFileSet:i NominalBatteryEndurance:f " +
            "AcousticTelemetry:h InductiveTelemetry:h TelemetryDepth:f TelemetryDuration:i TelemetryDecimation:i " +
            "HasAcousticTransponder:h HasFSI_EMCTD:h HasSeaBird_41CP:h HasFSI_2DACM:h HasNobskaMAVS3:h " +
            "HasSeaPointChlorAFluor:h HasSeapointUVFluor:h HasSeaPointTurbidity:h FilesPerFileSet:i";

        /// <summary>
        /// Every field of the layout is written in order. Names absent from values become 0 or
        /// empty text, so a test sets only the fields it checks.
        /// </summary>
        public static byte[] Deploy(int version, Dictionary<string, object> values)
        {
            // This also changes the caller's dictionary. The version picks the layout: 500 uses
            // Layout417, and 301 uses Layout301.
            values["Initialized"] = version;
            Bytes b = new Bytes();
            foreach (string field in (version >= 417 ? Layout417 : Layout301).Split(' '))
            {
                string[] nt = field.Split(':');
                object v;
                // When the name is absent, v stays null and is written as 0 or "".
                values.TryGetValue(nt[0], out v);
                // Time fields can be given as DateTime; they become epoch seconds, the same way
                // Bytes.Time converts them.
                if (v is DateTime)
                    v = (long)((DateTime)v - new DateTime(1970, 1, 1)).TotalSeconds;
                switch (nt[1])
                {
                    case "h": b.Short(Convert.ToInt32(v ?? 0)); break;
                    case "i": b.Long(Convert.ToInt64(v ?? 0)); break;
                    case "f": b.Float(Convert.ToSingle(v ?? 0)); break;
                    // Any other type code is a byte count for text: "ID_Tag:12" writes 12 bytes. A
                    // value that isn't a string throws here.
                    default: b.Text((string)v ?? "", int.Parse(nt[1])); break;
                }
            }
            return b.ToArray();
        }

        /// <summary>
        /// A folder with DEPLOY.DAT for the version and PROFILES.DAT holding the last profile
        /// number.
        /// </summary>
        public static string DeploymentFolder(int version, int lastProfile, Dictionary<string, object> values)
        {
            string folder = NewFolder();
            File.WriteAllBytes(Path.Combine(folder, "DEPLOY.DAT"), Deploy(version, values));
            // PROFILES.DAT holds a single four-byte big-endian number.
            new Bytes().Long(lastProfile).WriteTo(Path.Combine(folder, "PROFILES.DAT"));
            return folder;
        }

        /// <summary>
        /// Ends a profile as the sensor files do: after the terminating record, the on and off
        /// times.
        /// </summary>
        public static Bytes OnOff(this Bytes b, int profile)
        {
            // Eight bytes: the on time is T0 plus profile hours and the off time is 30 minutes
            // later, so profile 1 gives T0+1h and T0+1h30m.
            return b.Time(T0.AddHours(profile)).Time(T0.AddHours(profile).AddMinutes(30));
        }

        public static string Read(string folder, string name)
        {
            return File.ReadAllText(Path.Combine(folder, name));
        }
    }
}
