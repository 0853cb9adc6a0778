// Stand-in for the chart renderer in IXRIRIO.IGfWPF (the maker's library, not available here): the chart
// control, its axes, graphs and value table hold what the chart controls give them and draw nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IXRIRIO.TurboDataSet;

namespace IXRIRIO.IGfWPF
{
    /// <summary>
    /// The value ranges of an axis: the absolute range the data may take and the current, visible one.
    /// </summary>
    public class CAxeCore
    {
        public CAxeCore()
        {
        }

        public CAxeCore(CAxeCore a_axeCoreToClone)
        {
            absoluteMin = a_axeCoreToClone.absoluteMin;
            absoluteRange = a_axeCoreToClone.absoluteRange;
            currentMin = a_axeCoreToClone.currentMin;
            currentRange = a_axeCoreToClone.currentRange;
        }

        public double absoluteMin { get; set; }
        public double absoluteRange { get; set; }
        public double currentMin { get; set; }
        public double currentRange { get; set; }

        public double absoluteMax
        {
            get { return absoluteMin + absoluteRange; }
        }

        public double currentMax
        {
            get { return currentMin + currentRange; }
        }

        public virtual string getNumberStringWithFormat(double a_fValue, string a_strFormat)
        {
            return a_fValue.ToString(a_strFormat, CultureInfo.CurrentCulture);
        }

        public virtual string getFixedFormatNumber(double a_fValue, string a_strFixedFormat)
        {
            return a_fValue.ToString(a_strFixedFormat, CultureInfo.CurrentCulture);
        }
    }

    public enum TAxeScrollMode
    {
        SCROLLMODE_IN_MOVE_AXE_BOUNDS,
        AxeRangeFixed
    }

    public enum TYAxePlacement
    {
        YAXE_LEFT,
        YAXE_RIGHT_LEFT,
        Right = YAXE_RIGHT_LEFT
    }

    /// <summary>
    /// An axis of the chart; its ranges are those of its axeCore.
    /// </summary>
    public class CAxe
    {
        private CAxeCore m_axeCore = new CAxeCore();

        public CAxeCore axeCore
        {
            get { return m_axeCore; }
            set { m_axeCore = value; }
        }

        public double absoluteMin
        {
            get { return m_axeCore.absoluteMin; }
            set { m_axeCore.absoluteMin = value; }
        }

        public double absoluteRange
        {
            get { return m_axeCore.absoluteRange; }
            set { m_axeCore.absoluteRange = value; }
        }

        public double currentMin
        {
            get { return m_axeCore.currentMin; }
            set { m_axeCore.currentMin = value; }
        }

        public double currentRange
        {
            get { return m_axeCore.currentRange; }
            set { m_axeCore.currentRange = value; }
        }

        public double defaultMin { get; set; }
        public double defaultRange { get; set; }
        public double minimumRange { get; set; }
        public bool keepScalesSmall { get; set; }
        public string axeName { get; set; }
        public string axeUnit { get; set; }
    }

    public class CXAxe : CAxe
    {
        public TAxeScrollMode axeScrollMode { get; set; }
    }

    public class CYAxe : CAxe
    {
        public TYAxePlacement yAxePlacement { get; set; }
    }

    public struct TGraphPoint
    {
        public double x { get; set; }
        public double y { get; set; }
        public bool isVisible { get; set; }
    }

    /// <summary>
    /// The points of a graph.
    /// </summary>
    public class CDataCore
    {
        private readonly List<TGraphPoint> m_graphPoints = new List<TGraphPoint>();

        public IList<TGraphPoint> graphPoints
        {
            get { return m_graphPoints; }
        }

        /// <summary>
        /// Tells the renderer that the points changed; nothing is drawn here.
        /// </summary>
        public void dataUpdated()
        {
        }
    }

    public class CLoggingDataCore : CDataCore
    {
    }

    public class CGraph : FrameworkElement
    {
        public string graphName { get; set; }
    }

    /// <summary>
    /// Chart content drawn against an x and a y axis.
    /// </summary>
    public class CAxeBoundGraphPanelContent : CGraph
    {
        public CAxeCore xAxeCore { get; set; }
        public CAxeCore yAxeCore { get; set; }
    }

    public class CPointLineGraph : CAxeBoundGraphPanelContent
    {
        public Type legendItemType { get; set; }
        public Brush foreground { get; set; }
        public Brush drawPointColor { get; set; }
        public object drawPointStyle { get; set; }
        public DoubleCollection dashStyle { get; set; }
        public string graphShortName { get; set; }
        public CDataCore dataCore { get; set; }
        public string fixedXFormatString { get; set; }
        public string fixedYFormatString { get; set; }
    }

    public class CPointLineGraphSimpleLegendItem
    {
    }

    /// <summary>
    /// The grid lines of the chart.
    /// </summary>
    public class CGrid : FrameworkElement
    {
        public CAxeCore xAxeCore { get; set; }
        public CAxeCore yAxeCore { get; set; }
        public Brush foreground { get; set; }
    }

    public class CIGfWPFToolbar : ToolBar
    {
        public bool isXLockVisible { get; set; }
    }

    /// <summary>
    /// The chart control: title, legend, tool bar, axes and the panels that hold the graphs.
    /// </summary>
    public class CIGfWPF : UserControl
    {
        private readonly List<CXAxe> m_XAxes = new List<CXAxe>();
        private readonly List<CYAxe> m_YAxes = new List<CYAxe>();
        private readonly Panel m_backgroundMainGraphPanel = new Canvas();
        private readonly StackPanel m_legendAreaStackPanel = new StackPanel();
        private readonly CIGfWPFToolbar m_toolbar = new CIGfWPFToolbar();

        public CIGfWPF()
        {
            foregroundMainGraphPanel = new Canvas();
            // blank images for the tab headers of the controls that embed the chart
            Resources["LineGraphImage"] = new DrawingImage();
            Resources["ValueTableImage"] = new DrawingImage();
        }

        public string language { get; set; }
        public string comment { get; set; }
        public FrameworkElement titleElement { get; set; }
        public Panel foregroundMainGraphPanel { get; set; }

        public Panel backgroundMainGraphPanel
        {
            get { return m_backgroundMainGraphPanel; }
        }

        public StackPanel legendAreaStackPanel
        {
            get { return m_legendAreaStackPanel; }
        }

        public CIGfWPFToolbar toolbar
        {
            get { return m_toolbar; }
        }

        public List<CXAxe> XAxes
        {
            get { return m_XAxes; }
        }

        public List<CYAxe> YAxes
        {
            get { return m_YAxes; }
        }
    }

    public enum TExportDecimalSeparator
    {
        DOT,
        Point = DOT,
        COMMA
    }

    public enum TExportInvisiblePoints
    {
        INVISIBLE_POINTS_AS_EMPTY_CELLS,
        NotVisible = INVISIBLE_POINTS_AS_EMPTY_CELLS
    }

    public enum TExportXColumns
    {
        NONE,
        OneAxeForAllGraphs
    }

    public class CExportOptions
    {
        public TExportDecimalSeparator decimalSeparator { get; set; }
        public bool hasInvisiblePoints { get; set; }
        public bool hasMoreThanOneGraph { get; set; }
        public bool hasTimeXAxe { get; set; }
        public TExportInvisiblePoints invisiblePoints { get; set; }
        public TExportXColumns XColumns { get; set; }
    }

    /// <summary>
    /// The table of the graphs' values; it shows and exports nothing here.
    /// </summary>
    public class CValueTableControl : UserControl
    {
        public void setLanguage(string a_strLanguage)
        {
        }

        public void refreshRows(CPointLineGraph[] a_graphs)
        {
        }

        public void exportToDatasetTable(CTurboDataTable a_table, CExportOptions a_options)
        {
        }
    }
}
