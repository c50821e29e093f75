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
