/*
 * Stores a color as one 32-bit int that packs alpha, red, green and blue from the high byte to the
 * low byte. Equality and hashing compare that packed value.
 */
using System;
using System.Globalization;

namespace Core.Tools.System;

public readonly struct Argb : IEquatable<Argb>
{
    public byte A => (byte)(Hex >> 24);
    public byte R => (byte)(Hex >> 16);
    public byte G => (byte)(Hex >> 8);
    public byte B => (byte)Hex;
    private int Hex { get; }

    private Argb(int hex) => Hex = hex;

    /// <summary>
    /// Example: From(255, 16, 32, 48) gives 0xFF102030. Shifts are never overflow-checked, so an
    /// alpha of 128 or more just makes the int negative.
    /// </summary>
    public static Argb From(byte a, byte r, byte g, byte b) => new(checked((a << 24) + (r << 16) + (g << 8) + b));

    /// <summary>
    /// Adds an opaque alpha to a 24-bit RGB value; for example, 0x336699 becomes 0xFF336699. The
    /// input must stay below 0x1000000, or the addition spills into the alpha byte.
    /// </summary>
    public static Argb FromRgbHex(int hex) => new(unchecked((int)0xFF000000) + hex);

    /// <summary>
    /// Keeps only the low 32 bits, so parsing the string "80FF0000" yields alpha 0x80 and red 0xFF.
    /// </summary>
    public static Argb FromArgbHex(long hex) => new((int)hex);

    public static Argb? TryFromHexString(string hexString)
    {
        if (long.TryParse(hexString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var result))
            return FromArgbHex(result);
        return null;
    }

    public static bool operator ==(Argb argb1, Argb argb2)
    {
        return argb1.Hex == argb2.Hex;
    }

    public static bool operator !=(Argb argb1, Argb argb2)
    {
        return !(argb1 == argb2);
    }

    public bool Equals(Argb argb) => this == argb;

    public override bool Equals(object o)
    {
        if (o is Argb argb)
            return this == argb;
        return false;
    }

    public override int GetHashCode() => Hex;

    public override string ToString() => $"({A},{R},{G},{B})";

    /// <summary>
    /// Writes eight lowercase hex digits with leading zeros, for example "ff102030".
    /// </summary>
    public string ToHexString() => Hex.ToString("x8");
}
