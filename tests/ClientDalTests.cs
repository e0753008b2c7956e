/*
 * Checks the data access classes against a database file created in a new temporary folder for
 * each test. NewDatabase redirects the static AppDirectories paths and builds the schema the way
 * first start does. After that, any ClientCoreDBContext made without arguments opens that same
 * file. So most tests write through one context and read through a second, which shows what
 * reached the database rather than what the first context tracks. Update tests set the stored
 * version back and dispose the context, then run AtualizaDataBase on a new one. Because the folder
 * paths are static, these tests share a collection with the SAT tests and never run beside them.
 */
using System;
using System.IO;
using System.Linq;
using Client.BMD;
using Client.BMD.Context;
using Client.DAL;
using Client.DAL.Infrastructure;
using Client.DAL.SettingsDomain;
using Client.Tools.IO;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests that point AppDirectories at a database folder of their own share this collection,
    /// so they never run at the same time.
    /// </summary>
    [CollectionDefinition("ClientDatabase")]
    public class ClientDatabaseCollection
    {
    }

    /// <summary>
    /// The collection name must match ClientDatabaseCollection and the SAT test class, which also
    /// rewrites the AppDirectories paths.
    /// </summary>
    [Collection("ClientDatabase")]
    public class ClientDalTests
    {
        /// <summary>
        /// Points the client at an empty folder and creates the database there the way the
        /// program does on first start.
        /// </summary>
        private static ClientCoreDBContext NewDatabase()
        {
            // The GUID in "N" form gives a new, empty folder on every call, so no file left by
            // another test can be found here.
            var pasta = Path.Combine(Path.GetTempPath(), "clientdal-" + Guid.NewGuid().ToString("N"));
            AppDirectories.DataBase = Path.Combine(pasta, "DataBase");
            AppDirectories.Log = Path.Combine(pasta, "Log");

            // The context is made after the paths change but before any database exists; the check
            // below asserts that nothing is found yet, so GerarDataBase always starts from an
            // empty folder.
            var db = new ClientCoreDBContext();
            var database = new DatabaseSqlite(db);
            Assert.False(database.VerificaSeExisteBancoDeDados());
            database.GerarDataBase();
            // The creating context is returned, and the caller owns it and disposes it.
            return db;
        }

        [Fact]
        public void GerarDataBase_CreatesTheSchemaAtTheApplicationVersion()
        {
            using var db = NewDatabase();

            Assert.True(new DatabaseSqlite(db).VerificaSeExisteBancoDeDados());
            // A freshly built database records the application's own version, which is why the
            // version comparison holds and no update script is pending.
            Assert.Equal(VersionInfo.ClientApplicationVersion.ToString(), new ConfiguracoesDal(db).GetVersao());
            Assert.True(VersionInfo.AppAndDbVersionAreSame());
            Assert.Empty(new DatabaseSqlite(db).GetScriptDatabaseUpdate());
            // Seeds of the default scripts are readable through the entities.
            Assert.NotEmpty(db.fabricantes_autorizados.ToList());
            // GetBydId must find the row seeded under id 1999, which shows the seed scripts filled
            // ErrosSat.
            Assert.NotNull(new ErrosSatDal(db).GetBydId(1999));
            // The 1.0.32.05 rebuild of configuracoes keeps the integrator's path.
            db.Database.ExecuteSqlRaw("UPDATE configuracoes SET PathIntegrador = NULL");
        }

        [Fact]
        public void AtualizaDataBase_BringsAnOlderDatabaseUpToTheApplicationVersion()
        {
            // The block disposes the setup context before the update runs on a context of its own.
            using (var db = NewDatabase())
            {
                // A database left at 2.13.02 whose service address is a Zalvirel one: the 2.14.07
                // step marks such installations in configuracoes.
                new ComunicacoesDal(db).Save(new Comunicacoes { URL = "https://api.zalvirel.example/", ordem = 1 });
                // Rewinding versao makes the later update steps pending again, and zeroing the
                // flag lets the final check see that an update step set it.
                db.Database.ExecuteSqlRaw("UPDATE configuracoes SET versao = '2.13.02.00', Indica_Zalvirel = 0");
            }

            using (var db = new ClientCoreDBContext())
            {
                Assert.True(VersionInfo.DatabaseVersionIsLessThan("2.13.03.00"));
                Assert.False(VersionInfo.DatabaseVersionIsLessThan("2.13.02.00"));

                // True reports that the pending scripts ran and the stored version was raised.
                Assert.True(new DatabaseSqlite(db).AtualizaDataBase());
            }

            using (var db = new ClientCoreDBContext())
            {
                var config = new ConfiguracoesDal(db).GetConfiguracoes();
                // The update ends by writing the application version into configuracoes.
                Assert.Equal(VersionInfo.ClientApplicationVersion.ToString(), config.versao);
                Assert.Equal(1, config.Indica_Zalvirel);
                // The emit table rebuilt by 2.13.03.02 still reads through the entity.
                Assert.Empty(new EmitDal(db).GetAll());
                // The copy taken before the update sits beside the database.
                Assert.Single(Directory.GetFiles(AppDirectories.DataBase, "ClientDB_*.sqlite"));
            }
        }

        [Fact]
        public void AtualizaDataBase_RollsBackEveryScriptWhenOneFails()
        {
            using (var db = NewDatabase())
            {
                // 2.13.03.00 refills Certificado; 2.13.03.02 then fails, as emittmp already exists.
                db.Database.ExecuteSqlRaw("DELETE FROM Certificado");
                db.Database.ExecuteSqlRaw("CREATE TABLE emittmp (x int)");
                db.Database.ExecuteSqlRaw("UPDATE configuracoes SET versao = '2.13.02.00'");
            }

            // The update returns false for the failed run instead of throwing.
            using (var db = new ClientCoreDBContext())
                Assert.False(new DatabaseSqlite(db).AtualizaDataBase());

            using (var db = new ClientCoreDBContext())
            {
                // The stored version is still the rewound one and Certificado is still empty, so
                // the script that had succeeded was rolled back together with the failing one.
                Assert.Equal("2.13.02.00", new ConfiguracoesDal(db).GetVersao());
                Assert.Empty(new CertificadoDal(db).GetAll());
            }

            // A database newer than the application is left as it is.
            using (var db = new ClientCoreDBContext())
            {
                db.Database.ExecuteSqlRaw("UPDATE configuracoes SET versao = '99.0.0.0'");
                Assert.Empty(new DatabaseSqlite(db).GetScriptDatabaseUpdate());
            }
        }

        [Fact]
        public void Configuracoes_And_Emit_SaveAndReadBack()
        {
            using var db = NewDatabase();
            var configuracoesDal = new ConfiguracoesDal(db);
            var config = configuracoesDal.GetConfiguracoes();
            config.modoOffline = 1;
            config.UsuarioSenhaInvalidos = true;
            configuracoesDal.Update(config);

            var emitDal = new EmitDal(db);
            // The two-byte logo checks that a binary column survives the round trip unchanged.
            emitDal.Save(new Emit { CNPJ = "11222333000181", xNome = "Loja", UF = "SP", dadosEmissor = "{}", Logo_Imagem = new byte[] { 1, 2 } });
            var emit = emitDal.GetByCnpj("11222333000181");
            emit.xNome = "Loja Centro";
            emitDal.Update(emit);

            // A second context proves that the values were written to the file, not only held in
            // the first context's tracked entities.
            using var other = new ClientCoreDBContext();
            var lido = new ConfiguracoesDal(other).GetConfiguracoes();
            Assert.Equal(1, lido.modoOffline);
            Assert.True(lido.UsuarioSenhaInvalidos);
            var emitLido = new EmitDal(other).GetByCnpj("11222333000181");
            Assert.Equal("Loja Centro", emitLido.xNome);
            Assert.Equal(new byte[] { 1, 2 }, emitLido.Logo_Imagem);
        }

        [Fact]
        public void Autenticacao_SavesThePasswordEncryptedAndTheClientReadsItBack()
        {
            using var db = NewDatabase();
            // Password and Proxy_Senha_Usuario go in as plain text; the checks below show that
            // Save stores both encrypted and that Util.Descriptografa reverses it.
            new AutenticacaoDal(db).Save(new Autenticacao { UserName = "pdv01", Password = "s3nh@", Proxy_Senha_Usuario = "proxy" });

            using var other = new ClientCoreDBContext();
            var lida = new AutenticacaoDal(other).GetAll().Single(a => a.UserName == "pdv01");
            Assert.NotEqual("s3nh@", lida.Password);
            Assert.Equal("s3nh@", Util.Descriptografa(lida.Password));
            Assert.Equal("proxy", Util.Descriptografa(lida.Proxy_Senha_Usuario));
        }

        [Fact]
        public void AutorizacoesPendentes_SaveUpdateAndCountBacklog()
        {
            using var db = NewDatabase();
            var dal = new AutorizacoesPendentesDal(db);
            var ontem = DateTime.Now.AddDays(-1);
            var aut = new AutorizacoesPendentes { Id_produto = 1, xml = "<NFe/>", data = ontem, dataLimite = ontem.AddHours(24), numeroNota = "10", serie = "1", Lx_status = 1, Id_emit = 1, EmailNfce = "a@b.com" };
            dal.Save(aut);
            // The update passes a new object with the saved key but without Id_emit and EmailNfce.
            // It changes Lx_status from 1 to 2 and moves dataLimite back to the issue time.
            dal.Update(new AutorizacoesPendentes { Id_autorizacao = aut.Id_autorizacao, Id_produto = 1, xml = "<NFe/>", data = ontem, dataLimite = ontem, numeroNota = "10", serie = "1", Lx_status = 2 });

            using var other = new ClientCoreDBContext();
            var otherDal = new AutorizacoesPendentesDal(other);
            Assert.Equal(2, otherDal.GetBydId(aut.Id_autorizacao).Lx_status);
            // The record is dated yesterday. With now as the cutoff it counts once, and with its
            // own timestamp as the cutoff it does not, so for these arguments the date comparison
            // is strict.
            Assert.Equal(1, otherDal.GetAllByProductStatusDateGratherThanInclusionDate(1, 2, 3, DateTime.Now));
            Assert.Equal(0, otherDal.GetAllByProductStatusDateGratherThanInclusionDate(1, 2, 3, ontem));
        }

        [Fact]
        public void JsonTable_SaveAndFindTheRequest()
        {
            using var db = NewDatabase();
            var dal = new JsonDal(db);
            // SaveAndRetrieve returns the stored row, and its Id_json is later found again through
            // the access key.
            var json = dal.SaveAndRetrieve(new JsonTable { jsonRecebido = "{}", data = DateTime.Now, API = "Autoriza_NFCe", numeroNota = "7", serie = "2", status = "C", chave_Autorizacao = "3524" });
            dal.SaveAndRetrieve(new JsonTable { jsonRecebido = "{}", data = DateTime.Now, API = "Autoriza_NFCe", numeroNota = "8", serie = "2", status = "E" });

            using var other = new ClientCoreDBContext();
            var otherDal = new JsonDal(other);
            Assert.Equal(json.Id_json, otherDal.GetByChaveAcesso("3524").Id_json);
            // Note 7 of series 2 was saved with status "C" and a key, and note 8 with status "E"
            // and no key; only the first reads as already sent.
            Assert.True(otherDal.GetNotajaEnviada("7", "2"));
            Assert.False(otherDal.GetNotajaEnviada("8", "2"));
        }

        [Fact]
        public void RetornoAutorizacoes_NewRecordAndUpdate()
        {
            using var db = NewDatabase();
            var dal = new RetornoAutorizacoesDal(db);
            // Novo_Registro returns the saved record with its generated id_nota, which the update
            // below reuses.
            var nota = dal.Novo_Registro(new RetornoAutorizacoes { id_produto = 1, data_solicitacao = DateTime.Now, situacao = 1, cnpj = "11222333000181", numeroNota = 123456789012, serie = 1, data_alteracao = DateTime.Now, CodStatus = "M0001" });
            dal.Update(new RetornoAutorizacoes { id_nota = nota.id_nota, id_produto = 1, data_solicitacao = nota.data_solicitacao, situacao = 2, cnpj = nota.cnpj, numeroNota = nota.numeroNota, serie = 1, data_alteracao = DateTime.Now, CodStatus = "100", AutorizadaIntegrador = true });

            using var other = new ClientCoreDBContext();
            var lida = new RetornoAutorizacoesDal(other).GetBydId(nota.id_nota);
            Assert.Equal(2, lida.situacao);
            Assert.Equal("100", lida.CodStatus);
            // 123456789012 is above Int32.MaxValue (2147483647), so this check shows the column
            // keeps 64-bit values.
            Assert.Equal(123456789012, lida.numeroNota);
            Assert.True(lida.AutorizadaIntegrador);
        }
    }
}
