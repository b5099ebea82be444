/*
 * Turns raw Wi-Fi readings into display values: a frequency in GHz into a band, and a dBm signal
 * strength into a percentage on a linear scale from -105 to -20 dBm.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Fenlario.NET.Sdk.Networking.Status;

namespace Fenlario.NET.Sdk.Networking {
    internal static class WiFiNumbersProcessor {
        public static WiFiFrequencyBand FrequencyAsBand(double frequencyGhz) {
            // Rounding to whole MHz absorbs floating error, for example 2.412 GHz gives 2412.
            var frequencyMhz = Convert.ToInt32(Math.Round(frequencyGhz * 1000.0));
            try {
                // Takes the first band, in enum declaration order, whose IsInBand accepts the
                // frequency; with no match First throws, and the catch maps that to Unknown.
                return Enum.GetValues(typeof(WiFiFrequencyBand))
                    .Cast<WiFiFrequencyBand>()
                    .First(freq => freq.IsInBand(frequencyMhz));
            } catch (InvalidOperationException) {
                return WiFiFrequencyBand.Unknown;
            }
        }


        private static readonly (int, int) SignalStrengthDbmRange = (-105, -20);


        /// <summary>
        /// Worked example for -62 dBm: -62 + 105 = 43 above the floor, range 85, 43 × 100/85 ≈
        /// 50.6, rounded to 51. Values outside the range are not clamped: -10 dBm gives about
        /// 111.8, rounded to 112.
        /// </summary>
        public static int SignalStrengthDbmAsPercent(int signalStrengthDbm) {
            var (min, max) = SignalStrengthDbmRange;
            // Adding Math.Abs(min) equals subtracting min only because min is negative.
            var signalAboveMin = signalStrengthDbm + Math.Abs(min);
            var dbmRange = max - min;
            var percentScalingFactor = 100.0 / dbmRange;
            var percent = signalAboveMin * percentScalingFactor;
            return Convert.ToInt32(Math.Round(percent));
        }
    }
}
