// Stand-in for the SkiaSharp.Views.WPF package, which is not served: the surface handed to a
// paint handler, and the size of its pixels.
namespace SkiaSharp.Views.Desktop;

public class SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info) : EventArgs
{
    public SKSurface Surface { get; } = surface;

    public SKImageInfo Info { get; } = info;
}
