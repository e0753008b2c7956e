/*
 * Carries a note notification: its metadata, the XML sent and the XML received, plus optional
 * cancellation XMLs.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public class NfceNotificationMessage
    {
        public NfceNotificationMetadata Metadata { get; set; }

        public string XmlReceived { get; set; }

        /// <summary>
        /// The two cancellation XMLs are marked nullable, unlike the other two, so they can be
        /// absent.
        /// </summary>
        public string? XmlReceivedCancelamento { get; set; }

        public string XmlSended { get; set; }

        public string? XmlSendedCancelamento { get; set; }
    }
}
