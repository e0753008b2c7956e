/*
 * Builds the schema-change SQL for the 2.13 steps as strings appended to a caller-supplied list;
 * the methods run nothing themselves, so statements execute in the order they are added. The SQL
 * text is put together from the reservedWord fragments (auto-increment, text, boolean and byte
 * types, column add, identity insert and rename). The steps add a cache table and error columns,
 * store key and certificate data, and then rebuild emit so its key columns take the NtextType
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Client.DAL;
using Client.DAL.Contracts;

namespace Client.DAL.SettingsDomain
{
    public abstract partial class Database : IDatabaseClient
    {
        /// <summary>
        /// Creates CacheDatabase and adds two error-tracking columns to hostComunicacaoSAT.
        /// OcorreuErro is NOT NULL, so its DEFAULT 0 is what gives rows that already exist a value.
        /// </summary>
        private void Scripts_2_13_00_00(List<string> lScripts)
        {
            lScripts.Add($"CREATE TABLE CacheDatabase(IdCacheDatabase INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL, EmissorKey VARCHAR(50) NOT NULL, DataEmissor {reservedWord.NtextType} NOT NULL, UpdateDatabase {reservedWord.BooleanType} NOT NULL)");
            lScripts.Add($"ALTER TABLE hostComunicacaoSAT ADD DataUltimoErro datetime NULL;");
            lScripts.Add($"ALTER TABLE hostComunicacaoSAT ADD OcorreuErro {reservedWord.BooleanType} DEFAULT 0 NOT NULL;");
        }
        /// <summary>
        /// Adds PublicKey and PrivateKey to emit as varchar(1000), creates Certificado and seeds it
        /// with a single row.
        /// </summary>
        private void Scripts_2_13_01_00(List<string> lScripts)
        {
            lScripts.Add($"ALTER TABLE emit {reservedWord.AddColumn} PublicKey varchar(1000) NULL;");
            lScripts.Add($"ALTER TABLE emit {reservedWord.AddColumn} PrivateKey varchar(1000) NULL;");
            lScripts.Add($@"CREATE TABLE Certificado (IdCertificado INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL,
                                                  CnpjRaiz varchar(14) NOT NULL, NumeroSerie varchar(50) NOT NULL,
                                                  Conteudo {reservedWord.NtextType} NOT NULL,
                                                  Senha varchar(1000) NOT NULL,
                                                  Chave varchar(1000) NOT NULL,
                                                  Vetor varchar(1000) NOT NULL)");
            // CnpjRaiz takes Substring(0, 8) of the 14-character value, so "12345678000100"
            // becomes "12345678". The values are written into the statement as quoted literals
            // rather than passed as parameters.
            lScripts.Add($@"INSERT INTO Certificado (CnpjRaiz, NumeroSerie, Conteudo, Senha, Chave, Vetor) VALUES
            ('{"12345678000100".Substring(0, 8)}', '{"6A470DBAC6BA2B1C"}',
            '{"<CERTIFICATE_CONTENT>"}',
            '{"<CERTIFICATE_PASSWORD>"}',
            '{"<ENCRYPTION_KEY>"}',
            '{"<ENCRYPTION_IV>"}')");
        }
        /// <summary>
        /// Rebuilds emit through a copy table, so that PublicKey and PrivateKey end up as NtextType
        /// instead of the varchar(1000) set in the previous step.
        /// </summary>
        private void Scripts_2_13_02_00(List<string> lScripts)
        {
            lScripts.Add($"CREATE TABLE emittmp (Id_emit INTEGER PRIMARY KEY {reservedWord.AutoIncrement} NOT NULL, CNPJ nvarchar(14) NULL, xFant nvarchar(60) NULL, xNome nvarchar(60) NULL, dadosEmissor {reservedWord.NtextType} NULL, Indica_Usuario_Autenticacao {reservedWord.ByteType} NOT NULL, Lx_Tipo_Filial {reservedWord.ByteType} NOT NULL, Indica_Emissor {reservedWord.ByteType} NOT NULL, xLgr nvarchar(60) NULL, nro nvarchar(60) NULL, xCpl nvarchar(60) NULL, xBairro nvarchar(60) NULL, xMun nvarchar(60) NULL, CEP nvarchar(8) NULL, IE nvarchar(12) NULL, IM nvarchar(15) NULL, cRegTrib decimal(1,0) NULL, cRegTribISSQN decimal(1,0) NULL, indRatISSQN nvarchar(1) NULL, Id_emissorPrincipal INTEGER NULL , UF VARCHAR(2), ValidadeCertificado datetime NULL, Permite_Contingencia {reservedWord.ByteType} DEFAULT 1 NOT NULL, Permite_CFe_SAT {reservedWord.ByteType} DEFAULT 0 NOT NULL, UtilizaNovaRegraNT {reservedWord.ByteType} DEFAULT 0 NOT NULL, dataAlteracao datetime NULL, Central_Contingencia {reservedWord.ByteType} DEFAULT 0 NOT NULL, Logo_Imagem {reservedWord.VarbinaryType}, NFCe int, NFe int, CFe int, NFe_Entrada int, Estado_Utiliza_CFe_SAT int, AssCFe int, Utiliza_Integrador_Sefaz {reservedWord.ByteType} DEFAULT 0 NOT NULL, ChaveAcessoValidador varchar(50) NULL, PublicKey {reservedWord.NtextType} NULL, PrivateKey {reservedWord.NtextType} NULL); ");
            // Brackets the copy so that explicit Id_emit values can go into the auto-increment
            // column. When the fragment is empty or whitespace, no statement is added.
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOn))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOn, "emittmp"));
            }
            // The insert list and the select list name the same columns in the same order, so
            // every row moves across with its Id_emit unchanged.
            lScripts.Add($"insert into emittmp (Id_emit, CNPJ, xFant, xNome, dadosEmissor, Indica_Usuario_Autenticacao, Lx_Tipo_Filial, Indica_Emissor, xLgr, nro, xCpl, xBairro, xMun, CEP, IE, IM, cRegTrib, cRegTribISSQN, indRatISSQN, Id_emissorPrincipal, UF, ValidadeCertificado, Permite_Contingencia, Permite_CFe_SAT, UtilizaNovaRegraNT, dataAlteracao, Central_Contingencia, Logo_Imagem, NFCe, NFe, CFe, NFe_Entrada, Estado_Utiliza_CFe_SAT, AssCFe, Utiliza_Integrador_Sefaz, ChaveAcessoValidador, PublicKey, PrivateKey) select Id_emit, CNPJ, xFant, xNome, dadosEmissor, Indica_Usuario_Autenticacao, Lx_Tipo_Filial, Indica_Emissor, xLgr, nro, xCpl, xBairro, xMun, CEP, IE, IM, cRegTrib, cRegTribISSQN, indRatISSQN, Id_emissorPrincipal, UF, ValidadeCertificado, Permite_Contingencia, Permite_CFe_SAT, UtilizaNovaRegraNT, dataAlteracao, Central_Contingencia, Logo_Imagem, NFCe, NFe, CFe, NFe_Entrada, Estado_Utiliza_CFe_SAT, AssCFe, Utiliza_Integrador_Sefaz, ChaveAcessoValidador, PublicKey, PrivateKey from emit;");
            if (!string.IsNullOrWhiteSpace(reservedWord.IdentityInsertOff))
            {
                lScripts.Add(string.Format(reservedWord.IdentityInsertOff, "emittmp"));
            }
            // The drop has to come after the copy, or the rows would be lost. It also frees the
            // name emit for the rename.
            lScripts.Add("drop table emit;");
            // RenameTo receives "emittmp" as its first argument and "emit" as its second.
            lScripts.Add(string.Format(reservedWord.RenameTo, "emittmp", "emit"));
        }
    }
}
