/*
 * Checks the client's command-line start on a fresh database in a temporary folder. Without
 * arguments it creates the SQLite database and refuses with exit code 2, listing the operations.
 * Once the sample SQL is loaded it runs a named operation, and an unknown operation is refused
 * with the list of that group's operations.
 */
using System;
using System.IO;
using Client.BMD.Context;
using Client.Tools.IO;
using Microsoft.EntityFrameworkCore;
using MidaZa.Domain.Models;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Classes in the ClientDatabase collection run one after another in xUnit, which they need
    /// because they all set the static AppDirectories paths.
    /// </summary>
    [Collection("ClientDatabase")]
    public class ClientStartTests
    {
        [Fact]
        public void Start_CreatesTheDatabaseThenRunsTheNamedOperationOnTheSampleConfiguration()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "clientstart-" + Guid.NewGuid().ToString("N"));
            AppDirectories.DataBase = Path.Combine(pasta, "DataBase");
            AppDirectories.Log = Path.Combine(pasta, "Log");
            var erro = new StringWriter();

            Assert.Equal(2, Client.Program.Executar([], new StringWriter(), erro));
            Assert.Contains("NFCeIntegrador", erro.ToString());
            Assert.True(File.Exists(ClientCoreDBContext.SqliteDataBasePath));

            using (var db = new ClientCoreDBContext())
            {
                var exemplo = File.ReadAllText(Path.Combine(RepositoryRoot(), "011_Client", "exemplo.sql"));
                // Braces are doubled so ExecuteSqlRaw's placeholder formatting keeps the script's
                // literal braces.
                db.Database.ExecuteSqlRaw(exemplo.Replace("{", "{{").Replace("}", "}}"));
                db.Database.ExecuteSqlRaw("UPDATE configuracoes SET modoOffline = 1");
            }

            var saida = new StringWriter();
            Assert.Equal(0, Client.Program.Executar(["Mid", "GetStatusClient"], saida, erro));
            // The issuer of the sample allows contingency and the client is offline.
            Assert.True(JsonConvert.DeserializeObject<RetornoPadrao>(saida.ToString()).Central_Contingencia);

            erro = new StringWriter();
            Assert.Equal(2, Client.Program.Executar(["Mid", "NaoExiste"], new StringWriter(), erro));
            Assert.Contains("GetStatusClient", erro.ToString());
        }

        /// <summary>
        /// Climbs from the test binaries' folder to the first parent holding Fiscal.slnx, so the
        /// tests must run from a build output inside the repository.
        /// </summary>
        internal static string RepositoryRoot()
        {
            var pasta = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(pasta.FullName, "Fiscal.slnx")))
                pasta = pasta.Parent;
            return pasta.FullName;
        }
    }
}
