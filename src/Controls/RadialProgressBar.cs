/*
 * Draws a circular gauge from a control template: a background arc and a value arc are positioned
 * from the control's size, and a text block shows the value in a chosen format. On Loaded the
 * template parts are fetched, the centre and radius are computed from the root grid's size and the
 * current Value is drawn, and afterwards the grid's SizeChanged redoes the geometry. Changes to
 * Min, Max, Value, StrokeThickness, DigitStyle and the two angle properties redraw only once the
 * control is loaded, so values set earlier take effect on the Loaded pass. CalculateNewDimensions,
 * OnValueChanged and CalculateEndpoint share the radius, the centre and the angle fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TalnoNor.Controls
{

    public class RadialProgressBar : Control
    {
        /// <summary>
        /// Lower end of the scale; together with Max it maps Value onto 0–100 % in OnValueChanged.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof(double), typeof(RadialProgressBar), new PropertyMetadata(0.0, OnMinOrMaxOrValueChanged));
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }


        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(RadialProgressBar), new PropertyMetadata(100.0, OnMinOrMaxOrValueChanged));
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }


        /// <summary>
        /// Nullable: null draws a zero-length value arc and takes the null branch in
        /// UpdateTextBlock.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(RadialProgressBar), new PropertyMetadata(null, OnMinOrMaxOrValueChanged));
        public double? Value
        {
            get
            { return (double?)GetValue(ValueProperty); }
            set
            { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Shared callback for Min, Max and Value; it waits for IsLoaded because the template parts
        /// stay null until InitializeComponents runs.
        /// </summary>
        private static void OnMinOrMaxOrValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progressBar = d as RadialProgressBar;
            if (progressBar != null)
            {
                if (progressBar.IsLoaded)
                {
                    // Redraws the current Value, so a Max change rescales the arc.
                    progressBar.OnValueChanged(progressBar.Value);
                }
            }
        }
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register("StrokeThickness", typeof(double), typeof(RadialProgressBar), new PropertyMetadata(15.0, OnStrokeThicknessChanged));
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }
        private static void OnStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progressBar = d as RadialProgressBar;
            if (progressBar != null)
            {
                if (progressBar.IsLoaded)
                {
                    // A thickness change triggers a full geometry pass, followed by a redraw of
                    // the current value.
                    progressBar.CalculateNewDimensions(progressBar.ActualWidth, progressBar.ActualHeight);
                    progressBar.OnValueChanged(progressBar.Value);
                }
            }
        }


        /// <summary>
        /// Selects how UpdateTextBlock formats the text; with the default, Loading, the text reads
        /// "Loading..." whatever the value is.
        /// </summary>
        public static readonly DependencyProperty DigitStyleProperty =
        DependencyProperty.Register("DigitStyle", typeof(NumericStyle), typeof(RadialProgressBar), new PropertyMetadata(NumericStyle.Loading, OnDigitStyleValueChanged));
        public NumericStyle DigitStyle
        {
            get { return (NumericStyle)GetValue(DigitStyleProperty); }
            set { SetValue(DigitStyleProperty, value); }
        }
        private static void OnDigitStyleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progressBar = d as RadialProgressBar;
            if (progressBar != null)
            {
                if (progressBar.IsLoaded)
                {
                    progressBar.OnValueChanged(progressBar.Value);
                }
            }
        }


        /// <summary>
        /// The brush properties and Glow have no change callback, so nothing in this class redraws
        /// when they change.
        /// </summary>
        public static readonly DependencyProperty ValueArcBrushProperty =
            DependencyProperty.Register("ValueArcBrush", typeof(Brush), typeof(RadialProgressBar), new PropertyMetadata(Brushes.OrangeRed));
        public Brush ValueArcBrush
        {
            get { return (Brush)GetValue(ValueArcBrushProperty); }
            set { SetValue(ValueArcBrushProperty, value); }
        }

        public static readonly DependencyProperty BackArcBrushProperty =
            DependencyProperty.Register("BackArcBrush", typeof(Brush), typeof(RadialProgressBar), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(77, 77, 77))));
        public Brush BackArcBrush
        {
            get { return (Brush)GetValue(BackArcBrushProperty); }
            set { SetValue(BackArcBrushProperty, value); }
        }

        public static readonly DependencyProperty NumericBrushProperty =
            DependencyProperty.Register("NumericBrush", typeof(Brush), typeof(RadialProgressBar), new PropertyMetadata(Brushes.OrangeRed));
        public Brush NumericBrush
        {
            get { return (Brush)GetValue(NumericBrushProperty); }
            set { SetValue(NumericBrushProperty, value); }
        }

        public static readonly DependencyProperty GlowProperty =
            DependencyProperty.Register("Glow", typeof(bool), typeof(RadialProgressBar), new PropertyMetadata(false));
        public bool Glow
        {
            get { return (bool)GetValue(GlowProperty); }
            set { SetValue(GlowProperty, value); }
        }

        /// <summary>
        /// These are mutable fields, not constants, because the AngleOffset and AngleCoordinate
        /// callbacks overwrite them. ANGLE_OFFSET is the gap left at each end of the circle and
        /// matches the AngleOffset default of 0.01 degrees, and FULL_ANGLE is the sweep that
        /// remains for 0–100 %.
        /// </summary>
        public double ANGLE_OFFSET = 0.00017453292519943296; //~0 degrees in radian = default value for angle offset for value
        /// <summary>
        /// Starts at π/2, the top of the circle. Registered defaults do not fire a change callback,
        /// so the AngleCoordinate default of 0.01 does not replace this value until AngleCoordinate
        /// is actually set.
        /// </summary>
        public double ANGLE_COORDINATE_ROTATION = 1.5707963267948966; // PI/2 in radian = 90 degrees
        public double FULL_ANGLE = 6.282836241329187; // 2 * PI - (2 * ANGLE_OFFSET) 
        /// <summary>
        /// Given in degrees and converted by the callback; for example, 5 gives ANGLE_OFFSET ≈
        /// 0.0873 rad and FULL_ANGLE = 2π − 0.1745 ≈ 6.1087.
        /// </summary>
        public static readonly DependencyProperty AngleOffsetProperty =
            DependencyProperty.Register("AngleOffset", typeof(double), typeof(RadialProgressBar), new PropertyMetadata(0.01, OnAngleOffsetChanged));
        public double AngleOffset
        {
            get { return (double)GetValue(AngleOffsetProperty); }
            set { SetValue(AngleOffsetProperty, value); }
        }
        private static void OnAngleOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progressBar = d as RadialProgressBar;
            // The radian fields are updated even before Loaded, so the first geometry pass already
            // uses them; the redraw below happens only once the control is loaded.
            progressBar.ANGLE_OFFSET = (Math.PI / 180) * (double)e.NewValue;
            progressBar.FULL_ANGLE = 2 * Math.PI - 2 * progressBar.ANGLE_OFFSET;
            if (progressBar != null)
            {
                if (progressBar.IsLoaded)
                {
                    progressBar.CalculateNewDimensions(progressBar.ActualWidth, progressBar.ActualHeight);
                    progressBar.OnValueChanged(progressBar.Value);
                }
            }
        }

        public static readonly DependencyProperty AngleCoordinateProperty =
            DependencyProperty.Register("AngleCoordinate", typeof(double), typeof(RadialProgressBar), new PropertyMetadata(0.01, OnAngleCoordinateChanged));
        public double AngleCoordinate
        {
            get { return (double)GetValue(AngleCoordinateProperty); }
            set { SetValue(AngleCoordinateProperty, value); }
        }
        /// <summary>
        /// Sets where 0 % sits. Angles are measured counterclockwise from the positive x axis
        /// because y is negated for screen coordinates, so 90 gives the top and 0 the right.
        /// </summary>
        private static void OnAngleCoordinateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progressBar = d as RadialProgressBar;
            progressBar.ANGLE_COORDINATE_ROTATION = (Math.PI / 180) * (double)e.NewValue;
            if (progressBar != null)
            {
                if (progressBar.IsLoaded)
                {
                    progressBar.CalculateNewDimensions(progressBar.ActualWidth, progressBar.ActualHeight);
                    progressBar.OnValueChanged(progressBar.Value);
                }
            }
        }


        /// <summary>
        /// Both set by CalculateNewDimensions; they stay zero until the first layout after Loaded.
        /// </summary>
        private double mRadius;
        private Point mMiddle;

        /// <summary>
        /// Template parts, all null until InitializeComponents runs on Loaded; every drawing method
        /// dereferences them.
        /// </summary>
        private System.Windows.Media.PathFigure mValuePathFigure = null;
        private System.Windows.Media.ArcSegment mValueArc = null;
        private System.Windows.Media.ArcSegment mBackgroundArc = null;
        private System.Windows.Controls.TextBlock mValueText = null;

        static RadialProgressBar()
        {
            // Keys the default style to this type, so the control takes its template from a style
            // targeting RadialProgressBar.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadialProgressBar), new FrameworkPropertyMetadata(typeof(RadialProgressBar)));
        }
        public RadialProgressBar()
        {
            // Setup waits for Loaded, when the template has been applied and the root grid has an
            // actual size.
            this.Loaded += OnLoaded;
        }
        private void OnLoaded(object sender, RoutedEventArgs unused)
        {
            // Any exception during setup, such as a template part that cannot be found, is
            // swallowed and leaves the gauge undrawn.
            try
            {
                InitializeComponents();
                var grid = GetTemplateChild("_RootGrid") as Grid;
                if (grid != null)
                {
                    CalculateNewDimensions(grid.ActualWidth, grid.ActualHeight);
                    OnValueChanged(Value);
                    // After load only the root grid's size drives the geometry; every resize
                    // recomputes the centre and radius and redraws.
                    grid.SizeChanged += (object s, SizeChangedEventArgs e) => CalculateNewDimensions(e.NewSize.Width, e.NewSize.Height);
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void InitializeComponents()
        {
            mValuePathFigure = GetTemplateChild("ValuePathFigure") as System.Windows.Media.PathFigure;
            mValueArc = GetTemplateChild("ValueArc") as System.Windows.Media.ArcSegment;
            mBackgroundArc = GetTemplateChild("BackgroundArc") as System.Windows.Media.ArcSegment;
            mValueText = GetTemplateChild("ValueText") as System.Windows.Controls.TextBlock;
        }
        /// <summary>
        /// The centre is half the given size and the radius is four fifths of half the width; for
        /// example, 200 × 150 gives centre (100, 75) and radius 80. The height only positions the
        /// centre.
        /// </summary>
        private void CalculateNewDimensions(double width, double height)
        {
            this.mMiddle = new Point(width / 2, height / 2);
            this.mRadius = mMiddle.X - mMiddle.X / 5.0;

            // Both radii equal the radius, so the segment follows a circle.
            mValueArc.Size = new System.Windows.Size(mRadius, mRadius);

            // The start point is the rotation angle minus the offset, the same point
            // CalculateEndpoint returns for 0 %.
            mValuePathFigure.StartPoint =
                new Point(Math.Cos(ANGLE_COORDINATE_ROTATION - ANGLE_OFFSET) * mRadius + (mMiddle.X),
                -Math.Sin(ANGLE_COORDINATE_ROTATION - ANGLE_OFFSET) * mRadius + (mMiddle.Y)
                );

            // The background arc spans the full sweep to 100 %.
            mBackgroundArc.Point = CalculateEndpoint(100);

            // CalculateEndpoint(100) above also set IsLargeArc on the value arc, and this redraw
            // restores it for the current value, so it must follow.
            OnValueChanged(Value);
        }

        /// <summary>
        /// Maps newValue to a percentage of Min..Max and moves the value arc's end point. A value
        /// above Max raises Max to that value, which re-enters through the Max callback once the
        /// control is loaded; for example, Min 0, Max 100 and value 150 give Max 150 and 100 %.
        /// </summary>
        public void OnValueChanged(double? newValue)
        {
            if (newValue.HasValue)
            {
                if (newValue.HasValue && newValue > Max)
                {
                    Max = newValue ?? 5;
                }
                // For example, Min 20, Max 120 and value 70 give 100 × 50 / 100 = 50 %. The text
                // receives the uncapped percentage, and only the arc is capped at 100.
                var realValue = 100.0d * (newValue.Value - Min) / (Max - Min);
                UpdateTextBlock(newValue, realValue);
                mValueArc.Point = CalculateEndpoint(realValue > 100 ? 100 : realValue);
            }
            else
            {
                // A null value draws a zero-length arc and passes 0 as the percentage.
                UpdateTextBlock(newValue, 0);
                mValueArc.Point = CalculateEndpoint(0);
            }
        }

        /// <summary>
        /// Converts 0–100 into a point on the circle: the sweep is percentage / 100 × FULL_ANGLE,
        /// taken clockwise from the start angle. With the initial fields, 25 gives a sweep of ≈
        /// 1.5707 and an angle of ≈ π/2 − 0.00017 − 1.5707 ≈ 0, which is about (mMiddle.X +
        /// mRadius, mMiddle.Y), the right side.
        /// </summary>
        private Point CalculateEndpoint(double percentage)
        {
            double angleCoordinate = percentage / 100 * FULL_ANGLE /* angle coordinate*/;
            // The large-arc flag is needed once the sweep passes π, above about 50 %; otherwise
            // the segment would take the short way round. It is always written to the value arc,
            // even when computing the background end point.
            mValueArc.IsLargeArc = angleCoordinate > Math.PI;
            angleCoordinate = ANGLE_COORDINATE_ROTATION - ANGLE_OFFSET - angleCoordinate;
            return new Point(
                Math.Cos(angleCoordinate) * mRadius + mMiddle.X,
                -Math.Sin(angleCoordinate) * mRadius + mMiddle.Y
                );
        }

        /// <summary>
        /// Formats the text according to DigitStyle; only the percentage styles and Default use the
        /// percentage. The integer styles truncate toward zero, so 42.9 shows as 42, and Default
        /// shows a percentage of 42.9 as "42%". Formatted numbers follow the current culture's
        /// decimal separator.
        /// </summary>
        private void UpdateTextBlock(double? value, double percentage)
        {
            try
            {
                if (value.HasValue)
                {
                    switch (DigitStyle)
                    {
                        case NumericStyle.Loading:
                            mValueText.Text = "Loading...";
                            break;
                        case NumericStyle.Unknown:
                            mValueText.Text = "Unknown";
                            break;
                        case NumericStyle.Empty:
                            mValueText.Text = string.Empty;
                            break;
                        case NumericStyle.AbsoluteValue_0_DecimalPlaces:
                            mValueText.Text = ((int)value.Value).ToString();
                            break;
                        case NumericStyle.AbsoluteValue_1_DecimalPlaces:
                            mValueText.Text = value.Value.ToString("0.0");
                            break;
                        case NumericStyle.AbsoluteValue_2_DecimalPlaces:
                            mValueText.Text = value.Value.ToString("0.00");
                            break;
                        case NumericStyle.Percentage_1_DecimalPlaces:
                            mValueText.Text = percentage.ToString("0.0") + " %";
                            break;
                        case NumericStyle.Percentage_2_DecimalPlaces:
                            mValueText.Text = percentage.ToString("0.00") + " %";
                            break;
                        case NumericStyle.RPM_0_DecimalPlaces:
                            mValueText.Text = ((int)value.Value).ToString() + " RPM";
                            break;
                        case NumericStyle.DegreeCentigrade_1_DecimalPlaces:
                            mValueText.Text = value.Value.ToString("0.0") + (" °C");
                            break;
                        case NumericStyle.MHz_0_DecimalPlaces:
                            mValueText.Text = ((int)value.Value).ToString() + " MHz";
                            break;
                        case NumericStyle.Memory_0_DecimalPlaces:
                            mValueText.Text = ((int)value.Value).ToString() + " MB";
                            break;
                        case NumericStyle.Default:
                        default:
                            mValueText.Text = ((int)percentage).ToString() + "%";
                            break;
                    }
                }
                else
                {
                    // For a null value only Loading and Unknown set the text; every other style
                    // leaves the previous text in place.
                    switch (DigitStyle)
                    {
                        case NumericStyle.Loading:
                            mValueText.Text = "Loading...";
                            break;
                        case NumericStyle.Unknown:
                            mValueText.Text = "Unknown";
                            break;
                    }
                }
            }
            catch (System.Exception)
            {
                // Any formatting failure shows "Ex" in place of the value.
                mValueText.Text = "Ex";
            }
        }
    }

}
