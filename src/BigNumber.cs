using System.Globalization;

namespace BigNumbers
{
	// Decimal number of any size: mantissa × 10^exponent. A class, so fields may hold null.
	public class BigNumber
	{
		System.Numerics.BigInteger mantissa;
		int exponent;

		BigNumber (System.Numerics.BigInteger mantissa, int exponent)
		{
			this.mantissa = mantissa;
			this.exponent = exponent;
		}

		// Plain decimal notation ("-12.5"), or the exponent form float.ToString ("R") gives ("1E-05").
		public BigNumber (string number)
		{
			int e = number.IndexOfAny (new char[] { 'E', 'e' });
			if (e >= 0) {
				exponent = int.Parse (number.Substring (e + 1), CultureInfo.InvariantCulture);
				number = number.Substring (0, e);
			}
			int point = number.IndexOf ('.');
			if (point >= 0) {
				exponent -= number.Length - point - 1;
				number = number.Remove (point, 1);
			}
			mantissa = System.Numerics.BigInteger.Parse (number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}

		// Through the float's shortest decimal string, so 0.7f is exactly 0.7.
		public BigNumber (float number) : this (number.ToString ("R", CultureInfo.InvariantCulture))
		{
		}

		public static explicit operator BigNumber (float number)
		{
			return new BigNumber (number);
		}

		public static BigNumber operator * (BigNumber a, BigNumber b)
		{
			return new BigNumber (a.mantissa * b.mantissa, a.exponent + b.exponent);
		}

		// Truncated to at least 30 significant digits.
		public static BigNumber operator / (BigNumber a, BigNumber b)
		{
			int shift = 30 + b.mantissa.ToString ().Length;
			return new BigNumber (a.mantissa * System.Numerics.BigInteger.Pow (10, shift) / b.mantissa, a.exponent - b.exponent - shift);
		}

		static int Compare (BigNumber a, BigNumber b)
		{
			int e = System.Math.Min (a.exponent, b.exponent);
			return (a.mantissa * System.Numerics.BigInteger.Pow (10, a.exponent - e)).CompareTo (b.mantissa * System.Numerics.BigInteger.Pow (10, b.exponent - e));
		}

		public static bool operator > (BigNumber a, int b)
		{
			return Compare (a, new BigNumber (b, 0)) > 0;
		}

		public static bool operator < (BigNumber a, int b)
		{
			return Compare (a, new BigNumber (b, 0)) < 0;
		}

		// By value; null equals only null.
		public static bool operator == (BigNumber a, BigNumber b)
		{
			if ((object)a == null || (object)b == null)
				return (object)a == (object)b;
			return Compare (a, b) == 0;
		}

		public static bool operator != (BigNumber a, BigNumber b)
		{
			return !(a == b);
		}

		// Called with -1 for the reciprocal.
		public BigNumber Pow (int power)
		{
			BigNumber result = new BigNumber (System.Numerics.BigInteger.One, 0);
			for (int i = 0; i < System.Math.Abs (power); i++)
				result = result * this;
			return power < 0 ? new BigNumber (System.Numerics.BigInteger.One, 0) / result : result;
		}

		// The largest whole number not above this one.
		public System.Numerics.BigInteger Floor ()
		{
			if (exponent >= 0)
				return mantissa * System.Numerics.BigInteger.Pow (10, exponent);
			System.Numerics.BigInteger remainder;
			System.Numerics.BigInteger quotient = System.Numerics.BigInteger.DivRem (mantissa, System.Numerics.BigInteger.Pow (10, -exponent), out remainder);
			return remainder.Sign < 0 ? quotient - 1 : quotient;
		}

		// Plain notation without exponent ("0.25", "1500"), cut to 28 significant digits so that
		// System.Convert.ToDecimal reads it.
		public string ToFullString ()
		{
			System.Numerics.BigInteger m = System.Numerics.BigInteger.Abs (mantissa);
			int e = exponent;
			int extra = m.ToString ().Length - 28;
			if (extra > 0) {
				m /= System.Numerics.BigInteger.Pow (10, extra);
				e += extra;
			}
			while (!m.IsZero && m % 10 == 0) {
				m /= 10;
				e++;
			}
			string sign = mantissa.Sign < 0 ? "-" : "";
			string digits = m.ToString ();
			if (e >= 0)
				return sign + digits + new string ('0', e);
			digits = digits.PadLeft (1 - e, '0');
			return sign + digits.Insert (digits.Length + e, ".");
		}
	}
}
