using System.Collections.Generic;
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
}
