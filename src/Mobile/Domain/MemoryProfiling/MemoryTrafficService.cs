/*
 * Counts allocation and collection events from MemoryMonitorService and, while recording, breaks
 * them down per type and per allocation stack trace. StartRecording also switches on stack trace
 * capture, so objects created while recording carry the trace used as the dictionary key.
 */
namespace Mobile.Domain.MemoryProfiling;

public static class MemoryTrafficService
{
    private static readonly Dictionary<Type, AllocationInfo> _allocations = new Dictionary<Type, AllocationInfo>();

    /// <summary>
    /// Subscription happens only when this class is first used, so events raised before then are
    /// never counted.
    /// </summary>
    static MemoryTrafficService()
    {
        MemoryMonitorService.TrackingObjectAllocated += OnTrackingObjectAllocated;
        MemoryMonitorService.TrackingObjectCollected += OnTrackingObjectCollected;
    }

    public static IReadOnlyDictionary<Type, AllocationInfo> Allocations => _allocations;
    
    /// <summary>
    /// Both totals grow on every event, whether recording or not.
    /// </summary>
    public static int TrackingObjectAllocationsCount { get; private set; }
    
    public static int TrackingObjectCollectionsCount { get; private set; }

    public static bool IsRecording { get; private set; }

    public static void ToggleRecording()
    {
        if (IsRecording)
        {
            StopRecording();
        }
        else
        {
            StartRecording();
        }
    }

    public static void StopRecording()
    {
        MemoryMonitorService.CaptureStackTraces = false;
        IsRecording = false;
    }

    public static void StartRecording()
    {
        MemoryMonitorService.CaptureStackTraces = true;
        IsRecording = true;
    }

    /// <summary>
    /// Clears counts and breakdowns but leaves IsRecording and stack trace capture as they are.
    /// </summary>
    public static void Reset()
    {
        TrackingObjectAllocationsCount = 0;
        TrackingObjectCollectionsCount = 0;
        _allocations.Clear();
    }

    private static AllocationInfo GetOrCreateAllocationInfo(MemoryTrackingObjectInfo memoryTrackingObjectInfo)
    {
        if (!_allocations.TryGetValue(memoryTrackingObjectInfo.TargetType, out var allocationInfo))
        {
            allocationInfo = new AllocationInfo(memoryTrackingObjectInfo.TargetType);
            _allocations.Add(memoryTrackingObjectInfo.TargetType, allocationInfo);
        }

        return allocationInfo;
    }

    private static void OnTrackingObjectAllocated(MemoryTrackingObjectInfo memoryTrackingObjectInfo)
    {
        ++TrackingObjectAllocationsCount;

        if (!IsRecording)
        {
            return;
        }

        var allocationInfo = GetOrCreateAllocationInfo(memoryTrackingObjectInfo);
        allocationInfo.AddAllocation(memoryTrackingObjectInfo.StackTrace);
    }

    /// <summary>
    /// A collected object's StackTrace is the one captured when it was allocated, so the collection
    /// is credited to its allocation site: two allocations at trace T with one collected give
    /// AllocationsCount 2, CollectionsCount 1, RemainingCount 1. An object created before recording
    /// began has no captured trace, so its collection lands under a key with no allocations and
    /// RemainingCount there becomes negative.
    /// </summary>
    private static void OnTrackingObjectCollected(MemoryTrackingObjectInfo memoryTrackingObjectInfo)
    {
        ++TrackingObjectCollectionsCount;

        if (!IsRecording)
        {
            return;
        }

        var allocationInfo = GetOrCreateAllocationInfo(memoryTrackingObjectInfo);
        allocationInfo.AddCollection(memoryTrackingObjectInfo.StackTrace);
    }

    /// <summary>
    /// A value type, so each update works on a copy that must be stored back into the dictionary.
    /// </summary>
    public struct AllocationsCollections
    {
        public int AllocationsCount { get; set; }

        public int CollectionsCount { get; set; }

        public int RemainingCount => AllocationsCount - CollectionsCount;
    }

    public class AllocationInfo
    {
        private readonly Dictionary<string, AllocationsCollections> _allocationsByStackTrace = new Dictionary<string, AllocationsCollections>();

        public AllocationInfo(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public IReadOnlyDictionary<string, AllocationsCollections> AllocationsByStackTrace => _allocationsByStackTrace;

        public void AddAllocation(string stackTrace)
        {
            if (!_allocationsByStackTrace.TryGetValue(stackTrace, out var allocationsCollections))
            {
                // An unseen trace starts with both counts at zero.
                allocationsCollections = default(AllocationsCollections);
            }

            ++allocationsCollections.AllocationsCount;

            // Writing the copy back is what makes the increment visible in the dictionary.
            _allocationsByStackTrace[stackTrace] = allocationsCollections;
        }

        public void AddCollection(string stackTrace)
        {
            if (!_allocationsByStackTrace.TryGetValue(stackTrace, out var allocationsCollections))
            {
                allocationsCollections = default(AllocationsCollections);
            }

            ++allocationsCollections.CollectionsCount;

            _allocationsByStackTrace[stackTrace] = allocationsCollections;
        }

        /// <summary>
        /// Sums over every stack trace recorded for this type.
        /// </summary>
        public int GetTotalAllocations()
        {
            return _allocationsByStackTrace.Sum(pair => pair.Value.AllocationsCount);
        }

        public int GetTotalCollections()
        {
            return _allocationsByStackTrace.Sum(pair => pair.Value.CollectionsCount);
        }
    }
}
