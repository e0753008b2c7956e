/*
 * Base calculation modes with implicit values 0 to 3 in declaration order, so reordering members
 * changes their values.
 */
namespace MidaZa.Domain.Models
{
    public enum ModBc
    {
        MargemValorAgregado,
        Pauta,
        PrecoTabelado,
        ValorOperacao
    }
}
