using System.Collections.Generic;
using System.Linq;
using IXRIRIO.CoreObjects;
using IXRIRIO.Host;

namespace IXRIRIO.Tests
{
    /// <summary>
    /// Builds what the host hands to a function: the tree items from their texts, and the application info.
    /// </summary>
    internal static class CHost
    {
        public static List<ITreeItem> items(params string[] a_values)
        {
            return a_values.Select(value => (ITreeItem)new CTreeItem { Value = value }).ToList();
        }

        public static CApplicationInfo info(int a_nUserLevel = 0)
        {
            CApplicationInfo info = new CApplicationInfo { language = "en", applicationTitle = "Tests" };
            info.setAdditionalValue("OperatingMode", new COperatingMode { userLevel = a_nUserLevel });
            return info;
        }

        public static List<IDelayedOperation> none()
        {
            return new List<IDelayedOperation>();
        }
    }
}
