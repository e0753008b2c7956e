namespace Client.Common.External.Model
{
    /// <summary>
    /// One request to the cloud API: FullUrl is the base address, Api the route under it.
    /// </summary>
    public class HttpClientData
    {
        public string Api { get; set; }

        public string FullUrl { get; set; }

        public int TimeOutSeconds { get; set; }

        public bool UseAuthentication { get; set; } = true;
    }
}
