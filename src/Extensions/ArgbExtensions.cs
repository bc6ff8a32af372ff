/*
 * Copies an Argb color with only its alpha byte replaced.
 */
using Core.Tools.System;

namespace Core.Tools.Extensions;

public static class ArgbExtensions
{
    public static Argb WithAlpha(this Argb argb, byte alpha)
    {
        return Argb.From(alpha, argb.R, argb.G, argb.B);
    }
}
