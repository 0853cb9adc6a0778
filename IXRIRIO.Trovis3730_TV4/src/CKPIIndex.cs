/*
 * Computes four figures from tree-item parameters: an air consumption, an electric energy
 * consumption, an energy-saving potential and a throttle capacity. Each static action reads its
 * inputs by fixed index from a_params and uses -1 as its error marker. Unless the operating mode's
 * user level is 2, it then writes either the number or the text "Fehler, siehe Tooltip" into fixed
 * output items. At user level 2 each output item is assigned its own value, so what is stored
 * stays as it was. Every method returns true through the implicit conversion to
 * CSimpleActionResult.
 */
using System;
using System.Collections.Generic;
using IXRIRIO.CoreObjects;
using IXRIRIO.TV4Interfaces;

namespace IXRIRIO.Trovis3730_TV4
{
    public class CKPIIndex
    {
        /// <summary>
        /// Needs at least 21 items: 0–12 are weights paired with the x positions below, 13 and 14
        /// are pressures divided by 1000, 15 is Kvs, 16 is NR, 17 is density and 18 a completeness
        /// flag. Item 19 gets the density-scaled result and item 20 gets the raw sum.
        /// </summary>
        public static CSimpleActionResult calculateAirConsumption(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            double[] dX = new double[13];
            for (int i = 0; i < 13; i++) { dX[i] = a_params[i].doubleValue; }
            double dP1 = a_params[13].doubleValue / 1000;
            double dP2 = a_params[14].doubleValue / 1000;
            double dKvs = a_params[15].doubleValue;
            double dNR = a_params[16].doubleValue;
            double dDensity = a_params[17].doubleValue;
            int generalSpecsCompleteAirConsumption = a_params[18].intValue;

            double average_velocity_of_medium = 1.2761547572048952;
            double factor_for_converting_P1 = 10000.00;
            double factor_for_converting_Kvs = 1000.00;

            // Thirteen x positions matched by index with dX, so both arrays must keep the same
            // length, because the sum loop indexes xArray by dX's index.
            double[] xArray = { 0.01, 0.035, 0.075, 0.15, 0.25, 0.35, 0.45, 0.55, 0.65, 0.75, 0.85, 0.95, 1 };

            // Breakpoints for NR, matched by index with the next array; a hit within ±0.001 takes
            // the table value and a value between two breakpoints is interpolated linearly.
            double[] NR_der_Kvs_Konstanten = { 0.000000, 80, 120, 240, 350, 355, 700, 1000, 1400, 2800 };

            double[] NR_mal_Kvs_Konstanten = { 0, 0.000127, 0.0001, 0.000386, 0.000616, 0.0008, 0.00245, 0.0036, 0.00574, 0.02 };

            double air_consumption;
            double air_consumption_KG;
            double Konstante_Gleichung;
            double NR_mal_Kvs_Wert = 0;

            // Factor shared by every term of the sum; with dP2 equal to dP1 it is 0 while (dP1 +
            // 1.0132)/(dP2 - dP1) becomes infinite, their product is NaN and the sum turns into
            // -1.
            Konstante_Gleichung = 0.5 * average_velocity_of_medium * (dP2 - dP1) * (dKvs / factor_for_converting_Kvs) * (dNR / factor_for_converting_P1);

            // The i + 1 lookups cannot run past the table: for the last entry (2800) every dNR in
            // (2799.999, 2800.001) takes the exact-hit branch, and for any other dNR the test dNR
            // > 2800 fails before NR_der_Kvs_Konstanten[i + 1] is read. A negative NR matches
            // nothing, so the value stays 0.
            for (int i = 0; i < NR_der_Kvs_Konstanten.Length; i++)
            {
                // Values from 2800.001 on match no breakpoint, so NR_mal_Kvs_Wert stays 0 and the
                // range check further down reports an error.
                if (dNR < 2800.001)
                {

                    if (dNR < NR_der_Kvs_Konstanten[i] + 0.001 && dNR > NR_der_Kvs_Konstanten[i] - 0.001)
                    {
                        // NR 1400 is handled separately: the value is 0.0047 when Kvs is 120
                        // (±0.001) and otherwise 0.00574, the table entry for 1400.
                        if (dNR < 1400.001 && dNR > 1399.999)
                        {
                            if (dKvs < 120.001 && dKvs > 119.999)
                            {
                                NR_mal_Kvs_Wert = 0.0047;
                            }

                            else
                            {
                                NR_mal_Kvs_Wert = 0.00574;
                            }
                        }
                        else
                        {
                            NR_mal_Kvs_Wert = NR_mal_Kvs_Konstanten[i];
                        }
                    }

                    else if (dNR > NR_der_Kvs_Konstanten[i] && dNR < NR_der_Kvs_Konstanten[i + 1])
                    {
                        double m;
                        if (double.IsNaN((NR_mal_Kvs_Konstanten[i + 1] - NR_mal_Kvs_Konstanten[i]) / (NR_der_Kvs_Konstanten[i + 1] - NR_der_Kvs_Konstanten[i])))
                        { m = 1; }
                        else
                        { m = (NR_mal_Kvs_Konstanten[i + 1] - NR_mal_Kvs_Konstanten[i]) / (NR_der_Kvs_Konstanten[i + 1] - NR_der_Kvs_Konstanten[i]); }

                        double b = NR_mal_Kvs_Konstanten[i] - (m * NR_der_Kvs_Konstanten[i]);

                        NR_mal_Kvs_Wert = m * dNR + b;
                    }

                }
            }

            double summStufeli = 0;

            for (int i = 0; i < dX.Length; i++)
            {
                // The NaN test and the sum on the next branch compute the same expression, so any
                // change must be made to both. A NaN term sets the sum to -1, which the check
                // below reports as an error.
                if (double.IsNaN(Konstante_Gleichung * (xArray[i] + (NR_mal_Kvs_Wert / ((dKvs / factor_for_converting_Kvs) * (dNR / factor_for_converting_P1))) + ((dP1 + 1.0132) / (dP2 - dP1))) * xArray[i] * dX[i]))
                {
                    summStufeli = -1;
                }
                else
                {
                    summStufeli = summStufeli + Konstante_Gleichung * (xArray[i] + (NR_mal_Kvs_Wert / ((dKvs / factor_for_converting_Kvs) * (dNR / factor_for_converting_P1))) + ((dP1 + 1.0132) / (dP2 - dP1))) * xArray[i] * dX[i];
                }
            }

            air_consumption_KG = 0;
            air_consumption = 0;

            // dNR, dP1 and dP2 must be positive, the completeness flag nonzero, NR must lie in the
            // table range and the sum must not be the -1 marker; failing any of these puts -1 into
            // both outputs.
            if (dNR > 0 && dP1 > 0 && dP2 > 0 && generalSpecsCompleteAirConsumption != 0 && dNR < 2800.001 && summStufeli != -1)
            {
                // Example: a sum of 1 with density 1 gives 1 * 0.27 * 1000 / 1.293, about 208.8.
                air_consumption_KG = summStufeli / dDensity * 0.27 * 1000 / 1.293;
                air_consumption = summStufeli;
            }
            else
            {
                air_consumption_KG = -1;
                air_consumption = -1;
            }

            int customerroleindex = ((IOperatingMode)a_info.getAdditionalValue("OperatingMode")).getUserLevel();
            if (customerroleindex == 2) //CR_SERVICE
            {
                a_params[19].doubleValue = a_params[19].doubleValue;
            }
            else
            {
                // -1 is matched within ±0.001 instead of by equality, so any computed value in
                // that band is also shown as the error text.
                if (air_consumption_KG > -1.001 && air_consumption_KG < -0.999) //wenn Fehler (bei -1)
                {
                    a_params[19].Value = "Fehler, siehe Tooltip";
                    a_params[20].Value = "Fehler, siehe Tooltip";
                    
                }
                else
                {
                    a_params[19].doubleValue = air_consumption_KG;
                    a_params[20].doubleValue = air_consumption;   
                }
                
            }
            return true;
        }

        /// <summary>
        /// Calculates nothing: at user level 2 it assigns item 0 its own value, at any other level
        /// it leaves item 0 untouched.
        /// </summary>
        public static CSimpleActionResult calculateAirConsumptionKG(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            int customerroleindex = ((IOperatingMode)a_info.getAdditionalValue("OperatingMode")).getUserLevel();
            if (customerroleindex == 2) //CR_SERVICE
            {
                a_params[0].doubleValue = a_params[0].doubleValue;
            }

            return true;

        }

        /// <summary>
        /// Item 0 is divided by 3600 and multiplied by 99.6e-6 (3600 gives 99.6e-6). A zero in item
        /// 2 makes the result -1, and item 1 receives the value or the error text.
        /// </summary>
        public static CSimpleActionResult calculateElectricEnergyConsumption(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            double positioningSpeed = a_params[0].doubleValue;
            int generalSpecsComplete = a_params[2].intValue;

            double dElectricEnergyConsumption = 99.6e-6 * (positioningSpeed / 3600);
            if (generalSpecsComplete == 0) { dElectricEnergyConsumption = -1; }

            int customerroleindex = ((IOperatingMode)a_info.getAdditionalValue("OperatingMode")).getUserLevel();
            if (customerroleindex == 2) //CR_SERVICE
            {
                a_params[1].doubleValue = a_params[1].doubleValue;
            }
            else
            {
                if (dElectricEnergyConsumption > -1.001 && dElectricEnergyConsumption < -0.999) //wenn Fehler (bei -1)
                {
                    a_params[1].Value = "Fehler, siehe Tooltip";
                    
                }
                else
                { 
                    a_params[1].doubleValue = dElectricEnergyConsumption;
                }
                
            }

            return true; // return as a simple action result.
        }


        /// <summary>
        /// Needs items 0–30: item 0 must be 1, items 9–30 are 22 characteristic points and item 7
        /// receives the result.
        /// </summary>
        public static CSimpleActionResult calculateEnergySavingPotential(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            int characteristicSelection = a_params[0].intValue;
            int valveSize = a_params[1].intValue;
            double actioningRange = a_params[2].doubleValue;
            double P1min = a_params[3].doubleValue;
            double P1max = a_params[4].doubleValue;
            int valveType = a_params[5].intValue;
            int inletOutletPosition = a_params[6].intValue;
            int generalSpecsComplete = a_params[8].intValue;

            // CharacteristicData eines KHV der Charakteristik eins aufwärts übergeben.
            double xEnd;
            double[] CharacteristicData = new double[22];
            for (int i = 0; i < 22; i++)
            {
                CharacteristicData[i] = a_params[i + 9].doubleValue;
            }

            // X Ende berechnen
            xEnd = 0;
            // xEnd is taken from the last non-zero point, at (i*5 - 2.5)/100. Example: i = 10
            // gives 0.475. For i = 0 the value is -0.025, and with no non-zero point it stays 0.
            for (int i = 0; i < 22; i++)
            {
                if (CharacteristicData[i] > 0)
                {
                    xEnd = (i * 5 - 2.5) / 100;
                    // The last point (i = 21) gives 1.025, which is clipped to 1.
                    if (xEnd > 1) { xEnd = 1; }
                }
            }

            //Enddruck am Stellungsregler berechnen in Abhängigkeit vom Stellungsreglertypen.
            double p2max;
            // Listed types use the fourth power of xEnd, all others the square.
            if (valveType == 1 | valveType == 2 | valveType == 4 | valveType == 6 | valveType == 8)
            {
                // Example: xEnd 0.5 and actioningRange 2 give p2max 0.125 here and 0.5 in the
                // square branch.
                p2max = Math.Pow(xEnd, 4) * actioningRange;
            }
            else
            {
                p2max = Math.Pow(xEnd, 2) * actioningRange;
            }

            // Differenzdruck am Stellungsregler.
            double DeltaP = 0;
            if (inletOutletPosition == 0)
            {
                DeltaP = P1min;
            }
            else
            {
                DeltaP = P1max;
            }

            // Druck auf der hohen Druckseite vom 21 Bar bzw. 1 Bar (Ladedruck) anpassen
            DeltaP = DeltaP + 1.0132;

            // Energie Einsparungs potential berechnen
            double EinspPot = 0;
            if (valveSize == 0)
            {
                // Example: xEnd 0.5 on a square type gives p2max = 0.25 * actioningRange and
                // EinspPot 75, which the cap below cuts to 70.
                EinspPot = (1 - (p2max / actioningRange)) * 100;
            }
            else if (valveSize == 1 | valveSize == 2)
            {
                EinspPot =
                    (1 - Math.Log10(1 - (p2max / (DeltaP - actioningRange + p2max))) / Math.Log10(1 - (actioningRange / DeltaP))) * 100;
            }
            else
            {
                EinspPot = -1;
            }
            // The cap comes before the error check, so a -1 set there is not changed by it.
            if (EinspPot > 70) { EinspPot = 70; }

            // Absicherung gegen Division durch null und Null-Ergebnisse
            if (generalSpecsComplete == 0 | actioningRange == 0 | !(characteristicSelection == 1) | double.IsNaN(EinspPot)) 
            { 
                EinspPot = -1;
            }
            
  
            int customerroleindex = ((IOperatingMode)a_info.getAdditionalValue("OperatingMode")).getUserLevel();
            if (customerroleindex == 2) //CR_SERVICE
            {
                a_params[7].doubleValue = a_params[7].doubleValue;
            }
            else
            {
                if (EinspPot > -1.001 && EinspPot < -0.999) //wenn Fehler (bei -1)
                {
                    a_params[7].Value = "Fehler, siehe Tooltip";
                    
                }
                else
                {
                    a_params[7].doubleValue = EinspPot;
                }
                
            }

            return true; // return as a simple action result.
        }


        /// <summary>
        /// Reads items 0–9 and 11 and writes the result or error text to item 10; a valveType other
        /// than 1, a kvUnit of 0 or a knownValues outside 0 and 1 gives -1.
        /// </summary>
        public static CSimpleActionResult calculateThrottleCapacity(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            int characteristicSelection = a_params[0].intValue;
            double positioningSpeed = a_params[1].doubleValue;
            double P1max = a_params[2].doubleValue;
            int valveType = a_params[3].intValue;
            int inletOutletPosition = a_params[4].intValue;
            double P1min = a_params[5].doubleValue;
            double P1 = a_params[6].doubleValue;
            double dPressureReference = a_params[7].doubleValue;
            double Kappa = a_params[8].doubleValue;
            int knownValues = a_params[9].intValue;
            int kvUnit = a_params [11].intValue;
            double dMCap=0;
            double xcrit=0;

           // Einheiten umrechnen
            positioningSpeed = positioningSpeed * 1.0 / 3600;
            P1max = P1max * (100000);          // Druck in bar*100000 = Pa

            // Berechnung xcrit und Kappaprime
            double K2 = 0;
            if (knownValues == 0)
            {
                K2 = 0.69; // Kennwert for ideal converging nozzles
            }
            else if (knownValues == 1)
            {
                K2 = 0.54;
            }
            else { dMCap = -1; } // falls weder 0 noch 1 (keine Eingabe): Fehler!

            // This check comes after the K2 choice, so it gives -1 even when K2 was set.
            if (valveType != 1)
            {
                dMCap = -1;
            }

            // Differenzdruck am Ventil wählen in Abhängigkeit von Anbaulage (einfach oder doppelt parallel) und Druckseite [bar]
            double dP = 0;
            if (inletOutletPosition == 0)
            {
                dP = P1min;
            }
            else
            {
                dP = P1;
            }

            // Druck auf der hohen Druckseite von 21 Bar bzw. 1 Bar (Ladedruck) anpassen
            dP = (dP + 1.0132) * 100000;


            double dqmKonstante = dP * positioningSpeed;


            if (kvUnit == 0) { dMCap = -1; }


            // dMCap is still 0 here unless one of the checks above set the -1 marker.
            if (dMCap != -1)
            {
                // Drosselkapazität: Massenstrom in hubabhängig charakteristischem Verhältnis
                if (characteristicSelection == 0) // linear
                {
                    // Example: 3600 per hour (1 per second) and P1max 5 bar (500000 Pa) give 500.
                    dMCap = 0.001 * positioningSpeed * P1max;
                }
                else // equal percentage
                {
                    // xcrit für alle Potenzkennlinien aus linearem xcrit (Mediumsdichte pro Wasserdampfdichte)
                    // gilt für base = 2,4,6,8,10,16!
                    double Kappaprime = Kappa / (Kappa - 1) *
                                        (K2 * Kappa * 0.442 / (1.4 *
                                                               Math.Pow(0.31 + 0.122 * Kappa, 2)));
                    // Example: Kappa 1.4 with K2 0.69 gives Kappaprime of about 4.62 and xcrit of
                    // about 0.57.
                    xcrit = 1 - Math.Pow((2 / (Kappa + 1)), Kappaprime);
                    // Drosselkapazität
                    if (double.IsNaN(dqmKonstante * (dP / dPressureReference) * (Kappa / (Kappa + 1)) * (Math.Log10(1 - P1max / dP) / Math.Log10(1 - xcrit)) * 0.001))
                    { dMCap = -1; }
                    else
                    {
                       dMCap = dqmKonstante * (dP / dPressureReference) * (Kappa / (Kappa + 1)) * (Math.Log10(1 - P1max / dP) / Math.Log10(1 - xcrit)) * 0.001;
                    }
                }
            }

            int customerroleindex = ((IOperatingMode)a_info.getAdditionalValue("OperatingMode")).getUserLevel();
            if (customerroleindex == 2) //CR_SERVICE
            { 
                a_params[10].doubleValue = a_params[10].doubleValue;
            } 
            else { 
            // The same ±0.001 band as the other methods decides between error text and number.
            if (dMCap > -1.001 && dMCap < -0.999) //wenn Fehler (bei -1)
                {
                    a_params[10].Value = "Fehler, siehe Tooltip";
                
                }
                else
                {
                    a_params[10].doubleValue = dMCap;
                }
            }

            return true; // return as a simple action result.
        }
    }
}
