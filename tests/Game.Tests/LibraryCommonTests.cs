using System;
using Library.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LibraryCommonTests
    {
        [Fact]
        public void BitConverterExReadsInTheByteOrderAsked()
        {
            byte[] buf = { 0x00, 0x12, 0x34, 0x56, 0x78 };
            Assert.Equal(0x12345678, cBitConverterEx.ToInt32(buf, 1, cBitConverterEx.Endian.Big));
            Assert.Equal(0x78563412, cBitConverterEx.ToInt32(buf, 1, cBitConverterEx.Endian.Little));
            Assert.Equal(new byte[] { 0x00, 0x12, 0x34, 0x56, 0x78 }, buf);
        }

        [Fact]
        public void QuickSortSortsInTheOrderAsked()
        {
            int[] num = { 3, 1, 2 };
            Assert.Equal(new[] { 1, 2, 0 }, telvarenMath.QuickSort(ref num, eOrderType.Ascending));
            Assert.Equal(new[] { 1, 2, 3 }, num);
            telvarenMath.QuickSort(ref num, eOrderType.Descending);
            Assert.Equal(new[] { 3, 2, 1 }, num);
        }

        [Fact]
        public void MultiplyVector3ByMatrixUsesTheOriginalComponents()
        {
            // A quarter turn about z: (1, 2, 3) becomes (-2, 1, 3).
            var v = new Vector3(1f, 2f, 3f);
            telvarenMath.MultiplyVector3(ref v, new Matrix4x4 { m01 = -1f, m10 = 1f, m22 = 1f });
            Assert.Equal(new Vector3(-2f, 1f, 3f), v);
        }

        [Fact]
        public void Bezier4WithEvenlySpacedPointsIsAStraightLine()
        {
            // Coefficient 0 puts the control points at 1 and 2 on the way from 0 to 3.
            Assert.Equal(1.5f, telvarenMath.Bezier4(0f, 3f, 0.5f, 0f, 1f / 3f, 2f / 3f, true, true), 4);
        }

        [Fact]
        public void RoundGoesToTheNearestWholeNumber()
        {
            Assert.Equal(2, telvarenMath.Round(2.3f));
            Assert.Equal(3, telvarenMath.Round(2.5f));
            Assert.Equal(0, telvarenMath.Round(0.4f));
            Assert.Equal(1, telvarenMath.Round(0.6f));
            Assert.Equal(-3, telvarenMath.Round(-2.7f));
        }

        [Fact]
        public void ModfReturnsTheFraction()
        {
            Assert.Equal(0.75f, telvarenMath.Modf(3.75f, out int ip));
            Assert.Equal(3, ip);
            Assert.Equal(0.5f, telvarenMath.Modf(0.5f, out ip));
            Assert.Equal(0, ip);
        }

        [Fact]
        public void LerpStartsAtTheFirstValue()
        {
            var a = new Vector3(0f, 0f, 0f);
            var b = new Vector3(4f, 8f, 0f);
            Assert.Equal(a, telvarenMath.Lerp(a, b, 0f));
            Assert.Equal(new Vector3(1f, 2f, 0f), telvarenMath.Lerp(a, b, 0.25f));
        }
    }
}
