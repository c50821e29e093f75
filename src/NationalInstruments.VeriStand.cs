using System;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.IO;
using System.ServiceModel;

namespace NationalInstruments.VeriStand
{
    internal class ErrCode
    {
        public const String ResourceNotFoundMessage = "Could not find {0} '{1}'";
        public static UInt32 CvtExcepToErrCode(Exception exception)
        {
            // EndpointNotFoundException derives from CommunicationException, so both map to the
            // same code.
            if (exception is EndpointNotFoundException || exception is CommunicationException)
                return unchecked((uint)ErrorCode.FailedServerConnection);
            // A VeriStandException keeps its own code, and any other exception maps to the generic
            // code below.
            if (exception is VeriStandException)
                return (exception as VeriStandException).Code;
            return unchecked((uint)ErrorCode.UnexpectedError);
        }
    }

    internal class TimeConvertor
    {
        public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime LabVIEWEpoch = new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Convert LabVIEW timestamp (seconds since LabVIEW epoch) to Unix timestamp (seconds since Unix epoch)
        /// </summary>
        /// <param name="labviewTimestamp">LabVIEW timestamp</param>
        /// <returns></returns>
        public static double LabVIEWTimestampToUnixTimestamp(double labviewTimestamp)
        {
            // The epochs are 66 years apart, 24107 days, so the offset is 2082844800 seconds. A
            // LabVIEW time of 2082844800 is Unix time 0.
            return (labviewTimestamp - (UnixEpoch - LabVIEWEpoch).TotalSeconds);
        }

        /// <summary>
        /// Convert Unix timestamp (seconds since Unix epoch) to LabVIEW timestamp (seconds since LabVIEW epoch)
        /// </summary>
        /// <param name="unixTimestamp">Unix timestamp</param>
        /// <returns></returns>
        public static double UnixTimestampToLabVIEWTimestamp(double unixTimestamp)
        {
            return (unixTimestamp + (UnixEpoch - LabVIEWEpoch).TotalSeconds);
        }

        /// <summary>
        /// Convert LabVIEW timestamp (seconds since LabVIEW epoch) to DateTime
        /// </summary>
        /// <param name="labviewTimestamp">LabVIEW timestamp</param>
        /// <returns></returns>
        public static DateTime LabVIEWTimestampToDateTime(double labviewTimestamp)
        {
            return LabVIEWEpoch.AddSeconds(labviewTimestamp);
        }

        /// <summary>
        /// Convert DateTime to LabVIEW timestamp (seconds since LabVIEW epoch)
        /// </summary>
        /// <param name="dateTime">DateTime</param>
        /// <returns></returns>
        public static double DateTimeToLabVIEWTimestamp(DateTime dateTime)
        {
            // The subtraction ignores DateTimeKind, so a local time is first converted to UTC.
            return ((dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime) - LabVIEWEpoch).TotalSeconds;
        }
    }

    internal struct Directories
    {
        private static DeveloperConfiguration GetBaseDevConfig()
        {
            string jsonString = string.Empty;
            // The default roots everything at the current directory when first used, not at the
            // assembly folder.
            DeveloperConfiguration config = DeveloperConfiguration.DefaultConfiguration;
            string environmentValue = Environment.GetEnvironmentVariable("vsdev.json");

            // Without the variable, or with no file at the path it names, the default
            // configuration is used.
            if (environmentValue != null && File.Exists(environmentValue))
            {
                jsonString = File.ReadAllText(environmentValue);
                JavaScriptSerializer serializer = new JavaScriptSerializer();

                try
                {
                    // Members missing from the JSON stay null, because the public constructor
                    // leaves them unset.
                    config = serializer.Deserialize<DeveloperConfiguration>(jsonString);
                }
                catch (InvalidOperationException)
                {
                    // no developer config set up, etc
                }
            }

            return config;
        }

        /// <summary>
        /// Each field reads and parses the settings file again, so the three values could come from
        /// different file contents.
        /// </summary>
        internal static readonly String BasePath = GetBaseDevConfig().BaseBinariesPath;
        internal static readonly String DevCommonDocs = GetBaseDevConfig().CommonDocs;
        internal static readonly String DevAppData = GetBaseDevConfig().AppData;
    }

    internal class DeveloperConfiguration
    {
        // We have to simultaneously set all members of a default
        // configuration.  This private constructor serves as the default
        // constructor.
        private DeveloperConfiguration(bool isDefault)
        {
            // This should be the directory that our Main*.*.* libraries are built into.
            BaseBinariesPath = Directory.GetCurrentDirectory();

            // Under the above directory there should be an InstallTo folder which should
            // contain the AppData and CommonDocs folders.
            CommonDocs = Path.Combine(BaseBinariesPath, @"InstallTo\CommonDocs");
            AppData = Path.Combine(BaseBinariesPath, @"InstallTo\AppData");
        }

        public DeveloperConfiguration()
        {

        }

        public String BaseBinariesPath { get; set; }
        public String CommonDocs { get; set; }
        public String AppData { get; set; }

        /// <summary>
        /// This is created once and shared, so changing its members affects every caller that falls
        /// back to it.
        /// </summary>
        internal static DeveloperConfiguration DefaultConfiguration = new DeveloperConfiguration(true);
    }

    /// <summary>
    /// portable way to convert path having node names into an array
    /// Read NodePathToStringArray method comments for details
    /// </summary>
    public class StringArrayToNodePathUtils
    {
        /// <summary>
        /// Given node path, write path array where
        /// each element is node name without any forward slashes
        ///  EX. server/chan1.alias =>server, chan1.alias
        ///  EX. server/chan1.alias/NodeName => server, chan1.alias, NodeName
        /// </summary>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        public static string[] NodePathToStringArray(string nodePath)
        {
            // An empty path gives an empty array, not one empty element. A null path throws here.
            if (0 == nodePath.Length)
            {
                return new string[0];
            }
            // A doubled slash marks a literal slash inside a node name, so it is swapped for '\0'
            // before splitting and restored after. Example: "a//b/c" gives "a/b" and "c". A name
            // that already holds '\0' comes back with '/' in its place.
            nodePath = nodePath.Replace("//", "\0");

            string[] pathArray = nodePath.Split('/');

            for (int i = 0; i < pathArray.Length; ++i)
            {
                pathArray[i] = pathArray[i].Replace('\0', '/');
            }
            return pathArray;
        }
        /// <summary>
        /// Given path array, construct a node path
        /// Read NodePathToStringArray for an example
        /// </summary>
        /// <param name="pathArray"></param>
        /// <returns></returns>
        public static string PathArrayToString(string[] pathArray)
        {
            var builder = new StringBuilder();
            for (int i = 0; i < pathArray.Length; ++i)
            {
                if (0 != i)
                {
                    builder.Append('/');
                }
                // Each slash inside a name is doubled so NodePathToStringArray restores it as part
                // of the name, not as a separator. The caller's array is left as it is.
                builder.Append(pathArray[i].Replace("/", "//"));
            }
            return builder.ToString();
        }
    }
}
