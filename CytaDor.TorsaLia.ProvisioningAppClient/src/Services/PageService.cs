/*
 * Maps view-model type names to WPF page types and resolves page instances from the
 * dependency-injection container. The constructor registers each pairing through Configure, keyed
 * by the view model's full type name. GetPageType looks the key up under a lock, and GetPage then
 * asks the service provider for an instance of the page type it found. Registration rejects a
 * repeated key or a page type already mapped to another key, so the map stays one-to-one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using alroZa.Core.IoC;

using CommunityToolkit.Mvvm.ComponentModel;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Certificates.DownloadCertificate;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Certificates.UploadCertificate;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ChooseNetworkType;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConfigureEthernet;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConnectEthernet;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyQuestion;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyServerConfiguration;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.AddWifi;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.ConfigureWifi;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.SelectWifi;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectDevice;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectToOrganization;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.CreateMeetingRoom;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.EnrollDevice;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.FirmwareUpdate;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.GenericError;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.Launch;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.LinkDeviceToRoom;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.Room;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.RoomCompleted;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.ConfigureNtp;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone;
using CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.Clock;

using Microsoft.Extensions.DependencyInjection;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;

[RegisterAsGlobalSingleton]
public class PageService : IPageService
{
    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// Keyed by a view model's full type name, with Page-derived types as values; the dictionary
    /// also serves as the lock object for every read and write.
    /// </summary>
    private readonly Dictionary<string, Type> _pages = [];

    /// <summary>
    /// Registration happens here, so a duplicate pairing throws when this service is constructed
    /// rather than at navigation time.
    /// </summary>
    public PageService(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        Configure<LaunchViewModel, LaunchPage>();
        Configure<ConnectDeviceViewModel, ConnectDevicePage>();
        Configure<FirmwareUpdateViewModel, FirmwareUpdatePage>();
        Configure<ConnectToOrganizationViewModel, ConnectToOrganizationPage>();
        Configure<CreateMeetingRoomViewModel, CreateMeetingRoomPage>();
        Configure<LinkDeviceToRoomViewModel, LinkDeviceToRoomPage>();
        Configure<ConnectEthernetViewModel, ConnectEthernetPage>();
        Configure<ProxyQuestionViewModel, ProxyQuestionPage>();
        Configure<EnrollDeviceViewModel, EnrollDevicePage>();
        Configure<RoomViewModel, RoomPage>();
        Configure<RoomCompletedViewModel, RoomCompletedPage>();
        Configure<GenericErrorViewModel, GenericErrorPage>();
        Configure<ConfigureEthernetViewModel, ConfigureEthernetPage>();
        Configure<TimeZoneViewModel, TimeZonePage>();
        Configure<ProxyServerConfigurationViewModel, ProxyServerConfigurationPage>();
        Configure<ClockViewModel, ClockPage>();
        Configure<ConfigureNtpViewModel, ConfigureNtpPage>();
        Configure<ChooseNetworkTypeViewModel, ChooseNetworkTypePage>();
        Configure<SelectWifiViewModel, SelectWifiPage>();
        Configure<ConfigureWifiViewModel, ConfigureWifiPage>();
        Configure<AddWifiViewModel, AddWifiPage>();
        Configure<DownloadCertificateViewModel, DownloadCertificatePage>();
        Configure<UploadCertificateViewModel, UploadCertificatePage>();
    }

    /// <summary>
    /// Callers pass the view model's full type name, such as typeof(LaunchViewModel).FullName; an
    /// unknown key throws ArgumentException instead of returning null.
    /// </summary>
    public Type GetPageType(string key)
    {
        Type? pageType;
        lock (_pages)
        {
            if (!_pages.TryGetValue(key, out pageType))
            {
                throw new ArgumentException($"Page not found: {key}. Did you forget to call PageService.Configure?");
            }
        }

        return pageType;
    }

    public Page GetPage(string key)
    {
        var pageType = GetPageType(key);
        // The page type must itself be registered in the service provider, because
        // GetRequiredService throws if it is not; the cast holds because Configure only accepts
        // Page-derived types.
        return (Page)_serviceProvider.GetRequiredService(pageType);
    }

    /// <summary>
    /// VM only supplies the key and V is the type stored; both must be unique across all
    /// registrations.
    /// </summary>
    private void Configure<VM, V>()
        where VM : ObservableObject
        where V : Page
    {
        lock (_pages)
        {
            // FullName includes the namespace, so view models with the same short name in
            // different feature folders still get distinct keys.
            var key = typeof(VM).FullName!;
            if (_pages.ContainsKey(key))
            {
                throw new ArgumentException($"The key {key} is already configured in PageService");
            }

            var type = typeof(V);
            // Reverse check: a page type may back only one view model, so the error reports the
            // key that already owns it.
            if (_pages.Any(p => p.Value == type))
            {
                throw new ArgumentException($"This type is already configured with key {_pages.First(p => p.Value == type).Key}");
            }

            _pages.Add(key, type);
        }
    }
}
