/*
 * Test helpers for waiting on things that happen on other threads. CallCounter records the thread
 * id of each call under one lock and completes waiters whose target count is reached.
 * ConsoleCapture replaces Console.Out while alive and completes waiters when a written line
 * contains their text. Both check what has already happened before adding a waiter, so a wait
 * started late still completes, and every wait is bounded by a timeout.
 */
namespace Core.Tools.Tests;

/// <summary>
/// Counts calls from any thread, with the threads they came on, and lets a test await the n-th.
/// </summary>
public sealed class CallCounter
{
    private readonly object _lock = new();
    private readonly List<(int Count, TaskCompletionSource Source)> _waiters = new();
    private readonly List<int> _threadIds = new();

    public int Count
    {
        get { lock (_lock) return _threadIds.Count; }
    }

    public IReadOnlyList<int> ThreadIds
    {
        get { lock (_lock) return _threadIds.ToArray(); }
    }

    public void Call()
    {
        lock (_lock)
        {
            _threadIds.Add(Environment.CurrentManagedThreadId);
            // Waiters are never removed; TrySetResult lets an already completed waiter be hit
            // again without error.
            foreach (var waiter in _waiters.Where(waiter => waiter.Count <= _threadIds.Count))
                waiter.Source.TrySetResult();
        }
    }

    public Task WaitFor(int count)
    {
        lock (_lock)
        {
            var source = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            // The check runs under the same lock as Call, so no call can slip in between the check
            // and adding the waiter.
            if (_threadIds.Count >= count)
                source.SetResult();
            else
                _waiters.Add((count, source));
            return source.Task.WaitAsync(TestApp.Timeout);
        }
    }

    /// <summary>
    /// For rules that something does not happen: the calls seen within a short window.
    /// </summary>
    public async Task<int> CountAfter(TimeSpan window)
    {
        // Only calls made from now on are counted.
        var before = Count;
        await Task.Delay(window);
        return Count - before;
    }
}

/// <summary>
/// Captures what the console loggers write, and lets a test await a line.
/// </summary>
public sealed class ConsoleCapture : StringWriter
{
    private readonly TextWriter _original = Console.Out;
    private readonly List<(string Text, TaskCompletionSource<string> Source)> _waiters = new();

    public ConsoleCapture()
    {
        // Redirects the whole process's console output until Dispose.
        Console.SetOut(this);
    }

    public override void WriteLine(string? value)
    {
        lock (_waiters)
        {
            base.WriteLine(value);
            foreach (var waiter in _waiters.Where(waiter => value?.Contains(waiter.Text) == true))
                waiter.Source.TrySetResult(value!);
        }
    }

    public string[] Lines
    {
        // Empty entries are dropped, so blank lines are not returned.
        get { lock (_waiters) return ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries); }
    }

    public Task<string> WaitForLine(string text, TimeSpan timeout)
    {
        lock (_waiters)
        {
            var source = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Lines already written are searched first, under the lock that WriteLine takes.
            var line = Lines.FirstOrDefault(line => line.Contains(text));
            if (line != null)
                source.SetResult(line);
            else
                _waiters.Add((text, source));
            return source.Task.WaitAsync(timeout);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Puts back the console writer captured at construction before the buffer is disposed.
        Console.SetOut(_original);
        base.Dispose(disposing);
    }
}
