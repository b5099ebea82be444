/*
 * Pairs a numeric product id with a Variant string required at construction and by validation.
 */
using System.ComponentModel.DataAnnotations;

namespace CytaDor.TorsaLia.DeviceModels.Contracts.Devices;

public class DeviceProduct
{
    public int ProductId { get; set; }

    [Required]
    public required string Variant { get; set; }
}
