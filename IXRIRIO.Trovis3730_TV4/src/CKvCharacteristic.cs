using IXRIRIO.CoreObjects;
using IXRIRIO.TrovisCommonTools3;
using System.Collections.Generic;

namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// A class for querying parameters and display k_v characteristic
    /// </summary>
    public class CKvCharacteristic
    {
        /// <summary>
        ///  check parameter and open graph view
        /// </summary>
        /// <param name="a_param"> function parameters</param>
        /// <param name="a_info"> application infos</param>
        /// <returns> true in success, false otherwise</returns>
        public static bool showKVCharacteristic(IList<ITreeItem> a_param, IApplicationInfo a_info)
        {
            // Index 40 holds the characteristic type and must exist; only the range 1 to 302 draws
            // the graph.
            int nCharacteristicType = a_param[40].intValue;

            if (nCharacteristicType > 0 && nCharacteristicType < 303)
            {
                // The type entry is removed before drawing, which changes the caller's list; true
                // is returned whether or not a graph is drawn.
                a_param.RemoveAt(40);
                CView.DrawGraph_XY(a_param, a_info);
            }

            return true;
        }
    }
}
