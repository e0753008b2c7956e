/*
 * IPI situation codes valued as the code itself, from 0 to 99, with no aliases.
 */
namespace MidaZa.Domain.Models
{
    public enum CSTIPI
    {
        CSTIPI00 = 0,
        CSTIPI01 = 1,
        CSTIPI02 = 2,
        CSTIPI03 = 3,
        CSTIPI04 = 4,
        CSTIPI49 = 49,
        CSTIPI50 = 50,
        CSTIPI51 = 51,
        CSTIPI52 = 52,
        CSTIPI53 = 53,
        CSTIPI54 = 54,
        CSTIPI55 = 55,
        CSTIPI99 = 99
    }
}
