/*
 * Converts parameter values between raw device form and display text. Each conversion reads its
 * inputs from a positional list of tree items in a fixed order, advancing an index as it goes.
 * Most conversions come in ToProcessed/ToRaw pairs: the processed side formats its result with
 * CAnsiCFormatter, and the raw side mostly returns invariant-culture numbers. ConvertVersion
 * instead normalizes two version codes and passes the firmware-dependent settings through
 * CFirmwareConverter. It then writes the converted settings back into the same list through
 * setConvertParameter. The private percent/absolute helpers serve only the travel-range pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


using System.Collections;

using IXRIRIO.Trovis3730_TV4;
using IXRIRIO.CoreObjects;
using System.Security.Cryptography;
using System.Resources;

namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// Every member is static, so calls share nothing except the item list passed in.
    /// </summary>
    public class CConvert
    {
        /// <summary>
        /// Turns a scaled value into display text plus an icon index. The value is formatted first,
        /// then the mappings are scanned; the first mapping whose value equals the first input item
        /// replaces the text and selects an icon. With no match, the formatted text is kept and the
        /// icon index stays -1.
        /// </summary>
        public static TConvertInResult ConvertValueExIconDiagToProcessed(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            int nParam = 0;
            double fScaleAktuell = a_data[nParam++].doubleValue;
            int nIconIndex = -1;
            string sOriginalValue = a_data[nParam++].Value;
            double fValueParam = a_data[nParam++].doubleValue;
            int nUseUnicode = a_data[nParam++].intValue;
            int nAnzmk = a_data[nParam++].intValue;

            // The formatter receives the product of value and scale, not the value itself.
            string sValue = CAnsiCFormatter.formatString(sOriginalValue, new object[] { fValueParam * fScaleAktuell });

            for (int nCurrentIndex = 1; nCurrentIndex <= nAnzmk; ++nCurrentIndex)
            {
                double fmk = a_data[nParam++].doubleValue;
                string smk = a_data[nParam++].Value;
                int nIco = a_data[nParam++].intValue;

                // The comparison uses exact floating-point equality with no tolerance, so a key
                // that differs only by rounding never matches.
                if (fScaleAktuell == fmk)
                {
                    switch (nIco)
                    {
                        // Code 0 yields icon 0 or 1 depending on the mode. Mode 0 picks icon 0
                        // only for a mapping value of 0; any other mode picks icon 0 only for a
                        // mapping value of 1.
                        case 0:
                            if (nUseUnicode == 0)
                            {
                                if (fmk == 0) // alle Bits aus
                                {
                                    nIconIndex = 0;
                                    sValue = smk;
                                }
                                else
                                {
                                    nIconIndex = 1;
                                    sValue = smk;
                                }
                            }
                            else
                            {
                                if (fmk == 1)
                                {
                                    nIconIndex = 0;
                                    sValue = smk;
                                }
                                else
                                {
                                    nIconIndex = 1;
                                    sValue = smk;
                                }
                            }
                            break;
                        // Codes 1 and 2 share icon 2, codes 3, 4, 7 and 255 map to 3, 6, 4 and 7,
                        // and every other code, negative ones included, maps to 5.
                        case 1:
                            nIconIndex = 2;
                            sValue = smk;
                            break;
                        case 2:
                            nIconIndex = 2;
                            sValue = smk;
                            break;
                        case 3:
                            nIconIndex = 3;
                            sValue = smk;
                            break;
                        case 4:
                            nIconIndex = 6;
                            sValue = smk;
                            break;
                        case 7:
                            nIconIndex = 4;
                            sValue = smk;
                            break;
                        case 255:
                            nIconIndex = 7;
                            sValue = smk;
                            break;
                        default:
                            nIconIndex = 5;
                            sValue = smk;
                            break;
                    }; // End switch

                    // Mode 2 with a mapping value of 2 overrides the switch. A non-negative icon
                    // code becomes the icon index directly, so code 9 gives icon 9 instead of 5; a
                    // negative code keeps the switch's choice.
                    if (nUseUnicode == 2 && fmk == 2)
                    {
                        if (nIco >= 0)
                        {
                            sValue = smk;
                            nIconIndex = nIco;
                        }
                        else
                        {
                            sValue = smk;
                        }
                    }
                    // Stops at the first matching mapping, so later mappings with the same value
                    // are ignored.
                    break;
                }
            }; // End for

            return new TConvertInResult(sValue) { iconIndex = nIconIndex };
        } // End function

        // Konvertieren der Darstellung Wert anzeigen mit Grafiksymbol 
        // (unter Verwendung von skaliertem Datentag sowie Wertmappings) von vorverarbeiteter in rohe Darstellung
        public static string ConvertValueExIconDiagToRaw(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            // Input layout as in the processed direction: view text, format (skipped),
            // scale, unicode mode (skipped), count, then three items per mapping.
            int nParam = 0;
            string sViewValue = a_data[nParam++].Value;

            nParam++; // sOriginalValue
            double fScaleAktuell = a_data[nParam++].doubleValue;
            nParam++; // nUseUnicode
            int nAnzmk = a_data[nParam++].intValue;

            // A zero scale cannot be inverted, so null is returned instead of dividing.
            if (fScaleAktuell == 0d)
                return null;

            double fParamValue = 0d;

            // The parsed number is divided by the scale; for example, view text "6" with scale 0.5
            // gives 12.
            CMathHelper.tryParseDouble(sViewValue, out fParamValue);
            fParamValue /= fScaleAktuell;

            for (int nCurrentIndex = 1; nCurrentIndex <= nAnzmk; ++nCurrentIndex)
            {
                double fmk = a_data[nParam++].doubleValue;
                string smk = a_data[nParam++].Value;
                nParam++; // nIco


                // A view text equal to a mapping text replaces the parsed number with that
                // mapping's value, unscaled. The loop has no break, so the last equal text wins.
                if (sViewValue == smk)
                    fParamValue = fmk;
            }

            // Invariant culture keeps the decimal point independent of the user's locale.
            return fParamValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Drops the fractional part of the first item with Math.Floor before formatting it with
        /// the second item; 7.9 becomes 7 and -0.5 becomes -1.
        /// </summary>
        public static string ConvertValueHideDeviceFailureToProcessed(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            int nParam = 0;
            double fAbsDeviation = a_data[nParam++].doubleValue;
            string mvIn = a_data[nParam++].Value;

            return CAnsiCFormatter.formatString(mvIn, new object[] { Math.Floor(fAbsDeviation) });
        }

        /// <summary>
        /// Passes the first item's text through unchanged; no inverse arithmetic is applied.
        /// </summary>
        public static string ConvertValueHideDeviceFailureToRaw(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            return a_data[0].Value;
        }

        /// <summary>
        /// Applies factor and offset, then clamps to the limits. For example, raw 10, factor 2 and
        /// offset 1 give 21, and a maximum of 20 reduces that to 20.
        /// </summary>
        public static string ConvertValueWithLimitsToProcessed(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            int nParam = 0;
            double fRawValue = a_data[nParam++].doubleValue; //Rohwert
            string sMv = a_data[nParam++].Value; //Format
            double fFaktor = a_data[nParam++].doubleValue; //Kalibrierfaktor
            double fFakMin = a_data[nParam++].doubleValue; //Minimalbegrenzung
            double fFakMax = a_data[nParam++].doubleValue; //Maximalbegrenzung
            double fOffset = a_data[nParam++].doubleValue; //Offset

            fRawValue = (fRawValue * fFaktor) + fOffset;

            // The minimum is applied before the maximum, so whenever the minimum exceeds the
            // maximum the result is always the maximum.
            if (fRawValue < fFakMin)
                fRawValue = fFakMin;

            if (fRawValue > fFakMax)
                fRawValue = fFakMax;

            return CAnsiCFormatter.formatString(sMv, new object[] { fRawValue }); 
        }

        /// <summary>
        /// Inverts the processed formula without clamping; 21 with offset 1 and factor 2 gives 10.
        /// A clamped display value therefore does not map back to the raw value that produced it.
        /// </summary>
        public static string ConvertValueWithLimitsToRaw(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            int nParam = 0;
            double fViewValue = a_data[nParam++].doubleValue;
            nParam++; // string sMv
            double fFaktor = a_data[nParam++].doubleValue;
            nParam++; // fFakMin
            nParam++; // fFakMax
            double fOffset = a_data[nParam++].doubleValue;

            // A zero factor has no inverse, so null is returned.
            if (fFaktor == 0d)
                return null;

            fViewValue = (fViewValue - fOffset) / fFaktor;
            return fViewValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Migrates firmware-dependent settings between two device versions. Both version codes are
        /// normalized and reduced to a firmware number, the settings are converted by
        /// CFirmwareConverter, and the results are written back into the item positions they came
        /// from.
        /// </summary>
        public static CSimpleActionResult ConvertVersion(IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo, IList<IDelayedOperation> a_delayedOperations)
        {
            int nParamIndex = 0;

            // Short codes found in the table below are replaced by nine-digit codes; any other
            // value passes through unchanged. No replacement target is itself a key, so at most
            // one rule fires.
            int nOldVersion = a_params[nParamIndex++].intValue;
            if (nOldVersion == 200)
                nOldVersion = 201100000;
            if (nOldVersion == 202)
                nOldVersion = 201200000;
            if (nOldVersion == 2030)
                nOldVersion = 201300000;
            if (nOldVersion == 2031)
                nOldVersion = 201300001;
            if (nOldVersion == 2040)
                nOldVersion = 201400000;
            if (nOldVersion == 2041)
                nOldVersion = 201400001;
            if (nOldVersion == 300)
                nOldVersion = 301100000;
            if (nOldVersion == 302)
                nOldVersion = 301200000;
            if (nOldVersion == 3030)
                nOldVersion = 301300000;
            if (nOldVersion == 3031)
                nOldVersion = 301300001;
            if (nOldVersion == 3040)
                nOldVersion = 301400000;
            if (nOldVersion == 3041)
                nOldVersion = 301400001;
            if (nOldVersion == 5040)
                nOldVersion = 501401200;
            if (nOldVersion == 5041)
                nOldVersion = 501401201;
            if (nOldVersion == 630001000)
                nOldVersion = 401431000;
            if (nOldVersion == 630001001)
                nOldVersion = 401431001;

            // The new version goes through the same table as the old one; changing one block
            // without the other would make the two codes disagree.
            int nNewVersion = a_params[nParamIndex++].intValue;
            if (nNewVersion == 200)
                nNewVersion = 201100000;
            if (nNewVersion == 202)
                nNewVersion = 201200000;
            if (nNewVersion == 2030)
                nNewVersion = 201300000;
            if (nNewVersion == 2031)
                nNewVersion = 201300001;
            if (nNewVersion == 2040)
                nNewVersion = 201400000;
            if (nNewVersion == 2041)
                nNewVersion = 201400001;
            if (nNewVersion == 300)
                nNewVersion = 301100000;
            if (nNewVersion == 302)
                nNewVersion = 301200000;
            if (nNewVersion == 3030)
                nNewVersion = 301300000;
            if (nNewVersion == 3031)
                nNewVersion = 301300001;
            if (nNewVersion == 3040)
                nNewVersion = 301400000;
            if (nNewVersion == 3041)
                nNewVersion = 301400001;
            if (nNewVersion == 5040)
                nNewVersion = 501401200;
            if (nNewVersion == 5041)
                nNewVersion = 501401201;
            if (nNewVersion == 630001000)
                nNewVersion = 401431000;
            if (nNewVersion == 630001001)
                nNewVersion = 401431001;

            // Keeps three digits above the lowest four: 201400001 / 10000 = 20140, and 20140 %
            // 1000 = 140. Likewise, 401431000 gives 143.
            int firmwareOld = (nOldVersion / 10000) % 1000;
            int firmwareNew = (nNewVersion / 10000) % 1000;


            CFirmwareConverter fwConverter = new CFirmwareConverter(firmwareOld);
            // The settings follow the two version items in this fixed order, and the write-back
            // below uses the same order, so both sequences have to match.
            fwConverter.triggerAuswahl = a_params[nParamIndex++].intValue;
            fwConverter.wartezeitNachSprung = a_params[nParamIndex++].intValue;
            fwConverter.abtastzeitSprungPST = a_params[nParamIndex++].intValue;
            fwConverter.preTriggerZeit = a_params[nParamIndex++].intValue;
            fwConverter.abtastzeitDatenlogger = a_params[nParamIndex++].intValue;
            fwConverter.rampenzeitSteigend = a_params[nParamIndex++].intValue;
            fwConverter.rampenzeitFallend = a_params[nParamIndex++].intValue;
            fwConverter.nachlaufzeit = a_params[nParamIndex++].intValue;

            // The array length is read from the list and is followed by that many items; a
            // negative length makes the array allocation throw.
            int nStatusArrayLength = a_params[nParamIndex++].intValue;

            int[] statusValue = new int[nStatusArrayLength];

            for (int i = 0; i < nStatusArrayLength; i++)
                statusValue[i] = a_params[nParamIndex++].intValue;

            // The converter stores this array by reference, so its changes to the classifications
            // appear in statusValue when it is written back below.
            fwConverter.statusKlassifikationen = statusValue;


            // On failure nothing has been written back yet, and the exception message carries both
            // normalized codes.
            if (!fwConverter.convertToVersion(firmwareNew))
                throw new NotSupportedException("Unable to convert from Version " + nOldVersion.ToString() + " to Version " + nNewVersion.ToString() + "!");

            // Parameter schreiben: 
            nParamIndex = 2;
            // The index restarts at 2 so the two version items are left untouched.
            setConvertParameter(a_params, ref nParamIndex, fwConverter.triggerAuswahl);
            setConvertParameter(a_params, ref nParamIndex, fwConverter.wartezeitNachSprung);
            setConvertParameter(a_params, ref nParamIndex, fwConverter.abtastzeitSprungPST);
            setConvertParameter(a_params, ref nParamIndex, fwConverter.preTriggerZeit);
            setConvertParameter(a_params, ref nParamIndex, fwConverter.abtastzeitDatenlogger);
            setConvertParameter(a_params, ref nParamIndex, fwConverter.rampenzeitSteigend);
            setConvertParameter(a_params, ref nParamIndex, fwConverter.rampenzeitFallend);
            setConvertParameter(a_params, ref nParamIndex, fwConverter.nachlaufzeit);
            ++nParamIndex; // skip arraysize
            for (int i = 0; i < nStatusArrayLength; i++)
                setConvertParameter(a_params, ref nParamIndex, statusValue[i]);

            return true;
        }

        /// <summary>
        /// Converts a percentage of the travel range into an absolute value with one decimal; 50
        /// with a maximum of 200 gives 100.
        /// </summary>
        public static string ConvertXRangeToProcessed(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            int nParam = 0;
            double fValueNormPos = a_data[nParam++].doubleValue;
            double fParameterOhneEinheit = a_data[nParam++].doubleValue;
            double fValueToMC_Max = a_data[nParam++].doubleValue;
            double fValueFromMC_Max = a_data[nParam++].doubleValue;
            double _fValueToMC_MaxAbsolut = 0d;
            double _fValueNormPosAbs = 0D;

            // The unit flag selects the range end: exactly 1 uses the second maximum, and any
            // other value uses the first.
            if (fParameterOhneEinheit != 1d)
                _fValueToMC_MaxAbsolut = fValueToMC_Max;
            else
                _fValueToMC_MaxAbsolut = fValueFromMC_Max;

            _fValueNormPosAbs = ProzToAbs(fValueNormPos, 0d, _fValueToMC_MaxAbsolut);

            return CAnsiCFormatter.formatString("%5.1f", new object[] { _fValueNormPosAbs });
        }

        /// <summary>
        /// Inverts the processed direction, so 100 with a maximum of 200 gives 50. The result is
        /// returned as formatted text with one decimal, not as an invariant-culture number.
        /// </summary>
        public static string ConvertXRangeToRaw(IList<ITreeItem> a_data, IApplicationInfo a_info)
        {
            int nParam = 0;
            double fValueAbsolutePos = a_data[nParam++].doubleValue;
            double fParameterOhneEinheit = a_data[nParam++].doubleValue;
            double fValueToMC_Max = a_data[nParam++].doubleValue;
            double fValueFromMC_Max = a_data[nParam++].doubleValue;
            double _fValueToMC_MaxAbsolut = 0d;
            double _fValueNormPosAbs = 0D;

            if (fParameterOhneEinheit != 1d)
                _fValueToMC_MaxAbsolut = fValueToMC_Max;
            else
                _fValueToMC_MaxAbsolut = fValueFromMC_Max;

            // A zero maximum makes AbsToProz return the fixed value 99999999.99 instead of
            // dividing by zero.
            _fValueNormPosAbs = AbsToProz(fValueAbsolutePos, 0d, _fValueToMC_MaxAbsolut);

            return CAnsiCFormatter.formatString("%5.1f", new object[] { _fValueNormPosAbs });
        }

        /// <summary>
        /// Assigns only when the stored value differs, so unchanged items are never written. The
        /// index advances either way, keeping the write order aligned with the read order.
        /// </summary>
        private static void setConvertParameter(IList<ITreeItem> a_params, ref int a_nIndex, int a_nValue)
        {
            if (a_params[a_nIndex].intValue != a_nValue)
                a_params[a_nIndex].intValue = a_nValue;

            ++a_nIndex;
        }
        /// <summary>
        /// Maps abs from the absmin..absmax span onto 0..100 by dividing by one percent of the
        /// span; an empty span returns 99999999.99.
        /// </summary>
        private static double AbsToProz(double abs, double absmin, double absmax)
        {
            double spann = (absmax - absmin) / 100;

            if (spann != 0)
                return (abs - absmin) / spann;

            return 99999999.99d;
        }

        /// <summary>
        /// Inverse of AbsToProz: norm times one percent of the span, plus absmin. There is no range
        /// check, so 150 gives absmin plus 1.5 spans.
        /// </summary>
        private static double ProzToAbs(double norm, double absmin, double absmax)
        {
            return ((norm * ((absmax - absmin) / 100)) + absmin);
        }

    } // End class CConvert
} // End namespace IXRIRIO.Trovis3730_TV4
