// Stand-in for the framework namespace IXRIRIO.CoreObjects (the maker's library, not available here):
// the tree item and application info interfaces the host hands in, the action result types, the
// C printf formatter and the number parser that the module calls.
using System;
using System.Globalization;
using System.Text;

namespace IXRIRIO.CoreObjects
{
    /// <summary>
    /// One parameter as the host passes it to a function: its value as text, read and written as numbers too.
    /// </summary>
    public interface ITreeItem
    {
        string Value { get; set; }
        int intValue { get; set; }
        double doubleValue { get; set; }
        TParameterFlags parameterFlags { get; set; }
        string unit { get; }
        string defaultValue { get; }
    }

    /// <summary>
    /// What the host tells a function about itself; further objects are looked up by name.
    /// </summary>
    public interface IApplicationInfo
    {
        string language { get; }
        string applicationTitle { get; }
        object getAdditionalValue(string a_strName);
    }

    /// <summary>
    /// An operation the host runs later; the module only passes the list on.
    /// </summary>
    public interface IDelayedOperation
    {
    }

    [Flags]
    public enum TParameterFlags
    {
        PF_NONE = 0,
        PF_IS_MODIFYABLE = 1,
        PF_IS_HIDDEN = 2,
        PF_IS_MANDATORY = 4
    }

    /// <summary>
    /// Success or failure of an action function.
    /// </summary>
    public class CSimpleActionResult
    {
        private readonly bool m_bSuccess;

        private CSimpleActionResult(bool a_bSuccess)
        {
            m_bSuccess = a_bSuccess;
        }

        public static implicit operator CSimpleActionResult(bool a_bSuccess)
        {
            return new CSimpleActionResult(a_bSuccess);
        }

        public static implicit operator bool(CSimpleActionResult a_result)
        {
            return a_result.m_bSuccess;
        }

        public override string ToString()
        {
            return m_bSuccess.ToString();
        }
    }

    /// <summary>
    /// A display text with the index of the icon shown beside it (-1: none).
    /// </summary>
    public class TConvertInResult
    {
        public TConvertInResult(string a_strText)
        {
            text = a_strText;
        }

        public string text { get; private set; }

        public int iconIndex { get; set; }
    }

    /// <summary>
    /// Formats values as C's printf does, with the invariant culture: flags "-+ 0", width, precision and
    /// the conversions d i u f e g x X s c and %%.
    /// </summary>
    public static class CAnsiCFormatter
    {
        public static string formatString(string a_strFormat, object[] a_args)
        {
            StringBuilder sb = new StringBuilder();
            int nArg = 0;
            int i = 0;
            while (i < a_strFormat.Length)
            {
                char c = a_strFormat[i++];
                if (c != '%' || i >= a_strFormat.Length)
                {
                    sb.Append(c);
                    continue;
                }

                string strFlags = "";
                while (i < a_strFormat.Length && "-+ 0".IndexOf(a_strFormat[i]) >= 0)
                    strFlags += a_strFormat[i++];
                int nWidth = readNumber(a_strFormat, ref i);
                int nPrecision = -1;
                if (i < a_strFormat.Length && a_strFormat[i] == '.')
                {
                    i++;
                    nPrecision = Math.Max(readNumber(a_strFormat, ref i), 0);
                }
                // length modifiers change nothing here: every argument arrives as an object
                while (i < a_strFormat.Length && "hlL".IndexOf(a_strFormat[i]) >= 0)
                    i++;
                if (i >= a_strFormat.Length)
                    break;

                char cConversion = a_strFormat[i++];
                if (cConversion == '%')
                {
                    sb.Append('%');
                    continue;
                }
                object arg = nArg < a_args.Length ? a_args[nArg++] : null;
                sb.Append(pad(convert(cConversion, arg, strFlags, nPrecision), strFlags, nWidth, cConversion));
            }
            return sb.ToString();
        }

        private static int readNumber(string a_strFormat, ref int a_nIndex)
        {
            int nStart = a_nIndex;
            while (a_nIndex < a_strFormat.Length && char.IsDigit(a_strFormat[a_nIndex]))
                a_nIndex++;
            return a_nIndex > nStart ? int.Parse(a_strFormat.Substring(nStart, a_nIndex - nStart), CultureInfo.InvariantCulture) : -1;
        }

        private static string convert(char a_cConversion, object a_arg, string a_strFlags, int a_nPrecision)
        {
            switch (a_cConversion)
            {
                case 'd':
                case 'i':
                    return formatInteger(truncate(a_arg), a_strFlags, a_nPrecision);
                case 'u':
                    return formatInteger((long)unchecked((uint)truncate(a_arg)), a_strFlags, a_nPrecision);
                case 'x':
                case 'X':
                    string strHex = unchecked((uint)truncate(a_arg)).ToString(a_cConversion.ToString(), CultureInfo.InvariantCulture);
                    return a_nPrecision > strHex.Length ? strHex.PadLeft(a_nPrecision, '0') : strHex;
                case 'f':
                case 'F':
                case 'e':
                case 'E':
                case 'g':
                case 'G':
                    return formatDouble(Convert.ToDouble(a_arg, CultureInfo.InvariantCulture), char.ToLowerInvariant(a_cConversion), char.IsUpper(a_cConversion), a_strFlags, a_nPrecision < 0 ? 6 : a_nPrecision);
                case 'c':
                    return a_arg is string ? ((string)a_arg).Substring(0, 1) : ((char)Convert.ToInt32(a_arg, CultureInfo.InvariantCulture)).ToString();
                case 's':
                    string strText = Convert.ToString(a_arg, CultureInfo.InvariantCulture) ?? "(null)";
                    return a_nPrecision >= 0 && a_nPrecision < strText.Length ? strText.Substring(0, a_nPrecision) : strText;
                default:
                    return "%" + a_cConversion;
            }
        }

        private static long truncate(object a_arg)
        {
            return Convert.ToInt64(Math.Truncate(Convert.ToDouble(a_arg, CultureInfo.InvariantCulture)));
        }

        private static string formatInteger(long a_nValue, string a_strFlags, int a_nPrecision)
        {
            string strDigits = Math.Abs((decimal)a_nValue).ToString(CultureInfo.InvariantCulture);
            if (a_nPrecision > strDigits.Length)
                strDigits = strDigits.PadLeft(a_nPrecision, '0');
            return signPrefix(a_nValue < 0, a_strFlags) + strDigits;
        }

        private static string signPrefix(bool a_bNegative, string a_strFlags)
        {
            if (a_bNegative)
                return "-";
            if (a_strFlags.Contains('+'))
                return "+";
            return a_strFlags.Contains(' ') ? " " : "";
        }

        private static string formatDouble(double a_fValue, char a_cConversion, bool a_bUpper, string a_strFlags, int a_nPrecision)
        {
            bool bNegative = a_fValue < 0 || (a_fValue == 0 && double.IsNegative(a_fValue));
            double fAbs = Math.Abs(a_fValue);
            string strBody;
            if (double.IsNaN(a_fValue))
                strBody = "nan";
            else if (double.IsInfinity(a_fValue))
                strBody = "inf";
            else if (a_cConversion == 'f')
                strBody = fAbs.ToString("F" + a_nPrecision, CultureInfo.InvariantCulture);
            else if (a_cConversion == 'e')
                strBody = exponential(fAbs, a_nPrecision);
            else
            {
                // %g: the shorter of %e and %f with the precision as significant digits, trailing zeros dropped
                int nPrecision = a_nPrecision == 0 ? 1 : a_nPrecision;
                string strExp = exponential(fAbs, nPrecision - 1);
                int nExponent = int.Parse(strExp.Substring(strExp.IndexOf('e') + 1), CultureInfo.InvariantCulture);
                if (nExponent < -4 || nExponent >= nPrecision)
                    strBody = trimZeros(strExp.Substring(0, strExp.IndexOf('e'))) + strExp.Substring(strExp.IndexOf('e'));
                else
                    strBody = trimZeros(fAbs.ToString("F" + (nPrecision - 1 - nExponent), CultureInfo.InvariantCulture));
            }
            if (a_bUpper)
                strBody = strBody.ToUpperInvariant();
            return signPrefix(bNegative && !double.IsNaN(a_fValue), a_strFlags) + strBody;
        }

        private static string exponential(double a_fAbs, int a_nPrecision)
        {
            // "e+00" writes at least two exponent digits, as C does
            return a_fAbs.ToString((a_nPrecision == 0 ? "0" : "0." + new string('0', a_nPrecision)) + "e+00", CultureInfo.InvariantCulture);
        }

        private static string trimZeros(string a_strNumber)
        {
            return a_strNumber.Contains('.') ? a_strNumber.TrimEnd('0').TrimEnd('.') : a_strNumber;
        }

        private static string pad(string a_strText, string a_strFlags, int a_nWidth, char a_cConversion)
        {
            if (a_strText.Length >= a_nWidth)
                return a_strText;
            if (a_strFlags.Contains('-'))
                return a_strText.PadRight(a_nWidth);
            bool bNumeric = "diufFeEgGxX".IndexOf(a_cConversion) >= 0;
            if (a_strFlags.Contains('0') && bNumeric && !a_strText.EndsWith("inf") && !a_strText.EndsWith("nan"))
            {
                int nSign = (a_strText.Length > 0 && "+- ".IndexOf(a_strText[0]) >= 0) ? 1 : 0;
                return a_strText.Substring(0, nSign) + a_strText.Substring(nSign).PadLeft(a_nWidth - nSign, '0');
            }
            return a_strText.PadLeft(a_nWidth);
        }
    }

    /// <summary>
    /// Number parsing with the invariant culture; a comma is taken as the decimal separator too.
    /// </summary>
    public static class CMathHelper
    {
        public static bool tryParseDouble(string a_strText, out double a_fValue)
        {
            return double.TryParse((a_strText ?? "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out a_fValue);
        }

        public static bool tryParseInt(string a_strText, out int a_nValue)
        {
            return int.TryParse(a_strText, NumberStyles.Integer, CultureInfo.InvariantCulture, out a_nValue);
        }
    }
}
