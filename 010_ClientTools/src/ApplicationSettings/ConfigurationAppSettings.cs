namespace Client.Tools.ApplicationSettings
{
    /// <summary>
    /// Settings the application is started with.
    /// </summary>
    public static class ConfigurationAppSettings
    {
        public static CommunicationOptions CommunicationOptions { get; set; } = new();
    }

    /// <summary>
    /// ApplicationId goes with the login headers of the cloud API.
    /// </summary>
    public class CommunicationOptions
    {
        public string ApplicationId { get; set; }
    }
}
