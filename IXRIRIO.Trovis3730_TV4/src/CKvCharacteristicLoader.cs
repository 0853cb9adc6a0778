/*
 * Reads one fixed XML file into a dataset that is kept between calls, then searches its table
 * "Kv-Kennlinie" for the first row that matches every criterion in a CKvCharacteristicParameter.
 * On a hit, the row's ID and its characteristic points are written back into that same object.
 * loadKvCharacteristic must run before calculateCharacteristicData, because the search reads only
 * from the shared dataset field. When no row matches, the parameter's ID ends as a negative code
 * naming the furthest criterion any row reached, because each mismatch can only move a
 * still-negative ID to a more negative value.
 */
using System;
using System.Globalization;
using System.IO;
using IXRIRIO.TurboDataSet;

namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// Loads the Kv characteristic table from XML and finds the row that matches a parameter set.
    /// </summary>
    public class CKvCharacteristicLoader
    {
        /// <summary>
        /// Full path of the last file read; it starts null, so the first call to
        /// loadKvCharacteristic always reads.
        /// </summary>
        String m_strKvCharacteristicPath;
        /// <summary>
        /// The dataset is kept across calls; it is read again only when the path changes.
        /// </summary>
        CTurboDataSet ds = new CTurboDataSet();

        /// <summary>
        /// Does no setup; until loadKvCharacteristic has run, ds holds only what its initializer
        /// created.
        /// </summary>
        public CKvCharacteristicLoader()
        {
        }

        /**************************************************************************
        * Hilfsfunktion. Picked Wert in Int um
        * **************************************************************************/
        int getIntGridItem(CTurboDataTable a_table, string a_strItem, int a_nRow)
        {
            // The column is looked up by name on every call, so each comparison in the search
            // resolves its column again.
            int l_nIndex = a_table.indexOfColumn(a_strItem);
            // getItem takes the column index first and the row second.
            string tempString = a_table.getItem(l_nIndex, a_nRow);

            // An empty cell reads as 0, so it cannot be told apart from a real 0.
            if (tempString == "")
            {
                return 0;
            }

            // Commas become dots so that decimals with either separator parse under the invariant
            // culture. An Int32 parse of a value with a fraction throws.
            return Int32.Parse(tempString.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /**************************************************************************
        * Hilfsfunktion. Picked Wert in Double um
        * **************************************************************************/
        double getDoubleGridItem(CTurboDataTable a_table, string a_strItem, int a_nRow)
        {
            // Same lookup as getIntGridItem but parsed as double, so fractional cells are allowed.
            // Example: "12,5" becomes "12.5" and parses as 12.5.
            int l_nIndex = a_table.indexOfColumn(a_strItem);
            string tempString = a_table.getItem(l_nIndex, a_nRow);

            if (tempString == "")
            {
                return 0;
            }

            return double.Parse(tempString.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /**************************************************************************
        * Hilfsfunktion. Picked Wert in Double um
        * **************************************************************************/
        double getDoubleGridItemIndex(CTurboDataTable a_table, int a_nColumnIndex, int a_nRow)
        {
            // Variant that takes a column index, used where the column is chosen at run time: the
            // nominal-range column, the Kvs or Cv column, and the point columns counted from "0".
            string tempString = a_table.getItem(a_nColumnIndex, a_nRow);

            if (tempString == "")
            {
                return 0;
            }

            return double.Parse(tempString.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /**************************************************************************
        * loadKvCharacteristic
        * parst die Xml-Datei in die privaten Variablen
        * **************************************************************************/
        public void loadKvCharacteristic(String a_strPath)
        {
            // The file name is fixed; a_strPath supplies only the directory.
            String strNewPath = Path.Combine(a_strPath, "Trovis3730_6__chc.xml");
            // A path read successfully is not read again. An unchanged file on the same path is not
            // reloaded either.
            if (m_strKvCharacteristicPath != strNewPath)
            {
                // The path is recorded only after readXml returns, so if reading throws, the next
                // call tries the same file again.
                ds.readXml(strNewPath);
                m_strKvCharacteristicPath = strNewPath;
            }
        }

        /**************************************************************************
        * Check if a characteristic table is null and return true if line is null!
        * **************************************************************************/

        public bool checkIfCharacteristicDataIsNull(double[] a_fCharacteristicArray)
        {
            // Returns true when every entry is 0, and also for an empty array. A NaN entry counts
            // as non-zero, because NaN != 0 is true.
            for (int i = 0; i < a_fCharacteristicArray.Length; i++)
            {
                if (a_fCharacteristicArray[i] != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /**************************************************************************
        * Kennlinie am FKHV3 ermittlen
        * **************************************************************************/
        public void calculateCharacteristicData(CKvCharacteristicParameter a_CharacteristicParameter)
        {
            // The table is fetched by name from the dataset that loadKvCharacteristic filled.
            CTurboDataTable table = ds.getTable("Kv-Kennlinie");

            // Criteria are checked in a fixed order per row: travel, type designation, nominal
            // range, seat bore, Kvs or Cv, characteristic, noise reduction, origin.
            if (a_CharacteristicParameter.nValveType == 0)
            {
                // Numbers are compared with a tolerance of 0.0001 instead of exact equality,
                // because the values are parsed from text.
                for (int l_nRowIndex = 0; l_nRowIndex < table.getRowCount(); l_nRowIndex++)
                {
                    // Both bounds are exclusive. Example: fTravel 15 accepts a cell strictly
                    // between 14.9999 and 15.0001.
                    if (getDoubleGridItem(table, "Hub", l_nRowIndex) > a_CharacteristicParameter.fTravel - 0.0001 &&
                        getDoubleGridItem(table, "Hub", l_nRowIndex) < a_CharacteristicParameter.fTravel + 0.0001)
                    {
                        if (getDoubleGridItem(table, "Typenbezeichnung", l_nRowIndex) > a_CharacteristicParameter.fTypeDesignation - 0.0001 &&
                            getDoubleGridItem(table, "Typenbezeichnung", l_nRowIndex) < a_CharacteristicParameter.fTypeDesignation + 0.0001)
                        {
                            int iWhatTable;

                            // Unit 0 compares against the millimetre column and unit 1 against the
                            // column named DN".
                            switch (a_CharacteristicParameter.nNominalRangeUnit)
                            {
                                case 0:
                                    // A unit outside 0 and 1 aborts the whole search at the first
                                    // row where travel and type match.
                                    iWhatTable = table.indexOfColumn("DN [mm]");
                                    break;
                                case 1:
                                    iWhatTable = table.indexOfColumn("DN\"");
                                    break;
                                default:
                                    iWhatTable = -1;
                                    break;
                            }
                            // Also taken if indexOfColumn yields -1 for the named column. Unlike a
                            // value mismatch, this ends the search instead of moving on to the
                            // next row.
                            if (iWhatTable == -1)
                            {
                                // The ID is overwritten only while it lies between 0 and -4, both
                                // exclusive. A found positive ID and any code already at -4 or
                                // below are kept.
                                if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -4)
                                {
                                    a_CharacteristicParameter.nKvCharacteristicID = -4;
                                }
                                return;
                            }

                            // Compared against the column chosen by the unit above, with the same
                            // tolerance as travel.
                            if (getDoubleGridItemIndex(table, iWhatTable, l_nRowIndex) > a_CharacteristicParameter.fNominalRangeValue - 0.0001 &&
                                getDoubleGridItemIndex(table, iWhatTable, l_nRowIndex) < a_CharacteristicParameter.fNominalRangeValue + 0.0001)
                            {
                                if (getDoubleGridItem(table, "Sitzbohrung", l_nRowIndex) > a_CharacteristicParameter.fSeatBore - 0.0001 &&
                                    getDoubleGridItem(table, "Sitzbohrung", l_nRowIndex) < a_CharacteristicParameter.fSeatBore + 0.0001)
                                {
                                    // Unit 0 compares against Kvs and unit 1 against Cv;
                                    // iWhatTable is reused for this second column choice.
                                    switch (a_CharacteristicParameter.nKvsUnit)
                                    {
                                        case 0:
                                            iWhatTable = table.indexOfColumn("Kvs");
                                            break;
                                        case 1:
                                            iWhatTable = table.indexOfColumn("Cv");
                                            break;
                                        default:
                                            iWhatTable = -1;
                                            break;
                                    }
                                    if (iWhatTable == -1)
                                    {
                                        if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -7)
                                        {
                                            a_CharacteristicParameter.nKvCharacteristicID = -7;
                                        }
                                        // Like the unit check above, this ends the whole search at
                                        // the first row that got this far.
                                        return;
                                    }

                                    if (getDoubleGridItemIndex(table, iWhatTable, l_nRowIndex) > a_CharacteristicParameter.fKvsValue - 0.0001 &&
                                        getDoubleGridItemIndex(table, iWhatTable, l_nRowIndex) < a_CharacteristicParameter.fKvsValue + 0.0001)
                                    {
                                        // Characteristic and noise reduction are whole numbers, so
                                        // they are compared exactly, without a tolerance.
                                        if (getIntGridItem(table, "Kennlinie", l_nRowIndex) == a_CharacteristicParameter.nDiscType)
                                        {
                                            if (getIntGridItem(table, "Geraeuschminderung", l_nRowIndex) == a_CharacteristicParameter.nSoundDecrease)
                                            {
                                                // Origin 1 and 2 are handled the same way. The first
                                                // matching row wins, and break stops the scan.
                                                if (getIntGridItem(table, "Herkunft", l_nRowIndex) == 1)
                                                {
                                                    // Once the ID is set to the row's own value, the
                                                    // later error branches cannot change it while it
                                                    // stays non-negative, because they act only on
                                                    // negative IDs.
                                                    a_CharacteristicParameter.nKvCharacteristicID = getIntGridItem(table, "ID", l_nRowIndex);
                                                    // The characteristic points are read from
                                                    // consecutive columns, starting at the column named
                                                    // "0", for as many entries as CharacteristicData
                                                    // holds.
                                                    iWhatTable = table.indexOfColumn("0");
                                                    for (Int32 j = 0; j < a_CharacteristicParameter.CharacteristicData.Length; j++)
                                                    {
                                                        a_CharacteristicParameter.CharacteristicData[j] = getDoubleGridItemIndex(table, iWhatTable + j, l_nRowIndex);
                                                    }
                                                    // Leaves the row loop, so later rows are never
                                                    // examined and the first match decides.
                                                    break;
                                                }
                                                // Reached only when the origin is not 1, because
                                                // origin 1 breaks out above.
                                                if (getIntGridItem(table, "Herkunft", l_nRowIndex) == 2)
                                                {
                                                    a_CharacteristicParameter.nKvCharacteristicID = getIntGridItem(table, "ID", l_nRowIndex);
                                                    iWhatTable = table.indexOfColumn("0");
                                                    for (Int32 j = 0; j < a_CharacteristicParameter.CharacteristicData.Length; j++)
                                                    {
                                                        a_CharacteristicParameter.CharacteristicData[j] = getDoubleGridItemIndex(table, iWhatTable + j, l_nRowIndex);
                                                    }
                                                    break;
                                                }
                                                else
                                                {
                                                    // Origin is neither 1 nor 2; the row is skipped and
                                                    // the scan continues.
                                                    if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -11)
                                                    {
                                                        a_CharacteristicParameter.nKvCharacteristicID = -11;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Noise-reduction mismatch on a row that matched
                                                // everything up to the characteristic.
                                                if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -10)
                                                {
                                                    a_CharacteristicParameter.nKvCharacteristicID = -10;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Characteristic mismatch on a row whose Kvs or Cv
                                            // already matched.
                                            if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -9)
                                            {
                                                a_CharacteristicParameter.nKvCharacteristicID = -9;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Kvs or Cv value mismatch after the seat bore matched.
                                        if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -8)
                                        {
                                            a_CharacteristicParameter.nKvCharacteristicID = -8;
                                        }
                                    }
                                }
                                else
                                {
                                    // Seat-bore mismatch after the nominal range matched.
                                    if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -6)
                                    {
                                        a_CharacteristicParameter.nKvCharacteristicID = -6;
                                    }
                                }
                            }
                            else
                            {
                                // Nominal-range mismatch after travel and type matched.
                                if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -5)
                                {
                                    a_CharacteristicParameter.nKvCharacteristicID = -5;
                                }
                            }
                        }
                        else
                        {
                            // Type mismatch after travel matched.
                            if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -3)
                            {
                                a_CharacteristicParameter.nKvCharacteristicID = -3;
                            }
                        }
                    }
                    else
                    {
                        // Travel is the first criterion, so this is the weakest code. Example: row
                        // 1 fails on type and gives -3, row 2 fails on travel, where -3 > -2 is
                        // false, so -3 stays, and row 3 fails on seat bore, which moves the ID to
                        // -6. With an empty table no row runs, and the ID keeps its starting
                        // value.
                        if (a_CharacteristicParameter.nKvCharacteristicID < 0 && a_CharacteristicParameter.nKvCharacteristicID > -2)
                        {
                            a_CharacteristicParameter.nKvCharacteristicID = -2;
                        }
                    }
                }
            }
            else
            {
                // Only valveType 0 is looked up; every other type gets -12.
                a_CharacteristicParameter.nKvCharacteristicID = -12;
            }
        }
    }
}
