/*
 * Identifies worker services numbered from 0, so Contingencia is the default.
 */
namespace MidaZa.Domain.Models
{
    public enum MicroService : int
    {
        Contingencia = 0,
        ProcessoIncompleto = 1,
        DocumentsStorageWriter = 2,
        Agendamento = 3
    }

}
