/*
 * Sends any message object of a reference type, with the same shape as IAppState.Send<T>.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services
{
    public interface IMessageHandler
    {
        void SendMessage<TMessage>( TMessage message ) where TMessage : class;
    }
}
