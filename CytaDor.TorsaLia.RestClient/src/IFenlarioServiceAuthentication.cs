/*
 * Contract for getting default, global and customer HTTP authentication from one service.
 */
using alroZa.RestClient.Authentication;

namespace CytaDor.TorsaLia.RestClient;

public interface IFenlarioServiceAuthentication
{
    HttpAuthentication HttpAuthentication { get; }

    HttpAuthentication HttpGlobalAuthentication { get; }

    HttpAuthentication HttpCustomerAuthentication { get; }
}
