namespace Client.BLL.Classes.IntegradorFiscal
{
    public class ParametroIntegrador
    {
        public string Nome { get; set; }

        public string Valor { get; set; }
    }
}
