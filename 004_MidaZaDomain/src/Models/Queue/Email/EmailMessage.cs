/*
 * An email queue message adds an Identifier and a Metadata block to the inherited ManagerType
 * fields. The Metadata block holds the subject, the body and the list of recipients.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue.Email
{
    [ExcludeFromCodeCoverage]
    public class EmailMessage : SystemManager.ManagerType
    {
        public string Identifier { get; set; }

        public Metadata Metadata { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class Metadata
    {
        public string Body { get; set; }

        public string Subject { get; set; }

        /// <summary>
        /// An enumerable, so any number of recipients can be given, including none.
        /// </summary>
        public IEnumerable<string> To { get; set; }
    }
}
