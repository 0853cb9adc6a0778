/*
 * Computes diagnostic scores from status values and measurements held in a positional parameter
 * list. The small validate helpers each turn one status code or measurement into points. The four
 * calculate actions add those points into a factor capped at 100 and write it back to a fixed
 * index of the same list. Each calculate action uses the same gate: a major version below 400
 * gives a fixed 0.2, a digital flag of 1 enables the summed score, and anything else gives 0.3.
 * SizingInfo compares the current sizing parameters with their defaults and writes three indicator
 * values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using IXRIRIO.CoreObjects;

namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// All members are static and keep no state between calls.
    /// </summary>
    public class CDiagInfo
    {
        /// <summary>
        /// Maps codes 0 to 3 to falling points 20, 15, 10 and 5; any other code, negative ones
        /// included, scores nothing.
        /// </summary>
        public static int validateKP(int a_nKP)
        {
            int returnValue = 0;
            switch (a_nKP)
            {
                case 0: returnValue = 20; break;
                case 1: returnValue = 15; break;
                case 2: returnValue = 10; break;
                case 3: returnValue = 5;  break;
                default: returnValue = 0; break;
            }
            return returnValue;
        }

        /// <summary>
        /// Scores only once the elapsed time exceeds 10 days (864000 seconds). The codes are paired
        /// symmetrically: 1 and 12 give 20, 2 and 11 give 12, and 3 and 10 give 4.
        /// </summary>
        public static int validateSetpointDeviation(int a_nEMid, double a_fTimeSinceStart)
        {
            int returnValue = 0;
            if (a_fTimeSinceStart > 10 * 24 * 3600)
            {
                switch (a_nEMid)
                {
                    case 1:  returnValue = 20; break;
                    case 2:  returnValue = 12; break;
                    case 3:  returnValue = 4;  break;
                    case 10: returnValue = 4;  break;
                    case 11: returnValue = 12; break;
                    case 12: returnValue = 20; break;
                    default: returnValue = 0; break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// A friction change status strictly between 0 and 255 scores the maximum of 40 at once.
        /// Otherwise the score depends on how far the dynamic friction deviates from the reference.
        /// </summary>
        public static double validateOnlineFriction(double a_fMidHystReference, double a_fMidDynamicFriction, double a_fMinRefHyst, double a_fMaxRefHyst, double a_fFrictionChange)
        {
            if (a_fFrictionChange > 0 && a_fFrictionChange < 255)
                return 40;

            double fAbsDeviation = Math.Abs(a_fMidDynamicFriction - a_fMidHystReference);
            // Expresses the deviation as a percentage of the reference; reference 20 and dynamic
            // friction 30 give 10 absolute and 50 percent. A reference of 0 makes the percentage
            // infinite, which ends at the 40 cap once the absolute deviation exceeds 3. When both
            // values are 0 the result is NaN, which scores 0.
            double fHysteresisDeviation = fAbsDeviation / a_fMidHystReference * 100;

            // All three conditions must hold: more than 5 percent, more than 3 absolute, and the
            // percentage outside the min..max range. With the example above and a range of 10 to
            // 40, 50 * 0.3 gives 15.
            if (fHysteresisDeviation > 5 && fAbsDeviation > 3 && (a_fMinRefHyst > fHysteresisDeviation || a_fMaxRefHyst < fHysteresisDeviation))
            {
                fHysteresisDeviation *= 0.3;

                if (fHysteresisDeviation > 40.0)
                {
                    fHysteresisDeviation = 40.0;
                }
            }
            else
            {
                fHysteresisDeviation = 0.0;
            }

            return fHysteresisDeviation;
        }

        /// <summary>
        /// Codes 1, 4, 8 and 16 give 30, and codes 2 and 32 give 50; any other value, including
        /// sums such as 3, scores 0.
        /// </summary>
        public static int validateAirPressureError(int a_nAirPressure)
        {
            int returnValue = 0;
            switch (a_nAirPressure)
            {
                case 1: returnValue = 30; break;
                case 2: returnValue = 50; break;
                case 4: returnValue = 30; break;
                case 8: returnValue = 30; break;
                case 16: returnValue = 30; break;
                case 32: returnValue = 50; break;
                default: returnValue = 0; break;
            }
            return returnValue;
        }

        /// <summary>
        /// 0 and 255 count as no status, and any value from 1 to 254 adds 20; validateStatus30
        /// applies the same rule with 30.
        /// </summary>
        public static int validateStatus20(int a_nStatusValue)
        {
            if (a_nStatusValue > 0 && a_nStatusValue < 255)
                return 20;
            return 0;
        }

        public static int validateStatus30(int a_nStatusValue)
        {
            if (a_nStatusValue > 0 && a_nStatusValue < 255)
                return 30;
            return 0;
        }

        /// <summary>
        /// Generic form of the two helpers above: validateStatus(7, 40) gives 40, while
        /// validateStatus(255, 40) and validateStatus(-1, 40) give 0.
        /// </summary>
        public static int validateStatus(int a_nStatusValue, int a_nFactor)
        {
            if (a_nStatusValue > 0 && a_nStatusValue < 255)
                return a_nFactor;
            return 0;
        }

        /// <summary>
        /// Sums points from the KP code, hysteresis reference, setpoint deviation and online
        /// friction into index 7. It also sets index 6 to 1 exactly when friction contributed.
        /// </summary>
        public static CSimpleActionResult calculateDPFactor(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            // Items are read by fixed index, not in list order: 10 is read before 8 and 9, and 6
            // and 7 are outputs.
            int majorVersionNumber = a_params[0].intValue; //CCommon::MajorVersionNumber()
            int nPS2IsDigital = a_params[1].intValue;//CCommon::PS2IsDigital()
            int tetKindOfPS2 = a_params[2].intValue;//CCommon::TetKindPS2()
            double fHystReference = a_params[3].doubleValue; //CCommon::HysteresisReference() 
            int tetNormalizedMid = a_params[4].intValue; //CCommon::getTetMid()
            double fMiddleDynamicFriction = a_params[5].doubleValue; //CTrovisConst_Trovis3760::TD_DIAGNOSE_MiddleDynamicFriction()
            double fSetpointTime = a_params[10].doubleValue; //CCommon::SetpointTime()
            double fMinRefHyst = a_params[8].doubleValue; //CCommon::DynRefHystMin()
            double fMaxRefHyst = a_params[9].doubleValue; //CCommon::DynRefHystMax()
            double fFrictionChange = a_params[11].doubleValue; //CCommon::FrictionChange()

            double dPFactor = 0.0;

            if (majorVersionNumber < 400)
            {
                dPFactor = 0.2;
            }
            else if (nPS2IsDigital == 1)
            {
                dPFactor += validateKP(tetKindOfPS2);

                // Adds 40 percent of a hysteresis reference above 8, capped at 30 from a reference
                // of 75 on; a reference of 50 adds 20.
                if (fHystReference > 8)
                {
                    double temp = fHystReference * 0.4;
                    if (temp > 30)
                        dPFactor += 30;
                    else
                        dPFactor += temp;
                }

                // Example on this path: KP code 1 (15) + reference 50 (20) + code 2 after 10 days
                // (12) + no friction gives 47.
                dPFactor += validateSetpointDeviation(tetNormalizedMid, fSetpointTime );

                double friction = validateOnlineFriction(fHystReference, fMiddleDynamicFriction, fMinRefHyst, fMaxRefHyst, fFrictionChange);
                dPFactor += friction;

                // The friction flag is written only on the digital path; the other paths leave
                // index 6 as it was.
                if (friction > 0)
                    a_params[6].intValue = 1;
                else
                    a_params[6].intValue = 0;

            }
            else
            {
                dPFactor = 0.3;
            }
            // The cap is applied on every path, but only the summed path can exceed 100.
            if (dPFactor > 100.0)
                dPFactor = 100.0;

            a_params[7].doubleValue = dPFactor;

            return true;
        }


        /// <summary>
        /// Sums friction, stuck, stroke loss, stroke window and hysteresis status points into index
        /// 8.
        /// </summary>
        public static CSimpleActionResult calculateVEFactor(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            int majorVersionNumber = a_params[0].intValue; //CCommon::MajorVersionNumber()
            int nPS2IsDigital = a_params[1].intValue;//CCommon::PS2IsDigital()
            double fHystReference = a_params[2].doubleValue; //CCommon::HysteresisReference() 
            double fMiddleDynamicFriction = a_params[3].doubleValue; //CTrovisConst_Trovis3760::TD_DIAGNOSE_MiddleDynamicFriction()
            int valveHasStuckType = a_params[4].intValue; //CCommon::ValveHasStuckType(0)
            int valveHasStrokeLoss = a_params[5].intValue; //CCommon::ValveHasStrokeLoss(0)
            int valveHasStrokeLossLimit = a_params[6].intValue; //CCommon::ValveHasStrokeLossLimit(0)
            int stickStrokeLossLimitValue = a_params[7].intValue; //CCommon::getStickStrokeLossLimitValue(0)
            // Indices 9 and 10 are read before 13, 11 and 12, and index 8 is the output.
            double fMinRefHyst = a_params[9].doubleValue; //CCommon::DynRefHystMin()
            double fMaxRefHyst = a_params[10].doubleValue; //CCommon::DynRefHystMax()
            double fFrictionChange = a_params[13].doubleValue; //CCommon::FrictionChange()
            int hubDynFenster = a_params[11].intValue; //CCommon::HubDynWindow()
            int stickHyst = a_params[12].intValue; //CCommon::getStickHyst()

            double dVEFactor = 0.0;

            if (majorVersionNumber < 400)
            {
                dVEFactor = 0.2;
            }
            else if (nPS2IsDigital == 1)
            {
                double friction = validateOnlineFriction(fHystReference, fMiddleDynamicFriction, fMinRefHyst, fMaxRefHyst, fFrictionChange);
                if (friction != 0)
                    dVEFactor += friction;

                dVEFactor += validateStatus(valveHasStuckType, 40);

                dVEFactor += validateStatus20(valveHasStrokeLoss);

                dVEFactor += validateStatus20(valveHasStrokeLossLimit);

                // A stroke loss limit value above 70 adds 40 percent of itself, so 71 adds 28.4; a
                // value of 70 or less adds nothing.
                if (stickStrokeLossLimitValue > 70)
                    dVEFactor += stickStrokeLossLimitValue * 0.40;

                dVEFactor += validateStatus(hubDynFenster, 40);

                dVEFactor += validateStatus30(stickHyst);
            }
            else
            {
                dVEFactor = 0.3;
            }

            // Several 40-point statuses together can pass 100, so the sum is capped.
            if (dVEFactor > 100.0)
                dVEFactor = 100.0;

            a_params[8].doubleValue = dVEFactor;

            return true;
        }

        /// <summary>
        /// Sums hysteresis, stuck and air pressure points into index 5.
        /// </summary>
        public static CSimpleActionResult calculateANFactor(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            int majorVersionNumber = a_params[0].intValue; //CCommon::MajorVersionNumber()
            int nPS2IsDigital = a_params[1].intValue;//CCommon::PS2IsDigital()
            double fHystReference = a_params[2].doubleValue; //CCommon::HysteresisReference() 
            int valveHasStuckType = a_params[3].intValue; //CCommon::ValveHasStuckType(0)
            int airPressureError = a_params[4].intValue;

            double anFactor = 0.0;


            if (majorVersionNumber < 400)
            {
                anFactor = 0.2;
            }
            else if (nPS2IsDigital == 1)
            {
                // Adds half of a reference above 10, capped at 50 from a reference of 100 on; a
                // reference of 30 adds 15.
                if (fHystReference > 10)
                {
                    double temp = fHystReference * 0.5;
                    if (temp > 50)
                        anFactor += 50;
                    else
                        anFactor += temp;
                }

                anFactor += validateStatus(valveHasStuckType, 50);

                anFactor += validateAirPressureError(airPressureError);
            }
            else
            {
                anFactor = 0.3;
            }

            if (anFactor > 100.0)
                anFactor = 100.0;
            a_params[5].doubleValue = anFactor;

            return true;
        }

        /// <summary>
        /// Sums setpoint, air pressure, trend, stroke limit, temperature, supply, travel sensor,
        /// battery and parameter-range points into index 22. Index 4 is not read.
        /// </summary>
        public static CSimpleActionResult calculateSTRFactor(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            double strFactor = 0.0;
            int majorVersionNumber = a_params[0].intValue;//CCommon::MajorVersionNumber()
            int nPS2IsDigital = a_params[1].intValue;//CCommon::PS2IsDigital()
            int tetNormalizedMid = a_params[2].intValue; //CCommon::getTetMid()
            int airPressureError = a_params[3].intValue; //CCommon::getAirPressureError(0)
            double fTrendSlopeMWSensorItf = a_params[5].doubleValue; //CCommon::TrendSlopeMWSensorItf(0)
            double fTrendSlopeITF_Ref = a_params[6].doubleValue; //CCommon::TrendSlopeITF_Ref(0)
            double fAbsoluterTrendvergleich = a_params[7].doubleValue; //CCommon::AbsoluterTrendvergleich(0)
            int valveHasStrokeLimit = a_params[8].intValue; //CCommon::ValveHasStrokeLimit(0)
            int internalStrokeLimitState = a_params[9].intValue; //CCommon::InternalStrokeLimitState(0)
            int chipTemperature = a_params[10].intValue; //CCommon::getChipTemperature(0)
            int actuatorTemperature = a_params[11].intValue; //CCommon::getModuleTemperature(0)
            int supply = a_params[12].intValue; //CCommon::getModuleTemperatureSignOfLife(0)
            int yMax = a_params[13].intValue; //CCommon::getYmaxSignOfLife(0)
            int yMin = a_params[14].intValue; //CCommon::getYminSignOfLife(0)
            int travelSensorLTolerance = a_params[15].intValue; //CCommon::getTravelSensorSideLTolerance(0)
            int travelSensorLSupply = a_params[16].intValue; //CCommon::getTravelSensorSideLSupply(0)
            int travelSensorLTemperature = a_params[17].intValue; //CCommon::getTravelSensorSideLTemperature(0)
            int travelSensorRTolerance = a_params[18].intValue; //CCommon::getTravelSensorSideRTolerance(0)
            int travelSensorRSupply = a_params[19].intValue; //CCommon::getTravelSensorSideRSupply(0)
            int travelSensorRTemperature = a_params[20].intValue; //CCommon::getTravelSensorSideRTemperature(0)
            int batteryOverVoltage = a_params[21].intValue; //CCommon::BatteryOverVoltage()
            double fSetpointTime = a_params[23].doubleValue; //CCommon::SetpointTime()
            int protectedParameterRangeIsModified = a_params[24].intValue;

            if (majorVersionNumber < 400)
            {
                strFactor = 0.2;
            }
            else if (nPS2IsDigital == 1)
            {
                strFactor += validateSetpointDeviation(tetNormalizedMid,fSetpointTime);

                strFactor += validateAirPressureError(airPressureError);

                strFactor += 0;

                // Trend points grow linearly once the deviation exceeds 3; a deviation of 6 with a
                // comparison value of 60 adds 3. A comparison value of 0 gives infinity, which the
                // final cap turns into 100.
                double fTrendDeviation = Math.Abs(fTrendSlopeMWSensorItf - fTrendSlopeITF_Ref);

                if (fTrendDeviation > 3)
                    strFactor += 30.0 / fAbsoluterTrendvergleich * fTrendDeviation;

                // An active stroke limit status alone adds 100, which by itself reaches the cap.
                strFactor += validateStatus(valveHasStrokeLimit, 100);

                int waitForMsp = validateStatus30(internalStrokeLimitState);
                strFactor += waitForMsp;

                strFactor += validateStatus30(chipTemperature);

                strFactor += validateStatus30(actuatorTemperature);

                strFactor += validateStatus30(supply);

                strFactor += validateStatus30(yMax);

                strFactor += validateStatus30(yMin);

                strFactor += validateStatus30(travelSensorLTolerance);

                strFactor += validateStatus30(travelSensorLSupply);

                strFactor += validateStatus30(travelSensorLTemperature);

                strFactor += validateStatus30(travelSensorRTolerance);

                strFactor += validateStatus30(travelSensorRSupply);

                strFactor += validateStatus30(travelSensorRTemperature);

                strFactor += validateStatus20(batteryOverVoltage);

                strFactor += validateStatus(protectedParameterRangeIsModified, 50);
            }
            else
            {
                strFactor = 0.3;
            }

            // Over a dozen 30-point statuses are summed on this path, so the cap is often what
            // limits the result.
            if (strFactor > 100.0)
                strFactor = 100.0;

            a_params[22].doubleValue = strFactor;

            return true;
        }

        /// <summary>
        /// Compares the current start and end parameters (indices 8 and 9) with their defaults and
        /// with the nominal sizes (indices 2 and 3), writing indicators to indices 4, 5 and 6. All
        /// three stay 0 when both parameters equal their defaults.
        /// </summary>
        public static CSimpleActionResult SizingInfo(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            double fDN = a_params[2].doubleValue;
            double fDNSizing = a_params[3].doubleValue;
            int nInitialized = a_params[7].intValue;
            // Defaults are stored as text; commas are turned into points so that both "1,5" and
            // "1.5" parse. Non-numeric text makes double.Parse throw.
            double fParameterPStart = double.Parse(a_params[8].defaultValue.Replace(',', '.'), CultureInfo.InvariantCulture);
            double fParameterPEnd = double.Parse(a_params[9].defaultValue.Replace(',', '.'), CultureInfo.InvariantCulture);
            
            int nIndPStart = 0;
            int nIndPEnd = 0;
            int nIndDN = 0;

            // Both sizes are divided by 1000 before comparison, so a size of 50 becomes 0.05,
            // while the start and end parameters are used as they are.
            fDN = fDN / 1000;
            fDNSizing = fDNSizing / 1000;

            //differenz
            double fDifference = Math.Abs(a_params[8].doubleValue - a_params[9].doubleValue);

            //differenz
            double fDifferenceSizing = Math.Abs(fDN - fDNSizing);

            // status   0 undefined
            //          1 mismatch
            //          2 ok

            if (nInitialized == 1)
            {
                // A deviation beyond 1e-8 in either parameter counts as a change; this tolerance
                // replaces an exact floating-point comparison.
                if (a_params[8].doubleValue > fParameterPStart + 0.00000001 || a_params[8].doubleValue < fParameterPStart - 0.00000001 || a_params[9].doubleValue > fParameterPEnd + 0.00000001 || a_params[9].doubleValue < fParameterPEnd - 0.00000001)
                {
                    // The start indicator is 1 when 80 percent of the start parameter minus 0.04
                    // exceeds the scaled size, and 2 when 120 percent plus 0.04 falls below it.
                    // For example, start 0.2 with size 0.05 gives 0.12 > 0.05, so the indicator is
                    // 1.
                    if (a_params[8].doubleValue * 0.8 - 0.04 > fDN)
                        nIndPStart = 1;
                    if (a_params[8].doubleValue * 1.2 + 0.04 < fDN)
                        nIndPStart = 2;

                    // The end indicator applies the same 80/120 percent band to the parameter
                    // difference, compared against the difference of the scaled sizes.
                    if (fDifference * 0.8 - 0.04 > fDifferenceSizing)
                        nIndPEnd = 1;
                    if (fDifference * 1.2 + 0.04 < fDifferenceSizing)
                        nIndPEnd = 2;

                    // When both scaled sizes are near zero, the size indicator becomes -1 and the
                    // other two indicators are reset.
                    if (fDN < 0.0001 && fDNSizing < 0.0001)
                    {
                        nIndDN = -1;
                        nIndPEnd = 0;
                        nIndPStart = 0;
                    }
                }
            }
            else
            {
                // When not initialized, only the end indicator is marked, with -1.
                nIndPEnd = -1;
                nIndPStart = 0;
                nIndDN = 0;
            }
            // The indicators are stored as doubles even though they are whole numbers.
            a_params[4].doubleValue = nIndPStart;
            a_params[5].doubleValue = nIndDN;
            a_params[6].doubleValue = nIndPEnd;

            return true;
        }
    } // End class CDiagInfo
} // End namespace IXRIRIO.Trovis3730_TV4
