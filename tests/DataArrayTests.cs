/*
 * Unit tests that pin down how DataArray stores scalars, vectors and matrices as a flat Value
 * array plus a Dim shape. They also cover how its conversions reject the wrong shape and how
 * copying, equality and data-contract serialization treat the Value and Dim pair.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace NationalInstruments.VeriStand.Tests
{
    public class DataArrayTests
    {
        [Fact]
        public void ScalarVectorAndMatrixRoundTrip()
        {
            // One instance is reused across shapes, so each From call must fully replace the
            // previous Value and Dim.
            var data = new DataArray();
            data.FromDouble(2.5);
            Assert.True(data.IsScalar());
            Assert.Equal(2.5, data.ToDouble());

            // A vector is stored as a single row, hence Dim 1 by 3.
            data.FromVector(new[] { 1.0, 2.0, 3.0 });
            Assert.True(data.IsVector());
            Assert.Equal(new uint[] { 1, 3 }, data.Dim);
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, data.ToVector());

            var matrix = new double[,] { { 1, 2, 3 }, { 4, 5, 6 } };
            data.FromMatrix(matrix);
            Assert.Equal(new uint[] { 2, 3 }, data.Dim);
            // Storage runs column by column: the 2 by 3 matrix with rows 1,2,3 and 4,5,6 flattens
            // to 1,4,2,5,3,6, and ToMatrix must undo that order.
            Assert.Equal(new[] { 1.0, 4.0, 2.0, 5.0, 3.0, 6.0 }, data.Value);
            Assert.Equal(matrix, data.ToMatrix());
        }

        [Fact]
        public void ConversionsRefuseTheWrongShape()
        {
            var data = new DataArray();
            // A 2 by 2 matrix is neither scalar nor vector, so both narrowing conversions throw
            // rather than return part of the data.
            data.FromMatrix(new double[,] { { 1, 2 }, { 3, 4 } });
            Assert.False(data.IsScalar());
            Assert.False(data.IsVector());
            Assert.Throws<InvalidOperationException>(() => data.ToDouble());
            Assert.Throws<InvalidOperationException>(() => data.ToVector());

            data.FromDouble(1);
            Assert.False(data.IsMatrix());
            Assert.Throws<InvalidOperationException>(() => data.ToMatrix());
            Assert.Throws<ArgumentNullException>(() => data.FromMatrix(null));
            Assert.Throws<ArgumentNullException>(() => data.FromVector(null));
        }

        [Fact]
        public void CopyConstructorCopiesDeeplyAndRefusesNullValue()
        {
            // Setting Value and Dim directly bypasses the From helpers.
            var original = new DataArray { Value = new[] { 1.0, 2.0 }, Dim = new uint[] { 1, 2 } };
            var copy = new DataArray(original);
            Assert.Equal(original, copy);
            // Changing the copy's arrays shows that both arrays were cloned, not shared with the
            // original.
            copy.Value[0] = 9;
            copy.Dim[1] = 9;
            Assert.Equal(new[] { 1.0, 2.0 }, original.Value);
            Assert.Equal(new uint[] { 1, 2 }, original.Dim);

            // A default DataArray has a null Value, which the copy constructor rejects with this
            // exact message.
            var thrown = Assert.Throws<ArgumentException>(() => new DataArray(new DataArray()));
            Assert.Equal("The Value subfield cannot be null.", thrown.Message);
        }

        [Fact]
        public void EqualityTreatsAScalarAsOneByOne()
        {
            var scalar = new DataArray();
            scalar.FromDouble(3);
            // A scalar equals a 1 by 1 array holding the same value, and their hash codes must
            // match too so that equal keys hash alike.
            var oneByOne = new DataArray { Value = new[] { 3.0 }, Dim = new uint[] { 1, 1 } };
            Assert.True(scalar == oneByOne);
            Assert.Equal(scalar.GetHashCode(), oneByOne.GetHashCode());

            var wide = new DataArray { Value = new[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0 }, Dim = new uint[] { 2, 3 } };
            var tall = new DataArray { Value = new[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0 }, Dim = new uint[] { 3, 2 } };
            // The same values with swapped dimensions are unequal, so Dim takes part in equality.
            Assert.True(wide != tall);
            Assert.NotEqual(scalar, new DataArray { Value = new[] { 4.0 } });
            Assert.False(scalar.Equals(new DataArray()));
            Assert.False(scalar.Equals((object)null));
            Assert.False(scalar == null);
        }

        [Fact]
        public void DataContractRoundTrip()
        {
            var original = new DataArray();
            original.FromMatrix(new double[,] { { 1, 2 }, { 3, 4 }, { 5, 6 } });
            // Checks that DataContractSerializer restores both Value and Dim.
            var serializer = new DataContractSerializer(typeof(DataArray));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, original);
                stream.Position = 0;
                var copy = (DataArray)serializer.ReadObject(stream);
                Assert.Equal(original, copy);
                Assert.Equal(original.Dim, copy.Dim);
            }
        }
    }
}
