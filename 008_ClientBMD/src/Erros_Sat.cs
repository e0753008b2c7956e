/*
 * Maps one row keyed by a caller-supplied int code, with an XML tag name, a text and a bool flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Client.BMD
{
    /// <summary>
    /// Row of the erros_SAT table.
    /// </summary>
    public class Erros_Sat
    {
        /// <summary>
        /// With DatabaseGeneratedOption.None the code is inserted as given, so each code can appear
        /// only once.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int codigo_erro { get; set; }

        public string tag_xml { get; set; }

        public string descricao { get; set; }

        public bool erro_permite_contingencia { get; set; }
    }
}
