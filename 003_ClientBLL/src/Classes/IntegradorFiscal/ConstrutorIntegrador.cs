/*
 * Constructor element whose parameter list starts empty, never null unless reassigned.
 */
namespace Client.BLL.Classes.IntegradorFiscal
{
    public class ConstrutorIntegrador
    {
        public ParametrosIntegrador Parametros { get; set; } = new();
    }
}
