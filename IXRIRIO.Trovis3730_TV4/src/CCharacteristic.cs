/*
 * Builds a 17-point piecewise-linear characteristic from a preset or user-supplied 11-point table
 * and writes its points back into the parameter list; it also computes scaled limit values for the
 * same codes. ExtendedCharacteristic runs the pipeline in order. chooseType places the table at
 * indices 3..13 of padded arrays, and changeOpenClose mirrors it for direction 0.
 * calculateCode12_13 and calculateCode8_9 rescale X and Y into their ranges, calculateCode10_11
 * and calculateCode14_15 cut the curve at the Y and X limits through calculateLinearEquation, and
 * transformScale optionally maps X onto 4..20. The helpers change the arrays they receive in place
 * and always return true, so the call order alone decides the result, while calculateCodeLimits
 * works separately through calculateBorders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRIRIO.CoreObjects;


namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// Every member is static and keeps no per-call state; the shown code only reads the tables
    /// below, copying them into arrays created for each call.
    /// </summary>
    public class CCharacteristic
    {
        /// <summary>
        /// Each table holds 11 points from 0 to 100 in percent; X and Y arrays with the same stem
        /// pair up by index, and rLinear serves as both X and Y of the identity curve used for type
        /// 0.
        /// </summary>
        private static double[] rLinear = { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
        private static double[] rEqualPercentX = { 0, 35,47.8, 58, 66.5, 73.8, 80.2, 85.9, 91.1, 95.7, 100 };
        private static double[] rEqualPercentY = { 0, 7.9, 13, 19.4, 27, 35.9, 46.1, 57.7, 70.5, 84.6, 100 };
        private static double[] rInvEqualPercentX = { 0, 1, 2.5, 4.6, 7.8, 12.5, 19.5, 29.7, 44.8, 67.1, 100 };
        private static double[] rInvEqualPercentY = { 0, 10.1, 20.2, 30.2, 40.2, 50.2, 60.2, 70.2, 80.1, 90, 100 };
        private static double[] rLinearButterflyX = { 0, 1.6, 4.4, 6.0, 12.1, 15.9, 33.4, 45.4, 63.3, 81.6, 100 };
        private static double[] rLinearButterflyY = { 0, 8.6, 19.6, 23.9, 33.6, 38.8, 55, 64.2, 75.1, 86.1, 100 };
        private static double[] rEqualPercentButterflyX = { 0, 17.7, 31.4, 50.2, 65.5, 72.6, 78.7, 90.6, 93.5, 96.1, 100 };
        private static double[] rEqualPercentButterflyY = { 0, 10.5, 18.4, 30.9, 43.8, 50.7, 58.2, 75.6, 81.3, 87.9, 100 };
        private static double[] rLinearRotaryX = { 0, 7.2, 11.8, 15.9, 21.4, 43.6, 61.9, 72.9, 82.3, 89.5, 100 };
        private static double[] rLinearRotaryY = { 0, 14, 21.5, 27, 32.5, 50.8, 66.7, 74.5, 81.6, 88.3, 100 };
        private static double[] rEqualPercentRotaryX = { 0, 18.3, 32.4, 43.9, 54.8, 61.4, 67.4, 76.9, 84.7, 90.7, 100 };
        private static double[] rEqualPercentRotaryY = { 0, 8.6, 12.9, 16.8, 22.7, 28.2, 35.7, 50.4, 64.2, 76.9, 100 };
        private static double[] rLinearKugelsegX = { 0, 4.2, 7.0, 14.5, 26.4, 41.9, 66.6, 85.3, 93.5, 96.0, 100 };
        private static double[] rLinearKugelsegY = { 0, 13.7, 19.8, 29.1, 41.3, 53.5, 68.3, 79.0, 84.2, 88.7, 100 };
        private static double[] rEqualPercentKugelsegX = { 0, 3.9, 6.3, 9.8, 32.0, 52.4, 65.7, 78.8, 92.2, 95.4, 100 };
        private static double[] rEqualPercentKugelsegY = { 0, 9.5, 13.2, 14.9, 24.9, 36.8, 48.3, 62.5, 81.5, 87.7, 100 };

        /// <summary>
        /// Moves breakpoint i onto the straight line through points i-minus and i+1-minus, so minus
        /// 0 uses the segment to the right of i and minus 1 the segment to the left. Mode 1 keeps Y
        /// and solves for the X where the line reaches the limit; any other mode evaluates the line
        /// at X = limit and writes that into Y[i], leaving X[i] for the caller to clamp.
        /// </summary>
        private static bool calculateLinearEquation(int a_nXY, int a_nInc, int a_nIMinus, double[] a_fPointsX, double[] a_fPointsY, double a_fLimit)
        {
            double fA;
            double fB;
     
            if(a_nXY == 1) //calculate X value
            {
                // When the two X values are closer than 0.0001 the slope is not computed, and in
                // this mode point i stays unchanged.
                if(System.Math.Abs(a_fPointsX[a_nInc - a_nIMinus] - a_fPointsX[a_nInc + 1 - a_nIMinus]) < 0.0001)
                {//don't divide by 0
                    fA = 0;
                }
                else
                {
                    // Example: segment (20,20)-(30,30) has slope 1, intercept 0, so a limit of 25
                    // moves X[i] to 25.
                    fA = (a_fPointsY[a_nInc - a_nIMinus] - a_fPointsY[a_nInc + 1 - a_nIMinus]) / (a_fPointsX[a_nInc - a_nIMinus] - a_fPointsX[a_nInc + 1 - a_nIMinus]);
                    // The intercept is taken from point i, which is always one of the two segment
                    // ends, so it describes the same line as the slope.
                    fB = a_fPointsY[a_nInc] - a_fPointsX[a_nInc] * fA;
                    //calculate x value from y value 
                    a_fPointsX[a_nInc] = (a_fLimit - fB) / fA;
                }
            }
            else //calculate Y value
            {
                // With a near-zero X spacing fA stays 0, so fB equals Y[i] and Y[i] is rewritten
                // with its own value.
                if (System.Math.Abs(a_fPointsX[a_nInc - a_nIMinus] - a_fPointsX[a_nInc + 1 - a_nIMinus]) < 0.0001)
                {//don't divide by 0
                    fA = 0;
                }
                else
                {
                    fA = (a_fPointsY[a_nInc - a_nIMinus] - a_fPointsY[a_nInc + 1 - a_nIMinus]) /
                    (a_fPointsX[a_nInc - a_nIMinus] - a_fPointsX[a_nInc + 1 - a_nIMinus]);
                }
                fB = a_fPointsY[a_nInc] - a_fPointsX[a_nInc] * fA;
                // Example: slope 2 through (10,10) gives fB = -10, so a limit of 15 sets Y[i] to
                // 20.
                a_fPointsY[a_nInc] = fA * a_fLimit + fB;
            }
            return true;
        }

        /// <summary>
        /// Compresses the X axis from 0..100 into code12..code13, and is skipped when code12 is
        /// about 0 and code13 about 100. Index 1 and Length-2 are set to the range ends, indices
        /// 2..Length-3 are scaled, and indices 0 and Length-1 keep their values.
        /// </summary>
        private static bool calculateCode12_13(double a_fCode12, double a_fCode13, double[] a_fPointsX)
        {
            if(a_fCode12 > 0.00001 || a_fCode13 < 99.99999)
            {
                a_fPointsX[1] = a_fCode12;
                for (int i = 2; i < (a_fPointsX.Length - 2); i++)
                {
                    // Example: code12 20, code13 80 gives 0.6 * 50 + 20 = 50 for X 50 and 26 for X
                    // 10.
                    a_fPointsX[i] = ((a_fCode13 - a_fCode12) / 100) * a_fPointsX[i] + a_fCode12;
                }
                a_fPointsX[a_fPointsX.Length - 2] = a_fCode13;
            }
            return true;
        }
        /// <summary>
        /// Scales every Y, padding included, from 0..100 into code8..code9 with no skip; e.g. code8
        /// 0, code9 80 turns 50 into 40 and 100 into 80.
        /// </summary>
        private static bool calculateCode8_9(double a_fCode8, double a_fCode9, double[] a_fPointsY)
        {
            for (int i = 0; i < a_fPointsY.Length; i++)
            {
                a_fPointsY[i] = ((a_fCode9 - a_fCode8) / 100) * a_fPointsY[i] + a_fCode8;
            }

            return true;
        }
        /// <summary>
        /// Applies the Y limits, given as percent of the code8..code9 range. The curve is cut where
        /// it crosses a limit, by sliding the point next to the crossing along its segment, and
        /// then every Y is clamped, so the curve goes flat exactly where it reaches a limit.
        /// Nothing changes when code10 is about 0 and code11 about 100.
        /// </summary>
        private static bool calculateCode10_11(double a_fCode8, double a_fCode9, double a_fCode10, double a_fCode11, double[] a_fPointsX, double[] a_fPointsY, int a_nMovingDirection)
        {
            double fCode10;
            double fCode11;
            if (a_fCode10 > 0.00001 || a_fCode11 < 99.99999)
            {
                // Example: code8 0, code9 80, code10 25 gives a lower limit of 20.
                fCode10 = (a_fCode10 / 100) * (a_fCode9 - a_fCode8) + a_fCode8;
                fCode11 = (a_fCode11 / 100) * (a_fCode9 - a_fCode8) + a_fCode8;

                for(int i = 2; i < (a_fPointsX.Length - 2); i++)
                {
                    // For direction 0 the curve was reversed so Y falls as the index rises; the
                    // upper limit is found in segment i..i+1 and the lower in i-1..i, and the
                    // other directions test the opposite way. Comparisons are strict, so a point
                    // lying exactly on a limit is not moved.
                    if(a_nMovingDirection == 0)//close
                    {
                        if(a_fPointsY[i] > fCode11 && a_fPointsY[i + 1] < fCode11)
                        {//Y-Border is inbetween 2 Y-values
                            calculateLinearEquation(1, i, 0, a_fPointsX, a_fPointsY, fCode11);
                        }
                        else if(a_fPointsY[i - 1] > fCode10 && a_fPointsY[i] < fCode10)
                        {//Y-Border is inbetween 2 Y-values
                            calculateLinearEquation(1, i, 1, a_fPointsX, a_fPointsY, fCode10);
                        }
                    }
                    else if(a_fPointsY[i] < fCode10 && a_fPointsY[i + 1] > fCode10)
                    {//Y-Border is inbetween 2 Y-values
                        calculateLinearEquation(1, i, 0, a_fPointsX, a_fPointsY, fCode10);
                    }
                    else if(a_fPointsY[i - 1] < fCode11 && a_fPointsY[i] > fCode11)
                    {//Y-Border is inbetween 2 Y-values
                        calculateLinearEquation(1, i, 1, a_fPointsX, a_fPointsY, fCode11);
                    }
                }

                // Example: open linear curve with lower limit 25; point 5 at (20,20) first gets X
                // 25, then Y 25, while points 0..4 keep their X but take Y 25.
                for(int i = 0; i < a_fPointsY.Length; i++)
                {
                    if(a_fPointsY[i] < fCode10)
                    {//position lower than minmum position
                        a_fPointsY[i] = fCode10;
                    }
                    else if(a_fPointsY[i] > fCode11)
                    {//position higher than maximum position
                        a_fPointsY[i] = fCode11;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Applies the X limits, given as percent of the code12..code13 range, and does nothing
        /// unless at least one of the two active flags is nonzero. The mirrored positions fCode14X
        /// and fCode15X serve direction 0, because changeOpenClose flipped the X axis, and fCode14
        /// and fCode15 serve the other direction.
        /// </summary>
        private static bool calculateCode14_15(double a_fCode12, double a_fCode13, double a_fCode14, double a_fCode15, 
            double[] a_fPointsX, double[] a_fPointsY, int a_nMovingDirection, double a_fCode9Border, int a_nActiveLow, 
            int a_nActiveHigh)
        {
            double fCode14X;
            double fCode15X;
            double fCode14;
            double fCode15;

            if (a_nActiveLow != 0 || a_nActiveHigh != 0)
            {
                // Example: code12 0, code13 100, code14 10, code15 90 gives fCode14X 90, fCode15X
                // 10, fCode14 10, fCode15 90.
                fCode14X = (((a_fCode14 - 100) * (-1)) / 100) * (a_fCode13 - a_fCode12) + a_fCode12;
                fCode15X = (((a_fCode15 - 100) * (-1)) / 100) * (a_fCode13 - a_fCode12) + a_fCode12;

                fCode14 = ((a_fCode14 / 100) * (a_fCode13 - a_fCode12)) + a_fCode12;
                fCode15 = ((a_fCode15 / 100) * (a_fCode13 - a_fCode12)) + a_fCode12;

                // First pass sets Y: the two end points on an active side take a_fCode9Border for
                // the high limit or 0 for the low one, and the point next to each X limit takes
                // its segment's Y at that limit. In the close direction the high side is at the
                // start of the reversed curve.
                if (a_nMovingDirection == 0)
                {//close
                    if (a_nActiveHigh != 0)
                    {
                        a_fPointsY[0] = a_fCode9Border;
                        a_fPointsY[1] = a_fCode9Border;
                    }
                    for (int i = 2; i < (a_fPointsX.Length - 2); i++)
                    {
                        if (a_fPointsX[i] < fCode15X && a_fPointsX[i + 1] > fCode15X)
                        {//X-Border is inbetween 2 values
                            calculateLinearEquation(0, i, 0, a_fPointsX, a_fPointsY, fCode15X);
                        }
                        else if (a_fPointsX[i - 1] < fCode14X && a_fPointsX[i] > fCode14X)
                        {//X-Border is inbetween 2 values
                            calculateLinearEquation(0, i, 1, a_fPointsX, a_fPointsY, fCode14X);
                        }
                    }
                    if (a_nActiveLow != 0)
                    {
                        a_fPointsY[a_fPointsY.Length - 2] = 0;
                        a_fPointsY[a_fPointsY.Length - 1] = 0;
                    }
                }
                else
                {
                    if (a_nActiveLow != 0)
                    {
                        a_fPointsY[0] = 0;
                        a_fPointsY[1] = 0;
                    }
                    for (int i = 2; i < (a_fPointsX.Length - 2); i++)
                    {
                        if (a_fPointsX[i] < fCode14 && a_fPointsX[i + 1] > fCode14)
                        {//X-Border is inbetween 2 values
                            calculateLinearEquation(0, i, 0, a_fPointsX, a_fPointsY, fCode14);
                        }
                        else if (a_fPointsX[i - 1] < fCode15 && a_fPointsX[i] > fCode15)
                        {//X-Border is inbetween 2 values
                            calculateLinearEquation(0, i, 1, a_fPointsX, a_fPointsY, fCode15);
                        }
                    }
                    if (a_nActiveHigh != 0)
                    {
                        a_fPointsY[a_fPointsY.Length - 2] = a_fCode9Border;
                        a_fPointsY[a_fPointsY.Length - 1] = a_fCode9Border;
                    }
                }

                // Second pass moves X: points 1 and 2 and points Length-3 and Length-2 are placed
                // on the limits, forming steps to the end values, and points 3..Length-4 are
                // clamped between them, so each point given a Y in the first pass ends at (limit,
                // line value).
                if (a_nMovingDirection == 0)
                {//close
                    if (fCode15X > 0.00001)
                    {
                        a_fPointsX[1] = fCode15X;
                        a_fPointsX[2] = fCode15X;
                    }
                    for (int i = 3; i < (a_fPointsX.Length - 3); i++)
                    {
                        if (a_fPointsX[i] < fCode15X)
                        {//lower Code-border
                            a_fPointsX[i] = fCode15X;
                        }
                        else if (a_fPointsX[i] > fCode14X)
                        {//upper Code-border
                            a_fPointsX[i] = fCode14X;
                        }
                    }
                    if (fCode14X > 0.00001)
                    {//Write X-Pos. of Y-Max.
                        a_fPointsX[a_fPointsX.Length - 3] = fCode14X;
                        a_fPointsX[a_fPointsX.Length - 2] = fCode14X;
                    }
                }
                else
                {
                    // In this branch the step points are written only when the raw code14 exceeds
                    // 0.002 and, below, the raw code15 exceeds 0.00001, rather than testing the
                    // computed positions.
                    if (a_fCode14 > 0.002)
                    {
                        a_fPointsX[1] = fCode14;
                        a_fPointsX[2] = fCode14;
                    }
                    for (int i = 3; i < (a_fPointsX.Length - 3); i++)
                    {
                        if (a_fPointsX[i] < fCode14)
                        {//lower Code-border
                            a_fPointsX[i] = fCode14;
                        }
                        else if (a_fPointsX[i] > fCode15)
                        {//upper Code-border
                            a_fPointsX[i] = fCode15;
                        }
                    }
                    if (a_fCode15 > 0.00001)
                    {//Write X-Pos. of Y-Max.
                        a_fPointsX[a_fPointsX.Length - 3] = fCode15;
                        a_fPointsX[a_fPointsX.Length - 2] = fCode15;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Copies the 11-point table of the chosen type into indices 3..13 of the 17-element
        /// arrays, so padding 0..2 and 14..16 keeps what the caller set. Type 9 copies the caller's
        /// user points, and a type outside 0..9 copies nothing, leaving the arrays as passed in.
        /// </summary>
        private static bool chooseType(int a_nType, double[] a_fPointsX, double[] a_fPointsY,
            double[] a_rUserDefaultX, double[] a_rUserDefaultY)
        {
            switch(a_nType)
            {
                case 1: //equal Percentage
                    rEqualPercentX.CopyTo(a_fPointsX, 3);
                    rEqualPercentY.CopyTo(a_fPointsY, 3);
                    break;
                case 2: //Inv. equal Percentage
                    rInvEqualPercentX.CopyTo(a_fPointsX, 3);
                    rInvEqualPercentY.CopyTo(a_fPointsY, 3);
                    break;
                case 3: //Linear Butterfly
                    rLinearButterflyX.CopyTo(a_fPointsX, 3);
                    rLinearButterflyY.CopyTo(a_fPointsY, 3);
                    break;
                case 4: //equal Percentage Butterfly
                    rEqualPercentButterflyX.CopyTo(a_fPointsX, 3);
                    rEqualPercentButterflyY.CopyTo(a_fPointsY, 3);
                    break;
                case 5: //Linear Rotary
                    rLinearRotaryX.CopyTo(a_fPointsX, 3);
                    rLinearRotaryY.CopyTo(a_fPointsY, 3);
                    break;
                case 6: //equal Percentage Rotary
                    rEqualPercentRotaryX.CopyTo(a_fPointsX, 3);
                    rEqualPercentRotaryY.CopyTo(a_fPointsY, 3);
                    break;
                case 7: //Linear Kugelsegmet
                    rLinearKugelsegX.CopyTo(a_fPointsX, 3);
                    rLinearKugelsegY.CopyTo(a_fPointsY, 3);
                    break;
                case 8: //equal Percentage Kugelsegment
                    rEqualPercentKugelsegX.CopyTo(a_fPointsX, 3);
                    rEqualPercentKugelsegY.CopyTo(a_fPointsY, 3);
                    break;
                case 9: //User-Defined
                    a_rUserDefaultX.CopyTo(a_fPointsX, 3);
                    a_rUserDefaultY.CopyTo(a_fPointsY, 3);
                    break;
                case 0: //no Characteristic
                    rLinear.CopyTo(a_fPointsX, 3);
                    rLinear.CopyTo(a_fPointsY, 3);
                    break;
            }
            return true;
        }
        /// <summary>
        /// For direction 0, reverses the Y order and writes 100 - X in reversed order, mirroring
        /// the curve while X still rises with the index. Example: linear point (20,20) at index 5
        /// becomes (80,20) at index 11. Other directions leave the arrays alone, and the arrays
        /// must hold 17 elements.
        /// </summary>
        private static bool changeOpenClose(int a_nMoveingDirection, double[] a_fPointsX, double[] a_fPointsY)
        {
            const int nLength = 17;
            double[] fTempX = new double[nLength];
            double[] fTempY = new double[nLength];

            if(a_nMoveingDirection == 0)
            {//close
                // Copies are taken first because the loops overwrite the arrays they would
                // otherwise read from.
                a_fPointsY.CopyTo(fTempY, 0);
                a_fPointsX.CopyTo(fTempX, 0);

                for (int i = 0; i < fTempY.Length; i++)
                {
                    a_fPointsY[i] = fTempY[fTempY.Length - i - 1];
                    fTempX[i] = 100 - fTempX[i];
                }

                for (int i = 0; i < fTempX.Length; i++)
                {
                    a_fPointsX[i] = fTempX[fTempX.Length - i - 1];
                }
            }
            return true;
        }

        /// <summary>
        /// Only for unit 1, maps X from 0..100 onto offset..offset+area; with area 16 and offset 4,
        /// X 0, 50 and 100 become 4, 12 and 20, while Y is left unchanged.
        /// </summary>
        private static bool transformScale(int a_nUnit, double[] a_fPointsX, double[] a_fPointsY, int a_nArea, int a_nOffset)
        {
            if (a_nUnit == 1 /* current */ )
            {
                for (int i = 0; i < a_fPointsX.Length; i++)
                {//Y-values already calculated and are now limited to selectet current range
                    a_fPointsX[i] = a_fPointsX[i] / 100 * a_nArea + a_nOffset;
                }
            }
            return true;
        }

        /// <summary>
        /// Turns a limit percent into a position inside codeA..codeB and then into the output unit;
        /// the close direction uses 100 - border, so code A 0, code B 100 and border 20 give 80.
        /// </summary>
        public static double calculateBorders(double a_fCodeA, double a_fCodeB, double a_fBorder, int a_nDirection, int a_nUnit, double a_fArea, int a_nOffset, string a_strCode12Unit)
        {
            double fNewBorder;

            // A unit string of "mA" takes the unscaled branch even when unit is 1.
            if(a_nUnit == 1 && a_strCode12Unit != "mA")
            {//current unit
                // Example: area 16 becomes 6.25, so a border of 50 gives 50 / 6.25 + 4 = 12.
                a_fArea = 100 / a_fArea;//16 because of area for 4-20mA and 100 because of values in arrays
            }
            else
            {//voltage
                a_fArea = 1;
                a_nOffset = 0;
            }
            if (a_nDirection == 0)//close
            {
                fNewBorder = (((a_fBorder - 100) * -1) / 100) * (a_fCodeB - a_fCodeA) + a_fCodeA;
            }
            else
            {
                fNewBorder = (a_fBorder / 100) * (a_fCodeB - a_fCodeA) + a_fCodeA;
            }

            return fNewBorder / a_fArea + a_nOffset;
        }

        /// <summary>
        /// Parameter layout: items 0..21 hold settings, 22 the point count, 23..44 eleven
        /// interleaved X/Y pairs, 45 the output count, and pairs written from 46 on. Returns false
        /// when the count is not 11, otherwise writes the curve and returns true.
        /// </summary>
        public static CSimpleActionResult ExtendedCharacteristic(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            int index = 0;
            int nFaultYN = a_params[index].intValue; index++; //nFaultYN, if an error occured of not
            int nCharType = a_params[index].intValue; index++;
            int nMoveingDirection = a_params[index].intValue; index++;
            double fCode8 = a_params[index].doubleValue; index++;
            double fCode9 = a_params[index].doubleValue; index++;
            double fCode10 = a_params[index].doubleValue; index++;
            double fCode11 = a_params[index].doubleValue; index++;
            double fCode12 = a_params[index].doubleValue;
            // The unit is read from the same item as code12, before the index advances.
            string strCode12Unit = a_params[index].unit; index++;
            double fCode13 = a_params[index].doubleValue; index++;
            double fCode14 = a_params[index].doubleValue; index++;
            double fCode15 = a_params[index].doubleValue; index++;
            int nActiveLowBorder = a_params[index].intValue; index++;
            int nActiveHighBorder = a_params[index].intValue; index++;
            int nActiveLowBorderXY = a_params[index].intValue; index++;
            int nActiveHighBorderXY = a_params[index].intValue; index++;
            int nMode = a_params[index].intValue; index++;
            double fStepChar = a_params[index].doubleValue; index++;
            int nUnit = a_params[index].intValue; index++;
            int nStepMax = a_params[index].intValue; index++;
            int nControllerName = a_params[index].intValue; index++;
            int nSelected = a_params[index].intValue; index++;
            int nPosition = a_params[index].intValue; index++;

            //if no error, use values of char., if error, use default values
            if (nFaultYN == -3)
            {
                if (nCharType == 9)
                {
                    nFaultYN = -2;//only if Char. type is user-defined
                }
                else
                {
                    nFaultYN = -1;
                }
            }
            //reset limits in no limit
            if (nActiveLowBorder == 0)
            {
                fCode10 = 0;//lower limit
            }
            if (nActiveHighBorder == 0)
            {
                fCode11 = 100;//upper limit
            }
            if (nActiveLowBorderXY == 0)
            {
                fCode14 = 0;//x-limit lower
            }
            if (nActiveHighBorderXY == 0)
            {
                fCode15 = 100;//x-limit upper
            }

            // This value is what calculateCode14_15 writes to the end points on the high side, and
            // it stays 100 for controller cases 0 and 9.
            double fLowerLimCurrent = 100;

            switch (nControllerName)
            {
                case 0://VP 5541
                    break;
                case 9://VP 5573
                    break;
                default: //VP 5576-x
                    // Example: fStepChar 80 and code9 90 set code9 to 85 when nPosition is 85, or
                    // to 80 when nPosition is 70.
                    if(fCode9 > fStepChar)
                    {
                        if(nPosition > fStepChar)
                        {//combined Range is choosen
                            fCode9 = nPosition;
                        }
                        else
                        {
                            fCode9 = fStepChar;
                        }
                    }
                    if(nActiveHighBorder == 0)
                    {
                        if(nPosition > fStepChar)
                        {//combined Range is choosen
                            fLowerLimCurrent = nPosition;
                        }
                        else
                        {//non-limit-contact active
                            fLowerLimCurrent = fStepChar;
                        }
                    }
                    else
                    {
                        // With the high limit active, nSelected 0 or 255 picks fStepChar and any
                        // other value picks nPosition.
                        if(nSelected == 0 || nSelected == 255)
                        {
                            fLowerLimCurrent = fStepChar;
                        }
                        else
                        {
                            fLowerLimCurrent = nPosition;
                        }
                    }
                    break;
            }

            int nNumberOfPoints = a_params[index].intValue; index++;

            // Any other count stops the method before any point is read or written.
            if (nNumberOfPoints != 11)
            {//count of user-defined characteristic-breakpoints
                return false;
            }
            double[] fPointsX = new double[nNumberOfPoints];//store breakpoints of user-defined char.
            double[] fPointsY = new double[nNumberOfPoints];

            // X of point i comes from item 23 + 2i and Y from item 24 + 2i.
            for (int i = 0; i < nNumberOfPoints; i++)
            {
                fPointsX[i] = a_params[index].doubleValue; index++;
                fPointsY[i] = a_params[index].doubleValue; index++;
            }
            // Rewinds to the first pair for the optional reload below.
            index = 23;

            if (nFaultYN == -2)
            {//user defined as char, values for char have to be loaded into data, no topology-values are available
                // Re-reads the 22 values in the same interleaved order, leaving index at 45.
                for (int i = 0; i < (nNumberOfPoints * 2); i++)
                {
                    double fCharBreakpoint = a_params[index].doubleValue; index++;

                    int nPointNumber = i / 2;

                    if (i % 2 == 0)
                    {
                        fPointsX[nPointNumber] = fCharBreakpoint;
                    }
                    else
                    {
                        fPointsY[nPointNumber] = fCharBreakpoint;
                    }
                }
            }
            if (nFaultYN >= 0)
            {
                // nFaultYN serves as the offset into the interleaved block: even values pick X,
                // odd ones Y of point nFaultYN / 2, so 5 reads item 28 into Y of point 2.
                index += nFaultYN;//go to selected char
                double fCharBreakpoint = a_params[index].doubleValue; index++;

                int nPointNumber = nFaultYN / 2;

                if (nFaultYN % 2 == 0)
                {
                    fPointsX[nPointNumber] = fCharBreakpoint;
                }
                else
                {
                    fPointsY[nPointNumber] = fCharBreakpoint;
                }

            }
            // The output count sits at a fixed position whichever branch ran above.
            index = 45;
            int nPointsCalcNumber = a_params[index].intValue; index++;

            // Starts as a linear curve with padding 0 at indices 0..3 and 100 at 13..16, ready for
            // chooseType to overwrite indices 3..13.
            double[] fUserPointsX = new double[] { 0, 0, 0, 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 100, 100, 100 }; //set start pos. of characteristic
            double[] fUserPointsY = new double[] { 0, 0, 0, 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 100, 100, 100 }; //set start pos. of characteristic

            // The user points are copied only when the type is 9.
            chooseType(nCharType, fUserPointsX, fUserPointsY, fPointsX, fPointsY);

            // Mirroring runs before any rescaling, so it always works on the 0..100 percent axis.
            changeOpenClose(nMoveingDirection, fUserPointsX, fUserPointsY);

            // Mode 0 applies the X and Y range scaling and the Y limits; other modes reset code12
            // and code13 so the X limits span 0..100, and Y is neither scaled nor limited.
            if (nMode == 0)
            {
                calculateCode12_13(fCode12, fCode13, fUserPointsX);
                calculateCode8_9(fCode8, fCode9, fUserPointsY);
                calculateCode10_11(fCode8, fCode9, fCode10, fCode11, fUserPointsX, fUserPointsY, nMoveingDirection);
            }
            else
            {
                fCode13 = 100;
                fCode12 = 0;
            }

            // Runs in every mode, after the Y limits, and is given fLowerLimCurrent as the end
            // value on the high side.
            calculateCode14_15(fCode12, fCode13, fCode14, fCode15, fUserPointsX, fUserPointsY, nMoveingDirection, fLowerLimCurrent,
                nActiveLowBorderXY, nActiveHighBorderXY);

            if (strCode12Unit != "mA")//only for voltage, always for current
            {
                // transformScale changes X only when nUnit is 1.
                transformScale(nUnit, fUserPointsX, fUserPointsY, 16, 4);
            }

            //== transfer user-defined point coordinates to VP 5576-x ==
            for (int i = 0; i < nPointsCalcNumber; i++)
            {
                // Writes X then Y per point from item 46 on; the count read from item 45 decides
                // how many of the 17 points go out, starting at point 0.
                a_params[index].doubleValue = fUserPointsX[i]; index++;//Output X
                a_params[index].doubleValue = fUserPointsY[i]; index++;//Output Y
            }

            return true;
        }

        //calculates all Characteristic borders with code 8, 9, 10, 11, 12, 13, 14 and 15
        public static CSimpleActionResult calculateCodeLimits(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            // Reads inputs from items 0..19 and writes eight results into items 20..27 in code
            // order 8 to 15.
            int index = 0;
            double fCode8 = a_params[index].doubleValue; index++;
            double fCode9 = a_params[index].doubleValue; index++;
            double fCode10 = a_params[index].doubleValue; index++;
            double fCode11 = a_params[index].doubleValue; index++;
            double fCode12 = a_params[index].doubleValue; string strCode12Unit = a_params[index].unit; index++;
            double fCode13 = a_params[index].doubleValue; index++;
            double fCode14 = a_params[index].doubleValue; index++;
            double fCode15 = a_params[index].doubleValue; index++;
            int nCharType = a_params[index].intValue; index++;
            double fStepPos = a_params[index].doubleValue; index++;
            double fStepChar = a_params[index].doubleValue; index++;
            int nActiveLowBorder = a_params[index].intValue; index++;
            int nActiveHighBorder = a_params[index].intValue; index++;
            int nActiveLowXBorder = a_params[index].intValue; index++;
            int nActiveHighXBorder = a_params[index].intValue; index++;
            int nMode = a_params[index].intValue; index++;
            int nMoveingDirection = a_params[index].intValue; index++;
            int nUnit = a_params[index].intValue; index++;
            int nCurrentYPos = a_params[index].intValue; index++;
            double fNewVGr = a_params[index].doubleValue; index++;

            //check code and overwrite them, depending on values
            if (fCode9 > fNewVGr)
            {
                // code9 is capped at fNewVGr before any result is computed from it.
                fCode9 = fNewVGr;
            }
            if (nActiveLowBorder == 0)
            {
                fCode10 = 0;//if not active code to 0
            }
            if (nActiveHighBorder == 0)
            {
                fCode11 = 100;//if not active code to 100
            }
            if (nActiveLowXBorder == 0)
            {
                fCode14 = 0;//if not active code to 0
            }
            if (nActiveHighXBorder == 0)
            {
                fCode15 = 100;//if not active code to 100
            }
            // In modes other than 0 the X limits are computed across the full 0..100 range.
            if (nMode != 0)
            {
                fCode13 = 100;
                fCode12 = 0;
            }
            
            // Output starts at item 20, right after the inputs.
            a_params[index].doubleValue = fCode8;//code 8
            index++;
            a_params[index].doubleValue = fCode9;//code 9
            index++;

            //*standard characteristic*
            a_params[index].doubleValue = calculateBorders(fCode8, fCode9, fCode10, 1, 0, 0, 0, strCode12Unit);
            index++;//fCode10
            // Both Y limits use open direction and unit 0, so calculateBorders returns border /
            // 100 * (code9 - code8) + code8; code8 0, code9 80 and code10 25 give 20.
            a_params[index].doubleValue = calculateBorders(fCode8, fCode9, fCode11, 1, 0, 0, 0, strCode12Unit);
            index++;//fCode11

            if (nUnit == 1 && strCode12Unit != "mA")//only if user uses electric current
            {//User is using current, but interface is using voltage, the current values have to be converted to voltage
                // Example: code12 25 gives 25 / 100 * 16 + 4 = 8.
                a_params[index].doubleValue = (fCode12 / 100) * 16  + 4; index++;//fCode12
                a_params[index].doubleValue = (fCode13 / 100) * 16  + 4; index++;//fCode13
            }
            else
            {//user is using voltage, but interface is using current, the voltage values have to be converted to current
                a_params[index].doubleValue = fCode12; index++;//fCode12
                a_params[index].doubleValue = fCode13; index++;//fCode13
            }

            // The X limits use the real direction and unit; code12 0, code13 100, code14 10, close
            // direction and unit 1 without "mA" give 90 / 6.25 + 4 = 18.4.
            a_params[index].doubleValue = calculateBorders(fCode12, fCode13, fCode14, nMoveingDirection, nUnit, 16, 4, strCode12Unit);
            index++;//fCode14
            a_params[index].doubleValue = calculateBorders(fCode12, fCode13, fCode15, nMoveingDirection, nUnit, 16, 4, strCode12Unit);
            index++;//fCode15

            return true;
        }

        /// <summary>
        /// Reads item 0 into a local and returns true, with no other effect on the parameters.
        /// </summary>
        public static bool evaluateLimitContact(IList<ITreeItem> a_params, IApplicationInfo a_info)
        {
            int index = 0;
            int nSafetyResponse = a_params[index].intValue;

            return true;
        }
    }
}
