// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served: invokes its actions
// whenever the named event of the element is raised, passing the event arguments.
using System.Reflection;
using System.Windows;

namespace Microsoft.Xaml.Behaviors;

public sealed class EventTrigger : TriggerBase
{
    /// <summary>
    /// Unlike the package, where EventName defaults to Loaded, this stub defaults to null, so a
    /// trigger without an EventName never fires.
    /// </summary>
    public static readonly DependencyProperty EventNameProperty =
        DependencyProperty.Register(nameof(EventName), typeof(string), typeof(EventTrigger), new PropertyMetadata(null, OnEventNameChanged));

    private static readonly MethodInfo OnEventMethod =
        typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic)!;

    private EventInfo? _event;
    private Delegate? _handler;

    public string? EventName
    {
        get => (string?)GetValue(EventNameProperty);
        set => SetValue(EventNameProperty, value);
    }

    protected override Freezable CreateInstanceCore() => new EventTrigger();

    protected override void OnAttached() => AddHandler();

    protected override void OnDetaching() => RemoveHandler();

    private static void OnEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var trigger = (EventTrigger)d;
        trigger.RemoveHandler();
        trigger.AddHandler();
    }

    private void AddHandler()
    {
        if (AssociatedObject is null || string.IsNullOrEmpty(EventName))
        {
            return;
        }

        _event = AssociatedObject.GetType().GetEvent(EventName)
                 ?? throw new ArgumentException($"{AssociatedObject.GetType().Name} has no event named {EventName}.");
        // Every event handler type takes (object, some EventArgs), so one handler method serves all.
        _handler = Delegate.CreateDelegate(_event.EventHandlerType!, this, OnEventMethod);
        _event.AddEventHandler(AssociatedObject, _handler);
    }

    private void RemoveHandler()
    {
        if (_event is not null && _handler is not null && AssociatedObject is not null)
        {
            _event.RemoveEventHandler(AssociatedObject, _handler);
        }

        _event = null;
        _handler = null;
    }

    private void OnEvent(object sender, EventArgs eventArgs) => InvokeActions(eventArgs);
}
