/*
 * Immutable pair of DateTime bounds with an inclusive membership test.
 */
using System;
using System.Diagnostics;

namespace Core.Tools.DateTimeRange;

[DebuggerDisplay("{From}-{To}")]
public readonly struct DateTimeRange
{
    private readonly DateTime _from;
    private readonly DateTime _to;

    public DateTimeRange(DateTime from, DateTime to) =>
        (_from, _to) = (from, to);

    public DateTime From => _from;

    public DateTime To => _to;

    /// <summary>
    /// Both ends are inclusive, and nothing checks that From &lt;= To, so a reversed range includes
    /// no value at all.
    /// </summary>
    public bool Includes(in DateTime dateTime) =>
        _from <= dateTime && dateTime <= _to;
}
