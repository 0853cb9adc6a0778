using IXRIRIO.CoreObjects;
using System.Collections.Generic;

namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// a class for editing functions
    /// </summary>
    public class CEdit
    {
        /// <summary>
        /// Builds a new CModifyPasswordESD for each call, so no state is carried between edits; the
        /// other two parameters are not used.
        /// </summary>
        public static CSimpleActionResult EditPassword(IList<ITreeItem> a_data, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            CModifyPasswordESD obj = new CModifyPasswordESD();
            return (CSimpleActionResult)obj.work(a_data, a_info);
        }
    }
}
