/*
 * Builds, as plain SQL text, the schema and seed rows of a lookup table that maps SAT return codes
 * to an XML tag and a Portuguese message. Scripts_1_0_4 only appends strings to the list it
 * receives and neither opens a connection nor executes anything; running them is left to the
 * holder of the list. The statements must run in the order added, because every INSERT needs the
 * table created by the first string. Rows fall into blocks of five-digit codes that share a
 * two-digit prefix, followed by four-digit validation codes, and each row is keyed only by its
 * numeric code.
 */
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Client.BMD.Contracts;
using Client.BMD.Core;
using Client.BMD.Enumeradores;
using Client.BMD.Ferramentas;
using Client.BMD.Servicos;
using Client.DAL.Contracts;

namespace Client.DAL.SettingsDomain
{
    public abstract partial class Database : IDatabaseClient
    {
        #region Scripts_1_0_4

        /// <summary>
        /// Criação da Tabela de erros do SAT
        /// </summary>
        private static void Scripts_1_0_4(List<string> lScripts)
        {
            // 1
            lScripts.Add("CREATE TABLE erros_SAT(codigo_erro INTEGER PRIMARY KEY NOT NULL, tag_xml VARCHAR(10) NOT NULL, descricao VARCHAR(300) NOT NULL)");

            // 2
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(001, '', 'Existem atualizações para o SAT. O procedimento poderá ser acionado pelo próprio contribuinte conforme sua conveniência em até 30 dias. Expirado este prazo e não realizada a atualização, o SAT será atualizado automaticamente através do Comando_004, podendo ocorrer interrupção temporária nas vendas.')");
            // Codes 1, 2 and 3 differ only in the deadline written into the message: 30 days, 5
            // days and 24 hours. The leading zeros in 001, 002 and 003 are lost when the literal
            // is read into an INTEGER column, so these rows are stored and found under 1, 2 and 3.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(002, '', 'Existem atualizações para o SAT. O procedimento poderá ser acionado pelo próprio contribuinte conforme sua conveniência em até 5 dias. Expirado este prazo e não realizada a atualização, o SAT será atualizado automaticamente através do Comando_004, podendo ocorrer interrupção temporária nas vendas.')");
            // tag_xml is declared NOT NULL, so rows with no associated tag pass an empty string
            // rather than omitting the value; a NULL there would make that INSERT fail. If
            // lScripts itself is null, the first Add above throws a NullReferenceException before
            // anything is appended.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(003, '', 'Existem atualizações para o SAT. O procedimento poderá ser acionado pelo próprio contribuinte conforme sua conveniência em até 24 horas. Expirado este prazo e não realizada a atualização, o SAT será atualizado automaticamente através do Comando_004, podendo ocorrer interrupção temporária nas vendas.')");
            
            // This is the first five-digit block, prefix 04. Within a block, xx000 is the success
            // row and the small numbers after it are specific failures. Written as 04000, the
            // literal is stored as the integer 4000, so the row is found by the number 4000; the
            // text form with its leading zero is not kept in the table.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04000, '', 'Ativado corretamente')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04001, '', 'Erro na criação do certificado')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04002, '', 'SEFAZ não reconhece este SAT (CNPJ inválido)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04003, '', 'SAT já ativado')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04004, '', 'SAT com uso cessado')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04005, '', 'Erro de comunicação com a SEFAZ')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04006, '', 'CSR ICP-BRASIL criado com sucesso')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04007, '', 'Erro na criação do CSR ICP-BRASIL')");
            // xx098 and xx099 close every block from 04 through 18. The 098 row carries the same
            // "in processing, try again" text in each block, and 099 holds that block's
            // unknown-error text. Both are repeated with only the prefix changing, so a new block
            // added later would follow the same xx000 / xx0NN / xx098 / xx099 shape.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(04099, '', 'Erro desconhecido na ativação')");
            
            // Block 05 seeds only 05001 to 05003 between its success and closing rows. Numbers in
            // the gap, for example 5004, have no row at all, so a lookup for them returns nothing
            // rather than a default message.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(05000, '', 'Certificado transmitido com Sucesso')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(05001, '', 'Código de ativação inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(05002, '', 'Erro de comunicação com a SEFAZ.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(05003, '', 'Certificado Inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(05098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(05099, '', 'Erro desconhecido')");

            // The 06000 text mentions note content following the success message; the table stores
            // only this fixed sentence, never any content returned alongside the code.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06000, '', 'Emitido com sucesso + conteúdo notas.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06001, '', 'Código de ativação inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06002, '', 'SAT ainda não ativado.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06003, '', 'SAT não vinculado ao AC')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06004, '', 'Vinculação do AC não confere')");
            // The figure 1.500KB uses a dot as a thousands separator and is part of the message
            // text only; nothing in this method compares a size against it.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06005, '', 'Tamanho do CF-e-SAT superior a 1.500KB')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06006, '', 'SAT bloqueado pelo contribuinte')");
            // The four blocked-SAT messages at 06006 to 06009 reappear at 07003 to 07006 with
            // identical wording but shifted numbers. The code therefore tells which operation
            // failed, while a search by description would return more than one row.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06007, '', 'SAT bloqueado pela SEFAZ')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06008, '', 'SAT bloqueado por falta de comunicação')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06009, '', 'SAT bloqueado, código de ativação incorreto')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06010, '', 'Erro de validação do conteúdo.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(06099, '', 'Erro desconhecido na emissão.')");
            
            // Block 07 mirrors block 06 in shape but with its own numbering, so the same
            // condition, such as an invalid activation code, appears as 06001 here and as 07001
            // below.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07000, '', 'Cupom cancelado com sucesso + conteúdo CF-e-SAT cancelado.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07001, '', 'Código ativação inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07002, '', 'Cupom inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07003, '', 'SAT bloqueado pelo contribuinte')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07004, '', 'SAT bloqueado pela SEFAZ')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07005, '', 'SAT bloqueado por falta de comunicação')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07006, '', 'SAT bloqueado, código de ativação incorreto')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07007, '', 'Erro de validação do conteúdo')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(07099, '', 'Erro desconhecido no cancelamento.')");
            
            // Block 08 seeds only its success row and the two shared closing rows 08098 and 08099.
            // No specific failure codes exist for this prefix, so any 08 code other than these
            // three finds no row.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(08000, '', 'SAT em operação.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(08098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(08099, '', 'Erro desconhecido.')");
            
            // Descriptions are stored exactly as written, so spelling and casing vary between
            // blocks. For example, 09001 begins in lower case while 06001 begins in upper case, so
            // any comparison on descriptions must tolerate such differences.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(09000, '', 'Emitido com sucesso')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(09001, '', 'código ativação inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(09002, '', 'SAT ainda não ativado.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(09098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(09099, '', 'Erro desconhecido')");
            
            // From 10000 upward the literals carry no leading zero. The stored keys therefore fall
            // into three ranges that do not overlap: 1 to 3, 1002 to 1999 for the four-digit rows,
            // and 4000 to 18099 for the blocks. For example, 04000 and 1004 cannot collide.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(10000, '', 'Resposta com Sucesso.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(10001, '', 'Código de ativação inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(10098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(10099, '', 'Erro desconhecido')");
            
            // Block 11 adds 11003 for a session that does not exist, in addition to the activation
            // checks it shares with blocks 09 and 10.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(11000, '', 'Retorno da sessão processada')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(11001, '', 'código ativação inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(11002, '', 'SAT ainda não ativado.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(11003, '', 'Sessão não existe.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(11098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(11099, '', 'Erro desconhecido.')");
            
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(12000, '', 'Rede Configurada com Sucesso')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(12001, '', 'código ativação inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(12002, '', 'Dados fora do padrão a ser informado')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(12098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(12099, '', 'Erro desconhecido')");
            
            // Block 13 has the most specific failures after blocks 06 and 07, numbered 13001 to
            // 13004 before its closing rows.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(13000, '', 'Assinatura do AC Registrada')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(13001, '', 'código ativação inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(13002, '', 'Erro de comunicação com a SEFAZ')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(13003, '', 'Assinatura fora do padrão informado')");
            // The C# escapes put double quotes into the SQL text, and inside a single-quoted SQL
            // literal double quotes need no further escaping. A single quote inside any
            // description, by contrast, would have to be doubled, or the literal would end early
            // and the statement would fail.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(13004, '', 'CNPJ da Software House + CNPJ do emitente assinado no campo \"signAC\" difere do informado no campo \"CNPJvalue\"')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(13098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(13099, '', 'Erro desconhecido')");
            
            // Blocks 14 and 15 each include an "in progress" failure (14002, 15002) that is
            // separate from the shared xx098 processing row.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(14000, '', 'Software Atualizado com Sucesso')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(14001, '', 'Código de ativação inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(14002, '', 'Atualização em Andamento')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(14003, '', 'Erro na atualização')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(14004, '', 'Arquivo de atualização inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(14098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(14099, '', 'Erro desconhecido')");
            
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(15000, '', 'Transferência completa')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(15001, '', 'Código de ativação inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(15002, '', 'Transferência em andamento')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(15098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(15099, '', 'Erro desconhecido')");
            
            // Blocks 16 and 17 both report SEFAZ communication errors, but at different offsets
            // (16003 and 17004), so the offset within a block is not a fixed meaning across
            // blocks.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(16000, '', 'Equipamento SAT bloqueado com sucesso.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(16001, '', 'Código de ativação inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(16002, '', 'Equipamento SAT já está bloqueado.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(16003, '', 'Erro de comunicação com a SEFAZ')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(16004, '', 'Não existe parametrização de bloqueio disponível. Verifique configurações na SEFAZ')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(16098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(16099, '', 'Erro desconhecido')");
            
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(17000, '', 'Equipamento SAT desbloqueado com sucesso.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(17001, '', 'Código de ativação inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(17002, '', 'SAT bloqueado pelo contribuinte. Verifique configurações na SEFAZ')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(17003, '', 'SAT bloqueado pela SEFAZ')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(17004, '', 'Erro de comunicação com a SEFAZ')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(17098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(17099, '', 'Erro desconhecido')");
            
            // Block 18 is the last five-digit block, and its 18099 row is the highest key this
            // method inserts.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(18000, '', 'Código de ativação alterado com sucesso.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(18001, '', 'Código de ativação inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(18002, '', 'Código de ativação de emergência Incorreto.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(18098, '', 'SAT em processamento. Tente novamente.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(18099, '', 'Erro desconhecido')");

            // The four-digit codes start here. They are not added in numeric order, which the
            // table does not require, but each number must appear only once. A repeated
            // codigo_erro would make the PRIMARY KEY reject the second INSERT, and whether the
            // remaining statements still run depends on how the caller executes the list.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1002, '', 'Código da UF não confere com a Tabela do IBGE')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1003, '', 'Código da UF diferente da UF registrada no SAT')");
            // 1004 and 1005 share the tag A03, because tag_xml is not a key and one tag may map to
            // several codes. The leading word Rejeição or Alerta in the description is the only
            // marker in the row of whether the code rejects the input or only warns.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1004, 'A03', 'Rejeição: Versão do leiaute do arquivo de entrada do SAT não é válida')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1005, 'A03', 'Alerta: Versão do leiaute do arquivo de entrada do SAT não é a mais atual')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1226, 'B02', 'Rejeição: Código da UF do Emitente diverge da UF receptora.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1450, 'B04', 'Rejeição: Código de modelo de documento fiscal diferente de 59')");
            // 'B07 e B08' names two tags in one value and, at nine characters, is the longest tag
            // seeded. It fits the VARCHAR(10) width of tag_xml, which leaves no room for a longer
            // combined tag list.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1258, 'B07 e B08', 'Rejeição: Data/hora inválida. Problemas com o relógio interno do SAT-CF-e')");
            // 1224 here and 1454 further down carry the same description under different tags, B11
            // and B10. The same holds for 1222 and 1455, under B12 and B11, so a description does
            // not identify a single code.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1224, 'B11', 'Rejeição: CNPJ da Software House inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1222, 'B12', 'Rejeição: Assinatura do Aplicativo Comercial não é válida')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1207, 'C02', 'Rejeição: CNPJ do emitente inválido')");
            // 1207 and 1203 both point at tag C02, and 1229 and 1230 both point at C12. A lookup
            // by tag therefore has to expect several rows.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1203, 'C02', 'Rejeição: Emitente não autorizado para uso do SAT.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1229, 'C12', 'Rejeição: IE do emitente não informada')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1230, 'C12', 'Rejeição: IE do emitente diferente da IE do contribuinte autorizado para uso do SAT')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1456, 'C14', 'Rejeição: Código de Regime Tributário inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1457, 'C15', 'Rejeição: Código de Natureza da Operação para ISSQN inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1507, 'C16', 'Rejeição: Indicador de rateio para ISSQN inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1235, 'E02', 'Rejeição: CNPJ do destinatário inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1237, 'E03', 'Rejeição: CPF do destinatário inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1234, 'E04', 'Alerta: Razão Social/Nome do destinatário em branco')");
            
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1019, 'H02', 'Rejeição: numeração dos itens não é sequencial crescente')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1459, 'I02', 'Rejeição: Código do produto ou serviço em branco')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1460, 'I03', 'Rejeição: GTIN do item (N) inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1461, 'I04', 'Rejeição: Descrição do produto ou serviço em branco')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1462, 'I06', 'Rejeição: CFOP não é de Operação de saída prevista para CF-e-SAT')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1463, 'I07', 'Rejeição: Unidade Comercia do produto ou serviço em branco')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1464, 'I08', 'Rejeição: Quantidade Comercial do item (N) inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1465, 'I09', 'Rejeição: Valor Unitário do item (N) inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1467, 'I11', 'Rejeição: Regra de cálculo do Item (N) inválido (diferente de \"A\" e \"T\")')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1468, 'I12', 'Rejeição: Valor do Desconto do item (N) inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1469, 'I13', 'Rejeição: Valor de outras despesas acessórias do item (N) inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1535, 'WA05', 'Rejeição: código da credenciadora de cartão de débito ou crédito inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1220, 'I15', 'Rejeição: Valor do rateio do desconto sobre subtotal do item (N) inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1228, 'I16', 'Rejeição: Valor do rateio do acréscimo sobre subtotal do item (N) inválido.')");
            // 1534 and 1533 both concern a negative approximate tax value, one for a product under
            // M02 and one for the whole CF-e-SAT under W22.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1534, 'M02', 'Rejeição: Valor aproximado dos tributos do produto negativo.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1533, 'W22', 'Rejeição: Valor aproximado dos tributos do CF-e_SAT negativo.')");

            // The allowed origin values 0 to 8 appear only inside the message text. This table
            // records the code and wording, not the rule itself.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1471, 'N06', 'Rejeição:Origem da mercadoria do Item (N) inválido (diferente de 0, 1 , 2, 3, 4, 5, 6, 7, 8)')");
            // 1472 and 1475 share tag N07 but list different accepted CST values (00, 20, 90
            // against 40, 41, 50, 60), so the tag alone does not identify which rule failed.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1472, 'N07', 'Rejeição:CST do Item (N) inválido (diferente de 00, 20, 90)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1473, 'N08', 'Rejeição: Alíquota efetiva do ICMS do item (N) não é maior ou igual a zero.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1475, 'N07', 'Rejeição:CST do Item (N) inválido (diferente de 40 e 41 e 50 e 60)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1476, 'N10', 'Rejeição:Código de situação da operação - Simples Nacional - do Item (N) inválido (diferente de 102, 300 e 500)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1477, 'N10', 'Rejeição:Código de situação da operação - Simples Nacional - do Item (N) inválido (diferente de 900)')");
            // The PIS rows under Q tags run from 1478 to 1488, with several Q07 rows that differ
            // only in the CST values listed in their text.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1478, 'Q07', 'Rejeição: Código de Situação Tributária do PIS Inválido (diferente de 01 e 02)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1479, 'Q08', 'Rejeição: Base de cálculo do PIS do item (N) inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1480, 'Q09', 'Rejeição: Alíquota do PIS do item (N) não é maior ou igual a zero.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1482, 'Q07', 'Rejeição: Código de Situação Tributária do PIS Inválido (diferente de 03)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1483, 'Q11', 'Rejeição: Qtde Vendida do item (N) não é maior ou igual a zero.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1484, 'Q12', 'Rejeição: Alíquota do PIS em R$ do item (N) não é maior ou igual a zero.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1486, 'Q07', 'Rejeição: Código de Situação Tributária do PIS Inválido (diferente de 04, 06, 07, 08 e 09)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1487, 'Q07', 'Rejeição: Código de Situação Tributária do PIS inválido (diferente de 49)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1488, 'Q07', 'Rejeição: Código de Situação Tributária do PIS Inválido (diferente de 99)')");
            // Every PIS row except 1483 has a COFINS counterpart under an S tag exactly twelve
            // numbers higher. For example, 1478 Q07 "diferente de 01 e 02" pairs with 1490 S07,
            // and 1488 Q07 "diferente de 99" pairs with 1500 S07. No row 1495 exists.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1490, 'S07', 'Rejeição: Código de Situação Tributária da COFINS Inválido (diferente de 01 e 02)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1491, 'S08', 'Rejeição: Base de cálculo do COFINS do item (N) inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1492, 'S09', 'Rejeição: Alíquota da COFINS do item (N) não é maior ou igual a zero.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1494, 'S07', 'Rejeição: Código de Situação Tributária da COFINS Inválido (diferente de 03)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1496, 'S12', 'Rejeição: Alíquota da COFINS em R$ do item (N) não é maior ou igual a zero.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1498, 'S07', 'Rejeição: Código de Situação Tributária da COFINS Inválido (diferente de 04, 06, 07, 08 e 09)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1499, 'S07', 'Rejeição: Código de Situação Tributária da COFINS Inválido (diferente de 49)')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1500, 'S07', 'Rejeição: Código de Situação Tributária da COFINS Inválido (diferente de 99)')");
            // The ISSQN rows use U tags, and 1510 repeats the description of 1457 under a
            // different tag (U09 against C15).
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1501, 'U01', 'Rejeição: Operação com tributação de ISSQN sem informar a Inscrição Municipal')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1503, 'U02', 'Rejeição: Valor das deduções para o ISSQN do item (N) não é maior ou igual a zero.')");
            // The accepted ISSQN rate range, 2,00 to 5,00, is written with comma decimals and
            // exists only in the message text.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1505, 'U04', 'Rejeição: Alíquota efetiva do ISSQN do item (N) não é maior ou igual a 2,00 (2%) e menor ou igual a 5,00 (5%).')");
            // 1287 is numbered far below its U neighbours. The gaps in numbering carry no meaning,
            // because the key is just the given integer.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1287, 'U06', 'Rejeição: Código Município do FG - ISSQN: dígito inválido. Exceto os códigos descritos no Anexo 2 que apresentam dígito inválido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1509, 'U08', 'Rejeição:Código municipal de Tributação do ISSQN do Item (N) em branco.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1510, 'U09', 'Rejeição: Código de Natureza da Operação para ISSQN inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1511, 'U10', 'Rejeição: Indicador de Incentivo Fiscal do ISSQN do item (N) inválido (diferente de 1 e 2)')");

            // 1527 and 1528 cover payment-method code and amount, using the WA tag family shared
            // with 1535 above.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1527, 'WA03', 'Rejeição: Código do Meio de Pagamento inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1528, 'WA04', 'Rejeição: Valor do Meio de Pagamento inválido.')");
            // 1408 and 1409 share tag W11. One rejects a total above the sum of payments, the
            // other a total above the configured maximum.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1408, 'W11', 'Rejeição: Valor total do CF-e-SAT maior que o somatório dos valores de Meio de Pagamento empregados em seu pagamento.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1409, 'W11', 'Rejeição: Valor total do CF-e-SAT supera o máximo permitido no arquivo de Parametrização de Uso')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1073, 'W20', 'Rejeição: Valor de Desconto sobre total não é maior ou igual a zero.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1074, 'W21', 'Rejeição: Valor de Acréscimo sobre total não é maior ou igual a zero.')");

            // These four rows carry no tag. 1999 is the generic unidentified rejection within the
            // four-digit range.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1218, '', 'Chave de acesso do CF-e-SAT já consta como cancelado')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1084, '', 'Formatação do Certificado não é válido.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1085, '', 'Assinatura do Aplicativo Comercial não confere com o registro do SAT')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1999, '', 'Rejeição: Erro não identificado')");

            // The remaining rows concern cancellation. 1412 and 1210, under tags A06 and A08, both
            // describe the 30-minute window between an issued CF-e and its cancellation.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1270, 'A06', 'Rejeição: Chave de acesso do CFe a ser cancelado inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1412, 'A06', 'Rejeição: CFe de cancelamento não corresponde a um CFe emitido nos 30 minutos anteriores ao pedido de cancelamento')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1210, 'A08', 'Rejeição: Intervalo de tempo entre a emissão do CF-e a ser cancelado e a emissão do respectivo CF-e de cancelamento é maior que 30 (trinta) minutos.')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1454, 'B10', 'Rejeição: CNPJ da Software House inválido')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1455, 'B11', 'Rejeição: Assinatura do Aplicativo Comercial não é válida')");
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1232, 'E02', 'Rejeição: CNPJ do destinatário do CF-e de cancelamento diferente daquele do CF-e a ser cancelado.')");
            // After this Add the list holds one CREATE TABLE followed by all INSERTs. Running the
            // whole list a second time against the same database fails at CREATE TABLE because
            // erros_SAT already exists, and any INSERT repeated alone would fail on its primary
            // key.
            lScripts.Add("INSERT INTO erros_SAT(codigo_erro, tag_xml, descricao) VALUES(1233, 'E03', 'Rejeição: CPF do destinatário do CF-e de cancelamento diferente daquele do CF-e a ser cancelado.')");            
        }

        #endregion
    }
}
