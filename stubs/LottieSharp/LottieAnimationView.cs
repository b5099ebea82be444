// Stand-in for the LottieSharp package, which is not served (and no animation files ship with the
// program): each time the view becomes visible it plays a one-second ring animation and then
// raises AnimationCompleted.
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace LottieSharp.WPF;

public class LottieAnimationView : FrameworkElement
{
    private static readonly TimeSpan AnimationDuration = TimeSpan.FromSeconds(1);
    private static readonly Pen RingPen = CreateRingPen();
    private readonly DispatcherTimer _frameTimer = new() { Interval = TimeSpan.FromMilliseconds(33) };
    private DateTime _startedAt;
    private double _progress;

    public LottieAnimationView()
    {
        _frameTimer.Tick += OnFrame;
        IsVisibleChanged += OnIsVisibleChanged;
    }

    public event EventHandler? AnimationCompleted;

    protected override Size MeasureOverride(Size availableSize)
        => new(Math.Min(availableSize.Width, 64), Math.Min(availableSize.Height, 64));

    protected override void OnRender(DrawingContext drawingContext)
    {
        ArgumentNullException.ThrowIfNull(drawingContext);

        double radius = (Math.Min(ActualWidth, ActualHeight) - RingPen.Thickness) / 2;
        if (radius <= 0 || _progress <= 0)
        {
            return;
        }

        var center = new Point(ActualWidth / 2, ActualHeight / 2);
        if (_progress >= 1)
        {
            drawingContext.DrawEllipse(null, RingPen, center, radius, radius);
            return;
        }

        // The arc grows clockwise from the top as the animation plays.
        double angle = _progress * 2 * Math.PI;
        var start = new Point(center.X, center.Y - radius);
        var end = new Point(center.X + radius * Math.Sin(angle), center.Y - radius * Math.Cos(angle));
        var arc = new StreamGeometry();
        using (StreamGeometryContext context = arc.Open())
        {
            context.BeginFigure(start, false, false);
            context.ArcTo(end, new Size(radius, radius), 0, _progress > 0.5, SweepDirection.Clockwise, true, false);
        }

        drawingContext.DrawGeometry(null, RingPen, arc);
    }

    private static Pen CreateRingPen()
    {
        var pen = new Pen(Brushes.SteelBlue, 4) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round };
        pen.Freeze();
        return pen;
    }

    private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if ((bool)e.NewValue)
        {
            _startedAt = DateTime.UtcNow;
            _progress = 0;
            _frameTimer.Start();
        }
        else
        {
            _frameTimer.Stop();
        }
    }

    private void OnFrame(object? sender, EventArgs e)
    {
        _progress = Math.Min(1, (DateTime.UtcNow - _startedAt) / AnimationDuration);
        InvalidateVisual();

        if (_progress >= 1)
        {
            _frameTimer.Stop();
            AnimationCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
