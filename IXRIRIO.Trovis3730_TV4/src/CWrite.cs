/*
 * Pre-write check on two items: it returns false when the sixth character of item 0's value is '5'
 * and item 1 is 1, and true in every other case.
 */
using System.Collections.Generic;
using IXRIRIO.TV4Interfaces;
using IXRIRIO.CoreObjects;

namespace IXRIRIO.Trovis3730_TV4
{

    public class CWrite
    {
        public static CSimpleActionResult PreWriteCompare(IList<ITreeItem> a_data, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            if ((a_data[0].Value[5] == '5') && (a_data[1].intValue == 1))
            {
              return false;  
            } 
            else
            {
                return true;
            }

        }
    
    }
}
