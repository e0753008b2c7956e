/*
 * Maps one row with a generated key, the XML sent and received, the send and receive times, int
 * Etapa and Status, a byte flag, and three optional ints (ID_parent, Id_json, Id_nota) with no
 * navigation properties.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the requisicaoIntegrador table.
    /// </summary>
    public class RequisicaoIntegrador
    {
        [Key]
        public int Id_requisicaoIntegrador { get; set; }

        public string Identificador { get; set; }

        public string Cnpj { get; set; }

        /// <summary>
        /// Nullable long, so an unset NSU reads back as null rather than 0.
        /// </summary>
        public long? NSU { get; set; }

        public string XmlEnvio { get; set; }

        public string XmlRecebido { get; set; }

        public string Metodo { get; set; }

        public string Componente { get; set; }

        public DateTime DataEnvio { get; set; }

        /// <summary>
        /// Nullable, unlike DataEnvio, which must always be set.
        /// </summary>
        public DateTime? DataRecebimento { get; set; }

        public int Etapa { get; set; }

        public int Status { get; set; }

        public byte SincronizadoMID { get; set; }

        /// <summary>
        /// Same type as Id_requisicaoIntegrador, but nullable and with no declared relation, so EF
        /// checks nothing about its value.
        /// </summary>
        public int? ID_parent { get; set; }

        public int? Id_json { get; set; }

        public int? Id_nota { get; set; }
    }
}
