// Stand-in for the LottieSharp package, which is not served (and no animation files ship with the
// program, so the view is blank): each time the view becomes visible it raises AnimationCompleted
// once, a second later.
using System.Windows;
using System.Windows.Threading;

namespace LottieSharp.WPF;

public class LottieAnimationView : FrameworkElement
{
    private readonly DispatcherTimer _timer = new() { Interval = TimeSpan.FromSeconds(1) };

    public LottieAnimationView()
    {
        _timer.Tick += OnTick;
        IsVisibleChanged += OnIsVisibleChanged;
    }

    public event EventHandler? AnimationCompleted;

    private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        _timer.Stop();
        if ((bool)e.NewValue)
        {
            _timer.Start();
        }
    }

    private void OnTick(object? sender, EventArgs e)
    {
        _timer.Stop();
        AnimationCompleted?.Invoke(this, EventArgs.Empty);
    }
}
