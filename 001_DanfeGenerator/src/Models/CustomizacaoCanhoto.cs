namespace DanfeGenerator.Models
{
    /// <summary>
    /// Flag Opcional para incluir campos no canhoto da NFe
    /// </summary>
    public enum CustomizacaoCanhoto
    {
        /// <summary>
        /// Nenhum campo exceto itens da Nota
        /// </summary>
        Nenhum = 0,
        /// <summary>
        /// Valor Total da Nota
        /// </summary>
        ValorNota = 1,
        /// <summary>
        /// Nome e CNPJ CPF do Destinatario
        /// </summary>
        Destinatario = 2,
        /// <summary>
        /// Todos os campos no cabeçalho como Nota Numero, Número de Itens, Valor Total da Nota, CNPJ e Nome do Destinatario.
        /// </summary>
        Todas = 99,
    }
}
