/*
 * Product codes; only GPOS is defined, fixed at value 40.
 */
namespace Client.Common.Models
{
    public enum Produtos
    {
        GPOS = 40
    }
}
