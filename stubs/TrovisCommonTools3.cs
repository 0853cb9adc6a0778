// Stand-in for the host's graph view in IXRIRIO.TrovisCommonTools3 (the maker's library, not available
// here): no graph is drawn; the values are written to the console, one item a line.
using System;
using System.Collections.Generic;
using IXRIRIO.CoreObjects;

namespace IXRIRIO.TrovisCommonTools3
{
    public static class CView
    {
        public static void DrawGraph_XY(IList<ITreeItem> a_params, IApplicationInfo a_info)
        {
            for (int i = 0; i < a_params.Count; i++)
            {
                Console.WriteLine("graph [" + i + "] " + a_params[i].Value);
            }
        }
    }
}
