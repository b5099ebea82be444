namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.GlobalModelServiceFirmware
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.8.0 (NJsonSchema v11.0.1.0 (Newtonsoft.Json v13.0.0.0))")]
    public class DownloadFirmwareReleaseResponse
    {
        [Newtonsoft.Json.JsonProperty("downloadLink", Required = Newtonsoft.Json.Required.Always)]
        public System.Uri DownloadLink { get; set; }
    }

}
