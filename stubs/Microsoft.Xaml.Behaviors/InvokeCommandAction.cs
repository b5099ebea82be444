// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served: executes a bound
// command, with the trigger's event arguments as parameter when asked to.
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Xaml.Behaviors;

public sealed class InvokeCommandAction : TriggerAction
{
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public bool PassEventArgsToCommand { get; set; }

    protected override Freezable CreateInstanceCore() => new InvokeCommandAction();

    protected internal override void Invoke(DependencyObject associatedObject, object? parameter)
    {
        object? commandParameter = PassEventArgsToCommand ? parameter : null;
        if (Command?.CanExecute(commandParameter) == true)
        {
            Command.Execute(commandParameter);
        }
    }
}
