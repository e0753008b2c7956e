/*
 * Pairs a Fabricante byte with a Persistencia_Sessao flag.
 */
namespace Client.BLL.Models
{
    public class PersistenciaSessao
    {
        public byte Fabricante {get;set;}
        public bool Persistencia_Sessao {get;set;}
    }
}
