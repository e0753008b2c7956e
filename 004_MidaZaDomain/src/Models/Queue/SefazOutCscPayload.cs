/*
 * Result of a CSC request: the Cnpj, environment and state, a process status with a message, a
 * timestamp, and the list of CSC values that were returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Models.Queue.Csc;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public sealed class SefazOutCscPayload
    {
        public string Cnpj { get; set; }

        public List<PayloadCscResult> Csc { get; set; }

        public SefazCscEnviroment Enviroment { get; set; }

        public string Message { get; set; }

        public UfCode State { get; set; }

        public CscProcessStatus Status { get; set; }

        /// <summary>
        /// A plain DateTime that is not nullable, so an unset timestamp reads as DateTime.MinValue.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }
}
