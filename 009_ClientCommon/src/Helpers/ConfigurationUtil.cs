namespace Client.Common.Helpers
{
    public static class ConfigurationUtil
    {
        /// <summary>
        /// Ambiente_Homologacao of the issuer: 1 is homologation, anything else production.
        /// </summary>
        public static bool IsHmlEnvironment(this int ambienteHomologacao) => ambienteHomologacao == 1;
    }
}
