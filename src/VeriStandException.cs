/*
 * Defines the exceptions for VeriStand failures: a base exception that carries a numeric error
 * code and a resolved error text, and one subclass per failure that fixes the code and builds the
 * message. Both values live in the inherited Data dictionary rather than in fields, so standard
 * Exception serialization carries them and the serialization constructors and GetObjectData need
 * no code of their own. Each ErrorCode overload casts the enum to uint and chains to the matching
 * uint constructor. The Error overload copies the code, message and resolved text from an Error
 * value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
namespace NationalInstruments.VeriStand
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    /// <summary>
    /// Represents an exception from using VeriStand.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class VeriStandException : System.Exception
    {
        /// <summary>
        /// The message is the Exception default, and ResolvedErrorMessage is set to an empty string
        /// rather than left unset, so the getter finds a string entry to cast.
        /// </summary>
        public VeriStandException (uint code)
        {
            Code = code;
            ResolvedErrorMessage = String.Empty;
        }
        /// <summary>
        /// The tests expect a negative code such as NotDeployed to show up in Code as
        /// unchecked((uint)-307654), its wrapped uint value.
        /// </summary>
        public VeriStandException (ErrorCode code)
            : this ((uint) code)
        {
        }
        public VeriStandException (uint code, string message)
            : base (message)
        {
            Code = code;
            ResolvedErrorMessage = String.Empty;
        }
        public VeriStandException (ErrorCode code, string message)
            : this ((uint) code, message)
        {
        }
        /// <summary>
        /// Keeps innerException as the cause. ResolvedErrorMessage stays empty because no Error is
        /// consulted.
        /// </summary>
        public VeriStandException (uint code, string message, System.Exception innerException)
            : base (message, innerException)
        {
            Code = code;
            ResolvedErrorMessage = String.Empty;
        }
        public VeriStandException (ErrorCode code, string message, System.Exception innerException)
            : this ((uint) code, message, innerException)
        {
        }
        /// <summary>
        /// Only this constructor takes ResolvedErrorMessage from an Error, so subclasses built from
        /// an Error report resolved text and those built from an ErrorCode report an empty string.
        /// error must not be null, because error.Message is read before the base constructor runs.
        /// </summary>
        public VeriStandException (Error error)
            : base (error.Message)
        {
            Code = error.Code;
            ResolvedErrorMessage = error.ResolvedErrorMessage;
        }
        /// <summary>
        /// Nothing is restored here: Code and ResolvedErrorMessage come back with the Data
        /// dictionary that the base constructor deserializes.
        /// </summary>
        protected VeriStandException (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base (info, context)
        {
        }
        /// <summary>
        /// Only delegates to the base, which writes the Data dictionary and with it both custom
        /// values.
        /// </summary>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData (info, context);
        }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        public uint Code
        {
            // Unboxes the Data entry, so it must hold a boxed uint. The constructors shown either
            // set it or restore it, and a missing entry would make the cast fail.
            get { return (uint)Data["Code"]; }
            set { Data["Code"] = value; }
        }
        public string ResolvedErrorMessage
        {
            get { return (string)Data["ResolvedErrorMessage"]; }
            // The setter is private, so only the constructors decide this text.
            private set { Data["ResolvedErrorMessage"] = value; }
        }
    }
    
    /// <summary>
    /// Represents an exception about a system definition not being deployed.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class SystemDefinitionNotDeployedException : VeriStandException
    {
        /// <summary>
        /// Uses the default Exception message and identifies the failure by its code alone.
        /// </summary>
        public SystemDefinitionNotDeployedException () : base (ErrorCode.NotDeployed) {}
        protected SystemDefinitionNotDeployedException (SerializationInfo info, StreamingContext context) : base (info, context) {}
    }
    
    /// <summary>
    /// Represents an exception about a sequence not being found.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class SequenceNotFoundException : VeriStandException
    {
        /// <summary>
        /// Builds an Error from the code and the sequence name. Message therefore becomes the name
        /// and ResolvedErrorMessage the resolved text, which the tests expect as the error-file
        /// sentence, a newline and " Details: seq".
        /// </summary>
        public SequenceNotFoundException (string sequenceName) : base (new Error(ErrorCode.SequenceNotFoundInSession, sequenceName)) {}
        protected SequenceNotFoundException (SerializationInfo info, StreamingContext context) : base (info, context) {}
    }

    /// <summary>
    /// Built from an Error with no message, so Message is an empty string rather than the Exception
    /// default, as the tests check.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.NationalInstruments.com/VeriStand/1.0")]
    public class StimulusProfileSessionNotDeployedException : VeriStandException
    {
        public StimulusProfileSessionNotDeployedException()
            : base(new Error(ErrorCode.SessionNotDeployed))
        { }

        protected StimulusProfileSessionNotDeployedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.NationalInstruments.com/VeriStand/1.0")]
    public class SequenceFileParseException : VeriStandException
    {
        /// <summary>
        /// Reports a malformed sequence file under the generic InvalidFile code, with the caller's
        /// text as Message.
        /// </summary>
        public SequenceFileParseException(string message)
            : base(ErrorCode.InvalidFile, message)
        { }

        protected SequenceFileParseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// Represents an exception parsing a model parameter file.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class ParameterFileParseException : VeriStandException
    {
        /// <summary>
        /// Both public constructors use ModelParameterFileParseError; the second keeps the
        /// underlying parse failure as InnerException.
        /// </summary>
        public ParameterFileParseException (string message) : base (ErrorCode.ModelParameterFileParseError, message) {}
        public ParameterFileParseException(string message, Exception innerException) : base(ErrorCode.ModelParameterFileParseError, message, innerException) { }
        protected ParameterFileParseException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
    /// <summary>
    /// Represents an exception about a channel not being found.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class ChannelNotFoundException : VeriStandException
    {
        /// <summary>
        /// Without a name the message is the Exception default. With a name it gets a prefix: chan1
        /// gives "Channel not found: chan1".
        /// </summary>
        public ChannelNotFoundException () : base (ErrorCode.NotAChannel) {}
        public ChannelNotFoundException (string channelName) : base (ErrorCode.NotAChannel, "Channel not found: " + channelName) {}
        protected ChannelNotFoundException (SerializationInfo info, StreamingContext context) : base (info, context) {}
    }

    /// <summary>
    /// Represents an exception about a cycle in channel dependencies.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class DependenciesCycleException : VeriStandException
    {
        public DependenciesCycleException () : base (ErrorCode.DependenciesCycle, "A dependencies cycle was detected.") {}
        protected DependenciesCycleException (SerializationInfo info, StreamingContext context) : base (info, context) {}
    }

    /// <summary>
    /// Represents an exception when connected to a gateway which is not running on the local machine.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class GatewayNotOnLocalhostException : VeriStandException
    {
        public GatewayNotOnLocalhostException () : base (ErrorCode.GatewayNotOnLocalhost) {}
        protected GatewayNotOnLocalhostException (SerializationInfo info, StreamingContext context) : base (info, context) {}
    }

    /// <summary>
    /// Represents an exception when unexpected error happens.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class UnexpectedErrorException : VeriStandException
    {
        public UnexpectedErrorException () : base (ErrorCode.UnexpectedError) {}
        protected UnexpectedErrorException (SerializationInfo info, StreamingContext context) : base (info, context) {}
    }

    /// <summary>
    /// Represents an exception when a channel is not present in a log file's channel group before the alignment operation is called.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.NationalInstruments.com/VeriStand/1.0")]
    public class ChannelMissingFromLogFileException : VeriStandException
    {
        /// <summary>
        /// The arguments are reordered for the text: fileName f.tdms, group grp and channel chan
        /// give "Channel chan is not present in channel group grp from f.tdms".
        /// </summary>
        public ChannelMissingFromLogFileException(string fileName, string channelGroup, string channel) : base(ErrorCode.ChannelNotFoundInLogFile, String.Format("Channel {0} is not present in channel group {1} from {2}", channel, channelGroup, fileName)) {}
        protected ChannelMissingFromLogFileException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Represents an exception when a channel group is not present in a log file before the alignment operation is called.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class ChannelGroupMissingFromLogFileException : VeriStandException
    {
        /// <summary>
        /// Example: f.tdms and grp give "Channel group grp is not present in f.tdms".
        /// </summary>
        public ChannelGroupMissingFromLogFileException(string fileName, string channelGroup) : base(ErrorCode.ChannelGroupNotFoundInLogFile, String.Format("Channel group {0} is not present in {1}", channelGroup, fileName)) {}
        protected ChannelGroupMissingFromLogFileException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Represents an exception when a STI File fails to load or save
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class STIFileException : VeriStandException
    {
        /// <summary>
        /// errorMessage becomes Message unchanged, under STIFileError.
        /// </summary>
        public STIFileException(string errorMessage) : base(ErrorCode.STIFileError, errorMessage) {}
        protected STIFileException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

}
