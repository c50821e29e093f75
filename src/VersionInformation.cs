namespace NationalInstruments.VeriStand
{
    using System;
    using System.Globalization;
    using System.Text;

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
