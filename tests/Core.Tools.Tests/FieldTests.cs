/*
 * Tests the thread-safe fields, the change aggregators and the property-changed plumbing against
 * the ViewModel and Provider defined here. ViewModel records each name passed to
 * RaisePropertyChanged before raising the event, so a test can see notifications made by the field
 * helpers. Provider raises HasChangesChanged on every set and raises Changed on demand. The last
 * test swaps the static raise strategy and restores the direct one in finally.
 */
using System.ComponentModel;
using Core.Tools.Extensions;
using Core.Tools.Helpers;
using Core.Tools.NotifyPropertyChanged;
using Core.Tools.Threading.SafeFields;
using Core.Tools.Threading.SafeFields.ChangesTracking;

namespace Core.Tools.Tests;

public class FieldTests
{
    [Fact]
    public async Task A_mutable_field_notifies_on_the_main_thread_and_a_calculated_field_on_refresh()
    {
        var viewModel = new ViewModel();
        var valueChanged = new CallCounter();
        var latest = 0;
        var field = viewModel.CreateMutable(1, value => { latest = value; valueChanged.Call(); });
        var source = 10;
        var calculated = viewModel.CreateCalculatedField(nameof(ViewModel.Total), () => source);

        // Setting the current value 1 notifies nothing, and SetSilently moves to 2 without
        // notifying. Only Set(3) notifies, once, on the main thread.
        field.Set(1, "Value");
        field.SetSilently(2);
        field.Set(3, "Value");
        await valueChanged.WaitFor(1);
        source = 11;
        var changes = new List<(int, int)>();
        // The handler is added after source becomes 11. The first Refresh reports (10, 11); the
        // second finds no change, so only that pair is recorded.
        calculated.ValueChanged += (oldValue, newValue) => changes.Add((oldValue, newValue));
        await TestApp.OnMainThread(calculated.Refresh);
        await TestApp.OnMainThread(calculated.Refresh);

        Assert.Equal(3, field.Get());
        Assert.Equal(3, latest);
        Assert.Equal(TestApp.Container.MainThreadExecutor.ThreadId, valueChanged.ThreadIds.Single());
        Assert.Equal(11, calculated.Value);
        Assert.Equal(new[] { (10, 11) }, changes);
        // Names appear in the order they were raised: Value from the mutable field, then Total
        // from the calculated field.
        Assert.Equal(new[] { "Value", nameof(ViewModel.Total) }, viewModel.RaisedNames);
    }

    [Fact]
    public void Aggregators_follow_their_providers_and_when_any_changed_follows_its_sources()
    {
        var first = new Provider();
        var second = new Provider();
        using var aggregator = TestApp.Resolve<IHasChangesAggregatorFactory>().Create(first, second);
        using var variable = TestApp.Resolve<IHasChangesAggregatorFactory>().CreateVariable(first);
        var flips = 0;
        aggregator.HasChangesChanged += () => flips++;

        // The aggregator has changes while any provider does. The first true flips it; the second
        // true and the first going back to false leave it true, so flips stays 1.
        first.HasChanges = true;
        second.HasChanges = true;
        first.HasChanges = false;
        // Adding a provider that has changes makes the variable aggregator true at once. Removing
        // it leaves only first, which is false.
        variable.Add(second);
        var variableRightAfterAdd = variable.HasChanges;
        variable.Remove(second);

        Assert.Equal(1, flips);
        Assert.True(aggregator.HasChanges);
        Assert.True(variableRightAfterAdd);
        Assert.False(variable.HasChanges);

        var anyChanged = 0;
        var changed = 0;
        var source = new Provider();
        // A source change fires both the callback and Changed. After Dispose neither fires, so
        // each count stays 1.
        var whenAny = TestApp.Resolve<IWhenAnyChangedEventSourceFactory>().Create(() => anyChanged++, source, new Provider());
        whenAny.Changed += () => changed++;
        source.RaiseChanged();
        whenAny.Dispose();
        source.RaiseChanged();

        Assert.Equal((1, 1), (anyChanged, changed));
    }

    [Fact]
    public void Property_changes_go_through_the_raise_strategy_and_names_come_from_expressions()
    {
        var viewModel = new ViewModel();
        var raised = new List<string?>();
        viewModel.PropertyChanged += (_, args) => raised.Add(args.PropertyName);
        var deferred = new List<PropertyChangedEventArgs>();

        viewModel.RaisePropertyChanged("Direct");
        // While the collecting strategy is set, raises go to it and the handler sees nothing.
        NotifyPropertyChangedRaiseStrategy.SetInstance(new CollectingStrategy(deferred));
        try
        {
            viewModel.RaisePropertyChanged("Collected");
        }
        finally
        {
            // The strategy is static, so the direct one is put back for other tests.
            NotifyPropertyChangedRaiseStrategy.SetInstance(new DirectNotifyPropertyChangedRaiseStrategy());
        }

        Assert.Equal(new[] { "Direct" }, raised);
        Assert.Equal("Collected", deferred.Single().PropertyName);
        Assert.Equal(nameof(ViewModel.Total), PropertyChangedHelper.GetPropertyName<ViewModel>(model => model.Total));
        Assert.Equal(nameof(ViewModel.RaisedNames), PropertyChangedHelper.CreateArgs<ViewModel, List<string>>(model => model.RaisedNames).PropertyName);
        Assert.Equal(nameof(ViewModel.Reset), PropertyChangedHelper.GetMethodInfo<ViewModel>(model => model.Reset));
    }

    private sealed class ViewModel : IViewModel
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public int Total => 0;

        public List<string> RaisedNames { get; } = new();

        public Action Reset => RaisedNames.Clear;

        public void RaisePropertyChanged(string propertyName)
        {
            // Locked because notifications from the fields may come on the main thread while the
            // test reads the list.
            lock (RaisedNames)
                RaisedNames.Add(propertyName);
            PropertyChanged.Raise(this, propertyName);
        }
    }

    /// <summary>
    /// HasChangesChanged fires on every set, even when the value is unchanged.
    /// </summary>
    private sealed class Provider : IHasChangesProvider, IChangedEventSource
    {
        private bool _hasChanges;

        public bool HasChanges
        {
            get => _hasChanges;
            set
            {
                _hasChanges = value;
                HasChangesChanged?.Invoke();
            }
        }

        public event Action? HasChangesChanged;
        public event Action? Changed;

        public void RaiseChanged() => Changed?.Invoke();
    }

    private sealed class CollectingStrategy(List<PropertyChangedEventArgs> collected) : INotifyPropertyChangedRaiseStrategy
    {
        /// <summary>
        /// Keeps the args instead of invoking the handler.
        /// </summary>
        public void Raise(PropertyChangedEventHandler handler, INotifyPropertyChanged obj, PropertyChangedEventArgs args) => collected.Add(args);
    }
}
