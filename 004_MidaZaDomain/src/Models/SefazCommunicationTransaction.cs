namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Two transaction kinds, Entrance 0 and Failure 1, with Fail as an alias of Failure.
    /// </summary>
    public enum SefazCommunicationTransaction : int
    {
        Entrance = 0,
        Failure = 1,

        Fail = Failure
    }
}
