/*
 * Marker type that lets init accessors and records compile on frameworks lacking it, hidden from
 * editor completion.
 */
using System.ComponentModel;

namespace System.Runtime.CompilerServices
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IsExternalInit
    {
    }
}
