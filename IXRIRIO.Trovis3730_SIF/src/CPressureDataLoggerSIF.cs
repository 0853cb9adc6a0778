using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Runtime.InteropServices;
using IXRIRIO.BaseInterfacesAndTypes;
using IXRIRIO.BaseResourceManager;
using IXRIRIO.CoreObjects;
using IXRIRIO.CommonWPFControls;
using IXRIRIO.IGfWPF;
using IXRIRIO.PureBaseTools;
using IXRIRIO.TrovisCommonSIF;
using IXRIRIO.TroFileManager;
using IXRIRIO.TurboDataSet;
using IXRIRIO.TV4Interfaces;
using IXRIRIO.Trovis3730_TV4;
using System.Globalization;
using System.IO;

namespace IXRIRIO.Trovis3730_SIF
{
	/// <summary>
	/// This is the main class to access all SIF-methods and parameters.
	/// </summary>
	public class CPressureDataLoggerSIF : IfSIF4Extended
	{
		private const int MAX_POINTS = 500000;
		private const int MAX_POINTS_REMOVE = 10000;

		// # fields ####################################################################

		protected String m_strLanguage;
		protected Boolean m_bChanged;

		protected CIGfWPF m_ctrlIGfWPFControl;
		protected CValueTableControl m_ctrlValueTableControl;
		protected FrameworkElement m_ctrlFrameworkElement;
		protected TextBlock m_ctrlGraphTabHeaderTextBlock;
		protected TextBlock m_ctrlValueTableTabHeaderTextBlock;

		protected String m_strKompDataLoggerSSPID = "";
		protected String m_strSamplingTimeSSPID = "";
		protected Double m_fSamplingTimeConversion = 0.1;

		protected CGraphInfo[] m_graphInfos = new CGraphInfo[4];

		private Dictionary<UInt32, Int32> m_XCoordinateDictionary = new Dictionary<uint, int>();
		protected Double m_fT;

		protected IClientConnection m_protocolAdapter;
		protected Boolean m_bOnline;
		protected Boolean m_bVisible;
		private CPressureOnlineThread m_OnlineThread;
		private int m_nLastBlockNr;
		
		/// <summary>
		/// Interface to invoke functions to UI controls of the SIF. Use the invoke function to access to controls of the
		/// SIFs which were created by another thread than this instance.
		/// </summary>
		public IInvokeObject invokeObject
		{
			get
			{
				return (CWPFInvokeWrapper)m_ctrlFrameworkElement;
			}
		}
		#region Events

		/// <summary>
		/// An event that client code can use to receive update messages if something is changed inside the sif.
		/// </summary>
		protected event WM_UpdateDelegate m_WM_UpdateEvent;

		/// <summary>
		/// An event that client code can use to receive print messages if something is changed inside the sif.
		/// </summary>
		protected event WM_PrintDelegate m_WM_PrintEvent;

		#endregion //Events

		/// <summary>
		/// Up-/Downsampling factor
		/// </summary>
		public Double samplingTimeConversion
		{
			set
			{
				m_fSamplingTimeConversion = value;
			}
			get
			{
				return m_fSamplingTimeConversion;
			}
		}

		/// <summary>
		/// Get the ssp id datalogger component.
		/// </summary>
		public String kompDataLoggerSSPID
		{
			get
			{
				return m_strKompDataLoggerSSPID;
			}
		}
		
		/// <summary>
		/// Get the ssp id "Abtastzeit".
		/// </summary>
		public String samplingTimeSSPID
		{
			get
			{
				return m_strSamplingTimeSSPID;
			}
		}

		#region IfSIF3 Members

		/// <summary>
		/// Creates the instance of SIF and returns the object to manage visual elements of the SIF.
		/// </summary>
		/// <param name="a_applicationInfo">Object containing information about the dto, like language and so on.</param>
		/// <param name="a_params">IList of ITreeItems containing parameters used by SIF.</param>
		/// <returns>The User Interface control to represent the visibility of the SIF.</returns>
		public virtual object create( IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo )
		{
			// Sprache des Projektors
			m_strLanguage = a_applicationInfo.language;

			// WPF-Controls
			m_ctrlIGfWPFControl = new CIGfWPF();
			m_ctrlIGfWPFControl.language = m_strLanguage;
			m_ctrlIGfWPFControl.foregroundMainGraphPanel = new CXMarkMainGraphPanel();
			m_ctrlIGfWPFControl.MinWidth = 200;
			m_ctrlIGfWPFControl.MinHeight = 100;

			m_ctrlValueTableControl = new CValueTableControl();
			m_ctrlValueTableControl.setLanguage( m_strLanguage );

			m_ctrlIGfWPFControl.toolbar.isXLockVisible = false;

			// Tab Control
			TabControl tabControl = new TabControl();
			tabControl.TabStripPlacement = Dock.Left;
			m_ctrlFrameworkElement = tabControl;

			// First Tab - Graph
			TabItem graphTabItem = new TabItem { Content = m_ctrlIGfWPFControl, Padding = new Thickness( -3 ) };
			StackPanel headerPanel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness( 0, 20, 0, 20 ) };
			headerPanel.LayoutTransform = new RotateTransform( -90 );
			headerPanel.Children.Add( new Image { Source = (ImageSource)m_ctrlIGfWPFControl.FindResource( "LineGraphImage" ), Width = 20, Margin = new Thickness( 5, 0, 5, 0 ) } );
			m_ctrlGraphTabHeaderTextBlock = new TextBlock { Text = CStaticLanguage.rm.getString( "strGraph" ) };
			headerPanel.Children.Add( m_ctrlGraphTabHeaderTextBlock );
			graphTabItem.Header = headerPanel;

			// Second Tab - Valuetable
			TabItem valueTableTabItem = new TabItem { Content = m_ctrlValueTableControl, Padding = new Thickness( -3 ) };
			headerPanel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness( 0, 20, 0, 20 ) };
			headerPanel.LayoutTransform = new RotateTransform( -90 );
			headerPanel.Children.Add( new Image { Source = (ImageSource)m_ctrlIGfWPFControl.FindResource( "ValueTableImage" ), Width = 20, Margin = new Thickness( 5, 0, 5, 0 ) } );
			m_ctrlValueTableTabHeaderTextBlock = new TextBlock { Text = CStaticLanguage.rm.getString( "strValueTable" ) };
			headerPanel.Children.Add( m_ctrlValueTableTabHeaderTextBlock );
			valueTableTabItem.Header = headerPanel;

			// Attach TabItems to TabControl
			tabControl.Items.Add( graphTabItem );
			tabControl.Items.Add( valueTableTabItem );

			initAxesAndControls();
			Int32 nOffset = 0;
			initLanguages( a_params, ref nOffset );

			// Lese SSP-ID aus a_params
			m_strKompDataLoggerSSPID = a_params[nOffset].Value;
			nOffset++;

			// Lese SSP-ID aus a_params
			m_strSamplingTimeSSPID = a_params[nOffset].Value;
			nOffset++;

			// SamplingTimeConversion, wenn in SIF enthalten
			if( (a_params.Count - 1) >= nOffset )
			{
				m_fSamplingTimeConversion = a_params[nOffset].doubleValue;
				nOffset++;
			}

			updateValueTable();

			return m_ctrlFrameworkElement;
		}

		/// <summary>
		/// Gets called when the SIF wants to send an WM_UPDATE to its outside.
		/// </summary>
		public virtual WM_UpdateDelegate WM_UpdateEvent
		{
			set
			{
				m_WM_UpdateEvent = value;
			}
			get
			{
				return m_WM_UpdateEvent;
			}
		}

		/// <summary>
		/// Gets called when the SIF wants to send an WM_PRINT to its outside.
		/// </summary>
		public virtual WM_PrintDelegate WM_PrintEvent
		{
			set
			{
				m_WM_PrintEvent = value;
			}
			get
			{
				return m_WM_PrintEvent;
			}
		}
		
		/// <summary>
		/// This function should be called to show the SIF.
		/// </summary>
		public void show()
		{
			m_bVisible = true;
			setOnline();
		}

		/// <summary>
		/// This function should be called to hide the SIF.
		/// </summary>
		public void hide()
		{
			m_bVisible = false;
			setOnline();
		}

		/// <summary>
		/// Updates the structure of the SIF from an external place, e.g. if parameterization changed the structure you can update it with this function.
		/// </summary>
		/// <param name="a_params">IList of ITreeItems containing parameters used by SIF. Must fit to the SIF, when you wish to update the structure.</param>
		/// <param name="a_applicationInfo">Object containing information about the dto, like language and so on.</param>
		public void updateToSIF( IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo )
		{
		}

		/// <summary>
		/// This function force an update of the structure, this means title and axes-names will redrawn. If you give empty parameters, for example null, the function use the existing structure.
		/// </summary>
		/// <param name="a_params">IList of ITreeItems containing parameters used by SIF. Must fit to the SIF when you have closed ICON or SIFs.</param>
		/// <param name="a_applicationInfo">Object containing information about the dto, like language and so on.</param>
		public void updateFromSIF( IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo )
		{
			Int32 nOffset = 0;
			initLanguages( a_params, ref nOffset );
		}

		#region Printing

		/// <summary>
		/// Returns the minimum size to print the SIF in pixels without scaling.
		/// </summary>
		public Object getMinPrintSize()
		{
			return new Size( 0, 0 );
		}

		/// <summary>
		/// Print the SIF.
		/// </summary>
		/// <param name="a_graphics">Contains a object used to print, in .NET this should be a Graphics object.</param>
		/// <param name="a_Rect">Contains the size in pixels to print the SIF, in .NET this should be a Rectangle parameter type.</param>
		public void print( Object a_graphics, Object a_Rect )
		{
			DrawingContext drawingContext = (DrawingContext)a_graphics;

			// Dummy-IGF-Control bilden, selbe Größe wie auf dem Bildschirm
			CIGfWPF ctrlIGfWPF = new CIGfWPF();
			ctrlIGfWPF.Width = ((Rect)a_Rect).Width;
			ctrlIGfWPF.Height = ((Rect)a_Rect).Height;
			ctrlIGfWPF.toolbar.Visibility = Visibility.Hidden;
			ctrlIGfWPF.titleElement = new TextBlock { Text = ((TextBlock)m_ctrlIGfWPFControl.titleElement).Text, FontSize = ((TextBlock)m_ctrlIGfWPFControl.titleElement).FontSize, Margin = ((TextBlock)m_ctrlIGfWPFControl.titleElement).Margin, TextAlignment = ((TextBlock)m_ctrlIGfWPFControl.titleElement).TextAlignment };
			ctrlIGfWPF.legendAreaStackPanel.Children.Add( new Border { Height = 50 } );
			ctrlIGfWPF.comment = getComment();

			// X-Achse
			CXAxe newXAxe = new CXAxe();
			newXAxe.keepScalesSmall = false;
			newXAxe.axeCore = new CTAxeCore( m_ctrlIGfWPFControl.XAxes[0].axeCore );
			newXAxe.absoluteMin = newXAxe.currentMin;
			newXAxe.absoluteRange = newXAxe.currentRange;
			ctrlIGfWPF.XAxes.Add( newXAxe );

			// Y-Achsen
			foreach( CYAxe yAxe in m_ctrlIGfWPFControl.YAxes )
			{
				CYAxe newYAxe = new CYAxe();
				newYAxe.axeCore = new CAxeCore( yAxe.axeCore );
				newYAxe.absoluteMin = newYAxe.currentMin;
				newYAxe.absoluteRange = newYAxe.currentRange;
				newYAxe.yAxePlacement = yAxe.yAxePlacement;
				newYAxe.keepScalesSmall = false;
				ctrlIGfWPF.YAxes.Add( newYAxe );
			}

			createGrid( ctrlIGfWPF );
			// Liniengraphen
			foreach( CPointLineGraph lineGraph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children )
			{
				// Neuen PointLineGraph erzeugen
				CPointLineGraph newLineGraph = new CPointLineGraph();
				newLineGraph.legendItemType = typeof( CPointLineGraphSimpleLegendItem );
				newLineGraph.foreground = lineGraph.foreground;
				newLineGraph.drawPointColor = lineGraph.drawPointColor;
				newLineGraph.drawPointStyle = lineGraph.drawPointStyle;
				newLineGraph.dashStyle = lineGraph.dashStyle;
				newLineGraph.graphName = lineGraph.graphName;
				newLineGraph.graphShortName = lineGraph.graphShortName;
				newLineGraph.dataCore = lineGraph.dataCore;
				newLineGraph.xAxeCore = newXAxe.axeCore;
				// Each printed graph keeps its y axis by position, found by matching axis cores of
				// the screen control.
				newLineGraph.yAxeCore = ctrlIGfWPF.YAxes[getYAxeIndex( lineGraph )].axeCore;
				ctrlIGfWPF.foregroundMainGraphPanel.Children.Add( newLineGraph );
			}

			// ctrlIGfWPF-control für Drucken vorbereiten
			ctrlIGfWPF.Measure( ((Rect)a_Rect).Size );
			ctrlIGfWPF.Arrange( new Rect( ((Rect)a_Rect).Size ) );
			ctrlIGfWPF.InvalidateVisual();
			ctrlIGfWPF.UpdateLayout();

			// ctrlIGfWPF-control als VisualBrush, damit wird jeder Fenstermaßstab / Zoomfaktor vermieden
			VisualBrush visualBrush = new VisualBrush( ctrlIGfWPF ) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Top };
			visualBrush.ViewboxUnits = BrushMappingMode.Absolute;
			visualBrush.Viewbox = (Rect)a_Rect;
			drawingContext.DrawRectangle( visualBrush, null, (Rect)a_Rect );

		}

		#endregion //Printing

		/// <summary>
		/// Read all parameters from the hardware via communication. This function is called every page change.
		/// </summary>
		/// <param name="a_params">IList of ITreeItems containing parameters used by SIF. Must fit to the SIF.</param>
		/// <param name="a_applicationInfo">Object containing information about the dto, like language and so on.</param>
		/// <param name="a_ProgressDelegate">Delegate function for informing about read progress of SIF in percent.</param>
		public virtual bool read(IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo, progressDelegate a_ProgressDelegate)
		{
			clearView();

			bool bError = false;
			String sData;
			String[] myData = new String[4];
			byte nResult = Result.ERROR;

			Double fSamplingTime = 0.0;
			try
			{
				
				readItem( m_strSamplingTimeSSPID, out sData, out nResult );
				if( ( nResult & Result.ERROR ) == 0 ) //Success
				{
					// The raw sampling time from the device is an integer scaled by
					// samplingTimeConversion, 0.1 by default, so 5 gives 0.5 s.
					fSamplingTime = int.Parse( sData ) * m_fSamplingTimeConversion;
				}
				else
				{
					bError = true;
				}

				if( invokeObject.isInvokeRequired )
				{
					invokeObject.invoke( a_ProgressDelegate, 1, bError );
				}
				else
				{
					a_ProgressDelegate( 1, bError );
				}

				readItem( m_strKompDataLoggerSSPID, out myData[0], out nResult );
			}
			catch( Exception )
			{
				nResult = Result.ERROR;
				bError = true;
			}

			if( ( nResult & Result.ERROR ) == 0 ) //Success
			{
				// The last two hex characters of a block give its block number; only when it is
				// above 0 are the next three blocks read.
				Int32 nBlockNr = Convert.ToInt32( myData[0].Substring( myData[0].Length - 2 ), 16 );
				decompressAndAddData( myData[0], fSamplingTime );
				if( nBlockNr > 0 )
				{
					// Progress runs 1, 6, 11, 16 and finally 21, matching getReadItemCount.
					for( Int32 i = 0; i < 3; i++ )
					{
						try
						{
							readItem( m_strKompDataLoggerSSPID, out myData[i + 1], out nResult );
						}
						catch( Exception )
						{
							nResult = Result.ERROR;
							bError = true;
						}
						if( ( nResult & Result.ERROR ) == 0 ) //Success
						{
							decompressAndAddData( myData[i + 1], fSamplingTime );
						}
						else
						{
							bError = true;
						}
						if( invokeObject.isInvokeRequired )
						{
							invokeObject.invoke( a_ProgressDelegate, 6 + i * 5, bError );
						}
						else
						{
							a_ProgressDelegate( 6 + i * 5, bError );
						}
					}

					// After a read without errors all four blocks are decoded again; repeated
					// times only overwrite existing points through the key dictionary.
					if( !bError )
					{
						for( Int32 i = 0; i < 4; i++ )
						{
							decompressAndAddData( myData[i], fSamplingTime );
						}
					}
				}
			}
			else
			{
				bError = true;
			}

			if( invokeObject.isInvokeRequired )
			{
				invokeObject.invoke( a_ProgressDelegate, 21, bError );
			}
			else
			{
				a_ProgressDelegate( 21, bError ); // x/21
			}

			m_bChanged = true;

			// After a full read the x axis is fitted to the last point, never below its minimum
			// range, and runs from 0.
			MethodInvoker adjustXAxe = ( ) =>
				{
					IList<TGraphPoint> graphPoints = ( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0] ).dataCore.graphPoints;
					if( graphPoints.Count > 0 )
					{
						Double fX = graphPoints[graphPoints.Count - 1].x;
						if( fX > 0.00000000001 )
						{
							Double newRange = Math.Max( fX, m_ctrlIGfWPFControl.XAxes[0].minimumRange );
							m_ctrlIGfWPFControl.XAxes[0].absoluteRange = newRange;
							m_ctrlIGfWPFControl.XAxes[0].currentRange = newRange;
							m_ctrlIGfWPFControl.XAxes[0].defaultRange = newRange;
							m_ctrlIGfWPFControl.XAxes[0].currentMin = 0;
						}
					}
				};
			if( invokeObject.isInvokeRequired )
			{
				invokeObject.invoke( adjustXAxe );
			}
			else
			{
				adjustXAxe();
			}

			update();
			updateValueTable();

			return !bError;
		}

		/// <summary>
		/// How many items should be read?
		/// </summary>
		public virtual int getReadItemCount()
		{
			return 21;
		}

		/// <summary>
		/// Write all parameters with communication. This function is called every page change.
		/// </summary>
		/// <param name="a_params">IList of ITreeItems containing parameters used by SIF. Must fit to the SIF.</param>
		/// <param name="a_applicationInfo">Object containing information about the dto, like language and so on.</param>
		/// <param name="a_ProgressDelegate">Delegate function for informing about write progress in percent.</param>
		public bool write( IList<ITreeItem> a_params, IApplicationInfo a_applicationInfo, progressDelegate a_ProgressDelegate )
		{
			errorEnum = RWParameterErrorEnum.NO_ERROR;
			return true;
		}

		/// <summary>
		/// How many items should be written?
		/// </summary>
		public int getWriteItemCount()
		{
			return 0;
		}

		/// <summary>
		/// Sets the operation mode of the SIF, for example, online, debug, offline.
		/// </summary>
		/// <param name="a_bOnline">True if online, otherwise false.</param>
		public void setOperatingMode( bool a_bOnline )
		{
			m_bOnline = a_bOnline;
			setOnline();
		}

		/// <summary>
		/// Change the language.
		/// </summary>
		/// <param name="a_strLanguage">New language.</param>
		public void setLanguage( string a_strLanguage )
		{
			if (m_strLanguage != a_strLanguage)
			{
				m_strLanguage = a_strLanguage;
				CStaticLanguage.rm.setLanguage( a_strLanguage );
				if (m_ctrlIGfWPFControl != null)
				{
					m_ctrlIGfWPFControl.language = a_strLanguage;
					// The update event is called without a null check, so a handler must be set
					// before the language changes.
					m_WM_UpdateEvent( EventArgs.Empty, this );
					if (m_ctrlGraphTabHeaderTextBlock != null)
					{
						m_ctrlGraphTabHeaderTextBlock.Text = CStaticLanguage.rm.getString( "strGraph" );
					}
					if (m_ctrlValueTableTabHeaderTextBlock != null)
					{
						m_ctrlValueTableTabHeaderTextBlock.Text = CStaticLanguage.rm.getString( "strValueTable" );
					}
					if (m_ctrlValueTableControl != null)
					{
						m_ctrlValueTableControl.setLanguage( a_strLanguage );
					}
				}
			}
		}

		/// <summary>
		/// Change the communication.
		/// </summary>
		/// <param name="a_Sdc">Interface to communication.</param>
		public void setCommunication( IClientConnection a_Sdc )
		{
			// Changing the connection is refused while online because the online thread holds the
			// current adapter.
			if( m_bOnline )
			{
				throw new InvalidOperationException( "Kommunikation darf nicht im Onlinemodus geändert werden." );
			}

			m_protocolAdapter = a_Sdc;
		}

		/// <summary>
		/// Read from project file, which contains a instance of this SIF.
		/// </summary>
		/// <param name="a_file">TroFile, with CDataSet instance.</param>
		public void readFromFile( CTroFile a_file )
		{
			clearView();

			// # initial value
			m_fT = 0;

			// # Werte einlesen
			CTurboDataTable tbl = a_file.dataSet.getTable( "PressureDatalogger" );
			if( tbl != null )
			{
				Int32 nCTime = tbl.indexOfColumn( "t" );
				Int32 nCX = tbl.indexOfColumn( "x" );
				Int32 nCW = tbl.indexOfColumn( "w" );
				Int32 nCE = tbl.indexOfColumn( "e" );
				Int32 nCP = tbl.indexOfColumn( "p" );
				for( Int32 nRow = 0; nRow < tbl.getRowCount(); nRow++ )
				{
					// #  x Koordinate: Zeit in sek
					Double t = double.Parse( tbl.getItem( nCTime, nRow ).Replace( ',', '.' ), CultureInfo.InvariantCulture );
					// #  initial value of m_fT
					if( nRow == 0 )
					{
						// The first row's time becomes the origin m_fT and every row is stored
						// relative to it; writeToFile adds m_fT back.
						m_fT = t;
					}
					// #  #260062 "bei origin endes des graph beim vorhandenen file wird die zeit entsprechend verschoben"
					t = t - m_fT;

					Double x = double.Parse( tbl.getItem( nCX, nRow ).Replace( ',', '.' ), CultureInfo.InvariantCulture );
					Double w = double.Parse( tbl.getItem( nCW, nRow ).Replace( ',', '.' ), CultureInfo.InvariantCulture );
					Double e = double.Parse( tbl.getItem( nCE, nRow ).Replace( ',', '.' ), CultureInfo.InvariantCulture );
					Double P_out = double.Parse( tbl.getItem( nCP, nRow ).Replace( ',', '.' ), CultureInfo.InvariantCulture );

					m_graphInfos[0].lineGraph.dataCore.graphPoints.Add( new TGraphPoint() { x = t, y = x, isVisible = true } );
					m_graphInfos[1].lineGraph.dataCore.graphPoints.Add( new TGraphPoint() { x = t, y = w, isVisible = true } );
					m_graphInfos[2].lineGraph.dataCore.graphPoints.Add( new TGraphPoint() { x = t, y = e, isVisible = true } );
					m_graphInfos[3].lineGraph.dataCore.graphPoints.Add( new TGraphPoint() { x = t, y = P_out, isVisible = true } );

					// Keys here map to the point's index, Count - 1 after adding, as
					// decompressAndAddData stores it.
					m_XCoordinateDictionary.Add( (UInt32)Math.Round( t * 10 ), m_graphInfos[0].lineGraph.dataCore.graphPoints.Count - 1 );
				}
			}

			// #  Titel setzen
			initComment();

			m_bChanged = false;

			// #  Ist vorhanden x-Achsenendwert > 20 s
			if( m_graphInfos[0].lineGraph.dataCore.graphPoints.Count > 0 )
			{
				CXAxe xAxe = m_ctrlIGfWPFControl.XAxes[0];
				Double dDefaultXAxis = 20;
				TGraphPoint lastPoint = m_graphInfos[0].lineGraph.dataCore.graphPoints[m_graphInfos[0].lineGraph.dataCore.graphPoints.Count - 1];
				xAxe.absoluteRange = Math.Max( dDefaultXAxis, lastPoint.x );
			}

			update();
			updateValueTable();
		}

		/// <summary>
		/// Write to project file, which contains a instance of this SIF.
		/// </summary>
		/// <param name="a_file">TroFile, with CDataSet instance.</param>
		public void writeToFile( CTroFile a_file )
		{
			// #  for all points in graph point collection
			Int32 nRow = 0;
			CTurboDataTable tbl = null;
			// The table is created only when there is at least one point, so an empty log writes
			// no table.
			for( ; nRow < m_graphInfos[0].lineGraph.dataCore.graphPoints.Count; nRow++ )
			{
				// #  Wenn noch kein Table da ist, wird er angelegt
				if( tbl == null )
				{
					tbl = new CTurboDataTable( "PressureDatalogger" );
					tbl.addColumn( "t" );
					tbl.addColumn( "x" );
					tbl.addColumn( "w" );
					tbl.addColumn( "e" );
					tbl.addColumn( "p" );
					a_file.dataSet.addTable( tbl );
				}
				// #  Daten in die Zeile schreiben
				String[] str = new String[5];
				// Times and x, w, e are written with two decimals and pressure with three,
				// invariant culture, so a reload may differ by rounding.
				str[0] = ( m_graphInfos[0].lineGraph.dataCore.graphPoints[nRow].x + m_fT ).ToString( "0.00", CultureInfo.InvariantCulture );
				str[1] = m_graphInfos[0].lineGraph.dataCore.graphPoints[nRow].y.ToString( "0.00", CultureInfo.InvariantCulture );
				str[2] = m_graphInfos[1].lineGraph.dataCore.graphPoints[nRow].y.ToString( "0.00", CultureInfo.InvariantCulture );
				str[3] = m_graphInfos[2].lineGraph.dataCore.graphPoints[nRow].y.ToString( "0.00", CultureInfo.InvariantCulture );
				str[4] = m_graphInfos[3].lineGraph.dataCore.graphPoints[nRow].y.ToString( "0.000", CultureInfo.InvariantCulture );
				tbl.addRow( str );
			}

			m_bChanged = false;
		}

		/// <summary>
		/// Check if current content of SIF does not correspond to its containing file.
		/// </summary>
		public bool checkModified()
		{
			return m_bChanged;
		}

		/// <summary>
		/// Reinit viewport size and position, delete all contents beside the graph line, scaling.
		/// </summary>
		public void reinitialize()
		{
			// # set viewport size to default.
			setXAxeToDefault();

			foreach( CYAxe yAxe in m_ctrlIGfWPFControl.YAxes )
			{
				yAxe.currentMin = yAxe.defaultMin;
				yAxe.currentRange = yAxe.defaultRange;
			}

			foreach( CGraphInfo gInfo in m_graphInfos )
			{
				gInfo.lineGraph.dataCore.graphPoints.Clear();
				gInfo.applyDefaults();
			}
			m_XCoordinateDictionary.Clear();

			( (CXMarkMainGraphPanel)m_ctrlIGfWPFControl.foregroundMainGraphPanel ).clearXMarkers();

			update();
			updateValueTable();
			m_bChanged = false;
		}

		/// <summary>
		/// Implementation of Export-Funktionality.
		/// </summary>
		/// <param name="a_dataSet">CDataSet object to hold values of SIF.</param>
		public void exportToDataSet( CTurboDataSet a_dataSet )
		{
			CTurboDataTable table = new CTurboDataTable( "PRESSURE_DATALOGGER" );

			m_ctrlValueTableControl.exportToDatasetTable( table, new CExportOptions {
																						decimalSeparator = TExportDecimalSeparator.Point,
																						hasInvisiblePoints = false,
																						hasMoreThanOneGraph = true,
																						hasTimeXAxe = false,
																						invisiblePoints = TExportInvisiblePoints.NotVisible,
																						XColumns = TExportXColumns.OneAxeForAllGraphs
																					} );

			a_dataSet.addTable( table );
		}

		/// <summary>
		/// The last error occured in preceeding read or write sif call.
		/// </summary>
		public RWParameterErrorEnum errorEnum
		{
			get;
			private set;
		}

		/// <summary>
		/// Due to a bug in Comm responses with a DEFECT state, the content of SIF is corrupted, so that it should be overwritten fromFile
		/// With the next write process the corrupted response will be overwritten with the file content.
		/// </summary>
		public void readFromStream( System.IO.Stream a_stream )
		{
			CInteractiveFormsHelper.readInteractiveFormFromStream( this, a_stream );
		}

		/// <summary>
		/// Save response in stream.
		/// </summary>
		public void writeToStream( System.IO.Stream a_stream )
		{
			CInteractiveFormsHelper.writeInteractiveFormToStream( this, a_stream );
		}

		#region IfSIF3 Members

		/// <summary>
		/// Do NOT use !. This function was introduced for the .NET garbage collector, which is not used
		/// in IXRIRIO SIFs. The only way to dispose a SIF is to close the project file.
		/// </summary>
		public void Dispose()
		{
			// Do NOT implement this function!!
		}
		#endregion //IfSIF3 Members

		#endregion //IfSIF3 Members
		#region Methods

		/// <summary>
		/// Recording runs only while online and visible; starting clears the view, and stopping
		/// waits for the thread to end before it is released.
		/// </summary>
		public virtual void setOnline()
		{
			if( m_bOnline && m_bVisible )
			{
				// Aufnahme starten
				if( m_OnlineThread == null )
				{
					clearView();
					m_OnlineThread = new CPressureOnlineThread( m_protocolAdapter, this );
					m_OnlineThread.startThread();
					m_bChanged = true;
				}
			}
			else
			{
				// Offline oder unsichtbar
				if( m_OnlineThread != null )
				{
					m_OnlineThread.stopThread();
					m_OnlineThread.waitForTerminate( true );
					m_OnlineThread = null;
				}
			}
		}

		public void decompressAndAddData( String a_strData, Double a_fSamplingTime )
		{
			// All parsing and graph changes run on the UI thread through the invoke wrapper,
			// because the online thread also calls this method.
			MethodInvoker decAndAdd = ( ) =>
			{
				IList<TGraphPoint> graphPoints = ( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0] ).dataCore.graphPoints;
				m_bChanged = true;

				// The data is hex text, two characters per byte; an odd final character is
				// ignored.
				Byte[] nData = new Byte[a_strData.Length / 2];

				// Daten in Byte-Array konvertieren
				for( Int32 i = 0; i < nData.Length; i++ )
				{
					nData[i] = Convert.ToByte( a_strData.Substring( i * 2, 2 ), 16 );
				}

				// letztes Byte (Tabellenindex) auswerten
				Int32 nBlockNr = nData[nData.Length - 1];

				// A block number of 0 after a higher one means the device began a new recording,
				// so all previously plotted points are dropped first.
				if( nBlockNr == 0 && m_nLastBlockNr > 0 )
				{
					clearView();
				}

				m_nLastBlockNr = nBlockNr;

				// Startzeit (sek) im Datenpaket einlesen
				Double fRawStartTime = (UInt32)( ( ( ( nData[3] << 8 ) + nData[2] << 8 ) + nData[1] << 8 ) + nData[0] );
				Double newT = fRawStartTime * 0.1;

				// ggf. virt. Z-Achse verschieben
				if( m_fT == 0 ) // Erster Initialzustand für m_fT
				{
					m_fT = newT;
					initComment();
				}
				else if( newT < m_fT ) // durch z.B. Meneu / Sumula gestartet. newT wird = 0
				{
					// Alle X-Werte und Schnittpunktkoordinaten um die Differenz verschieben - Sumula und Maneu aussherhalb der Aufzeichnung gestartet
					Double fDiff = m_fT - newT;
					m_fT = newT;
					initComment();
					foreach( CPointLineGraph lineGraph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children )
					{
						for( Int32 i = 0; i < lineGraph.dataCore.graphPoints.Count; i++ )
						{
							lineGraph.dataCore.graphPoints[i] = new TGraphPoint()
							{
								x = lineGraph.dataCore.graphPoints[i].x + fDiff,
								y = lineGraph.dataCore.graphPoints[i].y,
								isVisible = lineGraph.dataCore.graphPoints[i].isVisible
							};
						}
					}
					reinitXCoordinateDictionary();
				}

				// Datenpaket ist 172 Byte
				// Block des Datenpakets, mind. 4 bytes + ein mal 4 bytes
				for( Int32 i = 4; i < nData.Length - 1; )
				{
					// Byte mit Zeitindex ist unterschiedlich
					Byte timeOffset10ms = 0;
					if( i > 4 )
					{
						timeOffset10ms = nData[i];
						i++;
					}

					// Exit for the tiemstamp event
					if( nBlockNr == 0 && i == 172 ) break;

					// Zeit: Startzeit + Zeitindex * Abtastzeit
					Double fPointTime = newT + timeOffset10ms * a_fSamplingTime - m_fT;

					// einen 32-Bit Wert einlesen
					Int32 nRecord = ( (((nData[i + 3] << 8) + nData[i + 2] << 8) + nData[i + 1] << 8) + nData[i] );
					i += 4;

					// Punkt zeichnen

					UInt32 xHighByte = (UInt32)( nRecord & 0xFF ) / 50;
					UInt32 weHighBytes = (UInt32)( nRecord & 0xFF ) % 50;
					UInt32 wHighByte = weHighBytes / 10;
					UInt32 eHighByte = weHighBytes % 10;
					UInt32 xLowByte = (UInt32)( nRecord & 0xFF000000 ) >> 24;
					UInt32 wLowByte = (UInt32)( nRecord & 0xFF0000 ) >> 16;
					UInt32 eLowByte = (UInt32)( nRecord & 0xFF00 ) >> 8;

					Double fPositionValue = ( ( xHighByte * 256 + xLowByte ) / 10.0 ) - 7.5;
					Double fSetValue = ( ( wHighByte * 256 + wLowByte ) / 10.0 ) - 7.5;
					Double fErrorValue = ( ( eHighByte * 256 + eLowByte ) / 10.0 ) - 127.5;

					// Two little-endian bytes after the 32-bit value hold the output pressure; it
					// is divided by 1000 when plotted, so 2500 is drawn as 2.5 bar.
					Int32 nAirPressure = nData[i + 1];
					nAirPressure = ( nAirPressure << 8 ) + nData[i]; // Druckluft = Luftdruck [1 10 mbar*(wert /1000)] damit Anzeige in bar*0.01 -merker
					i += 2;

					// add points
					UInt32 intKey = (UInt32)Math.Round( fPointTime * 10 );
					// This in-place update relies on all four graphs having the same count and
					// order, which the paired Add and RemoveRange calls keep.
					if( m_XCoordinateDictionary.ContainsKey( intKey ) )
					{
						// Update
						Int32 nPos = m_XCoordinateDictionary[intKey];
						( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0] ).dataCore.graphPoints[nPos] = new TGraphPoint { x = fPointTime, y = fPositionValue, isVisible = true };
						( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[1] ).dataCore.graphPoints[nPos] = new TGraphPoint { x = fPointTime, y = fSetValue, isVisible = true };
						( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[2] ).dataCore.graphPoints[nPos] = new TGraphPoint { x = fPointTime, y = fErrorValue, isVisible = true };
						( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[3] ).dataCore.graphPoints[nPos] = new TGraphPoint { x = fPointTime, y = nAirPressure / 1000.0, isVisible = true };
					}
					else
					{
						// Erste 500000 Punkte nicht entfernen
						if( graphPoints.Count > MAX_POINTS )
						{
							removePoints( ref fPointTime );
							intKey = (UInt32)Math.Round( fPointTime * 10 );
						}
						// If there is a point with a smaller timestamp -> there was a next tab
						// The last points has to be removed
						if( graphPoints.Count != 0 && intKey < (UInt32)Math.Round( graphPoints[graphPoints.Count - 1].x * 10 ) )
						{
							Int32 position = graphPoints.Count - 1;
							while( position >= 0 && intKey < (UInt32)Math.Round( graphPoints[position].x * 10 ) )
							{
								position--;
							}
							position++;
							removePointsAtEnd( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0], position );
							removePointsAtEnd( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[1], position );
							removePointsAtEnd( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[2], position );
							removePointsAtEnd( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[3], position );
							reinitXCoordinateDictionary();
						}

						// Entdecken einer Zeitlücke > Abtastzeit, Rekonstruktion von geschriebener Zeit
						if( graphPoints.Count > 0 && fPointTime - graphPoints[graphPoints.Count - 1].x > ( ( 4 * a_fSamplingTime ) + 10 ) )
						{
							clearView();
							m_fT = newT + ( timeOffset10ms * a_fSamplingTime );
							initComment();
							fPointTime = 0;
							intKey = 0;
						}

						// Note the new X-Coordinate, saved as 10th mSec
						m_XCoordinateDictionary.Add( intKey, graphPoints.Count );
						( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0] ).dataCore.graphPoints.Add( new TGraphPoint { x = fPointTime, y = fPositionValue, isVisible = true } );
						( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[1] ).dataCore.graphPoints.Add( new TGraphPoint { x = fPointTime, y = fSetValue, isVisible = true } );
						( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[2] ).dataCore.graphPoints.Add( new TGraphPoint { x = fPointTime, y = fErrorValue, isVisible = true } );
						( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[3] ).dataCore.graphPoints.Add( new TGraphPoint { x = fPointTime, y = nAirPressure / 1000.0, isVisible = true } );
					}
				}
				update();
			};
			if( invokeObject.isInvokeRequired )
			{
				invokeObject.invoke( decAndAdd );
			}
			else
			{
				decAndAdd();
			}
		}

		/// <summary>
		/// Drops the first MAX_POINTS_REMOVE points of every graph and makes the point that was at
		/// that index the new x = 0, moving the origin m_fT forward by its x so absolute times are
		/// kept.
		/// </summary>
		private void removePoints( ref Double a_fTime )
		{
			Double fRemoveXOffset;
			TGraphPoint firstPoint = ( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0] ).dataCore.graphPoints[MAX_POINTS_REMOVE];
			fRemoveXOffset = firstPoint.x;
			m_fT = m_fT + fRemoveXOffset;
			a_fTime = a_fTime - fRemoveXOffset;
			initComment();
			foreach( CPointLineGraph lineGraph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children )
			{
				( (List<TGraphPoint>)lineGraph.dataCore.graphPoints ).RemoveRange( 0, MAX_POINTS_REMOVE );
				for( Int32 i = 0; i < lineGraph.dataCore.graphPoints.Count; i++ )
				{
					TGraphPoint oldPoint = lineGraph.dataCore.graphPoints[i];
					lineGraph.dataCore.graphPoints[i] = new TGraphPoint { x = oldPoint.x - fRemoveXOffset, y = oldPoint.y, isVisible = true };
				}
			}
			reinitXCoordinateDictionary();
		}

		/// <summary>
		/// Remove at end of a graph point into a given point.
		/// </summary>
		private void removePointsAtEnd( CPointLineGraph a_PointLineGraph, Int32 a_nPos )
		{
			( (List<TGraphPoint>)a_PointLineGraph.dataCore.graphPoints ).RemoveRange( a_nPos, a_PointLineGraph.dataCore.graphPoints.Count - a_nPos );
		}

		protected void reinitXCoordinateDictionary()
		{
			m_XCoordinateDictionary.Clear();
			Int32 index = 0;
			foreach( TGraphPoint graphPoint in ( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0] ).dataCore.graphPoints )
			{
				m_XCoordinateDictionary.Add( (UInt32)Math.Round( graphPoint.x * 10 ), index );
				index++;
			}
		}

		/// <summary>
		/// Initialisiert den Kommentar des Graphen mit 0
		/// </summary>
		protected void initComment()
		{
			if( invokeObject.isInvokeRequired )
			{
				invokeObject.invoke( new MethodInvoker( initComment ) );
				return;
			}
			m_ctrlIGfWPFControl.comment = getComment();
		}

		/// <summary>
		/// Gibt den aktuellen X-Achsen-Offeset zurück.
		/// </summary>
		/// <returns>String Kommentar zum Diagramm</returns>
		private String getComment()
		{
			// Berechnung des Kommentar für das Diagramm
			Int64 t = (Int64)m_fT;
			// The fraction of m_fT is dropped. Example: 3725.9 s shows as 01:02:05.
			TimeSpan tElapsed = new TimeSpan( t * TimeSpan.TicksPerSecond );
			return "t= " + tElapsed.ToString() + " [d.h:min:sec]";
		}

		/// <summary>
		/// Resets data, key dictionary, origin and visible x window together; these must stay in
		/// step for the key lookup.
		/// </summary>
		protected void clearView()
		{
			if( invokeObject.isInvokeRequired )
			{
				invokeObject.invoke( new MethodInvoker( clearView ) );
				return;
			}
 
			m_XCoordinateDictionary.Clear();

			foreach( CPointLineGraph lineGraph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children )
			{
				lineGraph.dataCore.graphPoints.Clear();
				lineGraph.dataCore.dataUpdated();
			}			

			m_ctrlIGfWPFControl.XAxes[0].currentRange = 20;
			m_ctrlIGfWPFControl.XAxes[0].currentMin = 0;
			m_fT = 0;

			initComment();
		}

		/// <summary>
		/// Initialisiert die Achsenparameter, -wertebereiche und Grapheninfos
		/// </summary>
		protected void initAxesAndControls()
		{
			CXAxe xAxe = new CXAxe() { axeCore = new CTAxeCore(), axeName = "t", axeUnit = "s", axeScrollMode = TAxeScrollMode.AxeRangeFixed };
			m_ctrlIGfWPFControl.XAxes.Add( xAxe );
			setXAxeToDefault();

			// Y axis order matters: index 0 is e, 1 is pressure, 2 is x and w; createGrid and the
			// graphs below rely on these indexes.
			CYAxe[] yAxes = new CYAxe[3];
			yAxes[2] = new CYAxe { absoluteMin = -120, absoluteRange = 240, currentMin = -10, currentRange = 120, defaultMin = -10, defaultRange = 120, minimumRange = 1, axeName = "x,w", axeUnit = "%" };
			yAxes[1] = new CYAxe { absoluteMin = 0, absoluteRange = 8, currentMin = 0, currentRange = 8, defaultMin = 0, defaultRange = 8, minimumRange = 0.01, axeName = "p out", axeUnit = "bar", yAxePlacement = TYAxePlacement.Right };
			yAxes[0] = new CYAxe { absoluteMin = -120, absoluteRange = 240, currentMin = -10, currentRange = 20, defaultMin = -10, defaultRange = 20, minimumRange = 0.1, axeName = "e", axeUnit = "%" };

			m_fT = 0;
			initComment();

			m_ctrlIGfWPFControl.YAxes.Add( yAxes[0] );
			m_ctrlIGfWPFControl.YAxes.Add( yAxes[1] );
			m_ctrlIGfWPFControl.YAxes.Add( yAxes[2] );
			createGrid( m_ctrlIGfWPFControl );

			CPointLineGraph[] PointLineGraph = new CPointLineGraph[4];
			PointLineGraph[0] = new CPointLineGraph()
			{
				fixedXFormatString = "0.0",
				fixedYFormatString = "0.0",
				graphShortName = "x",
				foreground = Brushes.Blue,
				xAxeCore = xAxe.axeCore,
				yAxeCore = yAxes[2].axeCore,
				dataCore = new CLoggingDataCore()
			};
			PointLineGraph[1] = new CPointLineGraph()
			{
				fixedXFormatString = "0.0",
				fixedYFormatString = "0.0",
				graphShortName = "w",
				foreground = Brushes.Red,
				xAxeCore = xAxe.axeCore,
				yAxeCore = yAxes[2].axeCore,
				dataCore = new CLoggingDataCore()
			};
			PointLineGraph[2] = new CPointLineGraph()
			{
				fixedXFormatString = "0.0",
				fixedYFormatString = "0.0",
				graphShortName = "e",
				foreground = Brushes.Green,
				xAxeCore = xAxe.axeCore,
				yAxeCore = yAxes[0].axeCore,
				dataCore = new CLoggingDataCore()
			};
			SolidColorBrush pOutBrush = new SolidColorBrush( Color.FromRgb( 0xDF, 0xB3, 0x00 ) );
			pOutBrush.Freeze();
			PointLineGraph[3] = new CPointLineGraph()
			{
				fixedXFormatString = "0.0",
				fixedYFormatString = "0.000",
				graphShortName = "P_out",
				foreground = pOutBrush,
				xAxeCore = xAxe.axeCore,
				yAxeCore = yAxes[1].axeCore,
				dataCore = new CLoggingDataCore()
			};
			// m_graphInfos and the panel children share order x, w, e, P_out, which file reading
			// and writing assume.
			m_graphInfos[0] = new CGraphInfo( PointLineGraph[0], null, null, 0, 0, null, null );
			m_graphInfos[1] = new CGraphInfo( PointLineGraph[1], null, null, 0, 0, null, null );
			m_graphInfos[2] = new CGraphInfo( PointLineGraph[2], null, null, 0, 0, null, null );
			m_graphInfos[3] = new CGraphInfo( PointLineGraph[3], null, null, 0, 0, null, null );

			foreach( CPointLineGraph pointLineGraph in PointLineGraph )
			{
				m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children.Add( pointLineGraph );
			}

			m_XCoordinateDictionary.Clear();
			m_fT = 0;
			initComment();
		}

		private void createGrid( CIGfWPF a_ctrlIGfWPFControl )
		{
			// Grid zeichnen
			CGrid grid = new CGrid();
			grid.xAxeCore = a_ctrlIGfWPFControl.XAxes[0].axeCore;
			grid.yAxeCore = a_ctrlIGfWPFControl.YAxes[2].axeCore;
			grid.foreground = Brushes.LightGray;
			a_ctrlIGfWPFControl.backgroundMainGraphPanel.Children.Add( grid );
		}

		/// <summary>
		/// Reset X axis to default
		/// </summary>
		private void setXAxeToDefault()
		{
			Double dDefaultXAxis = 20;
			m_ctrlIGfWPFControl.XAxes[0].absoluteMin = 0;
			m_ctrlIGfWPFControl.XAxes[0].absoluteRange = dDefaultXAxis;
			m_ctrlIGfWPFControl.XAxes[0].currentMin = 0;
			m_ctrlIGfWPFControl.XAxes[0].currentRange = dDefaultXAxis;
			m_ctrlIGfWPFControl.XAxes[0].defaultMin = 0;
			m_ctrlIGfWPFControl.XAxes[0].defaultRange = dDefaultXAxis;
			// Zooming in on x stops at an eighth of the 20 s default, 2.5 s.
			m_ctrlIGfWPFControl.XAxes[0].minimumRange = dDefaultXAxis/8;
		}

		/// <summary>
		/// Expects the title first, then one name per graph in panel order; offset is advanced past
		/// them for the caller.
		/// </summary>
		protected void initLanguages( IList<ITreeItem> a_dataList, ref Int32 a_nOffset )
		{
			m_ctrlIGfWPFControl.titleElement = new TextBlock { Text = a_dataList[a_nOffset].Value, FontSize = 14, Margin = new Thickness( 5 ), TextAlignment = System.Windows.TextAlignment.Center };
			a_nOffset++;
			foreach( CGraph graph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children )
			{
				// The pilcrow marks a line break in stored names and is shown as a space.
				graph.graphName = a_dataList[a_nOffset].Value.Replace( "¶", " " );
				a_nOffset++;
			}
		}

		/// <summary>
		/// Liest einen Parameter aus dem TDA - mit Kommunikationsaufrufen
		/// </summary>
		/// <param name="a_strID">SSP-ID des zu lesenden Parameters</param>
		/// <param name="a_strData">Liefert den Inhalt des gelesenen Parameters als String</param>
		/// <param name="a_nResult">Chiffriertes Ergebnis einer Kommunikations-Operation; ein Bit kennzeichnet den Erfolg (kein Fehler)</param>
		protected void readItem( string a_strID, out String a_strData, out byte a_nResult )
		{
			String guid = Guid.NewGuid().ToString();
			CReadWriteParameter item = new CReadWriteParameter() { id = a_strID };

			m_protocolAdapter.readGroupAsync( guid, new CReadWriteParameter[] { item } );

			// Polls every 100 ms until the asynchronous read sets a timestamp; with no reply this
			// blocks without limit, so it must not run on the UI thread.
			while( item.timeStamp == 0 )
			{
				System.Threading.Thread.Sleep( 100 );
			}

			a_strData = item.data;
			a_nResult = Result.OPERATION_OK;
			if( item.errorEnum != RWParameterErrorEnum.NO_ERROR )
			{
				a_nResult = Result.ERROR;
			}
			// The group is cleared only after the result has been copied out of the parameter.
			m_protocolAdapter.clearGroup( guid );

			errorEnum = item.errorEnum;
		}

		protected void updateValueTable()
		{
			if( this.invokeObject.isInvokeRequired )
			{
				this.invokeObject.invoke( new MethodInvoker( updateValueTable ) );
				return;
			}

			CPointLineGraph[] _Graph = new CPointLineGraph[]
			{
				(CPointLineGraph) m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0],
				(CPointLineGraph) m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[1],
				(CPointLineGraph) m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[2],
				(CPointLineGraph) m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[3]
			};

			m_ctrlValueTableControl.refreshRows( _Graph );
		}

		

		#region print progress methods

		protected void update()
		{
			if( invokeObject.isInvokeRequired )
			{
				invokeObject.invoke( new MethodInvoker( update ) );
				return;
			}

			// Wenn am Ende der x-Achse angelangt, dann x-Achse mitschieben
			IList<TGraphPoint> graphPoints = ( (CPointLineGraph)m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children[0] ).dataCore.graphPoints;
			if( graphPoints.Count > 0 )
			{
				Double fX = graphPoints[graphPoints.Count - 1].x;
				if( fX > m_ctrlIGfWPFControl.XAxes[0].axeCore.currentMax )
				{
					CAxeCore oldAxeCore = m_ctrlIGfWPFControl.XAxes[0].axeCore;
					// The view counts as following the data when its right edge is within 1% of
					// the full range of the end; only then does it scroll along as the range
					// grows.
					Boolean oldXAxisLocked = oldAxeCore.absoluteMax - oldAxeCore.currentMax < oldAxeCore.absoluteRange / 100;
					if( fX > oldAxeCore.absoluteMax )
					{
						// The full range is extended to the newest point plus a tenth of the
						// visible width. Example: min 0, visible 20, point at 25 gives a range of
						// 27.
						oldAxeCore.absoluteRange = ( fX - oldAxeCore.absoluteMin ) + ( oldAxeCore.currentRange / 10 );
						if( oldXAxisLocked )
						{
							oldAxeCore.currentMin = oldAxeCore.absoluteMax - oldAxeCore.currentRange;
						}
					}
				}
			}

			foreach( CPointLineGraph lineGraph in m_ctrlIGfWPFControl.foregroundMainGraphPanel.Children )
			{
				lineGraph.dataCore.dataUpdated();
				lineGraph.InvalidateVisual();
			}

			( (CXMarkMainGraphPanel)m_ctrlIGfWPFControl.foregroundMainGraphPanel ).updatedGraphData();
		}

		/// <summary>
		/// Returns -1 when the graph's y axis is not on the control.
		/// </summary>
		private Int32 getYAxeIndex( CAxeBoundGraphPanelContent a_axeBoundContent )
		{
			Int32 index = 0;
			foreach( CYAxe yAxe in m_ctrlIGfWPFControl.YAxes )
			{
				if( yAxe.axeCore == a_axeBoundContent.yAxeCore )
				{
					return index;
				}
				index++;
			}
			return -1;
		}
		#endregion //print progress methods
		#endregion // Methods
	}
}
