/*
 * Computes limits for input fields from other tree items and returns them as strings formatted
 * with "r" in the invariant culture, so the decimal separator is a point in any culture. Most
 * methods shift a value by a margin of 20 or 25 and clamp it. WRangeStart and WRangeEnd return a
 * range text "a..b", and oneDecimalPlace truncates the margin used by the two percent methods.
 */
using System.Collections.Generic;
using IXRIRIO.CoreObjects;
using System.Globalization;

namespace IXRIRIO.Trovis3730_TV4

{
    public class CRange
    {
        public static string MAX_BLOCKIERSTELLUNG(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            double fMaxXRange = a_data[0].doubleValue;
            // Example: item 0 = 80 and item 1 = 50 give 40.
            return (a_data[1].doubleValue * (fMaxXRange / 100)).ToString("r", CultureInfo.InvariantCulture);
        }


        
        
        public static string MAX_WSTART(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            // Example: 60 gives 35; 110 would give 85 and is clamped to 75.
            double fXStart = a_data[0].doubleValue - 25;
            if (fXStart > 75)
            {
                fXStart = 75;
            }
            return (fXStart).ToString("r", CultureInfo.InvariantCulture);
        }

        public static string MIN_WENDE(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            // Example: 40 gives 65; the clamp to 25 applies only to inputs below 0.
            double fXStart = a_data[0].doubleValue + 25;
            if (fXStart < 25)
            {
                fXStart = 25;
            }
            return (fXStart).ToString("r", CultureInfo.InvariantCulture);
        }

        public static string MAX_XRangeAnfang(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            double fXEnd = a_data[0].doubleValue;
            double XEnd;
            // The input is capped at 100 before 20 is subtracted, so 150 gives 80.
            if (fXEnd > 100)
            {
                XEnd = 100;
            }
            else
            {
                XEnd = fXEnd;
            }
            return (XEnd - 20).ToString("r", CultureInfo.InvariantCulture);
        }

        public static string MIN_XRangeEnde(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            double fXStart = a_data[0].doubleValue;
            double XStart;
            // The input is capped at 80 before 20 is added, so 90 gives 100.
            if (fXStart > 80)
            {
                XStart = 80;
            }
            else
            {
                XStart = fXStart;
            }
            return (XStart + 20).ToString("r", CultureInfo.InvariantCulture);
        }

        public static string MAX_XRangeStartPercent(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            double Wxx = a_data[0].doubleValue;
            double QmaxFNRV = a_data[1].doubleValue;
            int CmBd = a_data[2].intValue;
            double NRPressure = a_data[3].doubleValue;
            int indexSelectedNominalRangeUnit = a_data[4].intValue;

            // The second test is not an else, so unit index 1 replaces the 100 even for size code
            // 0; the min method below uses else-if instead.
            if (CmBd == 0) //falls Baugröße 25, 65 oder 130 verwendet wird
            {
                QmaxFNRV = 100;
            }
            if (indexSelectedNominalRangeUnit == 1)
            {
                QmaxFNRV = NRPressure;
            }
            if (Wxx > QmaxFNRV && CmBd != 0)
            {
                QmaxFNRV = 100;
            }


            double range = QmaxFNRV * 20 / 100;
            // Example: Wxx 50 with QmaxFNRV 100 gives 50 - 20 = 30; Wxx 10 gives -10, which is
            // raised to 0.
            double result = Wxx - oneDecimalPlace(range);
            if (result < 0.0)
            {
                result = 0.0;
            }
            return (result).ToString("r", CultureInfo.InvariantCulture);
        }

        public static string MIN_XRangeEndPercent(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            double WxE = a_data[0].doubleValue;
            double QmaxFNRV = a_data[1].doubleValue;
            int CmBd = a_data[2].intValue;
            double NRPressure = a_data[3].doubleValue;
            int indexSelectedNominalRangeUnit = a_data[4].intValue;
            double checkHigh = a_data[5].doubleValue;


            if (CmBd == 0) //falls Baugröße 25, 65 oder 130 verwendet wird
            {
                QmaxFNRV = 100;
            }
            else if (indexSelectedNominalRangeUnit == 1)
            {
                QmaxFNRV = NRPressure;
            }

            // This test compares checkHigh with QmaxFNRV, while the max method above compares Wxx.
            if (checkHigh > QmaxFNRV && CmBd != 0)
            {
                QmaxFNRV = 100;
            }


            double range = QmaxFNRV * 20 / 100;
            double result = WxE + oneDecimalPlace(range);

            // Only for size code 0 is an overshoot clamped to checkHigh.
            if (result > checkHigh && CmBd == 0)
            {
                result = checkHigh;
            }
            return (result).ToString("r", CultureInfo.InvariantCulture);
        }

        public static string MAX_XRangeEnd(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            int valveSize = a_data[0].intValue;
            double favoredNominalRangeValue = a_data[1].doubleValue;
            double nominalRangeValue = a_data[2].doubleValue;
            int discType = a_data[3].intValue;
            double checkHigh = a_data[4].doubleValue;
            double rueckgabe;

            // discType 0 gives 100; otherwise size 1 takes nominalRangeValue and any other size
            // the favoured value, and a checkHigh above that value lifts it to 100.
            if (discType == 0)
            {
                rueckgabe = 100;
            }
            else
            {
                if (valveSize != 1)
                {
                    rueckgabe = favoredNominalRangeValue;
                }
                else
                {
                    rueckgabe = nominalRangeValue;
                }
            }
            if (checkHigh > rueckgabe && discType != 0)
            {
                rueckgabe = 100;
            }
            return rueckgabe.ToString("r", CultureInfo.InvariantCulture);
        }

        public static string WRangeStart(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            double valveMoldingType = a_data[0].doubleValue;
            double signalRange = a_data[1].doubleValue;

            double range;

            // The type is read as a double and compared exactly with 0 and 1; any other value
            // throws. Example: type 0 with signalRange 100 gives "0.0..80".
            if (valveMoldingType == 0)
            {
                range = 20; 
                return "0.0.." + (signalRange - range).ToString("r", CultureInfo.InvariantCulture);
                
            }
            else
            {
                if (valveMoldingType == 1)
                {
                    range = 4;
                    return "4.0.." + (signalRange - range).ToString("r", CultureInfo.InvariantCulture);
                }
                else
                {
                    throw new System.ArgumentException("Invalid argument value!");
                }
            }
        }

        public static string WRangeEnd(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            double valveMoldingType = a_data[0].doubleValue;
            double signalRange = a_data[1].doubleValue;

            double range;

            if (valveMoldingType == 0)
            {
                range = 20;
                // Example: type 1 with signalRange 12 gives "16..20.0", because "r" prints 16 with
                // no decimals.
                return (signalRange + range).ToString("r", CultureInfo.InvariantCulture) + "..100.0";

            }
            else
            {
                if (valveMoldingType == 1) 
                {
                    range = 4;
                    return (signalRange + range).ToString("r", CultureInfo.InvariantCulture) + "..20.0";
                }
                else
                {
                    throw new System.ArgumentException("Invalid argument value!");
                }
            }
        }

        /// <summary>
        /// The int cast truncates toward zero, so 2.57 gives 2.5 and -2.57 gives -2.5.
        /// </summary>
        public static double oneDecimalPlace(double a_fNumber)
        {
            a_fNumber = a_fNumber * 10;
            return (int)a_fNumber / 10.0;
        }
    }
}
