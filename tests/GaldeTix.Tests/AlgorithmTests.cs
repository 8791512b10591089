/*
 * Pins BTUtil's standalone helpers to expected input and output pairs. Each test builds its inputs
 * inline and asserts only on return values, so no test shares state with another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using calravia.common.utils;
using Xunit;

namespace GaldeTix.Tests
{
    public class AlgorithmTests
    {
        /// <summary>
        /// Precision v compares the first number, vr the first two and vrb the first three. So
        /// 2.1.7 and 2.3.0 tie at v, while 2.1.7 is below 2.1.9 at vrb. The rows also expect a "*"
        /// part to match anything, 2.1 to equal 2.1.0, and a fourth part to be ignored.
        /// </summary>
        [Theory]
        [InlineData("2.1.7", "2.3.0", BTUtil.PrecisionRequired.v, BTUtil.CheckResult.eq)]
        [InlineData("3", "2.9.9", BTUtil.PrecisionRequired.v, BTUtil.CheckResult.gt)]
        [InlineData("1.9", "2.0", BTUtil.PrecisionRequired.v, BTUtil.CheckResult.lt)]
        [InlineData("2.1.7", "2.1.9", BTUtil.PrecisionRequired.vr, BTUtil.CheckResult.eq)]
        [InlineData("2.2", "2.1.9", BTUtil.PrecisionRequired.vr, BTUtil.CheckResult.gt)]
        [InlineData("2.*", "2.5", BTUtil.PrecisionRequired.vr, BTUtil.CheckResult.eq)]
        [InlineData("2.1.7", "2.1.9", BTUtil.PrecisionRequired.vrb, BTUtil.CheckResult.lt)]
        [InlineData("2.1", "2.1.0", BTUtil.PrecisionRequired.vrb, BTUtil.CheckResult.eq)]
        [InlineData("2.1.*", "2.1.9", BTUtil.PrecisionRequired.vrb, BTUtil.CheckResult.eq)]
        [InlineData("2.1.9.4", "2.1.9", BTUtil.PrecisionRequired.vrb, BTUtil.CheckResult.eq)]
        public void CompareVersionsAtEachPrecision(string op1, string op2, BTUtil.PrecisionRequired precision, BTUtil.CheckResult expected)
        {
            Assert.Equal(expected, BTUtil.CompareVersions(op1, op2, precision));
        }

        [Fact]
        public void RoundValueGoesToTheNearerStepAndFollowsThePreviousValueAtTheHalf()
        {
            // With step 10, 17 is 3 from 20 and 7 from 10, so it goes up. 13 goes down to 10, and
            // a string value is accepted as well.
            Assert.Equal(20, BTUtil.RoundValue(17, 10));
            Assert.Equal(10, BTUtil.RoundValue("13", 10));
            // 15 is exactly halfway and, with no previous value, goes down. A previous value below
            // it (12) sends it up to 20, and one above it (18) sends it down to 10.
            Assert.Equal(10, BTUtil.RoundValue(15, 10));
            Assert.Equal(20, BTUtil.RoundValue(15, 10, 12));
            Assert.Equal(10, BTUtil.RoundValue(15, 10, "18"));
            // With an admitted-values array the result is 25, the admitted value nearest 17, not
            // the step multiple 20.
            Assert.Equal(25, BTUtil.RoundValue(17, 10, new[] { 0, 25, 50 }, null));
        }

        /// <summary>
        /// Each row expects the admitted value closest to the input. 9 is 1 from 10 and 4 from 5,
        /// so it gives 10; 6 is 1 from 5, so it gives 5.
        /// </summary>
        [Theory]
        [InlineData(new[] { 0, 10, 20 }, 10, 10)]
        [InlineData(new[] { 5, 10 }, 9, 10)]
        [InlineData(new[] { 5, 10 }, 6, 5)]
        [InlineData(new[] { 0, 10, 20, 30 }, 28, 30)]
        [InlineData(new[] { 0, 10, 20, 30 }, 1, 0)]
        public void FindInRangeGivesTheNearestAdmittedValue(int[] admittedValues, int value, int expected)
        {
            Assert.Equal(expected, BTUtil.FindInRange(admittedValues, value));
        }

        [Fact]
        public void BufferContainsStringsInOrderFromTheStartIndex()
        {
            int first;
            // The strings must appear in the given order, so DONE before OK fails, and an empty
            // list of strings gives false.
            Assert.True(BTUtil.BufferContainsStrings("OK\rREADY\rDONE", new[] { "OK", "DONE" }));
            Assert.False(BTUtil.BufferContainsStrings("OK\rREADY\rDONE", new[] { "DONE", "OK" }));
            Assert.False(BTUtil.BufferContainsStrings("OK", new string[0]));
            // The overload with a start index searches from there and returns the first string's
            // position. From 3 the second OK is found at 3; from 4 no OK remains, so the result is
            // false and the position is -1.
            Assert.True(BTUtil.BufferContainsStrings(3, "OK OK DONE", new[] { "OK", "DONE" }, out first));
            Assert.Equal(3, first);
            Assert.False(BTUtil.BufferContainsStrings(4, "OK OK DONE", new[] { "OK" }, out first));
            Assert.Equal(-1, first);
        }

        [Fact]
        public void RegExpHelpers()
        {
            string remaining;
            // The expected results show every character matched by any pattern is removed, and
            // true comes only when nothing is left. "aB1#" leaves "B#" because [a-z] does not
            // match B.
            Assert.True(BTUtil.DoRegExpValidation("ab12", new List<string> { "[a-z]", "[0-9]" }, out remaining));
            Assert.Equal("", remaining);
            Assert.False(BTUtil.DoRegExpValidation("aB1#", new List<string> { "[a-z]", "[0-9]" }, out remaining));
            Assert.Equal("B#", remaining);
            // The bracket contents are joined into one class separated by spaces, and the bare "*"
            // is taken as it stands.
            Assert.Equal("[0-9 A-Z @ *]", BTUtil.ConvertToSingleRegExpr(new List<string> { "[0-9]", "[A-Z]", "[@]", "*" }));
        }

        [Theory]
        [InlineData(10, 4)]
        [InlineData(8, 8)]
        [InlineData(0, 0)]
        public void ReadFullyReadsTheWholeStream(int length, int initialLength)
        {
            // Lengths above, equal to and at zero relative to the initial buffer size check that
            // ReadFully grows past its first buffer and returns exactly the stream's bytes.
            // Seeding Random with the length keeps the data reproducible.
            byte[] data = new byte[length];
            new Random(length).NextBytes(data);
            Assert.True(BTUtil.CompareByteArrays(data, BTUtil.ReadFully(new MemoryStream(data), initialLength)));
        }

        [Fact]
        public void ByteArraysAndArrayHelpers()
        {
            // Two nulls compare equal, but a null against an array, different lengths, or one
            // differing byte do not.
            Assert.True(BTUtil.CompareByteArrays(null, null));
            Assert.False(BTUtil.CompareByteArrays(new byte[] { 1 }, null));
            Assert.False(BTUtil.CompareByteArrays(new byte[] { 1 }, new byte[] { 1, 2 }));
            Assert.False(BTUtil.CompareByteArrays(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
            // ReDimPreserve keeps the existing elements, pads a longer array with default values
            // and truncates a shorter one. Its result needs a cast back to the element type.
            Assert.Equal(new[] { "a", "b", null }, (string[])BTUtil.ReDimPreserve(new[] { "a", "b" }, 3));
            Assert.Equal(new[] { 1 }, (int[])BTUtil.ReDimPreserve(new[] { 1, 2 }, 1));
            Assert.Empty(BTUtil.MakeList("type"));
        }

        /// <summary>
        /// A known short code maps to a full culture name, an underscore becomes a hyphen, "ar"
        /// stays as given, and an unknown code falls back to en-GB.
        /// </summary>
        [Theory]
        [InlineData("it", "it-IT")]
        [InlineData("zh_TW", "zh-TW")]
        [InlineData("ar", "ar")]
        [InlineData("xx", "en-GB")]
        public void ShortToFullLangCodeFallsBackToEnglish(string shortCode, string expected)
        {
            Assert.Equal(expected, BTUtil.ShortToFullLangCode(shortCode));
        }

        [Fact]
        public void DeepCloneCopiesASerializableObject()
        {
            List<int[]> source = new List<int[]> { new[] { 1, 2 } };
            // NotSame on the inner array shows the nested objects are copied too, while Equal
            // shows their values match.
            List<int[]> clone = BTUtil.DeepClone(source);
            Assert.NotSame(source[0], clone[0]);
            Assert.Equal(source, clone);
        }
    }
}
