using System;
using System.ComponentModel.DataAnnotations;

namespace Client.BMD
{
    /// <summary>
    /// Row of the historicoJson table.
    /// </summary>
    public class HistoricoJson
    {
        [Key]
        public int ID_historicoJson { get; set; }

        public int Id_json { get; set; }

        public string jsonRecebido { get; set; }

        public DateTime data { get; set; }

        public string API { get; set; }

        public string numeroNota { get; set; }

        public string serie { get; set; }

        public int? Session { get; set; }

        public string retornoSAT { get; set; }

        public string status { get; set; }

        public string xmlSAT { get; set; }

        public string protocolo { get; set; }

        public string nCFe_SAT { get; set; }

        public string URL_Autorizacao { get; set; }

        public string chave_Autorizacao { get; set; }
    }
}
