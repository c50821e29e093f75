/*
 * Tests the static helpers: splitting and joining node paths, converting between LabVIEW
 * timestamps (seconds since 1904), Unix timestamps and DateTime, collapsing line breaks for output
 * text, and the fixed version strings. The time test changes the process time zone for a while and
 * restores it in a finally block.
 */
using System;
using Xunit;

namespace NationalInstruments.VeriStand.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void NodePathsSplitAndJoinWithEscapedSlashes()
        {
            // A doubled slash stands for a literal slash inside one segment, so "a//b" becomes the
            // single part "a/b".
            string[] parts = StringArrayToNodePathUtils.NodePathToStringArray("server/a//b/NodeName");
            Assert.Equal(new[] { "server", "a/b", "NodeName" }, parts);
            Assert.Equal("server/a//b/NodeName", StringArrayToNodePathUtils.PathArrayToString(parts));
            // An empty path gives no segments, not one empty segment.
            Assert.Empty(StringArrayToNodePathUtils.NodePathToStringArray(string.Empty));
        }

        [Fact]
        public void TimesConvertEachWay()
        {
            // 2082844800 is the LabVIEW timestamp that maps to Unix time 0, so converting the
            // other way adds it back: 10 becomes 2082844810.
            Assert.Equal(0, TimeConvertor.LabVIEWTimestampToUnixTimestamp(2082844800));
            Assert.Equal(2082844810, TimeConvertor.UnixTimestampToLabVIEWTimestamp(10));
            var moment = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            double labview = TimeConvertor.DateTimeToLabVIEWTimestamp(moment);
            Assert.Equal((moment - new DateTime(1904, 1, 1)).TotalSeconds, labview);
            Assert.Equal(moment, TimeConvertor.LabVIEWTimestampToDateTime(labview));

            string zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            // The cached local zone is cleared so that the new TZ value is picked up.
            TimeZoneInfo.ClearCachedData();
            try
            {
                // 12:04:05 in Tokyo (UTC+9) is 03:04:05 UTC, so a Local DateTime must be converted
                // to UTC before the 1904 offset is applied.
                var local = new DateTime(2020, 1, 2, 12, 4, 5, DateTimeKind.Local);
                Assert.Equal(labview, TimeConvertor.DateTimeToLabVIEWTimestamp(local));
            }
            finally
            {
                // Restoring TZ and clearing the cache again keeps the changed zone from leaking
                // into other tests.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void OutputWindowTextJoinsLineBreakRuns()
        {
            // Each run of CR and LF characters becomes one space.
            Assert.Equal("one two three", "one\r\n\r\ntwo\nthree".FormatForOutputWindow());
        }

        [Fact]
        public void VersionInformationBuildsItsStrings()
        {
            Assert.Equal(2020u, VersionInformation.Major);
            Assert.Equal(5u, VersionInformation.Minor);
            Assert.Equal("2020 R5", VersionInformation.VersionString);
            Assert.Equal("NI VeriStand 2020 R5", VersionInformation.Name);
            Assert.Equal("NI VeriStand 2020", VersionInformation.VersionFolderName);
        }
    }
}
