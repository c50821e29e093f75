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
        public VeriStandException (uint code)
        {
            Code = code;
            ResolvedErrorMessage = String.Empty;
        }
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
        /// The resolved message is read through the Error property, so it may trigger the
        /// error-file lookup at the moment this exception is built.
        /// </summary>
        public VeriStandException (Error error)
            : base (error.Message)
        {
            Code = error.Code;
            ResolvedErrorMessage = error.ResolvedErrorMessage;
        }
        /// <summary>
        /// Nothing is read back here, because the base constructor restores the Data dictionary,
        /// which holds Code and ResolvedErrorMessage.
        /// </summary>
        protected VeriStandException (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base (info, context)
        {
        }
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
            // Code and ResolvedErrorMessage are stored in Exception.Data so that they survive
            // serialization with the base exception data. This getter throws if the Data entry is
            // missing or does not hold a uint.
            get { return (uint)Data["Code"]; }
            set { Data["Code"] = value; }
        }
        public string ResolvedErrorMessage
        {
            get { return (string)Data["ResolvedErrorMessage"]; }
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
        public SequenceNotFoundException (string sequenceName) : base (new Error(ErrorCode.SequenceNotFoundInSession, sequenceName)) {}
        protected SequenceNotFoundException (SerializationInfo info, StreamingContext context) : base (info, context) {}
    }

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
        public STIFileException(string errorMessage) : base(ErrorCode.STIFileError, errorMessage) {}
        protected STIFileException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

}
namespace NationalInstruments.VeriStand
{
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// Holds signal data.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class DataArray : IEquatable<DataArray>
    {
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public double[] Value ;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=false, Order=2)]
        public uint[] Dim;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataArray()
        {
        }
        
        /// <summary>
        /// Copy constructor.
        /// </summary>
        public DataArray(DataArray other)
        {
            // Both arrays are deep-copied, so the new object shares no storage with other. A null
            // Value throws only after Dim has been assigned.
            if (other.Dim != null)
            {
                uint[] dim = new uint[other.Dim.Length];
                Array.Copy(other.Dim, dim, dim.Length);
                this.Dim = dim;
            }
            else
            {
                this.Dim = null;
            }

            if (other.Value != null)
            {
                double[] array = new double[other.Value.Length];
                Array.Copy(other.Value, array, array.Length);
                this.Value = array;
                return;
            }
            throw new ArgumentException(Properties.Resources.DataArrayNullValue);
        }

        #region IEquatable<DataArray> Members

        /// <summary>
        /// Determines whether the specified DataArray is equal to the current DataArray.
        /// </summary>
        /// <param name="other">DataArray to compare with the current DataArray.</param>
        /// <returns>True if the specified DataArray is equal to the current DataArray; otherwise false.</returns>
        public bool Equals(DataArray other)
        {
            //DataArray object cannot be null
            if (other == null)
                return false;

            //Check null values pointers for value arrays
            if (this.Value == null || other.Value == null)
                return false;

            //Check value array lengths
            if (this.Value.Length != other.Value.Length)
                return false;

            //Check values for equality
            for (int i = 0; i < Value.Length; i++)
            {
                // This is exact double comparison, so NaN never equals NaN, and an array holding
                // NaN is not equal to itself.
                if (this.Value[i] != other.Value[i])
                    return false;
            }

            //If one signal has a null dimension array it means it is a scalar, so it is treated as having 1d x 1d dimension array
            uint[] thisDim = this.Dim != null ? this.Dim : new uint[] { 1, 1 };
            // A null Dim counts as {1,1}, so a scalar equals a DataArray holding the same value
            // with Dim {1,1}.
            uint[] otherDim = other.Dim != null ? other.Dim : new uint[] { 1, 1 };

            // Check dim array lengths
            if (thisDim.Length != otherDim.Length)
                return false;

            //Check dim values for equality
            for (int i = 0; i < thisDim.Length; i++)
            {
                if (thisDim[i] != otherDim[i])
                    return false;
            }

            //In all other cases DataArrays should be equal
            return true;
        }

        #endregion

        public override bool Equals(object obj)
        {
            DataArray other = obj as DataArray;
            return (other != null) && this.Equals(other);
        }

        public override int GetHashCode()
        {
            int hashCode = 0;

            // This throws when Value is null. A null Dim adds nothing, while Equals treats it as
            // {1,1}. Because each 1 XORs with another 1 and they cancel, a {1,1} Dim also adds
            // nothing, so the hash still matches for a scalar and its 1x1 form.
            foreach (double val in Value)
                hashCode ^= val.GetHashCode();

            if (Dim != null)
            {
                foreach (uint val in Dim)
                {
                    hashCode ^= val.GetHashCode();
                }
            }

            return hashCode;
        }

        public static bool operator ==(DataArray arr1, DataArray arr2)
        {
            if (ReferenceEquals(arr1, arr2))
            {
                return true;
            }

            if (((object)arr1 == null) || ((object)arr2 == null))
            {
                return false;
            }

            return arr1.Equals(arr2);
        }

        public static bool operator !=(DataArray arr1, DataArray arr2)
        {
            return (!(arr1 == arr2));
        }

        #region helper methods to manipulate scalars, matrices, and vectors

        /// <summary>
        /// Determines whether this DataArray object represents a scalar.
        /// </summary>
        /// <returns>true if the DataArray represents a scalar value.</returns>
        public bool IsScalar()
        {
            // A scalar has Dim null and exactly one value. A 1x1 matrix, with Dim {1,1}, is not a
            // scalar here, though Equals treats the two as equal.
            return ((this.Dim == null) && (this.Value != null) && (this.Value.Length == 1));
        }

        /// <summary>
        /// Converts this DataArray object to a scalar.
        /// </summary>
        /// <returns>The scalar value stored within this DataArray object</returns>
        /// <exception cref="InvalidOperationException">This DataArray does not represent a scalar.</exception>
        public double ToDouble()
        {
            if (this.IsScalar())
            {
                return this.Value[0];
            }
            else
            {
                throw new InvalidOperationException("This DataArray does not represent a scalar double.");
            }
        }

        /// <summary>
        /// Converts the specified value to DataArray.
        /// </summary>
        /// <param name="val">Value to be converted.</param>
        public void FromDouble(double val)
        {
            this.Dim = null;
            this.Value = new double[] { val };
        }

        /// <summary>
        /// Determines whether this DataArray object represents a matrix.
        /// </summary>
        /// <returns>true if the DataArray represents a matrix value.</returns>
        public bool IsMatrix()
        {
            // Any non-null Dim counts as a matrix, including a vector with Dim {1,n}. Fewer than
            // two entries in Dim, or a Value shorter than Dim[0]*Dim[1], makes ToMatrix throw.
            return ((this.Dim != null) && (this.Value != null));
        }

        /// <summary>
        /// Converts this DataArray object to a two-dimensional array.
        /// </summary>
        /// <returns>The two-dimensional array stored within this DataArray object</returns>
        /// <exception cref="InvalidOperationException">This DataArray does not represent a matrix.</exception>
        public double[,] ToMatrix()
        {
            if (this.IsMatrix())
            {
                // Dim is read as rows then columns. Value is stored column by column, so for Dim
                // {2,3} and Value a..f, the first column is a,b and the last column is e,f.
                double[,] val = new double[this.Dim[0], this.Dim[1]];
                int i = 0;

                // This loop order must stay the reverse of the one in FromMatrix, or a round trip
                // would transpose the data.
                for (int col = 0; col < this.Dim[1]; col++)
                {
                    for (int row = 0; row < this.Dim[0]; row++)
                    {
                        val[row, col] = this.Value[i++];
                    }
                }
                return val;
            }
            else
            {
                throw new InvalidOperationException("This DataArray does not represent a matrix.");
            }
        }

        /// <summary>
        /// Converts the specified matrix.
        /// </summary>
        /// <param name="mtx">Matrix to be converted.</param>
        /// <exception cref="ArgumentNullException">The specified matrix is <see langword="null"/>.</exception>
        public void FromMatrix(double[,] mtx)
        {
            if (mtx != null)
            {
                Dim = new uint[] {(uint)mtx.GetLength(0), (uint)mtx.GetLength(1)};
                // The product is computed in uint. A very large matrix could overflow it before
                // the array is allocated.
                Value = new double[Dim[0] * Dim[1]];
                var i = 0;

                for (int col = 0; col < Dim[1]; col++)
                {
                    for (int row = 0; row < Dim[0]; row++)
                    {
                        Value[i++] = mtx[row, col];
                    }
                }
            }
            else
            {
                throw new ArgumentNullException();
            }

        }

        /// <summary>
        /// Determines whether this DataArray object represents a vector.
        /// </summary>
        /// <returns>true if the DataArray represents a vector</returns>
        public bool IsVector()
        {
            // A vector is stored as one row, Dim {1,n}. Dim[1] is not checked against
            // Value.Length, and an empty Dim array throws here.
            return (this.Dim != null && this.Dim[0] == 1 && this.Value != null);
        }

        /// <summary>
        /// Converts this DataArray object to a vector.
        /// </summary>
        /// <returns>The vector stored within this DataArray object.</returns>
        /// <exception cref="InvalidOperationException">This DataArray does not represent a vector.</exception>
        public double[] ToVector()
        {
            if (this.IsVector())
            {
                // The caller gets the stored array itself, not a copy. Changes made through it
                // change this DataArray.
                return this.Value;
            }
            else
            {
                throw new InvalidOperationException("This DataArray does not represent a vector.");
            }
        }

        /// <summary>
        /// Converts the specified vector.
        /// </summary>
        /// <param name="vec">The vector to convert.</param>
        /// <exception cref="ArgumentNullException">The specified vector is <see langword="null"/>.</exception>
        public void FromVector(double[] vec)
        {
            if (vec != null)
            {
                Dim = new uint[] {1, (uint) vec.Length};
                
                // The caller's array is kept without copying, so later edits to vec change this
                // DataArray. Compare the copy constructor, which copies.
                Value = vec;
            }
            else
            {
                throw new ArgumentNullException();
            }
        }
        #endregion
    }
}
namespace NationalInstruments.VeriStand
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// Holds response information including an error code and message.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.NationalInstruments.com/VeriStand/1.0")]
    public class Error
    {
        public static readonly Error NoError = new Error ();
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        private uint _errorCode;

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        private string _errorMessage;

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        private string _resolvedErrorMessage;

        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>The code.</value>
        public uint Code
        {
            get { return _errorCode; }
        }

        /// <summary>
        /// Gets the raw error message.
        /// </summary>
        public string Message
        {
            get
            {
                return _errorMessage;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Error"/> is an actual error.
        /// </summary>
        /// <value><c>true</c> if this is an actual error; otherwise, <c>false</c>.</value>
        public bool IsError
        {
            get { return _errorCode != 0 ; }
        }

        /// <summary>
        /// Gets the resolved error message for this error. May be empty.
        /// </summary>
        public string ResolvedErrorMessage
        {
            get
            {
                // An empty resolved message is rebuilt from the error file on every read and is
                // never stored. The field stays empty, so repeated reads repeat the lookup.
                if (String.IsNullOrEmpty (_resolvedErrorMessage) )
                {
                    StringBuilder message = new StringBuilder();
                    // Append the resolved error text.
                    string resolvedError = queryErrorText ( (int) Code, CultureInfo.CurrentCulture);
                    if (!String.IsNullOrEmpty(resolvedError))
                    {
                        message.AppendLine (resolvedError);
                    }
                    // Append the error message if present.
                    if (!String.IsNullOrEmpty(_errorMessage))
                    {         
                        // The ErrorDetails resource string formats the raw message. It is appended
                        // after the resolved text, which AppendLine ends with a newline.
                        message.AppendFormat (CultureInfo.CurrentCulture, Properties.Resources.ErrorDetails, _errorMessage);
                    }
                    return message.ToString();
                }
                else
                {
                    return _resolvedErrorMessage;
                }
            }
        }

        /// <summary>
        /// Returns true only if the error code received from VeriStand is part of the defined set of codes the API understands.
        /// </summary>
        public bool IsDefinedErrorCode
        {
            // The uint code is cast to int, so negative enum values such as -307650 round-trip
            // through the uint field.
            get { return Enum.IsDefined (typeof (ErrorCode), (int)_errorCode); }
        }
        /// <summary>
        /// Converts the error code to the documented ErrorCode, if it is defined.  Otherwise, ErrorCode.UnexpectedError is returned.
        /// </summary>
        public ErrorCode ErrorCode
        {
            get
            {
                if (IsDefinedErrorCode)
                {
                    return (ErrorCode) _errorCode;
                }
                return ErrorCode.UnexpectedError;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Error"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="message">The message.</param>
        public Error (uint code, string message)
        {
            _errorCode = code;
            _errorMessage = message;
            _resolvedErrorMessage = String.Empty;
        }
        public Error (ErrorCode code, string message)
            : this ((uint) code, message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Error"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="message">The user defined message.</param>
        /// <param name="resolvedError">The resolved error message.</param>
        public Error (uint code, string message, string resolvedError)
            : this (code, message)
        {
            _resolvedErrorMessage = resolvedError;
        }
        public Error (ErrorCode code, string message, string resolvedError)
            : this ((uint) code, message, resolvedError)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Error"/> class.
        /// </summary>
        public Error ()
        {
            _errorCode = 0;
            _errorMessage = String.Empty;
            _resolvedErrorMessage = String.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Error"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        public Error (uint code)
        {
            _errorCode = code;
            _errorMessage = String.Empty;
            _resolvedErrorMessage = String.Empty;
        }
        public Error (ErrorCode code) : this ((uint)code)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Error"/> class.
        /// </summary>
        /// <param name="e">The exception generating the error.</param>
        public Error(Exception e)
        {
            // Codes from a VeriStandException keep their resolved message. Any other exception
            // starts with an empty one, which is then looked up from the file when first read.
            _errorCode = ErrCode.CvtExcepToErrCode (e);
            _errorMessage = e.Message;
            if (e is VeriStandException)
            {
                VeriStandException vse = e as VeriStandException;
                _resolvedErrorMessage = vse.ResolvedErrorMessage;
            }
            else
            {
                _resolvedErrorMessage = String.Empty;
            }
        }
        public override string ToString()
        {
            return this.ErrorCode.ToString();
        }
        /// <summary>
        /// Enum codes are negative, so their uint values are large. For example, -307650 stored as
        /// a uint is 4294659646.
        /// </summary>
        public static implicit operator uint (Error error)
        {
            return error._errorCode;
        }
        public static implicit operator Error (uint x)
        {
            return new Error (x);
        }
        public static implicit operator Error (ErrorCode x)
        {
            return new Error (x);
        }
        /// <summary>
        /// This lets an Error be tested directly in a condition: it is true when it holds a real
        /// error.
        /// </summary>
        public static implicit operator bool (Error error)
        {
            return error.IsError;
        }
        /// <summary>
        /// Returns the first operand that holds an error, otherwise the second. A chain of |
        /// therefore keeps the earliest failure. Both operands are evaluated, because this is not a
        /// short-circuiting operator.
        /// </summary>
        public static Error operator | (Error err1, Error err2)
        {
            if (!err1)
                return err2;
            else
                return err1;
        }

        private static Dictionary<string, Dictionary<int, string>> _errorTable = null;
        private static readonly object ErrorTableLock = new object();

        /// <summary>
        /// Loads error definitions from the languages stored on disk.
        /// </summary>
        /// <exception cref="FileNotFoundException">File could not be found.</exception>
        /// <exception cref="InvalidDataException">Bad data</exception>
        internal static string queryErrorText(int code, CultureInfo culture)
        {
            // One lock covers creating the cache, loading a file and reading from it. A slow first
            // load for one culture blocks lookups for every other culture until it finishes.
            lock (ErrorTableLock)
            {
                if (_errorTable == null)
                {
                    _errorTable = new Dictionary<string, Dictionary<int, string>>();
                }

                // Tables are keyed by the three-letter language name, so every region of a
                // language shares one table. For example, de-DE and de-AT both map to "deu".
                string cultureName = culture.ThreeLetterISOLanguageName;
                if (!_errorTable.ContainsKey(cultureName))
                {
                    string filePath = getErrorCodesFilePath(cultureName);
                    if (File.Exists(filePath))
                    {
                        string xml;
                        using (StreamReader reader = new StreamReader (filePath, System.Text.Encoding.Default))
                        {
                            xml = preProcessXml(reader);
                        }
                        var newTable = new Dictionary<int, string>();
                        // Now we've cleaned up the XML a little, parse it.
                        XDocument doc = XDocument.Parse (xml);
                        foreach (XElement error in doc.Descendants ("nierror"))
                        {
                            int errorCode;
                            // An nierror element with no code attribute makes Attribute return
                            // null, and reading Value then throws.
                            string codeString = error.Attribute ("code").Value;
                            if (Int32.TryParse (codeString, out errorCode))
                            {
                                // Add throws on a duplicate code, and the culture is then never
                                // cached, so a file with a repeated code fails on every lookup.
                                // Codes that do not parse as Int32 are skipped quietly.
                                newTable.Add (errorCode, error.Value.Trim());
                            }
                        }
                        // The table is stored only when the file exists. A culture with no file is
                        // never cached, so every lookup for it checks the disk again.
                        _errorTable.Add (cultureName, newTable);
                    }
                }

                const string notFoundMessage = "Additional error information is not available";

                string text;
                Dictionary<int, string> value;

                if (_errorTable.TryGetValue (cultureName, out value))
                {
                    // The culture's table was loaded above, so a code with no entry returns empty
                    // text. A missing error file returns the not-found message instead, so callers
                    // can tell the two cases apart.
                    if (value.TryGetValue(code, out text))
                    {
                        return text;
                    }
                    return String.Empty;
                }
                else
                {
                    return notFoundMessage;
                }
            }
        }

        private static string getErrorCodesFilePath (string cultureName)
        {
            string commonAppData;
            if (Registry.WindowsRegistry.IsDevMachine)
            {
                commonAppData = Path.Combine (Directories.BasePath, @"..\Shared\Errors");
            }
            else
            {
                commonAppData = Path.Combine (Registry.WindowsRegistry.NationalInstrumentsShared, "Errors");
            }

            switch (cultureName)
            {
            case "deu":
                return Path.Combine (commonAppData, "German", "NI VeriStand-errors.txt");
            case "fra":
                return Path.Combine (commonAppData, "French", "NI VeriStand-errors.txt");
            case "jpn":
                return Path.Combine (commonAppData, "Japanese", "NI VeriStand-errors.txt");
            default:
                return Path.Combine (commonAppData, "English", "NI VeriStand-errors.txt");
            }
        }

        private static string preProcessXml (StreamReader reader)
        {
            StringBuilder cleanXML = new StringBuilder (1024);
            // The first line of the file is thrown away and replaced with a plain XML declaration.
            // The file is read with Encoding.Default, so a declaration naming some other encoding
            // must not reach XDocument.Parse. A file whose first line holds real content loses
            // that content.
            reader.ReadLine();
            cleanXML.Append (@"<?xml version=""1.0""?>");
            cleanXML.Append (reader.ReadToEnd());
            return cleanXML.ToString();
        }
    }

    public static class VeriStandExtensions
    {
        public const string ScreenFileExtension = ".nivsscr";
        public const string LoggingSpecificationExtension = ".nivslspec";
        public const string WorkspaceFileExtension = ".nivsscreen";
        public const string SystemDefinitionFileExtension = ".nivssdf";
        public const string LegacyProjectFileExtension = ".nivsproj";
        public const string ProjectFileExtension = ".nivsprj";
        public const string CalibrationFileExtension = ".nivscf";
        public const string ProjectCacheFileExtension = ".nivsprjcache";
        public const string RealTimeSequenceFileExtension = ".nivsseq";
        public const string StimulusProfileFileExtension = ".nivsstimprof";
        public const string LegacyVeriStandProcessExe = "VeriStand Project Explorer.exe";
        public const string VeriStandServerExe = "veristand-server.exe";
        public const string SystemDefinitionFileFilter = "VeriStand System Definition(.nivssdf)|*.nivssdf";

        public static void ThrowIfError (this Error error)
        {
            // A null Error is treated as success.
            if (error != null && error.IsError)
            {
                throw new VeriStandException(error);
            }
        }

        /// <summary>
        /// The passThrough value is returned only when error is not an error. Use this for calls
        /// that give back both a result and an Error.
        /// </summary>
        public static T ThrowIfError <T> (this T passThrough, Error error)
        {
            ThrowIfError (error);
            return passThrough;
        }

        public static string FormatForOutputWindow(this string originalMessage)
        {
            // Each run of line breaks, in either \n or \r\n form, becomes one space, so a
            // multi-line message fits on one output line.
            return System.Text.RegularExpressions.Regex.Replace(originalMessage, @"(?:\r?\n)+", " ");
        }
    }

    /// <summary>
    /// This type is used to store version information for VeriStand.
    /// At the time of this writing, that version is broken into Major, Minor, Revision, and Build parts.
    /// </summary>
    static class VersionInformation
    {
        /// <summary>
        /// The "main" version; for example "2009".
        /// This value is represented as a string to allow for easy drop-in use in Assembly attributes.
        /// </summary>
        public static string MajorString { get { return "2020";            } }

        /// <summary>
        /// The "minor" version; for example "5".
        /// This value is represented as a string to allow for easy drop-in use in Assembly attributes.
        /// </summary>
        public static string MinorString { get { return 		"5"; } }

        /// <summary>
        /// The "small" version.  This refers to a yearly (May) enhancement.
        /// This value is represented as a string to allow for easy drop-in use in Assembly attributes.
        /// </summary>
        public static string RevisionString {get { return "0";}}

        /// <summary>
        /// The "fix" version; typically for half-yearly cumulative patches.
        /// This value is represented as a string to allow for easy drop-in use in Assembly attributes.
        /// </summary>
        public static string BuildString { get { return "0";} }

        /// <summary>
        /// The "main" version; for example "Announced 2010" would be 2010.
        /// </summary>
        public static uint Major { get; } = Convert.ToUInt32(MajorString, CultureInfo.InvariantCulture);

        /// <summary>
        /// The "minor" version; for example "5".
        /// </summary>
        public static uint Minor { get; } = Convert.ToUInt32 (MinorString, CultureInfo.InvariantCulture);

        /// <summary>
        /// The "small" version.  This refers to a yearly (May) enhancement
        /// </summary>
        public static uint Revision {get; } = Convert.ToUInt32 (RevisionString, CultureInfo.InvariantCulture);

        /// <summary>
        /// The "fix" version; typically for half-yearly cumulative patches.
        /// </summary>
        public static uint Build { get; } = Convert.ToUInt32 (BuildString, CultureInfo.InvariantCulture);

        /// <summary>
        /// The "version", including all completed version parts.
        /// </summary>
        public static string VersionString { get; } = Minor == 0 ?  MajorString :  MajorString + " R" + Minor.ToString (CultureInfo.InvariantCulture);

        /// <summary>
        /// A name representing this version of VeriStand that is suitable to display to an end user.
        /// </summary>
        public static string Name { get; } = "NI VeriStand " + VersionString;

        /// <summary>
        /// The folder name for this version (frequently used by VeriStand tools and other products.
        /// </summary>
        public static string VersionFolderName { get; } = "NI VeriStand " + MajorString;
    }

    // XMLVersionInfo must be public to be used by
    // XMLSerializer.  
    public struct XMLVersionInfo : ICloneable, IComparable, IComparable<XMLVersionInfo>, IEquatable<XMLVersionInfo>
    {
        private uint _major;
        private uint _minor;
        private uint _fix;
        private uint _build;

        public XMLVersionInfo(uint major, uint minor, uint fix, uint build)
        {
            _major = major;
            _minor = minor;
            _fix = fix;
            _build = build;
        }
    
        [System.Xml.Serialization.XmlAttribute("Major")]
        public uint Major
        {
            get
            {
                return _major;
            }

            set
            {
                _major = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Minor")]
        public uint Minor
        {
            get
            {
                return _minor;
            }

            set
            {
                _minor = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Fix")]
        public uint Fix
        {
            get
            {
                return _fix;
            }

            set
            {
                _fix = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Build")]
        public uint Build
        {
            get
            {
                return _build;
            }

            set
            {
                _build = value;
            }
        }


        public override string ToString()
        {
            // Returned string has the form Major_Minor_Fix_Build
            StringBuilder sb = new StringBuilder();
            sb.Append(Major.ToString());
            sb.Append("_");
            sb.Append(Minor.ToString());
            sb.Append("_");
            sb.Append(Fix.ToString());
            sb.Append("_");
            sb.Append(Build.ToString());

            return sb.ToString();
        }

        #region IEquatable<XMLVersionInfo>

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Because XMLVersionInfo is a struct, an exact type check is enough.
            if (obj.GetType() != typeof(XMLVersionInfo))
                return false;

            return this.Equals((XMLVersionInfo)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses the text form, so two equal versions give the same string and
            // therefore the same hash.
            return this.ToString().GetHashCode();
        }

        #endregion
        #region ICloneable
        public object Clone()
        {
            return new XMLVersionInfo(this.Major, this.Minor, this.Fix, this.Build);
        }
        #endregion
        #region IComparable
        /// <summary>
        /// A null argument sorts before any version, so a version compares as greater than null.
        /// </summary>
        public int CompareTo(object other)
        {
            if (other == null)
                return 1;

            if (other.GetType() != typeof(XMLVersionInfo))
                throw new ArgumentException("Cannot compare XMLVersionInfo to an object of a different type", "other");

            return CompareTo((XMLVersionInfo)other);
        }
        #endregion

        #region IComparable<XMLVersionInfo> Members

        public int CompareTo(XMLVersionInfo other)
        {
            int cm = this.Major.CompareTo(other.Major);
            if(cm != 0)
                return cm;

            cm = this.Minor.CompareTo(other.Minor);
            if(cm != 0)
                return cm;

            cm = this.Fix.CompareTo(other.Fix);
            if(cm != 0)
                return cm;

            return this.Build.CompareTo(other.Build);
        }
        #endregion

        #region IEquatable<XMLVersionInfo> Members

        public bool Equals(XMLVersionInfo other)
        {
            return (this.CompareTo(other) == 0);
        }

        #endregion
        #region Operators
        public static bool operator ==(XMLVersionInfo a, XMLVersionInfo b)
        {
            return(a.CompareTo(b) == 0);
        }

        public static bool operator !=(XMLVersionInfo a, XMLVersionInfo b)
        {
            return(a.CompareTo(b) != 0);
        }

        public static bool operator <(XMLVersionInfo a, XMLVersionInfo b)
        {
            return (a.CompareTo(b) < 0);
        }

        public static bool operator >(XMLVersionInfo a, XMLVersionInfo b)
        {
            return(a.CompareTo(b) > 0);
        }

        public static bool operator <=(XMLVersionInfo a, XMLVersionInfo b)
        {
            return(a.CompareTo(b) <= 0);
        }

        public static bool operator >=(XMLVersionInfo a, XMLVersionInfo b)
        {
            return(a.CompareTo(b) >= 0);
        }

        /// <summary>
        /// Added for convenience when using the internal VeriStand version information class and the standard .net version information class together.
        /// </summary>
        /// <param name="version">The .net version to implicitly convert to an XMLVersionInfo.</param>
        /// <returns>A structure containing the equivalent information from the original verison.</returns>
        public static implicit operator XMLVersionInfo (Version version)
        {
            if (version == null)
                return new XMLVersionInfo();
            // Version.Build maps to Fix and Version.Revision maps to Build. An unset Version part
            // is -1 and maps to 0.
            return new XMLVersionInfo ((uint)version.Major, (uint)version.Minor, (uint)Math.Max(version.Build, 0), (uint)Math.Max(version.Revision, 0));
        }

        /// <summary>
        /// Added for convenience when using the internal VeriStand version information class and the standard .net version information class together.
        /// </summary>
        /// <param name="version">The XMLVersionInfo object to implicitly convert to a .net Version.</param>
        /// <returns>A Version object containing the equivalent information from the original object.</returns>
        public static implicit operator Version (XMLVersionInfo version)
        {
            // A part above int.MaxValue becomes negative when cast, and the Version constructor
            // then throws.
            return new Version ((int)version.Major, (int)version.Minor, (int)version.Fix, (int)version.Build);
        }

        #endregion
    }
}

namespace NationalInstruments.VeriStand.Registry
{
    using System;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Provides registry entries based on version and IsDev.
    /// </summary>
    static class WindowsRegistry
    {
        /// <summary>
        /// Gets the shared installation location.
        /// This function is here instead of in the base class because it must work for all versions.
        /// (Both IsDev = true and false/not present)
        /// </summary>
        internal static string NationalInstrumentsShared
        {
            get
            {
                try
                {
                    using (RegistryKey rootKey = NationalInstrumentsRootKey)
                    using (RegistryKey nisharedFolder = rootKey.OpenSubKey(@"Common\Installer"))
                    {
                        // NISHAREDDIR is stored with a trailing backslash; trimming it lets
                        // callers join it with Path.Combine. If the key is missing,
                        // GetKeyNameValue yields an empty string, so the result is empty rather
                        // than the fallback path. The fallback is used only when opening the key
                        // throws.
                        return GetKeyNameValue(nisharedFolder, "NISHAREDDIR").TrimEnd(new[] { '\\' });
                    }
                }
                catch (Exception)
                {
                    return @"C:\Program Files (x86)\National Instruments\Shared\";
                }
            }
        }

        internal static string VeriStandInstallDir
        {
            get
            {
                // VeriStandRootKey opens a new key on every read, so each caller must dispose it,
                // as this using block does.
                using (RegistryKey rootKey = VeriStandRootKey)
                {
                    return GetKeyNameValue(rootKey, "InstallDir");
                }
            }
        }

        internal static bool IsDevMachine
        {
            get
            {
                bool isDev = false;

                using (RegistryKey rootKey = VeriStandRootKey)
                {
                    // A missing VeriStand key for this major version counts as a development
                    // machine. The error files are then looked up relative to
                    // Directories.BasePath, not the shared install folder.
                    isDev = (rootKey == null || string.Equals(GetKeyNameValue(rootKey, "IsDev"), "true",
                                 StringComparison.InvariantCultureIgnoreCase));
                }

                return isDev;
            }
        }

        private static RegistryKey VeriStandRootKey
        {
            get
            {
                try
                {
                    // The key path uses only the major version string. Every minor release within
                    // one major version therefore shares one registry key.
                    using (RegistryKey rootKey = NationalInstrumentsRootKey)
                    {
                        return rootKey.OpenSubKey(@"VeriStand\" + VersionInformation.MajorString);
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /**********************
         * Registry utilities *
         **********************/

        private static RegistryKey NationalInstrumentsRootKey
        {
            get
            {
                try
                {
                    // The Wow6432Node path is tried first, so on a 64-bit Windows install the
                    // 32-bit registry view wins over the native one.
                    RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\National Instruments");

                    if (k == null)
                    {
                        k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\National Instruments");
                    }

                    return k;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        private static string GetKeyNameValue(RegistryKey key, string keyName)
        {
            if (key != null)
            {
                // A value that exists but is not a string makes this cast throw instead of
                // returning empty.
                return (string) key.GetValue(keyName) ?? string.Empty;
            }

            return string.Empty;
        }
    }
}
