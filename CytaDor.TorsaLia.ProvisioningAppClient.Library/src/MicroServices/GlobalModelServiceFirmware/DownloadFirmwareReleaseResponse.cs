/*
 * Holds a firmware release's download link; JSON without downloadLink fails to deserialize,
 * because the property is required.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.GlobalModelServiceFirmware
{
    public class DownloadFirmwareReleaseResponse
    {
        [Newtonsoft.Json.JsonProperty("downloadLink", Required = Newtonsoft.Json.Required.Always)]
        public System.Uri DownloadLink { get; set; }
    }

}
