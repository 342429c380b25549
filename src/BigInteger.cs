using System.Globalization;

namespace IronGiant
{
	// Whole number of any size, kept by System.Numerics.BigInteger. A class, so fields may hold null;
	// serializable, so Unity gives a serialized field of this type a zero value.
	[System.Serializable]
	public class BigInteger
	{
		System.Numerics.BigInteger value;

		public BigInteger ()
		{
		}

		BigInteger (System.Numerics.BigInteger number)
		{
			value = number;
		}

		// Plain decimal digits with an optional leading '-'.
		public BigInteger (string number)
		{
			value = System.Numerics.BigInteger.Parse (number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}

		public BigInteger (int number)
		{
			value = number;
		}

		public BigInteger (long number)
		{
			value = number;
		}

		public static implicit operator BigInteger (int number)
		{
			return new BigInteger (number);
		}

		public bool IsNegative {
			get { return value.Sign < 0; }
		}

		public int CompareTo (BigInteger other)
		{
			return value.CompareTo (other.value);
		}

		public static BigInteger operator + (BigInteger a, BigInteger b)
		{
			return new BigInteger (a.value + b.value);
		}

		public static BigInteger operator - (BigInteger a, BigInteger b)
		{
			return new BigInteger (a.value - b.value);
		}

		public static BigInteger operator * (BigInteger a, BigInteger b)
		{
			return new BigInteger (a.value * b.value);
		}

		// Truncates toward zero.
		public static BigInteger operator / (BigInteger a, BigInteger b)
		{
			return new BigInteger (a.value / b.value);
		}

		public static bool operator < (BigInteger a, BigInteger b)
		{
			return a.value < b.value;
		}

		public static bool operator > (BigInteger a, BigInteger b)
		{
			return a.value > b.value;
		}

		public static bool operator <= (BigInteger a, BigInteger b)
		{
			return a.value <= b.value;
		}

		public static bool operator >= (BigInteger a, BigInteger b)
		{
			return a.value >= b.value;
		}

		// By value; null equals only null.
		public static bool operator == (BigInteger a, BigInteger b)
		{
			if ((object)a == null || (object)b == null)
				return (object)a == (object)b;
			return a.value == b.value;
		}

		public static bool operator != (BigInteger a, BigInteger b)
		{
			return !(a == b);
		}

		public override bool Equals (object obj)
		{
			BigInteger other = obj as BigInteger;
			return (object)other != null && value == other.value;
		}

		public override int GetHashCode ()
		{
			return value.GetHashCode ();
		}

		// Plain decimal digits, as the constructor reads them back.
		public override string ToString ()
		{
			return value.ToString (CultureInfo.InvariantCulture);
		}
	}
}
