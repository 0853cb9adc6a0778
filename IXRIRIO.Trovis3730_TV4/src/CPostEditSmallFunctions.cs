/*
 * Post-edit actions that correct or default tree items after input. Each reads items by fixed
 * index from a_params, writes values back into one or more of them and returns true.
 */
using System.Collections.Generic;
using IXRIRIO.CoreObjects;


namespace IXRIRIO.Trovis3730_TV4
{
    public class CPostEditSmallFunctions
    {
        /// <summary>
        /// Only the pair item 0 = 1 and item 1 = 7 changes anything: item 1 is reset to 0.
        /// </summary>
        public static CSimpleActionResult correctBinary(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            if (a_params[0].intValue == 1 && a_params[1].intValue == 7)
            {
                a_params[1].intValue = 0;
            }

            return true;
        }

        /*********************************************************/
        /* funktion um DN standard wert abhängig von Typen und BG-size richtig auszugeben. 
         * */
        /*********************************************************/
        public static CSimpleActionResult setFavouredNominalRangeDefaultValue(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            int valveSize = a_params[0].intValue;
            double QmaxFavouredNominalRangeValue = a_params[1].doubleValue;
            // Both 0 and 255 count as "off", so only other values keep item 1 unchanged.
            bool geraeuschminderung = (a_params[2].intValue != 0 && a_params[2].intValue != 255);
            int valveType = a_params[3].intValue;
            double DN = a_params[4].doubleValue;

            // With the flag on, item 1 is written back as it was read. With it off, valveType 0
            // overrides the size rule: size 0 with type 1 gives 100, while size 0 with type 0
            // gives DN.
            if (!geraeuschminderung)
            {
                if (valveSize == 0)
                {
                    QmaxFavouredNominalRangeValue = 100;
                }
                else
                {
                    QmaxFavouredNominalRangeValue = DN;
                }
                if (valveType == 0)
                {
                    QmaxFavouredNominalRangeValue = DN;
                }
            }

            a_params[1].doubleValue = QmaxFavouredNominalRangeValue;
            return true;
        }

        /*********************************************************/
        /* funktion um NominalLimitValue richtig zu setzen/auszugeben. 
         * */
        /*********************************************************/
        /// <summary>
        /// Set the value of NominalRange Limit.
        /// </summary>
        public static CSimpleActionResult setNominalRangeLimitDefaultValue(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            int valveSize = a_params[0].intValue;
            double DN = a_params[3].doubleValue;
            double QmaxFavouredNominalRangeValue = a_params[4].doubleValue;
            int valveType = a_params[5].intValue;

            // Item 1 is cleared on each call. Item 2 becomes 100 for type 0, item 4 for size 1 and
            // DN (item 3) for any other size.
            a_params[1].doubleValue = 0;
            if (valveType == 0)
            {
                a_params[2].doubleValue = 100;
            }
            else
            {
                if (valveSize != 1)
                {
                    a_params[2].doubleValue = DN;
                }
                else
                {
                    a_params[2].doubleValue = QmaxFavouredNominalRangeValue;
                }
            }
            return true;
        }
        
    
        /*********************************************************/
        /* funktion um Characteristic height zu schreiben.
         * */
        /*********************************************************/
        public static CSimpleActionResult setCharacteristicHeight(IList<ITreeItem> a_params, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            //value-assignment
            double fNominalRange = a_params[1].doubleValue;
            double fFavoredNominalRange = a_params[2].doubleValue;
            int valveSize = a_params[3].intValue;
            int discType = a_params[4].intValue;

            // Size 0 takes precedence over the disc type; a discType of 255 is treated like 0 and
            // selects the nominal range.
            if (valveSize == 0)
            {
                a_params[0].doubleValue = 100;
            }
            else
            {
                if (discType == 0 || discType == 255) //255 von testFeat_TouchButton
                {
                    a_params[0].doubleValue = fNominalRange;
                }
                else
                {
                    a_params[0].doubleValue = fFavoredNominalRange;
                }
            }
            return true;
        }
    }
    
}
