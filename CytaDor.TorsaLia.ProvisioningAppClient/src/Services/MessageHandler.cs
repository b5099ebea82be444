/*
 * Sends a message on the default weak-reference messenger from the WPF UI thread;
 * Dispatcher.Invoke blocks the caller until every recipient has handled it.
 */
using alroZa.Core.IoC;

using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;

using System.Windows;

using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Diagnostics;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

[RegisterAsGlobalSingleton]
public class MessageHandler : IMessageHandler
{
    public void SendMessage<TMessage>(TMessage message) where TMessage : class
    {
        Application.Current.Dispatcher.Invoke(() => WeakReferenceMessenger.Default.Send(message));
    }
}
