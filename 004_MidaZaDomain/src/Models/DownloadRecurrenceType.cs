/*
 * Recurrence periods numbered 1 to 4, not in length order: Biweekly, Monthly, Daily, Weekly.
 */
namespace MidaZa.Domain.Models
{
    public enum DownloadRecurrenceType : int
    {
        Biweekly = 1,
        Monthly = 2,
        Daily = 3,
        Weekly = 4
    }
}
