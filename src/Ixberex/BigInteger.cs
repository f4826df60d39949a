/*
 * Wraps System.Numerics.BigInteger in an immutable reference type: each operator unwraps its
 * operands, computes on the wrapped values and wraps the result in a new instance, and longs
 * convert implicitly, so an expression like x * 50 works.
 */
namespace Ixberex
{
    /// <summary>
    /// A whole number of any size (money, power), over System.Numerics.BigInteger. A class, so
    /// an unset one is null; it has no == of its own.
    /// </summary>
    public class BigInteger
    {
        private readonly System.Numerics.BigInteger m_Value;

        /// <summary>
        /// Leaves the value at zero.
        /// </summary>
        public BigInteger()
        {
        }

        public BigInteger(string value)
        {
            // Parse throws on text that is not a whole number, such as "1.5".
            m_Value = System.Numerics.BigInteger.Parse(value);
        }

        public BigInteger(long value)
        {
            m_Value = value;
        }

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public static implicit operator BigInteger(long value)
        {
            return new BigInteger(value);
        }

        public static long ToInt64(BigInteger value)
        {
            // The explicit cast throws OverflowException when the value is outside the long range.
            return (long)value.m_Value;
        }

        /// <summary>
        /// A null operand throws NullReferenceException, here and in each operator below.
        /// </summary>
        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value + b.m_Value);
        }

        public static BigInteger operator -(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value - b.m_Value);
        }

        public static BigInteger operator -(BigInteger a)
        {
            return new BigInteger(-a.m_Value);
        }

        public static BigInteger operator *(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value * b.m_Value);
        }

        public static BigInteger operator /(BigInteger a, BigInteger b)
        {
            // Whole-number division truncating toward zero: 7 / 2 is 3, -7 / 2 is -3; a zero
            // divisor throws DivideByZeroException.
            return new BigInteger(a.m_Value / b.m_Value);
        }

        public static BigInteger operator ^(BigInteger a, BigInteger b)
        {
            // Bitwise XOR of the two values, not a power: 2 ^ 3 gives 1.
            return new BigInteger(a.m_Value ^ b.m_Value);
        }

        public static bool operator <(BigInteger a, BigInteger b)
        {
            return a.m_Value < b.m_Value;
        }

        public static bool operator >(BigInteger a, BigInteger b)
        {
            return a.m_Value > b.m_Value;
        }

        public static bool operator <=(BigInteger a, BigInteger b)
        {
            return a.m_Value <= b.m_Value;
        }

        public static bool operator >=(BigInteger a, BigInteger b)
        {
            return a.m_Value >= b.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }
}
