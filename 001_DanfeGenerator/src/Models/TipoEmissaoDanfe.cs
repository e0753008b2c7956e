namespace DanfeGenerator.Models
{
    public enum TipoEmissaoDanfe
    {
        /// <summary>
        /// Values start at 1; an unset value of 0 matches no issue mode.
        /// </summary>
        Normal = 1,                 //Normal
        NormalContingencia = 2,     //Contingencia
        Resumido = 3,               //Formato simples SCAN
        ResumidoContigencia = 4,    //Formato simples Contingencia
        EtiquetaSimplificada = 5,   //Etiqueta NFe Formato Simples
        EtiquetaSC = 6,             //Etiqueta NFe SCAN
        Etiqueta = 7,               //Etiqueta NFe Normal
        /// <summary>
        /// Paisagem is the only mode that is not a variant of the normal, simplified or label
        /// layouts.
        /// </summary>
        Paisagem = 8                //Contingencia Fisco -> Estado
    }
}
