/*
 * Keeps a lock-guarded list of weak references to tracked objects, which constructors add to and
 * finalizers sweep, and raises events as entries appear and disappear. Remove carries no object;
 * each call counts toward a periodic sweep of every dead reference. Snapshots combine per-type
 * counts of live entries with figures from the memory status service given to Initialize.
 * MarkMemory stores one snapshot for later comparison.
 */
using Core.Tools.Application.Instrumentation.Performance;
using Core.Tools.Extensions;

namespace Mobile.Domain.MemoryProfiling;

public static class MemoryMonitorService
{
    /// <summary>
    /// Each Remove call decrements the counter and a sweep runs when it reaches zero; with a period
    /// of 1 it goes from 1 to 0, so every call sweeps and the counter resets to 1.
    /// </summary>
    private const int TotalCleanupPeriod = 1;
    
    private static readonly object _syncObject = new();
    
    private static readonly List<MemoryTrackingObjectInfo> _references = new();

    /// <summary>
    /// Dead entries are gathered here first because _references cannot be changed while the Where
    /// query is still enumerating it.
    /// </summary>
    private static readonly List<MemoryTrackingObjectInfo> _referencesToRemove = new();

    private static int _totalCleanupCounter = TotalCleanupPeriod;

    private static MemorySnapshot _markedSnapshot;

    private static IMemoryStatusService _memoryStatusService;
    public static event Action<MemoryTrackingObjectInfo> TrackingObjectAllocated;

    public static event Action<MemoryTrackingObjectInfo> TrackingObjectCollected;

    /// <summary>
    /// Read on each call, so turning it off stops new tracking but leaves existing entries in the
    /// list.
    /// </summary>
    private static bool IsMeasurementEnabled => MemoryMeasurementConfigurationProvider.Instance.IsEnabled;
    public static int TrackingObjectsTotal { get; private set; }
    public static bool CaptureStackTraces { get; set; }

    public static void Initialize(IMemoryStatusService memoryStatusService)
    {
        _memoryStatusService = memoryStatusService;
    }
    
    public static void Add(object instance)
    {
        if (IsMeasurementEnabled == false)
        {
            return;
        }

        MemoryTrackingObjectInfo memoryTrackingObjectInfo;
        lock (_syncObject)
        {
            memoryTrackingObjectInfo = new MemoryTrackingObjectInfo(instance);
            _references.Add(memoryTrackingObjectInfo);
            TrackingObjectsTotal = _references.Count;
        }
        
        // Raised after the lock is released, so allocation handlers run without holding
        // _syncObject.
        TrackingObjectAllocated.Raise(memoryTrackingObjectInfo);
    }

    /// <summary>
    /// Takes no object because finalizers call it; rather than finding their own entry, it sweeps
    /// for any reference that is no longer alive.
    /// </summary>
    public static void Remove()
    {
        if (IsMeasurementEnabled == false)
        {
            return;
        }

        lock (_syncObject)
        {
            PerformCleanupIfNeeded();
        }
    }
    
    private static void PerformCleanupIfNeeded()
    {
        --_totalCleanupCounter;
        if (_totalCleanupCounter > 0)
        {
            return;
        }

        _totalCleanupCounter = TotalCleanupPeriod;

        _referencesToRemove.AddRange(_references.Where(r => r.IsAlive == false));
        foreach (var reference in _referencesToRemove)
        {
            _references.Remove(reference);
            // Unlike the allocation event, this one is raised while _syncObject is held.
            TrackingObjectCollected.Raise(reference);
        }

        _referencesToRemove .Clear();

        TrackingObjectsTotal = _references.Count;
    }
    
    public static void MarkMemory()
    {
        lock (_syncObject)
        {
            _markedSnapshot = GetCurrentSnapshot();
        }
    }

    public static long GetManagedUsedMemoryInMegabytes()
    {
        // Returns -1 when Initialize has not supplied a service; the snapshot figures use the same
        // value.
        return _memoryStatusService?.GetManagedUsedMemoryInMegabytes() ?? -1;
    }

    public static MemorySnapshot GetCurrentSnapshot()
    {
        lock (_syncObject)
        {
            var managedUsedMemoryInMegabytes = _memoryStatusService?.GetManagedUsedMemoryInMegabytes() ?? -1;
            var totalUsedMemoryInMegabytes = _memoryStatusService?.GetTotalUsedMemoryInMegabytes() ?? -1;
            var totalPhoneMemoryInMegabytes = _memoryStatusService?.GetTotalDeviceMemoryInMegabytes() ?? -1;
            
            return new MemorySnapshot(GetTypeSummaries(), managedUsedMemoryInMegabytes, totalUsedMemoryInMegabytes, totalPhoneMemoryInMegabytes);
        }
    }

    public static MemorySnapshot GetMarkedSnapshot()
    {
        lock (_syncObject)
        {
            return _markedSnapshot;
        }
    }

    /// <summary>
    /// Runs under the lock held by GetCurrentSnapshot. For example, three live entries of one type,
    /// two sharing trace X and one with an empty trace, yield a count of 3 and the single trace X,
    /// since Distinct merges duplicates and traces failing HasChars are dropped.
    /// </summary>
    private static TypeSummary[] GetTypeSummaries()
    {
        var typeSummaries =
            from r in _references
            where r.IsAlive && r.TargetType != null
            group r by r.TargetType into g
            select new TypeSummary(g.Key, g.Count(), g.Select(i => i.StackTrace).Where(s => s.HasChars()).Distinct().ToArray());
            
        return typeSummaries.ToArray();
    }
}
