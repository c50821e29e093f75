/*
 * Checks each VeriStandException subclass for its error code and message. It then checks that a
 * binary serialization round trip keeps the type, code, message and resolved text, which travel in
 * the exception's Data dictionary.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace NationalInstruments.VeriStand.Tests
{
    public class ExceptionTests
    {
        [Fact]
        public void TypedExceptionsCarryTheirCodeAndSurviveSerialization()
        {
            RoundTrip(new VeriStandException(ErrorCode.Timeout, "base"), ErrorCode.Timeout, "base");
            // A null message skips the message check for types that keep the Exception default
            // message.
            RoundTrip(new SystemDefinitionNotDeployedException(), ErrorCode.NotDeployed, null);
            var sequence = RoundTrip(new SequenceNotFoundException("seq"), ErrorCode.SequenceNotFoundInSession, "seq");
            // Only constructors built from an Error fill ResolvedErrorMessage, so the returned
            // copy is checked for the resolved text.
            Assert.Equal("The sequence was not found in the session." + Environment.NewLine + " Details: seq", sequence.ResolvedErrorMessage);
            RoundTrip(new StimulusProfileSessionNotDeployedException(), ErrorCode.SessionNotDeployed, string.Empty);
            RoundTrip(new SequenceFileParseException("bad seq"), ErrorCode.InvalidFile, "bad seq");
            RoundTrip(new ParameterFileParseException("bad param"), ErrorCode.ModelParameterFileParseError, "bad param");
            RoundTrip(new ChannelNotFoundException("chan1"), ErrorCode.NotAChannel, "Channel not found: chan1");
            RoundTrip(new DependenciesCycleException(), ErrorCode.DependenciesCycle, "A dependencies cycle was detected.");
            RoundTrip(new GatewayNotOnLocalhostException(), ErrorCode.GatewayNotOnLocalhost, null);
            RoundTrip(new UnexpectedErrorException(), ErrorCode.UnexpectedError, null);
            RoundTrip(new ChannelMissingFromLogFileException("f.tdms", "grp", "chan"), ErrorCode.ChannelNotFoundInLogFile,
                "Channel chan is not present in channel group grp from f.tdms");
            RoundTrip(new ChannelGroupMissingFromLogFileException("f.tdms", "grp"), ErrorCode.ChannelGroupNotFoundInLogFile,
                "Channel group grp is not present in f.tdms");
            RoundTrip(new STIFileException("sti"), ErrorCode.STIFileError, "sti");
        }

        private static VeriStandException RoundTrip(VeriStandException original, ErrorCode code, string message)
        {
            // The expected code goes through the same Error conversion, so the test does not
            // restate how negative codes wrap.
            Assert.Equal((uint)new Error(code), original.Code);
            if (message != null)
            {
                Assert.Equal(message, original.Message);
            }

            // BinaryFormatter goes through the serialization constructors and GetObjectData.
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, original);
                stream.Position = 0;
                var copy = (VeriStandException)formatter.Deserialize(stream);
                // IsType shows that each subclass's own protected serialization constructor ran,
                // not just the base one.
                Assert.IsType(original.GetType(), copy);
                Assert.Equal(original.Code, copy.Code);
                Assert.Equal(original.Message, copy.Message);
                Assert.Equal(original.ResolvedErrorMessage, copy.ResolvedErrorMessage);
                return copy;
            }
        }
    }
}
