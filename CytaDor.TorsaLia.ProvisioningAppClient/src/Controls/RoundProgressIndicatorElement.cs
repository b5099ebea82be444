using SkiaSharp.Views.Desktop;
using SkiaSharp.Views.WPF;
using System;
using System.Windows;
using System.Windows.Media;
using static SkiaSharp.Views.WPF.WPFExtensions;
using SKColors = SkiaSharp.SKColors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls
{
    /// <summary>
    /// Round progress indicator that fills its arc as progress is made
    /// </summary>
    public class RoundProgressIndicatorElement : SKElement
    {
        /// <summary>
        /// Sets ProgressThicknessProperty for the progress indicator
        /// </summary>
        public static readonly DependencyProperty ProgressThicknessProperty = DependencyProperty.Register(nameof(ProgressThickness),
            typeof(float), typeof(RoundProgressIndicatorElement), new FrameworkPropertyMetadata(3.0f, FrameworkPropertyMetadataOptions.AffectsRender, OnPropertyChanged()));

        /// <summary>
        /// Sets the progress color for the progress indicator
        /// </summary>
        public static readonly DependencyProperty ProgressColorProperty = DependencyProperty.Register(nameof(ProgressColor), typeof(Color),
            typeof(RoundProgressIndicatorElement), new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.AffectsRender,
                OnPropertyChanged()));

        /// <summary>
        /// Sets the color of the remaining part of the indicator
        /// </summary>
        public static readonly DependencyProperty ToDoColorProperty = DependencyProperty.Register(nameof(ToDoColor), typeof(Color),
            typeof(RoundProgressIndicatorElement), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender,
                OnPropertyChanged()));

        /// <summary>
        /// Shows the progress that the indicator has made
        /// </summary>
        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(nameof(Progress), typeof(float), typeof(RoundProgressIndicatorElement),
            new FrameworkPropertyMetadata(0.0f, FrameworkPropertyMetadataOptions.AffectsRender, OnPropertyChanged()));

        /// <summary>
        /// This is static, so it is shared by every instance. Nothing in this class changes it, so
        /// stroke width equals ProgressThickness.
        /// </summary>
        private static float _scale = 1f;

        /// <summary>
        /// Gets or sets the progress thickness.
        /// </summary>
        public float ProgressThickness
        {
            get => (float) GetValue(ProgressThicknessProperty);
            set => SetValue(ProgressThicknessProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the progress.
        /// </summary>
        public Color ProgressColor
        {
            get => (Color) GetValue(ProgressColorProperty);
            set => SetValue(ProgressColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the todo.
        /// </summary>
        public Color ToDoColor
        {
            get => (Color) GetValue(ToDoColorProperty);
            set => SetValue(ToDoColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the progress.
        /// </summary>
        public float Progress
        {
            get => (float) GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            // Throws before any drawing if the event args are null.
            ArgumentNullException.ThrowIfNull(e);

            base.OnPaintSurface(e);

            SkiaSharp.SKCanvas canvas = e.Surface.Canvas;
            // Clears the whole surface, so each paint redraws the ring from nothing.
            canvas.Clear();

            using (SkiaSharp.SKPaint linePaint = new SkiaSharp.SKPaint())
            {
                linePaint.Style = SkiaSharp.SKPaintStyle.Stroke;
                linePaint.StrokeCap = SkiaSharp.SKStrokeCap.Round;
                // The stroke is centered on the path, so half of it lies outside the arc
                // rectangle. The default thickness of 3 overhangs by 1.5.
                linePaint.StrokeWidth = ProgressThickness * _scale;

                linePaint.IsAntialias = true;
                using (SkiaSharp.SKPath arc = new SkiaSharp.SKPath())
                {
                    // The padding keeps that overhang inside the surface. Strokes up to 16 wide
                    // fit without clipping.
                    int padding = 8;

                    // draw todo arc
                    arc.AddArc(new SkiaSharp.SKRect(padding, padding, e.Info.Height - padding, e.Info.Height - padding), 0, 360);
                    linePaint.Color = ToDoColor.ToSKColor();
                    canvas.DrawPath(arc, linePaint);

                    // draw Shadow
                    arc.Reset();
                    // The bounds use Height for both axes, so the circle fits the height and
                    // ignores width. A height of 60 gives 8..52, a 44 diameter. The start is -90,
                    // the top. Progress is a percentage: 25 gives a 90° sweep, 100 a full circle.
                    arc.AddArc(new SkiaSharp.SKRect(padding, padding, e.Info.Height - padding, e.Info.Height - padding), -90, (Progress * 3.6f));
                    linePaint.Color = SKColors.Black;
                    // This blur softens the black stroke into a shadow beneath the progress arc.
                    linePaint.ImageFilter = SkiaSharp.SKImageFilter.CreateBlur(3, 3);
                    linePaint.BlendMode = SkiaSharp.SKBlendMode.SrcATop;
                    canvas.DrawPath(arc, linePaint);

                    // Resetting the filter and blend mode keeps the progress arc sharp and
                    // normally blended. The path is reused, so the progress arc lies exactly over
                    // its shadow.
                    linePaint.ImageFilter = null;
                    linePaint.BlendMode = SkiaSharp.SKBlendMode.SrcOver;

                    // draw progress arc
                    linePaint.Color = ProgressColor.ToSKColor();
                    canvas.DrawPath(arc, linePaint);
                }
            }
        }

        /// <summary>
        /// Maps to round progress indicator.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <returns></returns>
        private static RoundProgressIndicatorElement MapToRoundProgressIndicator(DependencyObject d)
        {
            // This yields null when d is not a RoundProgressIndicatorElement. The callback's
            // null-conditional call then does nothing.
            RoundProgressIndicatorElement? indicator = null;

            if (d is RoundProgressIndicatorElement progressIndicator)
            {
                indicator = progressIndicator;
                ArgumentNullException.ThrowIfNull(indicator);
            }

            return indicator;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <returns></returns>
        private static PropertyChangedCallback OnPropertyChanged()
        {
            // Every registered property uses this callback, so any change to thickness, colors or
            // progress forces a full repaint.
            return new PropertyChangedCallback((d, e) =>
            {
                MapToRoundProgressIndicator(d)?.InvalidateVisual();
            });
        }
    }
}
