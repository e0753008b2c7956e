namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Storage writer targets with lowercase names valued 1 to 4; Enum.Parse matches case unless
    /// told to ignore it.
    /// </summary>
    public enum StorageWriterService : int
    {
        awss3 = 1,
        cosmos = 2,
        midesql = 3,
        notification = 4
    }
}
