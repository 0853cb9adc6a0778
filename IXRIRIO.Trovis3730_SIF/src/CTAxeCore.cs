/*
 * Formats axis numbers: values from the format-string path come back with the literal prefix "t +
 * ", while fixed-format values use invariant culture, so their decimal separator is always a
 * period.
 */
using System.Globalization;
using IXRIRIO.IGfWPF;
using IXRIRIO.CoreObjects;

namespace IXRIRIO.Trovis3730_SIF
{
	class CTAxeCore : CAxeCore
	{
		public CTAxeCore() {}

		public CTAxeCore(CAxeCore a_AxeCoreToClone) : base(a_AxeCoreToClone) { }
		public override string getNumberStringWithFormat(double a_fValue, string a_strFormat)
		{
			return "t + " + base.getNumberStringWithFormat(a_fValue, a_strFormat);
		}
		public override string getFixedFormatNumber(double a_fValue, string a_strFixedFormat)
		{
			return a_fValue.ToString(a_strFixedFormat, CultureInfo.InvariantCulture);
		}
	}
}
