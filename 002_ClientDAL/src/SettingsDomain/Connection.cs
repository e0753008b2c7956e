/*
 * Chooses the client database's connection string and provider: SQL Server when a
 * "ClientDBSqlServer" entry exists, otherwise a SQLite file. GetProvider first calls
 * SetConfigInstall, which reads leftover .ini files, writes their first line into the config of a
 * named executable, deletes each .ini and caches the line in oConnection. GetConnectionString and
 * UseSqlServer then check oConnection before the running program's own config. A line is cached
 * only if GetProvider runs before the other public methods in this process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace Client.DAL.SettingsDomain
{
    public static class Connection
    {
        private const string _CLIENTDB_SQLSERVER = "ClientDBSqlServer";
        /// <summary>
        /// Relative name, resolved against the current directory. SetConfigInstall reassigns it,
        /// and the delete, exists and read helpers all act on whichever name it holds.
        /// </summary>
        private static string fileConfig = "ConnectionStringConfig.ini";
        /// <summary>
        /// Stays null until SetWebConfig applies a non-empty line. Once set, it wins in
        /// GetConnectionString and makes UseSqlServer true.
        /// </summary>
        private static string oConnection = null;

        private static void DeleteFileConfig()
        {
            File.Delete(fileConfig);
        }

        /// <summary>
        /// A null path falls back to AppDirectories.DataBase. The SQLite file name comes from the
        /// first line of ARQUIVO_BACKUP.txt in that folder.
        /// </summary>
        private static ConnectionStringSettings GetConnection(string path)
        {
            if (path == null)
            {
                path = Client.Tools.IO.AppDirectories.DataBase;
            }

            string nameDB = "";
            string pathFileNameDB =
                Client
                    .Tools
                    .Extensions
                    .PathExtensions
                    .CombineOSPlatform
                    (
                        path
                        ,"ARQUIVO_BACKUP.txt"
                    );
            if (File.Exists(pathFileNameDB))
            {
                string[] linesDB = File.ReadAllLines(pathFileNameDB);
                nameDB =
                    linesDB.Length > 0 ? linesDB[0] : "";
            }

            // For example, a first line "Copy.sqlite" gives "Data Source=<path>/Copy.sqlite;". A
            // missing file, empty file or blank first line gives ClientDB.sqlite.
            string che_nameDB = nameDB == "" ? "ClientDB.sqlite": nameDB;


            var c = new ConnectionStringSettings()
            {
                Name = "ClientDBEntities"
                ,
                ProviderName = "Devart.Data.SQLite"
                ,
                ConnectionString =
                    "Data Source=" +
                    Client
                        .Tools
                        .Extensions
                        .PathExtensions
                        .CombineOSPlatform(path, che_nameDB) +
                    ";"
            };
            return c;
        }

        private static bool GetInstallWebConfig()
        {
            return File.Exists(fileConfig);
        }

        /// <summary>
        /// The service-config .ini is applied before the app .ini. Each file is deleted after use,
        /// so it takes effect once. If both exist, oConnection ends up holding the app file's line.
        /// </summary>
        private static void SetConfigInstall()
        {
            // Resets the name, because an earlier call left fileConfig pointing at the app .ini.
            fileConfig = "ConnectionStringConfig.ini";
            if (GetInstallWebConfig())
            {
                SetWebConfig("Beltaro.Mid-e.Client.ServicoConfig.exe");
                DeleteFileConfig();
            }

            fileConfig = "ConnectionStringApp.ini";
            if (GetInstallWebConfig())
            {
                SetWebConfig("Beltaro.Mid-e.Client.exe");
                DeleteFileConfig();
            }
        }

        /// <summary>
        /// Reads only the first line. A blank line removes the SQL Server entry and leaves
        /// oConnection unchanged. Any other line replaces or adds the entry with the SqlClient
        /// provider.
        /// </summary>
        private static void SetWebConfig(string exe)
        {
            StreamReader sr = new StreamReader(fileConfig);
            string line = sr.ReadLine();
            // Opens the named executable's config in the current directory, not the running
            // program's config.
            Configuration oConfig = ConfigurationManager.OpenExeConfiguration(Path.Combine(Environment.CurrentDirectory, exe));
            if (string.IsNullOrEmpty(line))
            {
                if (oConfig.ConnectionStrings.ConnectionStrings[_CLIENTDB_SQLSERVER] != null)
                {
                    oConfig.ConnectionStrings.ConnectionStrings.Remove(_CLIENTDB_SQLSERVER);
                    oConfig.Save();
                }
            }
            else
            {
                if (oConfig.ConnectionStrings.ConnectionStrings[_CLIENTDB_SQLSERVER] != null)
                {
                    oConfig.ConnectionStrings.ConnectionStrings[_CLIENTDB_SQLSERVER].ConnectionString = line;
                }
                else
                {
                    oConfig.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings(_CLIENTDB_SQLSERVER, line, "System.Data.SqlClient"));
                }


                
                oConnection = line;
                oConfig.Save();
              
            }
            sr.Close();
        }

        /// <summary>
        /// Precedence is the cached line, then a non-empty config entry, then the SQLite path built
        /// by GetConnection.
        /// </summary>
        public static string GetConnectionString(string path = null)
        {
            if (oConnection != null)
            {
                return oConnection;
            }


            //ClientDBSqlServer
            var cs = ConfigurationManager.ConnectionStrings[_CLIENTDB_SQLSERVER];
            if (cs != null && cs.ConnectionString != "")
            {
                return cs.ConnectionString;
            }

            var c = GetConnection(path);
            return c.ConnectionString;
        }

        public static string GetProvider()
        {
            // Runs the .ini import as a side effect before deciding, so oConnection may be set
            // here.
            SetConfigInstall();

            if (UseSqlServer())
            {
                return "System.Data.SqlClient";
            }
            return "Devart.Data.SQLite";
        }

        public static bool UseSqlServer()
        {
            var cs = ConfigurationManager.ConnectionStrings[_CLIENTDB_SQLSERVER];
            return (cs != null && cs.ConnectionString != "" )
                || oConnection !=null
                    ;
        }

    }
}
