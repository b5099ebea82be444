/*
 * Checks whether a frequency in MHz falls inside a known Wi-Fi band. The bounds come from a fixed
 * table holding only the 2.4 GHz and 5 GHz bands.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Fenlario.NET.Sdk.Networking.Status
{
    internal static class WiFiFrequencyBandExtensions
    {
        private static readonly Dictionary<WiFiFrequencyBand, (int minMhz, int maxMhz)> BandRanges = 
            new Dictionary<WiFiFrequencyBand, (int minMhz, int maxMhz)>
            {
                {WiFiFrequencyBand.Freq24Ghz, (2401, 2495) },
                {WiFiFrequencyBand.Freq5Ghz, (5150, 5895) }
            };

        public static bool IsInBand(this WiFiFrequencyBand band, int frequencyMhz)
        {
            // Both bounds are inclusive, so 2401 and 2495 are both in the 2.4 GHz band, and 2412
            // is too. A band with no table entry returns false for every frequency.
            return BandRanges.TryGetValue(band, out var range) && 
                range.minMhz <= frequencyMhz && 
                frequencyMhz <= range.maxMhz;
        }
    }
}
