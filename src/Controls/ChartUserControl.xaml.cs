/*
 * Hosts a Windows Forms chart inside a WPF user control and splits it into four stacked chart
 * areas, each showing the series of one visible network node, with a vertical scroll bar to page
 * through the nodes when more than four are visible. InitializeAllNodes takes a node collection,
 * finds the earliest ping time, builds each node's series from it, restores or computes the shared
 * X range, and then lets RefreshAreas place up to four visible nodes into the areas. Holding Shift
 * or Alt sets Zoomtype, which the selection handler reads to zoom all areas in or out together.
 * With no zoom key held, a left drag pans every area using mDown and isMousePressed. A right click
 * on a plot shows the nearest point in a popup, and a right click on a title opens a context menu
 * for that area's node. Every X-axis value is an OLE Automation date, so widths and offsets on the
 * axis are in days.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.DataVisualization.Charting;

namespace TalnoNor.Controls
{
    /// <summary>
    /// Логика взаимодействия для ChartUserControl.xaml
    /// </summary>
    ///
    public partial class ChartUserControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Zoom mode set by chart1_KeyDown and reset by chart1_KeyUp; chart1_SelectionRangeChanged
        /// reads it to decide whether a click zooms in, zooms out or keeps the current width.
        /// </summary>
        private ZoomType Zoomtype = ZoomType.Default;
        /// <summary>
        /// Reference time for the empty axes built by InitializeChart; the constructor truncates it
        /// to a whole second before anything reads it.
        /// </summary>
        private DateTime Time = DateTime.Now;
        /// <summary>
        /// Narrowest X-axis window allowed, in OADate days; the constructor replaces this starting
        /// value.
        /// </summary>
        private double MinSize = 1e-4;

        /// <summary>
        /// Width in OADate days of a 100-second window, used as the initial view size, as the view
        /// size when a 100-second scale is requested, and as the range needed before Shift can zoom
        /// in.
        /// </summary>
        private double Size100;

        /// <summary>
        /// These four colours are overwritten in the constructor before InitializeChart applies
        /// them.
        /// </summary>
        private Color AxisLineColor = Color.White;
        private Color AxisFontColor = Color.White;
        private Color TitleFontColor = Color.White;
        private Color BackColor = Color.Black;

        /// <summary>
        /// Private font collection filled by GetFontsCollection from a font file next to the
        /// executable.
        /// </summary>
        private PrivateFontCollection FontsCollection;

        #endregion Fields

        #region Property

        /// <summary>
        /// Node collection currently shown; replaced only through InitializeAllNodes, which also
        /// moves the CollectionChanged subscription from the old collection to the new one.
        /// </summary>
        public ObservableCollection<TalnoNor.Model.Kirplotter.NetworkNode> AllNodes
        {
            get;
            set;
        }

        /// <summary>
        /// While true, chart1_KeyDown ignores Shift and Alt and chart1_MouseMove ignores drags, so
        /// the view can be neither zoomed by key nor panned.
        /// </summary>
        public bool DiagnosticIsRunning
        {
            get { return (bool)GetValue(DiagnosticIsRunningProperty); }
            set { SetValue(DiagnosticIsRunningProperty, value); }
        }

        /// <summary>
        /// Registered as a dependency property with a default of false so it can be bound from
        /// XAML.
        /// </summary>
        public static readonly DependencyProperty DiagnosticIsRunningProperty =
            DependencyProperty.Register("DiagnosticIsRunning", typeof(bool), typeof(ChartUserControl), new PropertyMetadata(false));

        #endregion Property

        #region Private

        /// <summary>
        /// Field values must be ready before InitializeChart runs, because every area copies Time
        /// and Size100 into its X axis.
        /// </summary>
        public ChartUserControl()
        {
            InitializeComponent();

            // All three axis and title colours share one grey value given as an HTML colour
            // string.
            AxisLineColor = ColorTranslator.FromHtml("#FFB3BAB6");
            AxisFontColor = ColorTranslator.FromHtml("#FFB3BAB6");
            TitleFontColor = ColorTranslator.FromHtml("#FFB3BAB6");
            BackColor = Color.Black;

            // Drops the milliseconds so Time falls on a whole second.
            Time = Time.AddMilliseconds(-Time.Millisecond);

            // OADate counts days, so this difference is 20/86400, about 0.000231.
            MinSize = Time.ToOADate() - Time.AddSeconds(-20).ToOADate(); //20 sec

            // 100/86400 days, about 0.001157.
            Size100 = Time.ToOADate() - Time.AddSeconds(-100).ToOADate(); //100 sec

            InitializeChart();
        }

        /// <summary>
        /// Writes the embedded font resource to the application folder when the file is not there
        /// yet and then loads that file into FontsCollection; any failure is logged with its
        /// message and stack trace and leaves FontsCollection as it was.
        /// </summary>
        private void GetFontsCollection()
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Warhelios-Regular.ttf");
                if (!File.Exists(path))
                {
                    // The font is written only once; later calls reuse the existing file.
                    File.WriteAllBytes(path, TalnoNor.Properties.Resources.Warhelios_Regular);
                }

                FontsCollection = new PrivateFontCollection();
                FontsCollection.AddFontFile(path);
            }
            catch (Exception ex)
            {
                // The log line holds the current time, a fixed text, the message and stack trace
                // joined by a bar, and a newline.
                TalnoNor.Manager.Logging.AddLogToFile(string.Format("{0} - Ошибка при сохранении файла шрифтов: {1}{2}", DateTime.Now.ToString(), (ex.Message.ToString() + "|" + ex.StackTrace), Environment.NewLine), null);
            }
        }

        /// <summary>
        /// Switches the chart to a new node collection. For a non-empty collection the view of the
        /// old nodes is saved into their AxisXScale, the series are rebuilt from a common start
        /// time, and the X range is restored; for a null or empty one the chart is only cleared.
        /// isSize100ScaleView chooses a trailing 100-second window when no node carries a saved
        /// view. Any exception is swallowed.
        /// </summary>
        public void InitializeAllNodes(ObservableCollection<TalnoNor.Model.Kirplotter.NetworkNode> allNodes, bool isSize100ScaleView = false)
        {
            try
            {
                // Passing the collection already shown does nothing, which also keeps the handler
                // from being subscribed a second time.
                if (AllNodes == allNodes)
                {
                    return;
                }

                //clear Previous Nodes
                if (allNodes != null && allNodes.Count > 0)
                {
                    // The old nodes are cleared and their view saved while AllNodes still points
                    // at them, so each old node keeps the zoom it had and shows it again if its
                    // collection is passed in later.
                    if (AllNodes != null)
                    {
                        AllNodes.CollectionChanged -= AllNodes_CollectionChanged;
                        ClearAreas();
                        SaveAxisXScaleView();
                    }

                    //Initialize New Nodes
                    AllNodes = allNodes;

                    // The handler is detached while the scroll bar is reset so setting Value does
                    // not run RefreshAreas before the new series exist.
                    vScrollBar.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(vScrollBar_ValueChanged);
                    vScrollBar.Minimum = 0;
                    vScrollBar.Value = 0;
                    vScrollBar.ValueChanged += new RoutedPropertyChangedEventHandler<double>(vScrollBar_ValueChanged);

                    // Every series is built from the same start time, cut to a whole second, so
                    // the X positions of all nodes line up across the areas.
                    var startTime = GetStartTime(AllNodes);
                    startTime = startTime.AddMilliseconds(-startTime.Millisecond);

                    for (int i = 0; i < AllNodes.Count; i++)
                    {
                        AllNodes[i].InitializeSeries(this, startTime);
                    }

                    //Restore scale view
                    RestoreAxisXScaleView(startTime, isSize100ScaleView);

                    RefreshAreas();

                    RefreshAnnotations();

                    // Subscribed last, so nodes added from now on are built through
                    // AllNodes_CollectionChanged.
                    AllNodes.CollectionChanged += new NotifyCollectionChangedEventHandler(AllNodes_CollectionChanged);
                }
                else
                {
                    // Null or empty input: the old view is saved and the areas emptied, but no
                    // series are built and the scroll bar is left as it was.
                    if (AllNodes != null)
                    {
                        AllNodes.CollectionChanged -= AllNodes_CollectionChanged;
                    }
                    ClearAreas();
                    SaveAxisXScaleView();

                    AllNodes = allNodes;

                    RefreshAnnotations();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds series only for added nodes and makes them visible; removals, moves and resets
        /// change nothing here. RefreshAreas still runs for every kind of change, so a removed node
        /// drops out of the areas.
        /// </summary>
        private void AllNodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    if (e.NewItems != null)
                    {
                        // The start time is taken over the whole collection, new nodes included,
                        // so a new node can move the start earlier than the one the existing
                        // series were built with.
                        var startTime = GetStartTime(AllNodes);
                        startTime = startTime.AddMilliseconds(-startTime.Millisecond);

                        foreach (TalnoNor.Model.Kirplotter.NetworkNode node in e.NewItems)
                        {
                            node.InitializeSeries(this, startTime);
                            node.IsChartVisible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // Invoked on the application dispatcher so RefreshAreas runs on the UI thread whatever
            // thread raised the change.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                RefreshAreas();
            }));
        }

        /// <summary>
        /// Sets every area's X range from startTime to startTime plus the largest SentPackets in
        /// seconds, then picks the view: the saved size and position of the first node whose
        /// AxisXScale has a positive Maximum, otherwise the last 100 seconds when
        /// isSize100ScaleView is set, otherwise the whole range. Exceptions are swallowed.
        /// </summary>
        private void RestoreAxisXScaleView(DateTime startTime, bool isSize100ScaleView = false)
        {
            try
            {
                // Only a Maximum above zero marks a scale as saved; a freshly created AxisScale
                // does not count.
                var node = AllNodes.FirstOrDefault(n => n.AxisXScale != null && n.AxisXScale.Maximum > 0);
                // The largest SentPackets over all nodes is added to startTime as seconds, so 300
                // packets give an axis 300 seconds long.
                var sentPackets = AllNodes.Max(n => n.SentPackets);

                if (node != null)
                {
                    foreach (var area in chart1.ChartAreas)
                    {
                        area.AxisX.Minimum = startTime.ToOADate();
                        area.AxisX.Maximum = startTime.AddSeconds(sentPackets).ToOADate();

                        // The saved size and position are reused as they are, while Minimum and
                        // Maximum are recomputed from the new start time and packet count.
                        area.AxisX.ScaleView.Size = node.AxisXScale.Size;
                        area.AxisX.ScaleView.Position = node.AxisXScale.Position;
                    }
                }
                else
                {
                    //for 100 sec scale
                    if (isSize100ScaleView)
                    {
                        foreach (var area in chart1.ChartAreas)
                        {
                            area.AxisX.Minimum = startTime.ToOADate();
                            area.AxisX.Maximum = startTime.AddSeconds(sentPackets).ToOADate();

                            // Example: with 300 seconds on the axis the view is 100 seconds wide
                            // and starts 200 seconds after Minimum, so it ends at Maximum.
                            area.AxisX.ScaleView.Size = Size100;

                            area.AxisX.ScaleView.Position = area.AxisX.Maximum - area.AxisX.ScaleView.Size;
                        }
                    }
                    else
                    {
                        foreach (var area in chart1.ChartAreas)
                        {
                            area.AxisX.Minimum = startTime.ToOADate();
                            area.AxisX.Maximum = startTime.AddSeconds(sentPackets).ToOADate();

                            // The view spans the whole axis and starts at Minimum.
                            area.AxisX.ScaleView.Size = area.AxisX.Maximum - area.AxisX.Minimum;

                            area.AxisX.ScaleView.Position = area.AxisX.Minimum;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies the X range and view of the first chart area into every node's AxisXScale,
        /// creating it when missing, so RestoreAxisXScaleView can bring the view back later. All
        /// areas share one view, so the first area stands for all of them.
        /// </summary>
        private void SaveAxisXScaleView()
        {
            try
            {
                if (AllNodes != null && AllNodes.Count > 0)
                {
                    foreach (var node in AllNodes)
                    {
                        if (node.AxisXScale == null)
                        {
                            node.AxisXScale = new TalnoNor.Model.Kirplotter.AxisScale();
                        }

                        if (chart1.ChartAreas != null && chart1.ChartAreas.Count > 0)
                        {
                            node.AxisXScale.Minimum = chart1.ChartAreas[0].AxisX.Minimum;
                            node.AxisXScale.Maximum = chart1.ChartAreas[0].AxisX.Maximum;
                            node.AxisXScale.Size = chart1.ChartAreas[0].AxisX.ScaleView.Size;
                            node.AxisXScale.Position = chart1.ChartAreas[0].AxisX.ScaleView.Position;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the earliest RequestTime over the pings of every node. When no ping exists the
        /// current time is returned; an empty collection makes allNodes[0] throw and the catch also
        /// yields the current time.
        /// </summary>
        private DateTime GetStartTime(ObservableCollection<TalnoNor.Model.Kirplotter.NetworkNode> allNodes)
        {
            var startTime = DateTime.Now;
            try
            {
                TalnoNor.Model.Kirplotter.IcmpPing ping = new TalnoNor.Model.Kirplotter.IcmpPing();
                // The ping stored under key 0 of the first node is the starting candidate; the
                // loop below can only move the result earlier.
                if (allNodes[0].PingsDictionary != null && allNodes[0].PingsDictionary.TryGetValue(0, out ping))
                {
                    startTime = ping.RequestTime;
                }

                for (int j = 0; j < allNodes.Count; j++)
                {
                    if (allNodes[j].PingsDictionary != null && allNodes[j].PingsDictionary.Count > 0)
                    {
                        // Min over the values of each node's dictionary, so all of its pings are
                        // taken into account, not just the one under key 0.
                        var start = allNodes[j].PingsDictionary.Min(p => p.Value.RequestTime);
                        if (start < startTime)
                        {
                            startTime = start;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return startTime;
        }

        /// <summary>
        /// Builds four chart areas stacked top to bottom, each with a docked title, fixed layout
        /// and one grey-on-black style, all starting with an empty X range at Time. Series and
        /// titles are filled in later by RefreshAreas.
        /// </summary>
        private void InitializeChart()
        {
            try
            {
                // BeginInit and EndInit wrap the whole build so the chart applies all the settings
                // together.
                chart1.BeginInit();
                chart1.AntiAliasing = AntiAliasingStyles.None;
                chart1.BackColor = BackColor;

                // Exactly four areas are made; RefreshAreas, the scroll bar math and the title
                // indexes all rely on that count.
                for (int i = 1; i <= 4; i++)
                {
                    ChartArea area = new ChartArea();
                    chart1.ChartAreas.Add(area);

                    area.AxisX.InterlacedColor = BackColor;
                    area.AxisX.LineColor = AxisLineColor;
                    area.AxisX.LabelAutoFitMaxFontSize = 7;
                    area.AxisX.LabelAutoFitMinFontSize = 7;
                    area.AxisX.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.0F);
                    area.AxisX.LabelStyle.ForeColor = AxisFontColor;
                    area.AxisX.MajorGrid.Enabled = false;
                    area.AxisX.MajorTickMark.Size = 1.5F;
                    area.AxisX.MajorTickMark.LineColor = AxisLineColor;

                    area.AxisY.InterlacedColor = BackColor;
                    area.AxisY.LineColor = AxisLineColor;
                    area.AxisY.IntervalAutoMode = IntervalAutoMode.FixedCount;
                    area.AxisY.LabelAutoFitMaxFontSize = 7;
                    area.AxisY.LabelAutoFitMinFontSize = 7;
                    area.AxisY.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.0F);
                    area.AxisY.LabelStyle.ForeColor = AxisFontColor;
                    area.AxisY.MajorGrid.Enabled = false;
                    area.AxisY.MajorTickMark.LineColor = AxisLineColor;

                    area.CursorX.IsUserEnabled = true;
                    area.CursorX.IsUserSelectionEnabled = true;
                    area.CursorX.LineColor = Color.Transparent;

                    area.Name = $"ChartArea{i}";
                    // Automatic layout is turned off so the sizes below, given as percentages of
                    // the chart and of the area, are used as they are.
                    area.InnerPlotPosition.Auto = false;
                    area.Position.Auto = false;
                    area.BackColor = BackColor;

                    area.InnerPlotPosition.Height = 65F;
                    area.InnerPlotPosition.Width = 95F;
                    area.InnerPlotPosition.X = 5F;
                    area.InnerPlotPosition.Y = 10F;
                    area.Position.Height = 25F;
                    area.Position.Width = 98F;

                    // Each area is 25 percent high and starts 25 percent below the one above, at
                    // 2, 27, 52 and 77.
                    switch (i)
                    {
                        case 1: { area.Position.Y = 2F; break; }
                        case 2: { area.Position.Y = 27F; break; }
                        case 3: { area.Position.Y = 52F; break; }
                        case 4: { area.Position.Y = 77F; break; }
                        case 5: { area.Position.Y = 82F; break; }
                    }

                    area.AxisX.LabelStyle.Format = "HH:mm:ss";
                    // The built-in zoom and scroll bar are off; zooming is done in
                    // chart1_SelectionRangeChanged and panning in chart1_MouseMove.
                    area.AxisX.ScaleView.Zoomable = false;
                    area.AxisX.ScrollBar.Enabled = false;

                    area.CursorX.IsUserEnabled = true;
                    // Range selection starts off and is switched on only while Shift or Alt is
                    // held, which is also what lets a left drag pan instead of select.
                    area.CursorX.IsUserSelectionEnabled = false;
                    area.CursorX.SelectionColor = Color.LightGray;
                    area.CursorX.LineColor = Color.Transparent;
                    // A cursor interval of 0.00001 days, about 0.86 seconds, lets the cursor stop
                    // almost anywhere on the axis.
                    area.CursorX.Interval = 0.00001;

                    area.AxisX.ScaleView.Size = Size100;

                    // Minimum and Maximum are equal until InitializeAllNodes sets the real range
                    // from the data.
                    area.AxisX.Minimum = Time.ToOADate();
                    area.AxisX.Maximum = Time.ToOADate();

                    // Default Y range up to 1000 with two intervals; RefreshAreas replaces it with
                    // each node's AxisYChartMax.
                    area.AxisY.Maximum = 1000;
                    area.AxisY.Interval = area.AxisY.Maximum / 2;

                    //Title
                    Title areaTitle = new Title();
                    areaTitle.Alignment = ContentAlignment.TopLeft;
                    // The title is tied to its area by the same name pattern, so Titles[i - 1]
                    // belongs to ChartAreas[i - 1].
                    areaTitle.DockedToChartArea = $"ChartArea{i}";
                    areaTitle.DockingOffset = -4;
                    areaTitle.Font = new Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                    areaTitle.ForeColor = TitleFontColor;
                    areaTitle.Name = $"Title{i}";
                    areaTitle.Text = string.Empty;
                    chart1.Titles.Add(areaTitle);
                }

                chart1.EndInit();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Turns the range the user selected into a zoom applied to all areas. A single click, or
        /// any selection in Minus mode, keeps the view width in Default mode, narrows it in Plus
        /// mode and widens it in Minus mode, and centres the new window on the start of the
        /// selection. A drag narrower than MinSize is widened to MinSize around its middle. The
        /// selection is always cleared afterwards.
        /// </summary>
        private void chart1_SelectionRangeChanged(object sender, CursorEventArgs e)
        {
            try
            {
                // Selecting in an area with no series does not zoom; the selection is just
                // cleared.
                var currentSeries = chart1.Series.FirstOrDefault(s => s.ChartArea == e.ChartArea.Name);
                if (currentSeries == null)
                {
                    e.ChartArea.CursorX.SelectionStart = Double.NaN;
                    e.ChartArea.CursorX.SelectionEnd = Double.NaN;
                    return;
                }

                double start, end;

                // Selection ends come in the order of the drag, so they are sorted before use.
                if (e.ChartArea.CursorX.SelectionEnd > e.ChartArea.CursorX.SelectionStart)
                {
                    start = e.ChartArea.CursorX.SelectionStart;
                    end = e.ChartArea.CursorX.SelectionEnd;
                }
                else
                {
                    end = e.ChartArea.CursorX.SelectionStart;
                    start = e.ChartArea.CursorX.SelectionEnd;
                }

                // Rounded to four decimals, the same rounding chart1_KeyDown uses when it compares
                // the view size with MinSize.
                var size = Math.Round(e.ChartArea.AxisX.ScaleView.Size, 4);
                var range = (e.ChartArea.AxisX.Maximum - e.ChartArea.AxisX.Minimum);

                if (end == start || Zoomtype == ZoomType.Minus)
                {
                    // Each click changes the width by a fifth of the gap between the full range
                    // and MinSize. Example: a 100-second range and 20-second MinSize give a step
                    // of 16 seconds, so a Plus click on a 100-second view leaves 84 seconds.
                    var step = Math.Abs(range - MinSize) / 5;

                    var addingSeconds = size;
                    switch (Zoomtype)
                    {
                        // Plus never goes below MinSize and Minus never above the full range;
                        // Default keeps the current width.
                        case ZoomType.Plus: { addingSeconds = (size - step) > MinSize ? (size - step) : MinSize; break; }
                        case ZoomType.Minus: { addingSeconds = (size + step) < range ? (size + step) : range; break; }
                    }

                    // The window is centred on start unless it would cross an axis end, in which
                    // case it is pushed against that end and keeps its full width.
                    if ((start + (addingSeconds / 2)) >= e.ChartArea.AxisX.Maximum)
                    {
                        end = e.ChartArea.AxisX.Maximum;
                        start = e.ChartArea.AxisX.Maximum - addingSeconds;
                    }
                    else if ((start - (addingSeconds / 2)) <= e.ChartArea.AxisX.Minimum)
                    {
                        start = e.ChartArea.AxisX.Minimum;
                        end = e.ChartArea.AxisX.Minimum + addingSeconds;
                    }
                    else
                    {
                        end = start + (addingSeconds / 2);
                        start -= (addingSeconds / 2);
                    }
                }
                else if ((end - start) < MinSize)
                {
                    // A window of exactly MinSize is built around the middle of the selection and
                    // moved inside the axis ends if it would cross one.
                    var middle = start + ((end - start) / 2);
                    if ((middle + (MinSize / 2)) > e.ChartArea.AxisX.Maximum)
                    {
                        end = e.ChartArea.AxisX.Maximum;
                        start = e.ChartArea.AxisX.Maximum - MinSize;
                    }
                    else if ((middle - (MinSize / 2)) < e.ChartArea.AxisX.Minimum)
                    {
                        start = e.ChartArea.AxisX.Minimum;
                        end = e.ChartArea.AxisX.Minimum + MinSize;
                    }
                    else
                    {
                        end = middle + (MinSize / 2);
                        start = middle - (MinSize / 2);
                    }
                }

                foreach (var area in chart1.ChartAreas)
                {
                    // Every area gets the same zoom so the four plots stay aligned in time; the
                    // last argument keeps the previous view on the zoom stack.
                    area.AxisX.ScaleView.Zoom(start, end - start, DateTimeIntervalType.Auto, true);
                }
            }
            catch (Exception)
            {
            }

            // Runs even after an exception, so a selection never stays drawn.
            e.ChartArea.CursorX.SelectionStart = Double.NaN;
            e.ChartArea.CursorX.SelectionEnd = Double.NaN;
        }

        /// <summary>
        /// Shift turns on Plus mode and Alt turns on Minus mode, each enabling range selection in
        /// all areas and showing a matching cursor from the resources. Nothing happens while
        /// DiagnosticIsRunning is true.
        /// </summary>
        private void chart1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == System.Windows.Forms.Keys.ShiftKey || e.KeyCode == System.Windows.Forms.Keys.Shift)
                {
                    if (DiagnosticIsRunning)
                    {
                        return;
                    }

                    var chart = sender as Chart;
                    if (chart != null)
                    {
                        if (chart.ChartAreas != null && chart.ChartAreas.Count > 0)
                        {
                            // Once the view is already at MinSize, Shift only enables selection
                            // with the default cursor and leaves Zoomtype as it was.
                            if (Math.Round(chart.ChartAreas[0].AxisX.ScaleView.Size, 4) <= MinSize)
                            {
                                chart.Cursor = new System.Windows.Forms.Cursor(new MemoryStream(TalnoNor.Properties.Resources.CursorDefault));
                                foreach (var area in chart.ChartAreas)
                                {
                                    area.CursorX.IsUserSelectionEnabled = true;
                                }
                            }
                            else
                            {
                                // Zooming in is offered only when the whole axis spans at least
                                // 100 seconds; a shorter run resets to Default with the default
                                // cursor.
                                if (Size100 <= (chart.ChartAreas[0].AxisX.Maximum - chart.ChartAreas[0].AxisX.Minimum))
                                {
                                    chart.Cursor = new System.Windows.Forms.Cursor(new MemoryStream(TalnoNor.Properties.Resources.CursorPlus));
                                    Zoomtype = ZoomType.Plus;

                                    foreach (var area in chart.ChartAreas)
                                    {
                                        area.CursorX.IsUserSelectionEnabled = true;
                                    }
                                }
                                else
                                {
                                    Zoomtype = ZoomType.Default;
                                    chart.Cursor = System.Windows.Forms.Cursors.Default;
                                }
                            }
                        }
                    }
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.Alt || e.KeyCode == System.Windows.Forms.Keys.Menu)
                {
                    if (DiagnosticIsRunning)
                    {
                        return;
                    }

                    var chart = sender as Chart;
                    if (chart != null)
                    {
                        if (chart.ChartAreas != null && chart.ChartAreas.Count > 0)
                        {
                            // Zooming out is offered while the view is no wider than the whole
                            // axis, which holds for any view inside it; otherwise the mode goes
                            // back to Default.
                            if (Math.Round(chart.ChartAreas[0].AxisX.ScaleView.Size, 4) <= (chart.ChartAreas[0].AxisX.Maximum - chart.ChartAreas[0].AxisX.Minimum))
                            {
                                chart.Cursor = new System.Windows.Forms.Cursor(new MemoryStream(TalnoNor.Properties.Resources.CursorMinus));
                                Zoomtype = ZoomType.Minus;

                                foreach (var area in chart.ChartAreas)
                                {
                                    area.CursorX.IsUserSelectionEnabled = true;
                                }
                            }
                            else
                            {
                                Zoomtype = ZoomType.Default;
                                chart.Cursor = System.Windows.Forms.Cursors.Default;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Releasing Shift or Alt restores the default cursor, sets Zoomtype back to Default and
        /// turns range selection off in every area, which lets left drags pan again.
        /// </summary>
        private void chart1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == System.Windows.Forms.Keys.ShiftKey || e.KeyCode == System.Windows.Forms.Keys.Shift)
                {
                    var chart = sender as Chart;
                    if (chart != null)
                    {
                        chart.Cursor = System.Windows.Forms.Cursors.Default;
                        if (chart.ChartAreas != null && chart.ChartAreas.Count > 0)
                        {
                            Zoomtype = ZoomType.Default;
                            foreach (var area in chart.ChartAreas)
                            {
                                area.CursorX.IsUserSelectionEnabled = false;
                            }
                        }
                    }
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.Alt || e.KeyCode == System.Windows.Forms.Keys.Menu)
                {
                    var chart = sender as Chart;
                    if (chart != null)
                    {
                        chart.Cursor = System.Windows.Forms.Cursors.Default;
                        if (chart.ChartAreas != null && chart.ChartAreas.Count > 0)
                        {
                            Zoomtype = ZoomType.Default;
                            foreach (var area in chart.ChartAreas)
                            {
                                area.CursorX.IsUserSelectionEnabled = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A right click on a plot moves the cursor there, draws it as a thin crimson line and
        /// shows the data point under it; a right click on a title opens the context menu of the
        /// node in the title's Tag. A left press stores the axis value under the pointer for
        /// panning.
        /// </summary>
        private void chart1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    // HitTest tells which chart element lies under the pointer, choosing between
                    // the point popup and the title menu.
                    var result = chart1.HitTest(e.X, e.Y);

                    var position = new System.Drawing.Point(e.X, e.Y);
                    if (result != null && result.ChartArea != null)
                    {
                        // Interval 0 lets the cursor sit on the exact pixel clicked instead of
                        // snapping to the 0.00001-day grid.
                        result.ChartArea.CursorX.Interval = 0;
                        result.ChartArea.CursorX.SetCursorPixelPosition(position, true);
                        result.ChartArea.CursorX.LineColor = Color.Crimson;
                        result.ChartArea.CursorX.LineWidth = 1;

                        var currentSeries = chart1.Series.FirstOrDefault(s => s.ChartArea == result.ChartArea.Name);
                        if (currentSeries != null)
                        {
                            var now = DateTime.Now;
                            // Without two points the matching tolerance is based on one second
                            // expressed in days.
                            var min = now.AddSeconds(1.0).ToOADate() - now.ToOADate();
                            if (currentSeries.Points.Count > 1)
                            {
                                // The gap between the first two points is taken as the spacing of
                                // the whole series.
                                min = currentSeries.Points[1].XValue - currentSeries.Points[0].XValue;
                            }

                            double actualValue = 0;
                            foreach (var point in currentSeries.Points)
                            {
                                // A point matches when it lies within half a spacing of the
                                // cursor; when several match, the last one checked wins.
                                if (Math.Abs(point.XValue - result.ChartArea.CursorX.Position) <= (min / 2))
                                {
                                    actualValue = point.XValue;
                                }
                            }
                            // When nothing matched, actualValue stays 0 and the lookup is made
                            // with that value; ShowPointInfo ignores a null point.
                            var actualPoint = currentSeries.Points.FindByValue(actualValue, "X");

                            ShowPointInfo(actualPoint);
                        }
                    }
                    else if (result != null && result.ChartElementType == ChartElementType.Title)
                    {
                        {
                            // RefreshAreas stores each node in its title's Tag, which is where the
                            // node passed to ShowMenu comes from.
                            var node = result.Object as System.Windows.Forms.DataVisualization.Charting.Title;
                            if (node != null)
                            {
                                ShowMenu((TalnoNor.Model.Kirplotter.NetworkNode)node.Tag, null);
                            }
                        }
                    }
                }
                else if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    var chart = sender as Chart;

                    if (chart != null && chart.ChartAreas.Count > 0)
                    {
                        // Converted with the first area's axis; all areas share one X view, so the
                        // value holds for any of them.
                        mDown = chart.ChartAreas[0].AxisX.PixelPositionToValue(e.Location.X);
                        isMousePressed = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills the popup with a colour swatch, a text and the point's time, then opens it. Points
        /// tagged lost or noresponse show red with a fixed text, servicePoint points show nothing,
        /// and other points are coloured by their first Y value read as milliseconds.
        /// </summary>
        public void ShowPointInfo(DataPoint point)
        {
            try
            {
                if (point != null)
                {
                    // -1.1 marks a point with no Y value and is shown as Unknown.
                    var ping = (point.YValues != null && point.YValues.Length > 0) ? point.YValues[0] : -1.1;
                    if (point.Tag != null && point.Tag.ToString().Equals("lost"))
                    {
                        rectanglePointColor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        textBlockPing.Text = "Packet loss";
                    }
                    else if (point.Tag != null && point.Tag.ToString().Equals("noresponse"))
                    {
                        rectanglePointColor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        textBlockPing.Text = "No response";
                    }
                    else if (point.Tag != null && point.Tag.ToString().Equals("servicePoint"))
                    {
                        // Service points leave the popup closed and untouched.
                        return;
                    }
                    else
                    {
                        // Bands: up to 60 ms green, over 60 and under 120 one colour, 120 to under
                        // 500 dark orange, 500 and more another colour. Example: 130 falls in the
                        // dark orange band.
                        if (ping == -1.1)
                        {
                            rectanglePointColor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
                            textBlockPing.Text = "Unknown";
                        }
                        else if (ping > 60 && ping < 120)
                        {
                            rectanglePointColor.Fill = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFD800"));
                            textBlockPing.Text = String.Format("Ping: {0} ms", ping);
                        }
                        else if (ping >= 120 && ping < 500)
                        {
                            rectanglePointColor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkOrange);
                            textBlockPing.Text = String.Format("Ping: {0} ms", ping);
                        }
                        else if (ping >= 500)
                        {
                            rectanglePointColor.Fill = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF6A00"));
                            textBlockPing.Text = String.Format("Ping: {0} ms", ping);
                        }
                        else
                        {
                            rectanglePointColor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
                            textBlockPing.Text = String.Format("Ping: {0} ms", ping);
                        }
                    }

                    // The X value is an OADate and is shown as a time of day.
                    textBlockTime.Text = DateTime.FromOADate(point.XValue).ToString("HH:mm:ss");
                    popupPointInfo.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds a new context menu on each call with copy items for the node's legend, IP and,
        /// unless it is the placeholder name, server name, plus a checkable item that shows or
        /// hides charts. With selected nodes the check item acts on all of them; otherwise it acts
        /// on node alone. node is used for the copy items in both cases.
        /// </summary>
        public void ShowMenu(TalnoNor.Model.Kirplotter.NetworkNode node, IList<object> selectedNodes)
        {
            try
            {
                ContextMenu contextMenu = new ContextMenu();
                contextMenu.Items.Clear();
                contextMenu.Style =
                    (System.Windows.Style)this.TryFindResource("ContextMenuStyle");

                MenuItem copyLegendItem = new MenuItem();
                copyLegendItem.Style =
                    (System.Windows.Style)this.TryFindResource("MenuItemStyle");

                copyLegendItem.Header = TalnoNor.Localization.LocalizationManager.GetLocalizedString("Message_FormViewer_copyToolStripMenuItem");
                copyLegendItem.Click += (sender1, e1) =>
                {
                    // The Windows Forms clipboard is used from the WPF menu.
                    System.Windows.Forms.Clipboard.SetText(node.LegendString);
                };
                contextMenu.Items.Add(copyLegendItem);

                MenuItem copyIpItem = new MenuItem();

                copyIpItem.Style =
                    (System.Windows.Style)this.TryFindResource("MenuItemStyle");

                copyIpItem.Header = TalnoNor.Localization.LocalizationManager.GetLocalizedString("Message_FormViewer_copyToolStripMenuItem") + " " + node.ServerIP;
                copyIpItem.Click += (sender1, e1) =>
                {
                    System.Windows.Forms.Clipboard.SetText(node.ServerIP);
                };
                contextMenu.Items.Add(copyIpItem);

                // A server name of six dashes is left out of the menu.
                if (node.ServerName != "------")
                {
                    MenuItem copyNameItem = new MenuItem();

                    copyNameItem.Style =
                        (System.Windows.Style)this.TryFindResource("MenuItemStyle");

                    copyNameItem.Header = TalnoNor.Localization.LocalizationManager.GetLocalizedString("Message_FormViewer_copyToolStripMenuItem") + " " + node.ServerName;
                    copyNameItem.Click += (sender1, e1) =>
                    {
                        System.Windows.Forms.Clipboard.SetText(node.ServerName);
                    };
                    contextMenu.Items.Add(copyNameItem);
                }

                if (selectedNodes != null && selectedNodes.Count > 0)
                {
                    int visible = 0, hidden = 0;
                    foreach (TalnoNor.Model.Kirplotter.NetworkNode item in selectedNodes)
                    {
                        if (item.IsChartVisible)
                        {
                            ++visible;
                        }
                        else
                        {
                            ++hidden;
                        }
                    }

                    MenuItem show = new MenuItem();
                    show.Header = TalnoNor.Localization.LocalizationManager.GetLocalizedString("Message_FormViewer_showGraphToolStripMenuItem");

                    show.Style =
                        (System.Windows.Style)this.TryFindResource("MenuItemStyle");

                    show.IsCheckable = true;
                    // The item is checkable, so IsChecked already holds the new state when Click
                    // runs; that state is given to every selected node.
                    show.Click += (sender1, e1) =>
                    {
                        var menuItem = sender1 as MenuItem;
                        if (menuItem != null)
                        {
                            foreach (TalnoNor.Model.Kirplotter.NetworkNode item in selectedNodes)
                            {
                                item.IsChartVisible = menuItem.IsChecked;
                            }
                            RefreshAreas();
                            // RefreshAreas reassigns the series, and SynchronizeScaleView then
                            // copies the first area's X view to the others and updates the
                            // annotations.
                            SynchronizeScaleView();
                        }
                    };
                    // The check mark follows the majority of the selection; a tie, such as two
                    // visible and two hidden, shows it unchecked.
                    if (visible > hidden)
                    {
                        show.IsChecked = true;
                    }
                    else
                    {
                        show.IsChecked = false;
                    }

                    Separator separator = new Separator();

                    separator.Style =
                        (System.Windows.Style)this.TryFindResource("MenuSeparatorStyle");
                    contextMenu.Items.Add(separator);
                    contextMenu.Items.Add(show);
                }
                else
                {
                    MenuItem show = new MenuItem();
                    show.Header = TalnoNor.Localization.LocalizationManager.GetLocalizedString("Message_FormViewer_showGraphToolStripMenuItem");

                    show.Style =
                        (System.Windows.Style)this.TryFindResource("MenuItemStyle");

                    show.IsCheckable = true;
                    show.Click += (sender1, e1) =>
                    {
                        var menuItem = sender1 as MenuItem;
                        if (menuItem != null)
                        {
                            node.IsChartVisible = menuItem.IsChecked;
                            RefreshAreas();
                            SynchronizeScaleView();
                        }
                    };
                    // The check mark shows the node's current visibility.
                    show.IsChecked = node.IsChartVisible;

                    Separator separator = new Separator();

                    separator.Style =
                        (System.Windows.Style)this.TryFindResource("MenuSeparatorStyle");
                    contextMenu.Items.Add(separator);
                    contextMenu.Items.Add(show);
                }

                // The menu opens at once without being attached to any element.
                contextMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Releasing the right button hides the cursor lines in every area and closes the point
        /// popup; any button release ends panning.
        /// </summary>
        private void chart1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    var chart = sender as Chart;
                    if (chart != null && chart.ChartAreas.Count > 0)
                    {
                        foreach (var item in chart.ChartAreas)
                        {
                            // The cursor goes back to the interval set in InitializeChart,
                            // position 0, no colour and no width.
                            item.CursorX.Interval = 0.00001;
                            item.CursorX.SetCursorPosition(0);
                            item.CursorX.LineColor = Color.Transparent;
                            item.CursorX.LineWidth = 0;
                        }
                    }

                    popupPointInfo.IsOpen = false;
                }

                // Cleared on every button so no later move pans without a fresh press.
                isMousePressed = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Closing the popup any other way hides the cursor lines too, using the same reset as
        /// chart1_MouseUp.
        /// </summary>
        private void popupPointInfo_Closed(object sender, EventArgs e)
        {
            try
            {
                if (chart1 != null && chart1.ChartAreas.Count > 0)
                {
                    foreach (var item in chart1.ChartAreas)
                    {
                        item.CursorX.Interval = 0.00001;
                        item.CursorX.SetCursorPosition(0);
                        item.CursorX.LineColor = Color.Transparent;
                        item.CursorX.LineWidth = 0;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Set by a left press and cleared by any release; chart1_MouseMove pans only while it is
        /// true.
        /// </summary>
        private bool isMousePressed = false;
        /// <summary>
        /// Axis value under the pointer at the left press, in OADate days.
        /// </summary>
        private double mDown = double.NaN;

        /// <summary>
        /// Pans every area while the left button is held and range selection is off. mDown stays
        /// fixed, so each move shifts the view by the gap between mDown and the value now under the
        /// pointer, which brings the grabbed time back under it. The view is held inside the axis
        /// ends.
        /// </summary>
        private void chart1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Focus is taken on every move so the chart receives the Shift and Alt keys.
            if (!chart1.Focused)
            {
                chart1.Focus();
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                try
                {
                    if (DiagnosticIsRunning)
                    {
                        return;
                    }

                    if (isMousePressed == false)
                    {
                        return;
                    }

                    var chart = sender as Chart;
                    // Range selection is on only while Shift or Alt is held, so this check keeps a
                    // zoom drag from also panning.
                    if (chart != null && chart.ChartAreas.Count > 0 && chart.ChartAreas[0].CursorX.IsUserSelectionEnabled == false)
                    {
                        Axis ax = chart.ChartAreas[0].AxisX;

                        if (ax.ScaleView.Position < ax.Minimum)
                        {
                            return;
                        }

                        var viewSize = ax.ScaleView.ViewMaximum - ax.ScaleView.ViewMinimum;

                        double mouseUp = ax.PixelPositionToValue(e.Location.X);
                        double min = ax.Minimum, max = ax.Maximum, position = ax.ScaleView.Position, size = ax.ScaleView.Size;

                        // A move to the left gives a value below mDown, so the view moves forward
                        // in time.
                        if ((mouseUp - mDown) <= 0)
                        {
                            // Example: grabbing at 10:00:30 and moving to where 10:00:20 lies
                            // moves the position 10 seconds later, unless the view would pass
                            // Maximum, in which case it ends exactly at Maximum.
                            if ((position - (mouseUp - mDown) + viewSize) <= max)
                            {
                                foreach (var area in chart.ChartAreas)
                                {
                                    area.AxisX.ScaleView.Position = position - (mouseUp - mDown);
                                }
                            }
                            else
                            {
                                foreach (var area in chart.ChartAreas)
                                {
                                    area.AxisX.ScaleView.Position = (max - size);
                                }
                            }
                        }
                        else
                        {
                            // Moving right moves the view back in time and stops at Minimum, and
                            // only when the axis is at least as wide as the view.
                            if ((position - (mouseUp - mDown)) > min)
                            {
                                foreach (var area in chart.ChartAreas)
                                {
                                    area.AxisX.ScaleView.Position = position - (mouseUp - mDown);
                                }
                            }
                            else
                            {
                                if ((ax.Maximum - ax.Minimum) >= viewSize)
                                {
                                    foreach (var area in chart.ChartAreas)
                                    {
                                        area.AxisX.ScaleView.Position = ax.Minimum;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Focus is taken on enter so key presses reach the chart without a click.
        /// </summary>
        private void chart1_MouseEnter(object sender, System.EventArgs e)
        {
            var chart = sender as Chart;
            if (chart != null)
            {
                chart.Focus();
            }
        }

        /// <summary>
        /// Each wheel notch moves the scroll bar by one node, wheel up toward the top; the scroll
        /// bar's ValueChanged handler then refreshes the areas.
        /// </summary>
        private void chart1_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (vScrollBar.Value > vScrollBar.Minimum)
                {
                    vScrollBar.Value -= 1;
                }
            }
            else
            {
                if (vScrollBar.Value < vScrollBar.Maximum)
                {
                    vScrollBar.Value += 1;
                }
            }
        }

        /// <summary>
        /// The hosted Windows Forms chart takes integer sizes, so the new WPF size is truncated to
        /// whole units.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            chart1.Width = (int)e.NewSize.Width;
            chart1.Height = (int)e.NewSize.Height;
        }

        /// <summary>
        /// Removes every series from the chart and detaches each node from its area and title,
        /// blanking the title text. Node series themselves are kept so RefreshAreas can add them
        /// back.
        /// </summary>
        public void ClearAreas()
        {
            try
            {
                chart1.Series.Clear();
                if (AllNodes != null)
                {
                    foreach (var node in AllNodes)
                    {
                        if (node.Series != null)
                        {
                            node.Series.ChartArea = null;
                        }
                        node.ChartArea = null;

                        if (node.Title != null)
                        {
                            node.Title.Text = String.Empty;
                        }
                        node.Title = null;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lays out up to four visible nodes, starting at the scroll bar value, into areas 1 to 4
        /// in collection order, and sizes the scroll bar from the count of visible nodes. Does
        /// nothing when AllNodes is null or empty.
        /// </summary>
        public void RefreshAreas()
        {
            if (AllNodes != null && AllNodes.Count > 0)
            {
                // The handler is detached because this method changes Maximum and Value, which
                // would call RefreshAreas again from inside itself.
                vScrollBar.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(vScrollBar_ValueChanged);

                try
                {
                    // Chart updates are suspended while series are removed and added, and resumed
                    // after the catch so they resume even when a step fails.
                    chart1.Series.SuspendUpdates();
                    ClearAreas();

                    var nodes = AllNodes.Where(n => n.IsChartVisible);

                    //scrollbar
                    vScrollBar.Maximum = ((nodes.Count() - 4) > 0) ? (nodes.Count() - 4) : 0;
                    // With four or fewer visible nodes the scroll bar is hidden.
                    if (vScrollBar.Maximum == 0)
                    {
                        vScrollBar.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // Example: seven visible nodes give a Maximum of 3 with a viewport of 4,
                        // so values 0 to 3 show every four-node window.
                        vScrollBar.ViewportSize = 4;
                        vScrollBar.Visibility = Visibility.Visible;
                    }

                    //for new nodes added to list
                    if (vScrollBar.Value > vScrollBar.Maximum)
                    {
                        // Pulls the value back when nodes are hidden or removed so the last window
                        // still holds nodes.
                        vScrollBar.Value = vScrollBar.Maximum;
                    }

                    int count = 0;
                    int j = 1;
                    foreach (var node in AllNodes)
                    {
                        if (node.IsChartVisible)
                        {
                            // count walks the visible nodes and j the free areas. Example: with
                            // Value 2, visible nodes 2, 3, 4 and 5 go to areas 1 to 4 and later
                            // nodes are skipped.
                            if (count >= vScrollBar.Value && j <= 4)
                            {
                                // A series already on the chart is not added again, and then j is
                                // still advanced, so that area stays empty.
                                if (chart1.Series.IndexOf(node.Series) < 0)
                                {
                                    chart1.Series.Add(node.Series);
                                    node.ChartArea = chart1.ChartAreas[j - 1];
                                    if (node.ChartArea != null)
                                    {
                                        // Each area takes its Y range from its node, with two
                                        // intervals per area.
                                        node.ChartArea.AxisY.Maximum = node.AxisYChartMax;
                                        node.ChartArea.AxisY.Interval = node.AxisYChartMax / 2;

                                        node.Series.ChartArea = "ChartArea" + j;

                                        chart1.Titles[j - 1].Text = string.Empty;
                                        node.Title = chart1.Titles[j - 1];
                                        node.Title.Text = node.LegendString;
                                        // The node kept in the title's Tag is what a right click
                                        // on the title opens the menu for.
                                        node.Title.Tag = node;
                                    }
                                }
                                j++;
                            }
                            count++;
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                // Reattached after the catch so an error during layout does not leave the scroll
                // bar without its handler.
                vScrollBar.ValueChanged += new RoutedPropertyChangedEventHandler<double>(vScrollBar_ValueChanged);
                chart1.Series.ResumeUpdates();
            }
        }

        /// <summary>
        /// Any scroll bar change, from dragging or the mouse wheel, lays the areas out again.
        /// </summary>
        private void vScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RefreshAreas();
        }

        /// <summary>
        /// Copies the first area's X range and view to all areas, then updates which annotations
        /// are visible.
        /// </summary>
        public void SynchronizeScaleView()
        {
            try
            {
                foreach (var area in chart1.ChartAreas)
                {
                    area.AxisX.Minimum = chart1.ChartAreas[0].AxisX.Minimum;
                    area.AxisX.Maximum = chart1.ChartAreas[0].AxisX.Maximum;
                    area.AxisX.ScaleView.Size = chart1.ChartAreas[0].AxisX.ScaleView.Size;
                    area.AxisX.ScaleView.Position = chart1.ChartAreas[0].AxisX.ScaleView.Position;
                }
                RefreshAnnotations();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hides annotations clipped to an area that has no series and shows those clipped to an
        /// area that has one. With no annotations nothing changes.
        /// </summary>
        public void RefreshAnnotations()
        {
            try
            {
                foreach (var area in chart1.ChartAreas)
                {
                    if (chart1.Annotations.Count > 0)
                    {
                        // An area counts as empty when no series names it as its chart area, which
                        // is the case after ClearAreas or when fewer than four nodes are visible.
                        var currentSeries = chart1.Series.FirstOrDefault(s => s.ChartArea == area.Name);
                        if (currentSeries == null)
                        {
                            {
                                foreach (Annotation annotation in chart1.Annotations)
                                {
                                    if (annotation.ClipToChartArea == area.Name)
                                    {
                                        annotation.Visible = false;
                                    }
                                }
                            }
                            continue;
                        }

                        {
                            foreach (Annotation annotation in chart1.Annotations)
                            {
                                if (annotation.ClipToChartArea == area.Name)
                                {
                                    annotation.Visible = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a vertical line at X value x that covers the whole height of the area and is
        /// clipped to it. The line is named only when name is given.
        /// </summary>
        private void DrawVerticalLine(ChartArea area, double x, Color lineColor, string name = "", int lineWidth = 1, ChartDashStyle lineStyle = ChartDashStyle.Solid)
        {
            try
            {
                VerticalLineAnnotation lineAnnotation = new VerticalLineAnnotation();
                lineAnnotation.ClipToChartArea = area.Name;
                // The axis names combine the area name with a suffix that picks that area's X or Y
                // axis, so x is read on this area's time axis.
                lineAnnotation.AxisXName = area.Name + "\\rX";
                lineAnnotation.YAxisName = area.Name + "\\rY";
                // Infinitive lines run the full height of the plot instead of a set length.
                lineAnnotation.IsInfinitive = true;

                lineAnnotation.X = x;
                lineAnnotation.LineColor = lineColor;

                lineAnnotation.LineWidth = lineWidth;
                lineAnnotation.LineDashStyle = lineStyle;

                chart1.Annotations.Add(lineAnnotation);

                if (!string.IsNullOrEmpty(name))
                {
                    lineAnnotation.Name = name;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Marks a route's start and finish with dashed grey lines in every area after removing all
        /// existing annotations. A null route, the route named All, or a start or finish converting
        /// to OADate 0 leave the chart without lines.
        /// </summary>
        public void IndicatesRoute(TalnoNor.Model.Kirplotter.RoutData route)
        {
            try
            {
                // Cleared first, so only one route's lines are on the chart at a time.
                chart1.Annotations.Clear();

                if (route == null)
                {
                    return;
                }

                if (route.Name != "All")
                {
                    var x = route.RequestTimeStart.ToOADate();
                    var x_2 = route.RequestTimeFinish.ToOADate();

                    if (x == 0 || x_2 == 0)
                    {
                        return;
                    }

                    var area = chart1.ChartAreas[0];
                    // Ends outside the axis are moved 0.00001 days, about 0.86 seconds, inside it
                    // so both lines stay visible; the first area's range stands for all areas.
                    if (x <= area.AxisX.Minimum)
                    {
                        x = area.AxisX.Minimum + 0.00001;
                    }

                    if (x_2 >= area.AxisX.Maximum)
                    {
                        x_2 = area.AxisX.Maximum - 0.00001;
                    }

                    // Both lines go into every area, including empty ones, whose lines
                    // RefreshAnnotations then hides.
                    foreach (var item in chart1.ChartAreas)
                    {
                        DrawVerticalLine(item, x, Color.DarkGray, string.Empty, 3, ChartDashStyle.Dash);
                        DrawVerticalLine(item, x_2, Color.DarkGray, string.Empty, 3, ChartDashStyle.Dash);
                    }

                    RefreshAnnotations();
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion Private
    }
}
