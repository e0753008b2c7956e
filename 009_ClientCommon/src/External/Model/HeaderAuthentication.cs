namespace Client.Common.External.Model
{
    /// <summary>
    /// Reply of services/GetPublicKey.
    /// </summary>
    public class HeaderAuthentication
    {
        public string PublicKey { get; set; }
    }
}
