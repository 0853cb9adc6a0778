// Stand-in for the framework namespace IXRIRIO.TrovisCommonSIF (the maker's library, not available
// here): the graph panel with x markers, the graph info and the interactive forms, which are not supported.
using System;
using System.IO;
using System.Windows.Controls;
using IXRIRIO.BaseInterfacesAndTypes;
using IXRIRIO.IGfWPF;

namespace IXRIRIO.TrovisCommonSIF
{
    /// <summary>
    /// The panel of the graphs; it draws no markers here.
    /// </summary>
    public class CXMarkMainGraphPanel : Canvas
    {
        public void clearXMarkers()
        {
        }

        public void updatedGraphData()
        {
        }
    }

    /// <summary>
    /// A graph with its display settings.
    /// </summary>
    public class CGraphInfo
    {
        public CGraphInfo(CPointLineGraph a_lineGraph, object a_foreground, object a_dashStyle, double a_fMin, double a_fRange, object a_yAxe, object a_legend)
        {
            lineGraph = a_lineGraph;
        }

        public CPointLineGraph lineGraph { get; private set; }

        /// <summary>
        /// Restores the graph's display settings; there are none to restore here.
        /// </summary>
        public void applyDefaults()
        {
        }
    }

    public static class CInteractiveFormsHelper
    {
        public static void readInteractiveFormFromStream(IfSIF4Extended a_sif, Stream a_stream)
        {
            throw new NotSupportedException("Interactive forms are not supported.");
        }

        public static void writeInteractiveFormToStream(IfSIF4Extended a_sif, Stream a_stream)
        {
            throw new NotSupportedException("Interactive forms are not supported.");
        }
    }
}
