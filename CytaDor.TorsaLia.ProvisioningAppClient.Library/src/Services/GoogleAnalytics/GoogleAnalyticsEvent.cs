using alroZa.Core;
using System.Text.Json.Serialization;

#nullable disable
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics
{
    public class GoogleAnalyticsEvent
    {
        [JsonPropertyName("name")]
        public string Name { get; }

        [JsonPropertyName("params")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Dictionary<string, object> EventParameters { get; }

        /// <summary>
        /// Initializes new instance of <see cref="GoogleAnalyticsEvent"/>
        /// </summary>
        /// <param name="name">The name of the event.</param>
        public GoogleAnalyticsEvent(string name)
        {
            Arg.NotNullOrEmpty(name, nameof(name));

            Name = name;
            EventParameters = new Dictionary<string, object>();
        }

        /// <summary>
        /// Initializes new instance of <see cref="GoogleAnalyticsEvent"/>
        /// </summary>
        /// <param name="name">The name of the event.</param>
        /// <param name="eventParameters">Extra parameters to attributes to the event.</param>
        public GoogleAnalyticsEvent(string name, Dictionary<string, object> eventParameters)
        {
            Arg.NotNullOrEmpty(name, nameof(name));
            ArgumentNullException.ThrowIfNull(eventParameters, nameof(eventParameters));

            Name = name;
            // The caller's dictionary is stored as is, not copied. Later changes by the caller
            // show up in the event, and AddEventParameter writes into that same dictionary.
            EventParameters = eventParameters;
        }

        /// <summary>
        /// Adds an extra parameter to the event.
        /// </summary>
        /// <param name="parameterName">Name of parameter.</param>
        /// <param name="value">Value of parameter.</param>
        public void AddEventParameter(string parameterName, object value)
        {
            Arg.NotNullOrEmpty(parameterName, nameof(parameterName));
            ArgumentNullException.ThrowIfNull(value, nameof(value));

            // The indexer is used, so repeating a parameter name replaces its earlier value
            // instead of throwing.
            EventParameters[parameterName] = value;
        }
    }
}
