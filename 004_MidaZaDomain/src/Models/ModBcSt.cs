/*
 * ST base calculation modes with explicit values 0 to 6; names shared with ModBc differ in value,
 * e.g. PrecoTabelado is 2 there and 0 here.
 */
namespace MidaZa.Domain.Models
{
    public enum ModBcSt
    {
        PrecoTabelado = 0,
        ListaNegativa = 1,
        ListaPositiva = 2,
        ListaNeutra = 3,
        MargemValorAgregado = 4,
        Pauta = 5,
        ValorOperacao = 6
    }
}
