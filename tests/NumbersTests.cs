/*
 * Pins down the number types behind iron, health and damage. BigInteger holds exact integers built
 * from digit strings, ints or longs, and compares by value with null handled on either side.
 * GeneralManager converts between BigInteger and a short display form whose suffix names the power
 * of 1000, and multiplies by a float. BigNumber holds decimals, takes reciprocals with Pow(-1),
 * and prints plain notation with ToFullString, which Convert.ToDecimal accepts. GeneralManager is
 * created as a bare component, because its conversions need no scene.
 */
using System;
using IronGiant;
using BigNumbers;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each Theory row is one worked case; the display-form rows cover the suffixes from K through
	/// zz and past it.
	/// </summary>
	public class NumbersTests
	{
		// No message runs before a scene loads, so this is a plain object.
		static GeneralManager NewGeneralManager ()
		{
			return new GameObject ().AddComponent<GeneralManager> ();
		}

		[Theory]
		[InlineData ("123456789012345678901234567890", "987654321098765432109876543210", "1111111110111111111011111111100")]
		[InlineData ("-5", "3", "-2")]
		public void BigIntegerAddsExactly (string a, string b, string sum)
		{
			// The 30-digit sum carries into a 31st digit, and -5 + 3 crosses from negative to
			// negative-smaller, checking both carry and sign.
			Assert.Equal (sum, (new BigInteger (a) + new BigInteger (b)).ToString ());
		}

		[Fact]
		public void BigIntegerArithmeticMixesWithInt ()
		{
			BigInteger big = new BigInteger ("100000000000000000000");
			Assert.Equal ("300000000000000000000", (big * 3).ToString ());
			Assert.Equal ("900000000000000000000", (9 * big).ToString ());
			Assert.Equal ("100000000000000000001", (big + 1).ToString ());
			Assert.Equal ("99999999999999999999", (big - new BigInteger (1)).ToString ());
			Assert.Equal ("33333333333333333333", (big / 3).ToString ());
			// -7 / 3 gives -2, so division truncates toward zero; a floor would give -3.
			Assert.Equal ("-2", (new BigInteger (-7) / new BigInteger (3)).ToString ());
			// 50000 × 1000000 = 5×10^10, beyond int range, built from long constructors.
			Assert.Equal ("50000000000", (new BigInteger ((long)50000) * new BigInteger (1000000L)).ToString ());
		}

		[Fact]
		public void BigIntegerComparesByValue ()
		{
			BigInteger a = new BigInteger ("1000");
			BigInteger b = 1000;
			Assert.True (a == b);
			Assert.False (a != b);
			Assert.True (a.Equals (b));
			// Equal values must hash equally, or value-equal numbers would act as different
			// dictionary keys.
			Assert.Equal (a.GetHashCode (), b.GetHashCode ());
			// Works through the implicit int conversion also used for b, on either side of each
			// operator.
			Assert.True (a == 1000 && 999 < a && a <= 1000 && 1000 <= a && a > 999 && 1001 >= a && a >= b);
			Assert.True (new BigInteger (-1) < 0);
			Assert.Equal (-1, new BigInteger (5).CompareTo (new BigInteger (6)));
			Assert.Equal (0, a.CompareTo (b));
			// CompareTo yields exactly -1, 0 or 1, not just the sign of a difference.
			Assert.Equal (1, new BigInteger ("10000000000000000000000").CompareTo (a));
		}

		[Fact]
		public void BigIntegerEqualsNullOnlyWhenNull ()
		{
			// Operator == must handle a null operand on either side without throwing.
			BigInteger none = null;
			Assert.True (none == null);
			Assert.False (new BigInteger (0) == null);
			Assert.True (new BigInteger (0) != null);
			Assert.False (null == new BigInteger (0));
		}

		[Theory]
		[InlineData ("-1", true, "-1")]
		[InlineData ("0042", false, "42")]
		public void BigIntegerParsesPlainDigits (string text, bool negative, string plain)
		{
			BigInteger number = new BigInteger (text);
			// Leading zeros are dropped ("0042" prints as 42) and a minus sign sets IsNegative.
			Assert.Equal (negative, number.IsNegative);
			Assert.Equal (plain, number.ToString ());
		}

		[Theory]
		[InlineData ("1.5K")]
		[InlineData ("1e5")]
		public void BigIntegerRejectsAnythingButDigits (string text)
		{
			// The constructor takes only digits, so display forms such as "1.5K" and exponents
			// throw FormatException.
			Assert.Throws<FormatException> (() => new BigInteger (text));
		}

		[Theory]
		[InlineData ("999", "999")]
		[InlineData ("1000", "1K")]
		[InlineData ("1500", "1.5K")]
		[InlineData ("1234567", "1.23M")]
		[InlineData ("1000000000000000", "1aa")]
		[InlineData ("1000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000", "1000zz")]
		public void ConvertBigIntegerToStringUsesTheLetterOfItsPowerOf1000 (string digits, string shown)
		{
			// 1500 becomes 1.5K and 1234567 becomes 1.23M, keeping at most two decimals. 10^15 =
			// 1000^5 is "aa" and 10^90 is "zz", the last suffix, so 10^93 shows as 1000zz.
			Assert.Equal (shown, NewGeneralManager ().ConvertBigIntegerToString (new BigInteger (digits)));
		}

		[Theory]
		[InlineData ("250", "250")]
		[InlineData ("1.5K", "1500")]
		[InlineData ("7T", "7000000000000")]
		[InlineData ("1000zz", "1000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000")]
		public void ConvertToBigIntegerReadsDigitsAndTheDisplayForm (string text, string digits)
		{
			// The reverse reading: "7T" gives 7×10^12, so T is 1000^4.
			Assert.Equal (digits, NewGeneralManager ().ConvertToBigInteger (text).ToString ());
		}

		[Fact]
		public void ConvertToBigIntegerReadsBackEveryLetter ()
		{
			GeneralManager manager = NewGeneralManager ();
			BigInteger number = 1;
			// Powers 0 to 31 cover every suffix through zz and one step past it. The value 12 has
			// only two digits, so each display form is exact and must read back equal.
			for (int power = 0; power <= 31; power++) {
				string shown = manager.ConvertBigIntegerToString (number * 12);
				Assert.Equal (number * 12, manager.ConvertToBigInteger (shown));
				number = number * 1000;
			}
		}

		[Theory]
		[InlineData ("10", 1.15f, "11")]
		[InlineData ("10", 1.05f, "10")]
		[InlineData ("123456789012345678901234567890", 1.1f, "135802467913580246791358024679")]
		public void MultiplyByFloatFloorsTheExactProduct (string number, float multiplier, string product)
		{
			// The product is floored: 10 × 1.15 = 11.5 gives 11. The third row equals the input
			// times exactly 1.1, so the float is used at its decimal value; float 1.1f is really
			// 1.10000002384…, which would add about 2.9×10^21.
			Assert.Equal (product, NewGeneralManager ().Multiply_BigIntergerAndFloat_ReturnBigInteger (new BigInteger (number), multiplier).ToString ());
		}

		[Theory]
		[InlineData ("4", "0.25")]
		[InlineData ("3", "0.3333333333333333333333333333")]
		[InlineData ("1000000000000000000000000000000", "0.000000000000000000000000000001")]
		public void BigNumberPowMinusOneIsTheReciprocalInPlainNotation (string number, string reciprocal)
		{
			// 1/3 comes out to 28 decimals and 10^-30 without an exponent. Convert.ToDecimal must
			// then parse the text without throwing.
			string text = new BigNumber (number).Pow (-1).ToFullString ();
			Assert.Equal (reciprocal, text);
			Convert.ToDecimal (text);
		}

		[Fact]
		public void BigNumberRatioFeedsConvertToDecimal ()
		{
			BigNumber left = new BigNumber ("750");
			BigNumber right = new BigNumber ("1000");
			// A ratio is taken as a times the reciprocal of b: 750 × 1000^-1 = 0.75.
			Assert.Equal (0.75m, Convert.ToDecimal ((left * right.Pow (-1)).ToFullString ()));
			Assert.Equal (1m / 3m, Convert.ToDecimal ((new BigNumber ("1") * new BigNumber ("3").Pow (-1)).ToFullString ()));
		}

		[Theory]
		[InlineData ("-12.50", "-12.5")]
		[InlineData ("12345678901234567890123456789012", "12345678901234567890123456780000")]
		public void BigNumberToFullStringIsPlainDecimal (string number, string plain)
		{
			// Trailing zeros are dropped. The 32-digit number keeps 28 significant digits,
			// truncated rather than rounded (…5678, not …5679), with the rest filled by zeros.
			Assert.Equal (plain, new BigNumber (number).ToFullString ());
		}

		[Fact]
		public void BigNumberTakesFloatsAtTheirDecimalValue ()
		{
			// Floats convert at their shortest decimal form: 0.7f gives "0.7", not 0.699999988…,
			// and 1e20f gives exactly 10^20.
			Assert.Equal ("0.7", ((BigNumber)0.7f).ToFullString ());
			Assert.Equal ("0.00001", new BigNumber (0.00001f).ToFullString ());
			Assert.Equal ("100000000000000000000", new BigNumber (1e20f).ToFullString ());
		}

		[Fact]
		public void BigNumberMultipliesDividesAndComparesByValue ()
		{
			GeneralManager manager = NewGeneralManager ();
			// Floor rounds toward negative infinity: 0.5 gives 0 but -0.5 gives -1. The cases 0.1
			// × 250 = 25 and 200 / 2.5 = 80 come out exact.
			Assert.Equal ("25", manager.GetBigNumberFloorString ((BigNumber)0.1f * new BigNumber ("250")));
			Assert.Equal ("80", manager.GetBigNumberFloorString (new BigNumber ("200") / new BigNumber (2.5f)));
			Assert.Equal ("0", manager.GetBigNumberFloorString (new BigNumber ("5") * (BigNumber)0.1f));
			Assert.Equal ("-1", manager.GetBigNumberFloorString (new BigNumber ("-0.5")));
			// Equality is by value, so trailing zeros make no difference.
			Assert.True (new BigNumber ("100") == new BigNumber ("100.00"));
			Assert.True (new BigNumber ("100") != new BigNumber ("100.01"));
			BigNumber none = null;
			Assert.True (none == null);
			Assert.False (new BigNumber ("1") == null);
			Assert.True (new BigNumber ("0.001") > 0);
			// Compares against int 0, which holds for a small positive value and fails for zero
			// itself.
			Assert.False (new BigNumber ("0") > 0);
		}
	}
}
