/*
 * Tests the ordering, equality, cloning, text form, XML serialization and System.Version
 * conversions of the four-part version type. It checks how comparison treats null and non-version
 * arguments, and how missing Version parts become zeros.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Xunit;

namespace NationalInstruments.VeriStand.Tests
{
    public class XMLVersionInfoTests
    {
        [Fact]
        public void OrderEqualityCloneAndText()
        {
            var version = new XMLVersionInfo(2020, 5, 1, 7);
            // Parts are compared in order, so Fix 1 < 2 decides the result and Build is not
            // consulted.
            Assert.True(version < new XMLVersionInfo(2020, 5, 2, 0));
            // Minor 5 > 4 outranks the larger Fix and Build values.
            Assert.True(version > new XMLVersionInfo(2020, 4, 9, 9));
            Assert.True(version <= new XMLVersionInfo(2021, 0, 0, 0));
            Assert.True(version >= new XMLVersionInfo(2020, 5, 1, 6));
            Assert.True(version == new XMLVersionInfo(2020, 5, 1, 7));
            Assert.True(version != new XMLVersionInfo(2020, 5, 1, 8));
            Assert.Equal(version, version.Clone());
            Assert.Equal(new XMLVersionInfo(2020, 5, 1, 7).GetHashCode(), version.GetHashCode());
            Assert.Equal("2020_5_1_7", version.ToString());
            // Equals on a non-version returns false. CompareTo puts null below any version but
            // throws ArgumentException for other types.
            Assert.False(version.Equals("2020_5_1_7"));
            Assert.Equal(1, version.CompareTo(null));
            Assert.Throws<ArgumentException>(() => version.CompareTo("2020_5_1_7"));
        }

        [Fact]
        public void XmlAttributesRoundTrip()
        {
            var serializer = new XmlSerializer(typeof(XMLVersionInfo));
            var writer = new StringWriter();
            serializer.Serialize(writer, new XMLVersionInfo(2020, 5, 1, 7));
            // The four parts are written as XML attributes, in the order Major, Minor, Fix, Build.
            Assert.Contains("Major=\"2020\" Minor=\"5\" Fix=\"1\" Build=\"7\"", writer.ToString());
            Assert.Equal(new XMLVersionInfo(2020, 5, 1, 7), serializer.Deserialize(new StringReader(writer.ToString())));
        }

        [Fact]
        public void ConvertsToAndFromSystemVersion()
        {
            XMLVersionInfo version = new Version(2020, 5, 1, 7);
            Assert.Equal(new XMLVersionInfo(2020, 5, 1, 7), version);
            Version back = version;
            Assert.Equal(new Version(2020, 5, 1, 7), back);
            // A two-part Version leaves Build and Revision undefined, and these convert to 0.
            XMLVersionInfo twoParts = new Version(2020, 5);
            Assert.Equal(new XMLVersionInfo(2020, 5, 0, 0), twoParts);
            // Converting back yields the four-part 2020.5.0.0, not the original two-part Version.
            Assert.Equal(new Version(2020, 5, 0, 0), (Version)twoParts);
            // A null Version converts to a default-constructed instance instead of failing.
            Assert.Equal(new XMLVersionInfo(), (XMLVersionInfo)(Version)null);
        }
    }
}
