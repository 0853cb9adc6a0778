using System;
using System.Globalization;
using IXRIRIO.BaseInterfacesAndTypes;
using IXRIRIO.BaseResourceManager;
using IXRIRIO.CommonWPFControls;
using IXRIRIO.CoreObjects;
using IXRIRIO.IGfWPF;
using IXRIRIO.PureBaseTools;
using IXRIRIO.TroFileManager;
using IXRIRIO.TrovisCommonSIF;
using IXRIRIO.TurboDataSet;
using IXRIRIO.TV4Interfaces;
using IXRIRIO.Trovis3730_TV4;

using System.Collections.Generic;
using System.IO;
using System.Threading;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

using System.Windows.Documents;
using System.Windows.Input;


namespace IXRIRIO.Trovis3730_SIF
{
  /// <summary>
  /// Diese Klasse implementiert die Service Interface-Schnittstelle für die Anzeige des Loggings (kompletter Datenspeicher des
  /// 3730-8 von TROVIS4).
  /// </summary>
  public class CDataLoggerSIF:IfSIF4Extended
  {
    #region --> Event-Implementation WM_UpdateEvent, WM_PrintEvent

    protected event WM_UpdateDelegate m_WM_UpdateEvent;
    public virtual WM_UpdateDelegate WM_UpdateEvent
    {
      get { return m_WM_UpdateEvent; }
	    set { m_WM_UpdateEvent = value; }
    }

    protected event WM_PrintDelegate m_WM_PrintEvent;
    public virtual WM_PrintDelegate WM_PrintEvent
    {
      get { return m_WM_PrintEvent; }
	    set { m_WM_PrintEvent = value; }
    }
    #endregion

    #region Felder und Properties

    protected string m_strLanguage = null;
    private bool m_bChanged = false;
    /// <summary>Eigentlicher Inhalt des SIF-Controls</summary>
    protected CIGfWPF m_ctrlIGfWPFControl = null;
    /// <summary>Eigentlicher Inhalt des SIF-Controls</summary>
    protected CValueTableControl m_ctrlValueTableControl = null;
    /// <summary>SIF-Control</summary>
    protected FrameworkElement m_ctrlFrameworkElement = null;
    /// <summary>Graph-TabItem-Header-element</summary>
    protected System.Windows.Controls.TextBlock m_ctrlGraphTabHeaderTextBlock = null;
    /// <summary>valueTable-TabItem-Header-element</summary>
    protected System.Windows.Controls.TextBlock m_ctrlValueTableTabHeaderTextBlock = null;
    /// <summary>Getter for invoke the control</summary>
    public IInvokeObject invokeObject
    {
      get
      {
        return (CWPFInvokeWrapper)m_ctrlFrameworkElement;
      }
    }

    private int m_nXAxeParameterID = 0;
    private int m_nXGraphParameterID = 0;
    private int m_nWGraphParameterID = 0;
    private int m_nEGraphParameterID = 0;
    private int m_nYGraphParameterID = 0;
    private double m_fT = 0;
    /// <summary>
    /// Maximale Anzahl Punkte im Graph
    /// </summary>
    private const int MAX_POINTS = 500000;
    /// <summary>
    /// Anzahl zu entfernender Punkte, wenn die max. Anzahl im Graph überschritten wird
    /// </summary>
    private const int MAX_POINTS_REMOVE = 10000;
    /// <summary>
    /// Interface for access to the field
    /// </summary>
    private string m_strKompDataLoggerSSPID = "";
    /// <summary>
    /// Interface for access to the field
    /// </summary>
    private string m_strSamplingTimeSSPID = "";
    /// <summary>
    /// Interface for access to the field
    /// </summary>
    private double m_fSamplingTimeConversion = 0.1;
    /// <summary>
    /// Getter and Setter for value
    /// </summary>
    public double samplingTimeConversion
    {
      get
      {
        return m_fSamplingTimeConversion;
      }
      set
      {
        m_fSamplingTimeConversion = value;
      }
    }
    private CGraphInfo[] m_graphInfos = new CGraphInfo[4];
    /// <summary>
    /// Key = X-Koordinate, Value = Index in Graphdatenliste
    /// </summary>
    private Dictionary<uint,int> m_XCoordinateDictionary = new Dictionary<uint,int>();
    /// <summary>
    /// Getter for id name
    /// </summary>
    public string kompDataLoggerSSPID
    {
      get
      {
        return m_strKompDataLoggerSSPID;
      }
    }
    /// <summary>
    /// Getter for id name
    /// </summary>
    public string samplingTimeSSPID
    {
      get
      {
        return m_strSamplingTimeSSPID;
      }
    }
    #endregion

    #region --> Functions from ExtendedInterface

    /// <summary>
    /// Anlage des SIF-Controls
    /// </summary>
    /// <param name="a_params">Parameterliste</param>
    /// <param name="a_applicationInfo">Anwendungsinfos</param>
    /// <returns>Referenz auf SIF-Control</returns>
    public object create(IList<ITreeItem> a_params,IApplicationInfo a_applicationInfo)
    {
      m_strLanguage = a_applicationInfo.language;

      m_ctrlIGfWPFControl = new CIGfWPF();
      m_ctrlIGfWPFControl.language = m_strLanguage;
      m_ctrlIGfWPFControl.foregroundMainGraphPanel = new CXMarkMainGraphPanel();
      m_ctrlIGfWPFControl.MinWidth = 200;
      m_ctrlIGfWPFControl.MinHeight = 100;

      m_ctrlValueTableControl = new CValueTableControl();
      m_ctrlValueTableControl.setLanguage(m_strLanguage);

      m_ctrlIGfWPFControl.toolbar.isXLockVisible = false;
      TabControl tabControl = new TabControl();
      tabControl.TabStripPlacement = System.Windows.Controls.Dock.Left;
      m_ctrlFrameworkElement = tabControl;

      System.Windows.Controls.TabItem graphTabItem = new System.Windows.Controls.TabItem();
      graphTabItem.Content = m_ctrlIGfWPFControl;
      graphTabItem.Padding = new System.Windows.Thickness(-3);

      System.Windows.Controls.StackPanel graphTabHeaderStackPanel = new System.Windows.Controls.StackPanel();
      graphTabHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
      graphTabHeaderStackPanel.Margin = new System.Windows.Thickness(0,20,0,20);
      graphTabHeaderStackPanel.LayoutTransform = new RotateTransform(-90);
      Image graphImage = new Image();
      graphImage.Source = (ImageSource) m_ctrlIGfWPFControl.FindResource("LineGraphImage");
      graphImage.Width = 20;
      graphImage.Margin = new System.Windows.Thickness(5,0,5,0);
      graphTabHeaderStackPanel.Children.Add(graphImage);
      m_ctrlGraphTabHeaderTextBlock = new System.Windows.Controls.TextBlock();
      m_ctrlGraphTabHeaderTextBlock.Text = CStaticLanguage.rm.getString("strGraph");
      graphTabHeaderStackPanel.Children.Add(m_ctrlGraphTabHeaderTextBlock);
      graphTabItem.Header = graphTabHeaderStackPanel;

      System.Windows.Controls.TabItem valueTableTabItem = new System.Windows.Controls.TabItem();
      valueTableTabItem.Content = m_ctrlValueTableControl;
      valueTableTabItem.Padding = new System.Windows.Thickness(-3);

      System.Windows.Controls.StackPanel valueTableTabHeaderStackPanel = new System.Windows.Controls.StackPanel();
      valueTableTabHeaderStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
      valueTableTabHeaderStackPanel.Margin = new System.Windows.Thickness(0,20,0,20);
      valueTableTabHeaderStackPanel.LayoutTransform = new RotateTransform(-90);
      Image valueTablegraphImage = new Image();
      valueTablegraphImage.Source = (ImageSource) m_ctrlIGfWPFControl.FindResource("ValueTableImage");
      valueTablegraphImage.Width = 20;
      valueTablegraphImage.Margin = new System.Windows.Thickness(5,0,5,0);
      valueTableTabHeaderStackPanel.Children.Add(valueTablegraphImage);
      m_ctrlValueTableTabHeaderTextBlock = new System.Windows.Controls.TextBlock();
      m_ctrlValueTableTabHeaderTextBlock.Text = CStaticLanguage.rm.getString("strValueTable");
      valueTableTabHeaderStackPanel.Children.Add(m_ctrlValueTableTabHeaderTextBlock);
      valueTableTabItem.Header = valueTableTabHeaderStackPanel;

      tabControl.Items.Add(graphTabItem);
      tabControl.Items.Add(valueTableTabItem);

      initAxesAndControls();

      //Parameterliste analysieren (Sprachen und TroParameter)
      int nOffset = 0;
      initLanguages(a_params,ref nOffset);

      // The fixed parameter order after the language strings is: five base IDs (t, x, w, e, y),
      // then two SSP IDs, then an optional sampling-time factor.
      m_nXAxeParameterID = a_params[nOffset++].intValue;
      m_nXGraphParameterID = a_params[nOffset++].intValue;
      m_nWGraphParameterID = a_params[nOffset++].intValue;
      m_nEGraphParameterID = a_params[nOffset++].intValue;
      m_nYGraphParameterID = a_params[nOffset++].intValue;
      m_strKompDataLoggerSSPID = a_params[nOffset++].Value;
      m_strSamplingTimeSSPID = a_params[nOffset++].Value;

      // The conversion factor is optional, and the default of 0.1 stays when it is absent.
      if(a_params.Count>nOffset)
      {
        m_fSamplingTimeConversion = a_params[nOffset++].doubleValue;
      }

      updateValueTable();

      //Rückgabe des Controls
      return m_ctrlFrameworkElement;
    }

    /// <summary>
    /// Mitteilung an SIF, dass sie angezeigt wird
    /// </summary>
    public void show()
    {
      m_bVisible = true;
      setOnline();
    }

    /// <summary>
    /// Mitteilung an SIF, dass sie nicht mehr angezeigt wird
    /// </summary>
    public void hide()
    {
      m_bVisible = false;
      setOnline();
    }

    /// <summary>
    /// Übertragung der Parameter vom TroFile in das SIF-Control
    /// </summary>
    /// <param name="a_params">Parameterliste</param>
    /// <param name="a_applicationInfo">Anwendungsinfos</param>
    public void updateToSIF(IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo)
    {
    }

    /// <summary>
    /// Übertragung der Parameter vom SIF-Control in das TroFile
    /// </summary>
    /// <param name="a_params">Parameterliste</param>
    /// <param name="a_applicationInfo">Anwendungsinfos</param>
    public void updateFromSIF(IList<ITreeItem> a_params,IApplicationInfo a_applicationInfo)
    {
      //Parameterliste analysieren
      int nOffset = 0;
      initLanguages(a_params,ref nOffset);
    }

    /// <summary>
    /// Minimum Print Size query
    /// </summary>
    public object getMinPrintSize()
    {
      return new Size(0, 0);
    }

    /// <summary>
    /// Printing Method for VS-Reports
    /// </summary>
    /// <param name="a_graphics">TV3 drawing interface</param>
    /// <param name="a_Rect">Drawing rectangle</param>
    public void print(object a_graphics, object a_Rect)
    {
      DrawingContext gr = (DrawingContext)a_graphics;
      Rect rect = (Rect)a_Rect;

      CIGfWPF ctrlIGfWPF = new CIGfWPF();
      ctrlIGfWPF.Width = rect.Width;
      ctrlIGfWPF.Height = rect.Height;
      ctrlIGfWPF.toolbar.Visibility = System.Windows.Visibility.Collapsed;
      // The print copy gets its own title block, because one WPF element cannot belong to two
      // visual trees.
      ctrlIGfWPF.titleElement = new System.Windows.Controls.TextBlock() { Text = ((System.Windows.Controls.TextBlock)m_ctrlIGfWPFControl.titleElement).Text, FontSize = ((System.Windows.Controls.TextBlock)m_ctrlIGfWPFControl.titleElement).FontSize, Margin = ((System.Windows.Controls.TextBlock)m_ctrlIGfWPFControl.titleElement).Margin, TextAlignment = ((System.Windows.Controls.TextBlock)m_ctrlIGfWPFControl.titleElement).TextAlignment };
      ctrlIGfWPF.legendAreaStackPanel.Children.Add(new System.Windows.Controls.Border() { Height = 50 });
      ctrlIGfWPF.comment = getComment();

      //create xaxe
      CXAxe newXAxe = new CXAxe();
      newXAxe.keepScalesSmall = false;
      newXAxe.axeCore = new CTAxeCore(m_ctrlIGfWPFControl.XAxes[0].axeCore);
      newXAxe.absoluteMin = newXAxe.currentMin;
      newXAxe.absoluteRange = newXAxe.currentRange;
      ctrlIGfWPF.XAxes.Add(newXAxe);

      //create yaxes
      foreach (CYAxe yAxe in m_ctrlIGfWPFControl.YAxes)
      {
        CYAxe newYAxe = new CYAxe();
        newYAxe.axeCore = new CAxeCore(yAxe.axeCore);
        newYAxe.absoluteMin = newYAxe.currentMin;
        newYAxe.absoluteRange = newYAxe.currentRange;
        newYAxe.yAxePlacement = yAxe.yAxePlacement;
        newYAxe.keepScalesSmall = false;

        ctrlIGfWPF.YAxes.Add(newYAxe);
      }

      createGrid(ctrlIGfWPF);

      //create graph
      foreach (CPointLineGraph graph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children)
      {
        CPointLineGraph newGraph = new CPointLineGraph();
        newGraph.legendItemType = typeof(CPointLineGraphSimpleLegendItem);
        newGraph.foreground = graph.foreground;
        newGraph.drawPointColor = graph.drawPointColor;
        newGraph.drawPointStyle = graph.drawPointStyle;
        newGraph.dashStyle = graph.dashStyle;
        newGraph.graphName = graph.graphName;
        newGraph.graphShortName = graph.graphShortName;
        // The data core is shared with the live graph, not copied.
        newGraph.dataCore = graph.dataCore;

        newGraph.xAxeCore = newXAxe.axeCore;
        // Each printed graph is bound to the axis at the same index as its live axis, because the
        // y axes are copied in the same order.
        newGraph.yAxeCore = ctrlIGfWPF.YAxes[getYAxeIndex(graph)].axeCore;

        ctrlIGfWPF.foregroundMainGraphPanel.Children.Add(newGraph);
      }

      //Größe aktualisieren und zeichnen
      ctrlIGfWPF.Measure(rect.Size);
      ctrlIGfWPF.Arrange(new Rect(rect.Size));
      ctrlIGfWPF.InvalidateVisual();
      ctrlIGfWPF.UpdateLayout();

      //create visual brush
      VisualBrush visBrush = new VisualBrush(ctrlIGfWPF);
      visBrush.Stretch = Stretch.None;
      visBrush.AlignmentX = AlignmentX.Left;
      visBrush.AlignmentY = AlignmentY.Top;
      visBrush.ViewboxUnits = BrushMappingMode.Absolute;
      visBrush.Viewbox = rect;

      //print
      gr.DrawRectangle(visBrush, null, rect);
    }

    /// <summary>
    /// Daten einlesen
    /// </summary>
    /// <param name="a_params">Parameterliste des TroItems</param>
    /// <param name="a_applicationInfo">Anwendungsinfos</param>
    /// <param name="a_ProgressDelegate">Zeiger auf eine Funktion mit zwei Parametern, der erste
    /// ist ident dem Int-Wert aus getReadItemCount() und der zweite zeigt an, ob vorher schon
    /// ein Fehler in der Kommunikation war. Je nach Funktion sollte diese als Parameter von
    /// der read()-Funktion zurückgefordert werden</param>
    /// <returns>Lesevorgang erfolgreich?</returns>
    public bool read(IList<ITreeItem> a_params,IApplicationInfo a_applicationInfo,progressDelegate a_ProgressDelegate)
    {
      clearView();

      bool bErrors = false;
      string strData = "";
      string[] arrstrData = new string[4];
      byte nResult = Result.ERROR;
      double fSamplingTime = 0.0;

      //Read Datenlogger Zeitbasis
      try
      {
        readItem(m_strSamplingTimeSSPID,out strData,out nResult);

        if((nResult&Result.ERROR)==0)
        {
          // nonformatted TURBOLINK format, V1.2+
          fSamplingTime = (Int32.Parse(strData)*m_fSamplingTimeConversion);
        }
        else
        {
          bErrors = true;
        }

        //Sollte einen prozentual aufgeschlüsselten Fortschritt anzeigen
        //(Ganzzahl gleich Prozentanzahl), wenn die read()-Funktion der
        //jeweiligen SIF das Aufrufen der ProgressDelegate durch geeigneten
        //Code unterstützt.
        //Erster Parameter:  Prozentanzahl
        //Zweiter Parameter:  Enthaltene Fehler?
        if(invokeObject.isInvokeRequired)
        {
          // Progress values 1, 6, 11, 16 and 21 add up to getReadItemCount() = 21.
          invokeObject.invoke(a_ProgressDelegate,new object[]{1,bErrors});
        }
        else
        {
          a_ProgressDelegate(1,bErrors);
        }
        readItem(m_strKompDataLoggerSSPID,out arrstrData[0] ,out nResult);
      }
      catch
      {
        nResult = Result.ERROR;
        bErrors = true;
      }

      if((nResult&Result.ERROR)==0)
      {
        int nPos = Convert.ToInt32(arrstrData[0].Substring(arrstrData[0].Length-2),16);
        //Block in der Mitte
        decompressAndAddData(arrstrData[0],fSamplingTime);

        if(nPos>0)
        {
          //3 mal read
          for(int i=0;i<3;i++)
          {
            //Read Datenlogger Komprimiert
            try
            {
              readItem(m_strKompDataLoggerSSPID,out arrstrData[i+1] ,out nResult);
            }
            catch
            {
              nResult = Result.ERROR;
              bErrors = true;
            }
            if((nResult&Result.ERROR)==0)
            {
              decompressAndAddData(arrstrData[i+1],fSamplingTime);
            }
            else
            {
              bErrors = true;
            }
            //Sollte einen prozentual aufgeschlüsselten Fortschritt anzeigen
            //(Ganzzahl gleich Prozentanzahl), wenn die read()-Funktion der
            //jeweiligen SIF das Aufrufen der ProgressDelegate durch geeigneten
            //Code unterstützt.
            //Erster Parameter:  Prozentanzahl
            //Zweiter Parameter:  Enthaltene Fehler?
            if(invokeObject.isInvokeRequired)
            {
              invokeObject.invoke(a_ProgressDelegate,new object[]{6+i*5,bErrors});
            }
            else
            {
              a_ProgressDelegate(6+i*5,bErrors);
            }
          }
          //nun die Mitte wieder hinzufügen
          if(bErrors == false)
          {
            for(int i=0;i<4;i++)
            {
              decompressAndAddData(arrstrData[i],fSamplingTime);
            }
          }
        }
      }
      else
      {
        bErrors = true;
      }

      //Sollte einen prozentual aufgeschlüsselten Fortschritt anzeigen
      //(Ganzzahl gleich Prozentanzahl), wenn die read()-Funktion der
      //jeweiligen SIF das Aufrufen der ProgressDelegate durch geeigneten
      //Code unterstützt.
      //Erster Parameter:  Prozentanzahl
      //Zweiter Parameter:  Enthaltene Fehler?
      if(invokeObject.isInvokeRequired)
      {
        invokeObject.invoke(a_ProgressDelegate,new object[]{21,bErrors});
      }
      else
      {
        a_ProgressDelegate(21,bErrors);
      }
      m_bChanged = true;

      // When the read produced points ending after about 0 s, the x axis is set to show the whole
      // log from 0. The range is at least the axis minimumRange.
      MethodInvoker resetInvoker = new MethodInvoker(()=>
      {
        IList<TGraphPoint> points = ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0]).dataCore.graphPoints;
        if(points.Count>0)
        {
          double maxX = points[points.Count-1].x;
          if(maxX>1e-11)
          {
            // Example: a last point at 1.2 s with a minimumRange of 2.5 gives a range of 2.5.
            double newAbsoluteRange = Math.Max(maxX,m_ctrlIGfWPFControl.XAxes[0].minimumRange);
            m_ctrlIGfWPFControl.XAxes[0].absoluteRange = newAbsoluteRange;
            m_ctrlIGfWPFControl.XAxes[0].currentRange = newAbsoluteRange;
            m_ctrlIGfWPFControl.XAxes[0].defaultRange = newAbsoluteRange;
            m_ctrlIGfWPFControl.XAxes[0].currentMin = 0;
          }
        }
      });
      if(invokeObject.isInvokeRequired)
      {
        invokeObject.invoke(resetInvoker);
      }
      else
      {
        resetInvoker();
      }

      update();
      updateValueTable();

      return(!bErrors);
    }

    /// <summary>
    /// Gibt die Anzahl der Read-Vorgänge zurück. Wird vom MainBackgroundWorker
    /// verwendet, um nach jedem Read einen Invoke aufzurufen
    /// </summary>
    /// <returns>Anzahl der Read-Vorgänge</returns>
    public int getReadItemCount()
    {
      return 21;
    }

    /// <summary>
    /// Daten schreiben
    /// </summary>
    /// <param name="a_params">Parameterliste des TroItems</param>
    /// <param name="a_applicationInfo">Anwendungsinfos</param>
    /// <param name="a_ProgressDelegate">Zeiger auf eine Funktion mit zwei Parametern, der erste
    /// ist ident dem Int-Wert aus getReadItemCount() und der zweite zeigt an, ob vorher schon
    /// ein Fehler in der Kommunikation war. Je nach Funktion sollte diese als Parameter von
    /// der read()-Funktion zurückgefordert werden</param>
    /// <returns>Schreibvorgang erfolgreich?</returns>
    public bool write(IList<ITreeItem> a_params,IApplicationInfo a_applicationInfo,progressDelegate a_ProgressDelegate)
    {
      // Nothing is written to the device, so write always reports success, and getWriteItemCount
      // is 0.
      this.errorEnum = RWParameterErrorEnum.NO_ERROR;

      return true;
    }

    /// <summary>
    /// Gibt die Anzahl der Write-Vorgänge zurück. Wird vom MainBackgroundWorker
    /// verwendet, um nach jedem Write einen Invoke aufzurufen
    /// </summary>
    /// <returns>Anzahl der Write-Vorgänge</returns>
    public int getWriteItemCount()
    {
      return 0;
    }

    /// <summary>
    /// Setzt den Onlinemodus.
    /// </summary>
    /// <param name="a_bOnline">Setzt Service Interface Online</param>
    public void setOperatingMode(bool a_bOnline)
    {
      m_bOnline = a_bOnline;
      setOnline();
    }

    /// <summary>
    /// Setzt die Sprache
    /// </summary>
    /// <param name="a_strLanguage">Language string</param>
    public void setLanguage(string a_strLanguage)
    {
      if(m_strLanguage != a_strLanguage)
      {
        m_strLanguage = a_strLanguage;
        CStaticLanguage.rm.setLanguage(a_strLanguage);

        if(m_ctrlIGfWPFControl != null)
        {
          m_ctrlIGfWPFControl.language = a_strLanguage;
          // This throws if no handler was assigned to WM_UpdateEvent.
          m_WM_UpdateEvent(EventArgs.Empty,this);
          if(m_ctrlGraphTabHeaderTextBlock!=null)
          {
            m_ctrlGraphTabHeaderTextBlock.Text = CStaticLanguage.rm.getString("strGraph");
          }
          if(m_ctrlValueTableTabHeaderTextBlock!=null)
          {
            m_ctrlValueTableTabHeaderTextBlock.Text = CStaticLanguage.rm.getString("strValueTable");
          }
          if(m_ctrlValueTableControl!=null)
          {
            m_ctrlValueTableControl.setLanguage(a_strLanguage);
          }
        }
      }
    }

    /// <summary>
    /// Setzt den CommunicationPartner
    /// </summary>
    public void setCommunication(IClientConnection a_Sdc)
    {
      if(m_bOnline)
      {
        // The connection may be swapped only while offline, because the running online thread
        // holds the old adapter.
        throw new InvalidOperationException("Kommunikation darf nicht im Onlinemodus geändert werden.");
      }
      m_protocolAdapter = a_Sdc;
    }

    #endregion

    #region --> Functions from IfSIF4

    /// <summary>
    /// Read Archive
    /// </summary>
    public void readFromFile(CTroFile a_file)
    {
      clearView();
      m_fT = double.NaN;
      CTurboDataTable dataLoggerTable = a_file.dataSet.getTable("Datalogger");
      if(dataLoggerTable!=null)
      {
        int columnIndexT = dataLoggerTable.indexOfColumn("t");
        int columnIndexX = dataLoggerTable.indexOfColumn("x");
        int columnIndexW = dataLoggerTable.indexOfColumn("w");
        int columnIndexE = dataLoggerTable.indexOfColumn("e");
        int columnIndexY = dataLoggerTable.indexOfColumn("y");
        for(int i = 0;i<dataLoggerTable.getRowCount();i++)
        {
          double t = double.Parse(dataLoggerTable.getItem(columnIndexT,i).Replace(',','.'),CultureInfo.InvariantCulture);
          if(double.IsNaN(m_fT))
          {
            m_fT = t;
          }
          t -= m_fT;
          double x = double.Parse(dataLoggerTable.getItem(columnIndexX,i).Replace(',','.'),CultureInfo.InvariantCulture);
          double w = double.Parse(dataLoggerTable.getItem(columnIndexW,i).Replace(',','.'),CultureInfo.InvariantCulture);
          double e = double.Parse(dataLoggerTable.getItem(columnIndexE,i).Replace(',','.'),CultureInfo.InvariantCulture);
          double y = double.Parse(dataLoggerTable.getItem(columnIndexY,i).Replace(',','.'),CultureInfo.InvariantCulture);

          m_graphInfos[0].lineGraph.dataCore.graphPoints.Add(new TGraphPoint(){x = t,y = x, isVisible = true});
          m_graphInfos[1].lineGraph.dataCore.graphPoints.Add(new TGraphPoint(){x = t,y = w, isVisible = true});
          m_graphInfos[2].lineGraph.dataCore.graphPoints.Add(new TGraphPoint(){x = t,y = e, isVisible = true});
          m_graphInfos[3].lineGraph.dataCore.graphPoints.Add(new TGraphPoint(){x = t,y = y, isVisible = true});
          // The stored index is this point's index, Count - 1 after the Add. Duplicate keys from
          // the file make Add throw.
          m_XCoordinateDictionary.Add((uint)Math.Round(t*10),m_graphInfos[0].lineGraph.dataCore.graphPoints.Count - 1);
        }
      }
      // The inline fallback has 100 parameter slots per curve, with IDs at base+0 to base+99.
      // Empty or unparsable slots are skipped, and so are times already loaded from the table.
      for(int i = 0;i<100;i++)
      {
        bool parseSuccessful = true;
        double t = 0;
        parseSuccessful = parseSuccessful & double.TryParse(a_file.parameterData.getByTroItem((m_nXAxeParameterID+i).ToString()).Value,NumberStyles.Float,CultureInfo.InvariantCulture,out t);
        // If the table was missing, the first inline time that parses becomes the base.
        if(double.IsNaN(m_fT) && parseSuccessful)
        {
          m_fT = t;
        }
        t -= m_fT;
        double x = 0;
        parseSuccessful = parseSuccessful & double.TryParse(a_file.parameterData.getByTroItem((m_nXGraphParameterID+i).ToString()).Value,NumberStyles.Float,CultureInfo.InvariantCulture,out x);
        double w = 0;
        parseSuccessful = parseSuccessful & CMathHelper.tryParseDouble(a_file.parameterData.getByTroItem((m_nWGraphParameterID+i).ToString()).Value,out w);
        double e = 0;
        parseSuccessful = parseSuccessful & double.TryParse(a_file.parameterData.getByTroItem((m_nEGraphParameterID+i).ToString()).Value,NumberStyles.Float,CultureInfo.InvariantCulture,out e);
        double y = 0;
        parseSuccessful = parseSuccessful & double.TryParse(a_file.parameterData.getByTroItem((m_nYGraphParameterID+i).ToString()).Value,NumberStyles.Float,CultureInfo.InvariantCulture,out y);
        
        uint dictionaryKey = (uint)Math.Round(t*10);
        if(parseSuccessful && !m_XCoordinateDictionary.ContainsKey(dictionaryKey))
        {
          m_XCoordinateDictionary.Add(dictionaryKey,m_graphInfos[0].lineGraph.dataCore.graphPoints.Count);

          m_graphInfos[0].lineGraph.dataCore.graphPoints.Add(new TGraphPoint(){x = t,y = x, isVisible = true});
          m_graphInfos[1].lineGraph.dataCore.graphPoints.Add(new TGraphPoint(){x = t,y = w, isVisible = true});
          m_graphInfos[2].lineGraph.dataCore.graphPoints.Add(new TGraphPoint(){x = t,y = e, isVisible = true});
          m_graphInfos[3].lineGraph.dataCore.graphPoints.Add(new TGraphPoint(){x = t,y = y, isVisible = true});
        }
      }
      initComment();
      
      m_bChanged = false;

      //setze den Range der XAchse, falls die archivierten Kurven länger als 20 Sekunden sind
      if(m_graphInfos[0].lineGraph.dataCore.graphPoints.Count>0)
      {
        // The saved range is at least 20 s, to match the default window.
        m_ctrlIGfWPFControl.XAxes[0].absoluteRange = Math.Max(20,m_graphInfos[0].lineGraph.dataCore.graphPoints[m_graphInfos[0].lineGraph.dataCore.graphPoints.Count-1].x);
      }
      update();
      updateValueTable();
    }

    /// <summary>
    /// WriteArchive
    /// </summary>
    public void writeToFile(CTroFile a_file)
    {
      int i;

      //Standard-Archiv
      CTurboDataTable dataLoggerTable = null;
      // Every point except the last 100 goes into the Datalogger table. The last 100 go into the
      // inline parameters below, so every point is written exactly once.
      for(i=0;i<m_graphInfos[0].lineGraph.dataCore.graphPoints.Count-100;i++)
      {
        if(dataLoggerTable==null)
        {
          dataLoggerTable = new CTurboDataTable("Datalogger");
          dataLoggerTable.addColumn("t");
          dataLoggerTable.addColumn("x");
          dataLoggerTable.addColumn("w");
          dataLoggerTable.addColumn("e");
          dataLoggerTable.addColumn("y");
          a_file.dataSet.addTable(dataLoggerTable);
        }
        dataLoggerTable.addRow(new String[]
        {
          (m_graphInfos[0].lineGraph.dataCore.graphPoints[i].x+m_fT).ToString("0.00",CultureInfo.InvariantCulture),
          m_graphInfos[0].lineGraph.dataCore.graphPoints[i].y.ToString("0.00",CultureInfo.InvariantCulture),
          m_graphInfos[1].lineGraph.dataCore.graphPoints[i].y.ToString("0.00",CultureInfo.InvariantCulture),
          m_graphInfos[2].lineGraph.dataCore.graphPoints[i].y.ToString("0.00",CultureInfo.InvariantCulture),
          m_graphInfos[3].lineGraph.dataCore.graphPoints[i].y.ToString("0",CultureInfo.InvariantCulture)
        });
      }

      //Fallback Inline Parameterliste 
      for(int n = 0;n<100;n++)
      {
        i = m_graphInfos[0].lineGraph.dataCore.graphPoints.Count-100+n;
        // With fewer than 100 points, the leading slots are written empty so that all 100 IDs
        // always exist.
        if(i<0)
        {
          a_file.parameterData.add(new CTroParameter((m_nXAxeParameterID + n).ToString(),"","",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_NO_FUNC));
          a_file.parameterData.add(new CTroParameter((m_nXGraphParameterID + n).ToString(),"","",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_NO_FUNC));
          a_file.parameterData.add(new CTroParameter((m_nWGraphParameterID + n).ToString(),"","",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_NO_FUNC));
          a_file.parameterData.add(new CTroParameter((m_nEGraphParameterID + n).ToString(),"","",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_NO_FUNC));
          a_file.parameterData.add(new CTroParameter((m_nYGraphParameterID + n).ToString(),"","",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_NO_FUNC));
        }
        else
        {
          a_file.parameterData.add(new CTroParameter((m_nXAxeParameterID + n).ToString(),(m_graphInfos[0].lineGraph.dataCore.graphPoints[i].x+m_fT).ToString(CultureInfo.InvariantCulture),"",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_CHECK_ACTUAL_VALUE_RANGE));
          a_file.parameterData.add(new CTroParameter((m_nXGraphParameterID + n).ToString(),m_graphInfos[0].lineGraph.dataCore.graphPoints[i].y.ToString(CultureInfo.InvariantCulture),"",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_CHECK_ACTUAL_VALUE_RANGE));
          a_file.parameterData.add(new CTroParameter((m_nWGraphParameterID + n).ToString(),m_graphInfos[1].lineGraph.dataCore.graphPoints[i].y.ToString(CultureInfo.InvariantCulture),"",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_CHECK_ACTUAL_VALUE_RANGE));
          a_file.parameterData.add(new CTroParameter((m_nEGraphParameterID + n).ToString(),m_graphInfos[2].lineGraph.dataCore.graphPoints[i].y.ToString(CultureInfo.InvariantCulture),"",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_CHECK_ACTUAL_VALUE_RANGE));
          // y is truncated to an integer, consistent with the "0" format used in the table.
          a_file.parameterData.add(new CTroParameter((m_nYGraphParameterID + n).ToString(),((int)m_graphInfos[3].lineGraph.dataCore.graphPoints[i].y).ToString(),"",IXRIRIO.TroFileManager.TRO_SFUNC.TRO_SFUNC_CHECK_ACTUAL_VALUE_RANGE));
        }
      }

      m_bChanged = false;
    }

    /// <summary>
    /// Wird einmalig nach einem WM_SHOW_EVENT ausgeführt.
    /// </summary>
    public bool checkModified()
    {
      return m_bChanged;
    }

    /// <summary>
    /// Reinitialize TurboTarget Archive
    /// </summary>
    public void reinitialize()
    {
      setXAxeToDefault();
      foreach(CYAxe yaxe in m_ctrlIGfWPFControl.YAxes)
      {
        yaxe.currentMin = yaxe.defaultMin;
        yaxe.currentRange = yaxe.defaultRange;
      }
      foreach(CGraphInfo graphInfo in m_graphInfos)
      {
        graphInfo.lineGraph.dataCore.graphPoints.Clear();
        graphInfo.applyDefaults();
      }
      m_XCoordinateDictionary.Clear();
      ((CXMarkMainGraphPanel)m_ctrlIGfWPFControl.foregroundMainGraphPanel).clearXMarkers();

      update();
      updateValueTable();

      m_bChanged = false;
    }

    /// <summary>
    /// Write into DataSet
    /// </summary>
    public void exportToDataSet(CTurboDataSet a_dataSet)
    {
      CTurboDataTable dataLoggerTable = new CTurboDataTable("DATALOGGER");
      m_ctrlValueTableControl.exportToDatasetTable(dataLoggerTable,new CExportOptions()
      {
        decimalSeparator = TExportDecimalSeparator.DOT,
          hasInvisiblePoints = false,
          hasMoreThanOneGraph = true,
          hasTimeXAxe = false,
          invisiblePoints = TExportInvisiblePoints.INVISIBLE_POINTS_AS_EMPTY_CELLS,
          XColumns = TExportXColumns.NONE
      });
      a_dataSet.addTable(dataLoggerTable);
    }

    /// <summary>
    /// Gibt das letzte Fehler-Enum als property zurück
    /// </summary>
    /// <returns>errorEum</returns>
    public RWParameterErrorEnum errorEnum { get; private set; }

    /// <summary>
    /// Dieser dient lediglich der Anzeige von Fehlermeldungen, falls eine Interactive-Form keine read/write erlaubt.
    /// Normalerweise sollte bei allen Exceptions einfach eine Exception geworfen werden - für den Benutzer wird die
    /// Fehlermeldung über einen Callback nach außen gemeldet.
    /// </summary>
    public void readFromStream(Stream a_stream)
    {
      CInteractiveFormsHelper.readInteractiveFormFromStream(this,a_stream);
    }

    /// <summary>
    /// Dieser dient lediglich der Anzeige von Fehlermeldungen, falls eine Interactive-Form keine read/write erlaubt
    /// </summary>
    public void writeToStream(Stream a_stream)
    {
      CInteractiveFormsHelper.writeInteractiveFormToStream(this,a_stream);
    }

    #endregion

    #region --> Functions from IDisposable

    /// <summary>
    /// Aufräumarbeiten
    /// </summary>
    public void Dispose()
    {
    }

    #endregion

    #region Sonstige Functions

    /// <summary>
    /// CommunicationPartner zum Onlineabrufen der Daten
    /// </summary>
    private IClientConnection m_protocolAdapter = null;
    /// <summary>
    /// Zeigt an, ob Service Interface Online ist
    /// </summary>
    private bool m_bOnline = false;
    /// <summary>
    /// Zeigt an, ob das SIF mit dem IXRIRIO-Logo oder mit dem
    /// eigenem Control rendert
    /// </summary>
    private bool m_bVisible = false;
    /// <summary>
    /// Thread zum Onlineabrufen der Daten, geht nur, wenn
    /// m_bOnline und m_bVisible gleich true sind.
    /// </summary>
    private COnlineThread m_OnlineThread = null;
    /// <summary>
    /// Letzter BlockNr <br />
    /// 0 = Beginn (vorher 255) Block <br />
    /// 1... = nächster Block <br />
    /// </summary>
    private int m_nLastBlockNr = 0;

    /// <summary>
    /// Setzt die Onlinefunktionalität.
    /// </summary>
    private void setOnline()
    {
      // The online thread runs only while the view is both online and visible. It starts after the
      // view is cleared and is stopped and joined when either condition becomes false.
      if(m_bOnline && m_bVisible)
      {
        if(m_OnlineThread==null)
        {
          clearView();
          m_OnlineThread = new COnlineThread(m_protocolAdapter,this);
          m_OnlineThread.startThread();
          m_bChanged=true;
        }
      }
      else
      {
        if(m_OnlineThread!=null)
        {
          m_OnlineThread.stopThread();
          m_OnlineThread.waitForTerminate(true);
          m_OnlineThread = null;
        }
      }
    }
    /// <summary>
    /// Dekomprimiert Daten, falls der letzte Block erreicht ist,
    /// wird die Anzeige geleert. Anschließend werden die Daten zum Graph hinzugefügt.
    /// </summary>
    /// <param name="a_strData">Datenblock in HEX</param>
    /// <param name="a_fSamplingTime">Abtastzeit</param>
    internal void decompressAndAddData(string a_strData,double a_fSamplingTime)
    {
      // All decoding and graph changes run on the UI thread through the invoke object, because the
      // graph lists are bound to WPF controls.
      MethodInvoker invoker = new MethodInvoker(
      ()=>
      {
      IList<TGraphPoint> points = ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0]).dataCore.graphPoints;
      m_bChanged = true;
      byte[] bArray = new byte[a_strData.Length/2];
      for(int i = 0;i<bArray.Length;i++)
      {
        bArray[i] = Convert.ToByte(a_strData.Substring(i*2,2),16);
      }

      // If block number 0 arrives after a higher number, the device has started a new pass, and
      // the view is cleared before this block is added.
      int nBlockNr = bArray[bArray.Length-1];
      if(nBlockNr == 0 && m_nLastBlockNr > 0)
      {
        clearView();
      }
      m_nLastBlockNr = nBlockNr;

      //Erster Zeitstempel holen (Milisekunden runden!)
      double fTime = (((((uint)bArray[3])<<8)+((uint)bArray[2])<<8)+((uint)bArray[1])<<8)+((uint)bArray[0]);
      fTime = fTime*0.1;
      // When m_fT is 0 there is no base yet, and this block's start time becomes it. An earlier
      // block shifts every existing point right by the difference so that the new base stays at x
      // = 0.
      if(m_fT==0)
      {
        m_fT = fTime;
        initComment();
      }
      else if(fTime<m_fT)
      {
        //xachse verschieben
        double offset = m_fT-fTime;
        m_fT = fTime;
        initComment();
        foreach(CPointLineGraph graph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children)
        {
          for(int i = 0;i<graph.dataCore.graphPoints.Count;i++)
          {
            graph.dataCore.graphPoints[i] = new TGraphPoint(){x=graph.dataCore.graphPoints[i].x+offset,y=graph.dataCore.graphPoints[i].y,isVisible=graph.dataCore.graphPoints[i].isVisible};
          }
        }
        // Shifting the points changes every key, so the lookup from rounded time to index has to
        // be rebuilt.
        reinitXCoordinateDictionary();
      }//else continue

      // The first record starts right after the timestamp and has no offset byte. Every later
      // record starts with a one-byte offset that is multiplied by the sampling time.
      int pos = 4;
      // The last byte of the block is the block number, not data, so parsing stops before it.
      while(pos<bArray.Length-1)
      {
        byte timeOffset10ms = 0;
        if(pos>4)
        {
          //Zeitversatz in 10ms
          timeOffset10ms = bArray[pos];
          pos++;
        }
        // In a block whose last byte is 0, parsing stops at byte 172 and the rest of that block is
        // ignored.
        if(nBlockNr == 0 && pos == 172)
        {
          break;
        }

        double zeit = fTime+(timeOffset10ms*a_fSamplingTime)-m_fT;

        // Each record is four bytes, little-endian, followed by a two-byte y value. The low byte
        // holds the high parts of x, w and e as a*50 + b*10 + c. Bytes 1 to 3 carry their low
        // bytes.
        int ui32 =
          (((((int)bArray[pos+3])<<8)+
          ((int)bArray[pos+2])<<8)+
          ((int)bArray[pos+1])<<8)+
          ((int)bArray[pos]);
        pos+=4;
        // Example: a low byte of 123 gives a = 2, b = 2, c = 3. These are the high parts that get
        // multiplied by 256 below.
        uint a = (uint)(ui32&0xFF)/50;
        uint b = ((uint)(ui32&0xFF)%50)/10;
        uint c = ((uint)(ui32&0xFF)%50)%10;
        
        uint d = ((uint)ui32&0xFF000000)>>24;
        uint e = ((uint)ui32&0x00FF0000)>>16;
        uint f = ((uint)ui32&0x0000FF00)>>8;
        
        // x and w are (high*256 + low)/10 - 7.5, and e is offset by -127.5. With a = 2 and d = 0,
        // x = 512/10 - 7.5 = 43.7.
        double x = ((((double)a)*256+d)/10)-7.5;
        double w = ((((double)b)*256+e)/10)-7.5;
        double ye = ((((double)c)*256+f)/10)-127.5;

        int y = bArray[pos+1];
        y = (y<<8)+bArray[pos];
        pos+=2;
        
        // The key is the time in tenths of a second, rounded. Two samples within 0.05 s of each
        // other fall on the same key, and the later one overwrites the earlier. Example: 3.04 s
        // and 3.06 s give keys 30 and 31, while 3.01 s and 3.04 s both give 30.
        uint dictionaryKey = (uint)Math.Round(zeit*10);
        // A time that already has a point replaces the values at the same index in all four
        // graphs. The four lists stay the same length.
        if(m_XCoordinateDictionary.ContainsKey(dictionaryKey))
        {
          //zeit ist bereits im Graph enthalten
          int index = m_XCoordinateDictionary[dictionaryKey];
          ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0]).dataCore.graphPoints[index] = 
            new TGraphPoint(){x=zeit,y=x,isVisible = true};
          ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[1]).dataCore.graphPoints[index] = 
            new TGraphPoint(){x=zeit,y=w,isVisible = true};
          ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[2]).dataCore.graphPoints[index] = 
            new TGraphPoint(){x=zeit,y=ye,isVisible = true};
          ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[3]).dataCore.graphPoints[index] = 
            new TGraphPoint(){x=zeit,y=y,isVisible = true};
        }
        else
        {
          //Punkt noch nicht im Graph enthalten, kann also angehängt werden
          if(points.Count > MAX_POINTS)
          {
            removePoints(ref zeit);
            dictionaryKey = (uint)Math.Round(zeit*10);
          }
          if(points.Count!=0)
          {
            //Fange alle Zeitsprünge ab, zB. wenn das Anzeigefenster länger offen bleibt
            if(dictionaryKey < (uint)Math.Round(points[points.Count-1].x*10))
            {
              //Suche zugehörige Stelle im Graph
              int ind;
              // The loop walks back to the last point whose key is not greater than the new key.
              // The ++ below turns that into the first index to remove.
              for(ind = points.Count-1;ind >= 0 && dictionaryKey < (uint)Math.Round(points[ind].x*10);ind--) ;
              ind ++;
              //entferne Punkte im Graph die nach ind liegen
              removePointsAtEnd((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0],ind);
              removePointsAtEnd((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[1],ind);
              removePointsAtEnd((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[2],ind);
              removePointsAtEnd((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[3],ind);
              reinitXCoordinateDictionary();
            }
          }
          if(points.Count>0)
          {
            // A gap of more than 4 sampling times plus 10 s is treated as a new recording. The
            // view is cleared and the base is moved so that this point starts at x = 0.
            if(zeit-points[points.Count-1].x>4*a_fSamplingTime+10)
            {
              clearView();
              m_fT = fTime+timeOffset10ms*a_fSamplingTime;
              initComment();
              zeit = 0;
              dictionaryKey = 0;
            }
          }
          m_XCoordinateDictionary.Add(dictionaryKey,points.Count);
          ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0]).dataCore.graphPoints.Add(
            new TGraphPoint(){x=zeit,y=x,isVisible = true});
          ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[1]).dataCore.graphPoints.Add(
            new TGraphPoint(){x=zeit,y=w,isVisible = true});
          ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[2]).dataCore.graphPoints.Add(
            new TGraphPoint(){x=zeit,y=ye,isVisible = true});
          ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[3]).dataCore.graphPoints.Add(
            new TGraphPoint(){x=zeit,y=y,isVisible = true});
        }
      }
      
      update();
      });
      if(invokeObject.isInvokeRequired)
      {
        invokeObject.invoke(invoker);
      }
      else
      {
        invoker();
      }
    }

    /// <summary>
    /// Entfernt die ersten Punkte aus den Graphen, da ansonsten die Punkteliste zu groß wird
    /// </summary>
    private void removePoints(ref double a_fTime)
    {
      double offset;
      // The x of the first kept point becomes the new zero. Adding it to m_fT keeps absolute times
      // unchanged, and the pending time is shifted by the same amount.
      TGraphPoint graphPoint = ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0]).dataCore.graphPoints[MAX_POINTS_REMOVE];
      offset = graphPoint.x;
      this.m_fT = this.m_fT+offset;
      a_fTime = a_fTime-offset;
      initComment();
      foreach(CPointLineGraph graph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children)
      {
        ((List<TGraphPoint>)graph.dataCore.graphPoints).RemoveRange(0,MAX_POINTS_REMOVE);
        for(int i=0;i<graph.dataCore.graphPoints.Count;i++)
        {
          TGraphPoint currentGraphPoint = graph.dataCore.graphPoints[i];
          graph.dataCore.graphPoints[i] = new TGraphPoint(){x=currentGraphPoint.x-offset,y=currentGraphPoint.y,isVisible = true};
        }
      }
      reinitXCoordinateDictionary();
    }

    /// <summary>
    /// Entfernt Punkte im Graph ab einer bestimmten Stelle
    /// </summary>
    /// <param name="a_PointLineGraph">Grafik aus der Werte entfernt werden</param>
    /// <param name="a_nPos">Position ab der entfernt wird</param>
    private void removePointsAtEnd(CPointLineGraph a_PointLineGraph,int a_nPos)
    {
      ((List<TGraphPoint>)a_PointLineGraph.dataCore.graphPoints).RemoveRange(a_nPos,a_PointLineGraph.dataCore.graphPoints.Count-a_nPos);
    }

    /// <summary>
    /// Hole die Werte erneut ein und generiere das Dictionary
    /// </summary>
    private void reinitXCoordinateDictionary()
    {
      m_XCoordinateDictionary.Clear();
      int i = 0;
      foreach(TGraphPoint graphPoint in ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0]).dataCore.graphPoints)
      {
        m_XCoordinateDictionary.Add((uint)Math.Round(graphPoint.x*10),i);
        i++;
      }
    }

    /// <summary>
    /// Schreibt die t-Zeit ins Comment
    /// </summary>
    private void initComment()
    {
      if(invokeObject.isInvokeRequired)
      {
        invokeObject.invoke(new MethodInvoker(initComment));
        return;
      }
      m_ctrlIGfWPFControl.comment = getComment();
    }

    /// <summary>
    /// Gibt den Zeitstempel als String im Format
    /// t= (Zeitstempel im Format d.hh:mm:ss) zurück
    /// </summary>
    private string getComment()
    {
      // m_fT is in seconds. The fraction is dropped, so the comment shows whole seconds in
      // d.hh:mm:ss form.
      long ticks = (long)(m_fT);
      TimeSpan timeSpan = new TimeSpan(ticks*TimeSpan.TicksPerSecond);
      return "t= "+timeSpan.ToString()+" [d.h:min:sec]";
    }

    /// <summary>
    /// Löscht den Anzeigebereich (reiniger Refresh)
    /// </summary>
    private void clearView()
    {
      // Every helper that touches controls re-enters itself on the UI thread when called from a
      // worker.
      if(invokeObject.isInvokeRequired)
      {
        invokeObject.invoke(new MethodInvoker(clearView));
        return;
      }
      m_XCoordinateDictionary.Clear();
      foreach(CPointLineGraph graph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children)
      {
        graph.dataCore.graphPoints.Clear();
        graph.dataCore.dataUpdated();
      }
      // After clearing, the visible window resets to 0 to 20 s, and the base m_fT returns to 0 so
      // that the next block sets it.
      m_ctrlIGfWPFControl.XAxes[0].currentRange = 20;
      m_ctrlIGfWPFControl.XAxes[0].currentMin = 0;
      m_fT = 0;
      initComment();
    }
    
    /// <summary>
    /// Erstellt die X- und Y-Achsen, logt die Graphdaten und
    /// bestimmt die Farben, Punkte im Graph und die Beschriftung
    /// der Grafen und der Y-Achsen
    /// </summary>
    private void initAxesAndControls()
    {
      //Initialisierung der X-Achsen
      CXAxe xaxet = new CXAxe(){axeCore = new CTAxeCore(),axeName = "t",axeUnit = "s",
        axeScrollMode = TAxeScrollMode.SCROLLMODE_IN_MOVE_AXE_BOUNDS};
      m_ctrlIGfWPFControl.XAxes.Add(xaxet);
      setXAxeToDefault();

      //Initialisierung der Y-Achsen
      CYAxe[] yaxes = new CYAxe[3]{new CYAxe(),new CYAxe(),new CYAxe()};
      yaxes[2].axeName = "e";yaxes[2].axeUnit = "%";
      yaxes[1].axeName = "y";yaxes[1].axeUnit = "1/s";yaxes[1].yAxePlacement=TYAxePlacement.YAXE_RIGHT_LEFT;
      yaxes[0].axeName = "x,w";yaxes[0].axeUnit = "%";
      yaxes[2].absoluteMin = -120;yaxes[2].absoluteRange = 240;
      yaxes[2].currentMin = -10;yaxes[2].currentRange = 20;
      yaxes[2].defaultMin = -10;yaxes[2].defaultRange = 20;
      yaxes[2].minimumRange = 0.1;
      yaxes[1].absoluteMin = 0;yaxes[1].absoluteRange = 10000;
      yaxes[1].currentMin = 0;yaxes[1].currentRange = 10000;
      yaxes[1].defaultMin = 0;yaxes[1].defaultRange = 10000;
      yaxes[1].minimumRange = 10;
      yaxes[0].absoluteMin = -120;yaxes[0].absoluteRange = 240;
      yaxes[0].currentMin = -10;yaxes[0].currentRange = 120;
      yaxes[0].defaultMin = -10;yaxes[0].defaultRange = 120;      
      yaxes[0].minimumRange = 1;
      m_fT = 0;
      initComment();

      // The y axes are added in the order e, y, then x/w. createGrid uses YAxes[2], so the grid
      // follows the x,w axis.
      m_ctrlIGfWPFControl.YAxes.Add(yaxes[2]);
      m_ctrlIGfWPFControl.YAxes.Add(yaxes[1]);
      m_ctrlIGfWPFControl.YAxes.Add(yaxes[0]);
      createGrid(m_ctrlIGfWPFControl);

      //Graphen erstellen
      CPointLineGraph[] graphs = new CPointLineGraph[4];
      graphs[0] = new CPointLineGraph();
      graphs[0].fixedXFormatString = "0.0";
      graphs[0].fixedYFormatString = "0.0";
      graphs[0].graphShortName = "x";
      graphs[0].foreground = Brushes.Blue;
      graphs[0].xAxeCore = xaxet.axeCore;
      graphs[0].yAxeCore = yaxes[0].axeCore;
      graphs[0].dataCore = new CLoggingDataCore();

      graphs[1] = new CPointLineGraph();
      graphs[1].fixedXFormatString = "0.0";
      graphs[1].fixedYFormatString = "0.0";
      graphs[1].graphShortName = "w";
      graphs[1].foreground = Brushes.Red;
      graphs[1].xAxeCore = xaxet.axeCore;
      graphs[1].yAxeCore = yaxes[0].axeCore;
      graphs[1].dataCore = new CLoggingDataCore();

      graphs[2] = new CPointLineGraph();
      graphs[2].fixedXFormatString = "0.0";
      graphs[2].fixedYFormatString = "0.0";
      graphs[2].graphShortName = "e";
      graphs[2].foreground = Brushes.Green;
      graphs[2].xAxeCore = xaxet.axeCore;
      graphs[2].yAxeCore = yaxes[2].axeCore;
      graphs[2].dataCore = new CLoggingDataCore();

      graphs[3] = new CPointLineGraph();
      graphs[3].fixedXFormatString = "0.0";
      graphs[3].fixedYFormatString = "0";
      graphs[3].graphShortName = "y";
      Brush brush1 = new SolidColorBrush(Color.FromRgb(223,179,0));
      brush1.Freeze();
      graphs[3].foreground = brush1;
      graphs[3].xAxeCore = xaxet.axeCore;
      graphs[3].yAxeCore = yaxes[1].axeCore;
      graphs[3].dataCore = new CLoggingDataCore();

      //Zuweisung der erstellten Achsen und Graphen
      m_graphInfos[0] = new CGraphInfo(graphs[0],null,null,0,0,null,null);
      m_graphInfos[1] = new CGraphInfo(graphs[1],null,null,0,0,null,null);
      m_graphInfos[2] = new CGraphInfo(graphs[2],null,null,0,0,null,null);
      m_graphInfos[3] = new CGraphInfo(graphs[3],null,null,0,0,null,null);
      // The graph order x, w, e, y is relied on everywhere by index (Children[0..3],
      // m_graphInfos[0..3]), and initLanguages reads the graph names in this order.
      for(int i = 0;i<graphs.Length;i++)
      {
        m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children.Add(graphs[i]);
      }

      m_XCoordinateDictionary.Clear();
      m_fT = 0;
      initComment();
    }

    /// <summary>
    /// Erstellt die Rasterung der X-Achse und Y-Achse mit grauen Linien
    /// </summary>
    private void createGrid(CIGfWPF a_ctrlIGfWPFControl)
    {
      CGrid cGrid = new CGrid();
      cGrid.xAxeCore = a_ctrlIGfWPFControl.XAxes[0].axeCore;
      cGrid.yAxeCore = a_ctrlIGfWPFControl.YAxes[2].axeCore;
      cGrid.foreground = Brushes.LightGray;
      a_ctrlIGfWPFControl.backgroundMainGraphPanel.Children.Add(cGrid);
    }

    /// <summary>
    /// Setzt die X-Achse auf Standardeinstellungen
    /// </summary>
    private void setXAxeToDefault()
    {
      m_ctrlIGfWPFControl.XAxes[0].absoluteMin = 0;
      m_ctrlIGfWPFControl.XAxes[0].absoluteRange = 20;
      m_ctrlIGfWPFControl.XAxes[0].currentMin = 0;
      m_ctrlIGfWPFControl.XAxes[0].currentRange = 20;
      m_ctrlIGfWPFControl.XAxes[0].defaultMin = 0;
      m_ctrlIGfWPFControl.XAxes[0].defaultRange = 20;
      m_ctrlIGfWPFControl.XAxes[0].minimumRange = 2.5;
    }
    
    /// <summary>
    /// Auslesen der in den Interfaces externalisierten Sprachenstrings
    /// </summary>
    /// <param name="a_dataList">TreeItem-Liste, aus der die externalisierten 
    /// Sprachenstrings gelesen werden.</param>
    /// <param name="a_nOffset">Offset innerhalb dieser Liste, aus der
    /// die externalisierten Sprachenstrings gelesen werden. Diese können nach
    /// jedem Aufruf von initLanguages() verwendet werden, um andere Funktionen
    /// auf der gleichen Liste durch den gleichen Offset außmeinanderzuschneiden.</param>
    private void initLanguages(IList<ITreeItem> a_dataList,ref int a_nOffset)
    {
      //PlotControl
      m_ctrlIGfWPFControl.titleElement = new System.Windows.Controls.TextBlock(){Text = a_dataList[a_nOffset].Value,FontSize=14,Margin=new Thickness(5),TextAlignment = TextAlignment.Center};
      a_nOffset++;

      //x-Achsenlabel sind kompatibel, jeder Graph hat eigene y-Achsen
      foreach(CPointLineGraph graph in this.m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children)
      {
        // The ¶ character in a graph name is shown as a space.
        graph.graphName = a_dataList[a_nOffset].Value.Replace('¶',' ');
        a_nOffset++;
      }
    }

    private void readItem(string a_strID,out string a_strData,out byte a_nResult)
    {
      string guid = System.Guid.NewGuid().ToString();
      CReadWriteParameter param = new CReadWriteParameter(){id = a_strID};
      m_protocolAdapter.readGroupAsync(guid,new CReadWriteParameter[]{param});
      // This polls every 100 ms until the adapter stamps the parameter, with no timeout. A read
      // that never completes blocks this thread.
      while(param.timeStamp == 0)
      {
        Thread.Sleep(100);
      }

      a_strData = param.data;
      a_nResult = Result.OPERATION_OK;
      if(param.errorEnum!=IXRIRIO.BaseInterfacesAndTypes.RWParameterErrorEnum.NO_ERROR)
        a_nResult = Result.ERROR;
      
      m_protocolAdapter.clearGroup(guid);

      this.errorEnum = param.errorEnum;
    }

    /// <summary>
    /// Aktualisiert die Tabelle innerhalb des Tabs
    /// </summary>
    private void updateValueTable()
    {
      if(invokeObject.isInvokeRequired)
      {
        invokeObject.invoke(new MethodInvoker(updateValueTable));
        return;
      }
      CPointLineGraph[] graphs = new CPointLineGraph[4];
      graphs[0] = (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0];
      graphs[1] = (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[1];
      graphs[2] = (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[2];
      graphs[3] = (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[3];
      m_ctrlValueTableControl.refreshRows(graphs);
    }

    /// <summary>
    /// Aktualisiert das GUI
    /// </summary>
    private void update()
    {
      if(invokeObject.isInvokeRequired)
      {
        invokeObject.invoke(new MethodInvoker(update));
        return;
      }
      IList<TGraphPoint> points = ((CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0]).dataCore.graphPoints;
      if(points.Count>0)
      {
        double maxX = points[points.Count-1].x;
        if(maxX>m_ctrlIGfWPFControl.XAxes[0].axeCore.currentMax) //schiebe Fenster
        {
          CAxeCore core = m_ctrlIGfWPFControl.XAxes[0].axeCore;
          // bXAxisLocked is true when the view is within 1 % of the right end. Only then does the
          // window follow the new data.
          bool bXAxisLocked = core.absoluteMax-core.currentMax<core.absoluteRange/100;

          if(maxX > core.absoluteMax)
          {
            // The absolute range is extended past the newest point by a tenth of the visible
            // range.
            core.absoluteRange = maxX-core.absoluteMin+core.currentRange/10;
            if(bXAxisLocked)
            {
              core.currentMin = core.absoluteMax-core.currentRange;
            }
          }
        }
      }
      foreach (CPointLineGraph graph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children)
      {
        graph.dataCore.dataUpdated();
        graph.InvalidateVisual();
      }
      ((CXMarkMainGraphPanel)m_ctrlIGfWPFControl.foregroundMainGraphPanel).updatedGraphData();
    }

    /// <summary>
    /// Gibt den Index der aktiven Y-Achse im Graph wieder.
    /// </summary>
    /// <param name="a_axeBoundContent">CAxeBoundGraphPanelContent</param>
    /// <returns>-1 oder korrekter Index der Y-Achse</returns>
    private int getYAxeIndex(CAxeBoundGraphPanelContent a_axeBoundContent)
    {
      int result = 0;
      foreach (CYAxe curYAxe in m_ctrlIGfWPFControl.YAxes)
      {
        if (curYAxe.axeCore == a_axeBoundContent.yAxeCore)
        {
          return result;
        }
        result++;
      }
      return -1;
    }
    #endregion
  }
}
