using System;
using Client.BMD.Context;
using Client.DAL.Helpers;

namespace Client.DAL.Infrastructure
{
    /// <summary>
    /// Compares the version of this client with the version stored in configuracoes.versao. The
    /// stored version is read again on every call, so it follows scripts that have just run.
    /// </summary>
    public static class VersionInfo
    {
        /// <summary>
        /// The version of this client, taken from the data layer's assembly.
        /// </summary>
        public static Version ClientApplicationVersion => typeof(VersionInfo).Assembly.GetName().Version;

        /// <summary>
        /// The version stored in the database, or null when it cannot be read (no database, no
        /// settings row, or a database older than the versao column).
        /// </summary>
        public static Version ClientInDatabaseVersion => ParseVersion(ReadDatabaseVersion(null));

        /// <summary>
        /// The stored version in the old numbering of VersaoClient.
        /// </summary>
        public static int LegacyVersionNumberDb => (int)Util.GetEnumVersao(ReadDatabaseVersion(null));

        /// <summary>
        /// A database whose version cannot be read counts as older than any version.
        /// </summary>
        public static bool DatabaseVersionIsLessThan(string version)
        {
            var db = ClientInDatabaseVersion;
            return db == null || db < ParseVersion(version);
        }

        public static bool DatabaseVersionIsGreaterThan(string version)
        {
            var db = ClientInDatabaseVersion;
            return db != null && db > ParseVersion(version);
        }

        public static bool AppVersionIsGreaterThan(string version) => ClientApplicationVersion > ParseVersion(version);

        public static bool AppVersionIsEquals(string version) => ClientApplicationVersion == ParseVersion(version);

        public static bool AppAndDbVersionAreSame() => ClientApplicationVersion == ClientInDatabaseVersion;

        public static bool DatabaseIsGreaterThanApp()
        {
            var db = ClientInDatabaseVersion;
            return db != null && db > ClientApplicationVersion;
        }

        public static void LogVersion(string mensagem, ClientCoreDBContext db = null)
        {
            LogHelper.GravaLog("XXXX", "VersionInfo.LogVersion", $"{mensagem} Versão da aplicação: {ClientApplicationVersion} | Versão do banco de dados: {ReadDatabaseVersion(db)}", true);
        }

        private static string ReadDatabaseVersion(ClientCoreDBContext db)
        {
            try
            {
                if (db != null)
                    return new ConfiguracoesDal(db).GetVersao();

                using var context = new ClientCoreDBContext();
                return new ConfiguracoesDal(context).GetVersao();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads "1.0.21.03" as 1.0.21.3; missing parts count as zero, so "1.0.2" equals "1.0.2.0".
        /// </summary>
        private static Version ParseVersion(string version)
        {
            if (string.IsNullOrWhiteSpace(version))
                return null;

            var partes = version.Trim().Split('.');
            var numeros = new int[4];
            for (var i = 0; i < numeros.Length && i < partes.Length; i++)
            {
                if (!int.TryParse(partes[i], out numeros[i]))
                    return null;
            }
            return new Version(numeros[0], numeros[1], numeros[2], numeros[3]);
        }
    }
}
