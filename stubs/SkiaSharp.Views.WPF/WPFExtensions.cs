// Stand-in for the SkiaSharp.Views.WPF package, which is not served: conversion of WPF colors to
// SkiaSharp colors.
using System.Windows.Media;

namespace SkiaSharp.Views.WPF;

public static class WPFExtensions
{
    public static SKColor ToSKColor(this Color color) => new(color.R, color.G, color.B, color.A);
}
