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
            return obj.work(a_data, a_info);
        }

        /// <summary>
        /// Splits a communication error text for the message box: the first line is the text, what
        /// follows the first line break is the detail text, empty without a line break.
        /// </summary>
        public static void splitMessageBoxText(string a_strText, out string a_strMessageBoxText, out string a_strDetailText)
        {
            int nLineBreak = a_strText.IndexOf('\n');
            if (nLineBreak < 0)
            {
                a_strMessageBoxText = a_strText;
                a_strDetailText = "";
            }
            else
            {
                a_strMessageBoxText = a_strText.Substring(0, nLineBreak).TrimEnd('\r');
                a_strDetailText = a_strText.Substring(nLineBreak + 1);
            }
        }
    }
}
