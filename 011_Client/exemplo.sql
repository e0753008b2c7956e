-- Sample configuration of the client database: one issuer (CNPJ 11222333000181, SP, homologation),
-- the cloud API stand-in on this machine and the login it is started with (user pdv, password
-- senha-pdv, stored encrypted as the client keeps it). Run it once after the first start has
-- created the database:  sqlite3 <database file> < 011_Client/exemplo.sql
UPDATE autenticacao SET UserName = 'pdv', Password = 'gAdWBywm/rrE0AG53x63jA==', applicationId = 'pdv-app';

INSERT INTO comunicacoes (URL, inativo, ordem, Em_Uso, Indica_PDE)
VALUES ('http://127.0.0.1:5080/', 0, 1, 1, 0);

INSERT INTO emissorPrincipal (Id_emissorPrincipal, CNPJ, Indica_Acesso_Servidor) VALUES (1, '11222333000181', 1);

INSERT INTO emit (CNPJ, xNome, xFant, UF, Id_emissorPrincipal, Indica_Usuario_Autenticacao, Lx_Tipo_Filial,
                  Indica_Emissor, Permite_Contingencia, ChaveAcessoValidador, dadosEmissor)
VALUES ('11222333000181', 'LOJA EXEMPLO LTDA', 'LOJA EXEMPLO', 'SP', 1, 1, 0, 1, 1, '25CFE38D-3B92-46C0-91CA-CFF751A82D3D',
'{"CnpjCpf":"11222333000181","RazaoSocial":"LOJA EXEMPLO LTDA","InscrEstadual":"111111111111","CRT":3,
"Logradouro":"RUA DAS FLORES","Numero":"100","Bairro":"CENTRO","CodMunicipioIBge":3550308,"DescMunicipio":"SAO PAULO",
"UF":"SP","Cep":"01001000","DDD":"11","Telefone":"33334444","Ambiente":2,"Ambiente_Homologacao":1,"Inativo":0,
"Permite_Contingencia":1,"Dias_Retroacao_Emissao_NFCe":1,"Dias_Retroacao_Emissao_NFe":30,"Tempo_Nova_Consulta":5,
"TimeOut_Comunicacao":30,"VersaoSchemaPadraoNFCe":"4.00","UrlDanfe":"https://www.homologacao.nfce.fazenda.sp.gov.br/qrcode",
"UrlDanfeConsulta":"https://www.homologacao.nfce.fazenda.sp.gov.br/consulta","CNPJ_Software_House":"10615281000140",
"ValidadeCertificado":"2030-12-31T00:00:00","Emissor_Situacao_ProdutosList":[{"Produto":1,"Ativo":1},{"Produto":2,"Ativo":1},
{"Produto":5,"Ativo":1},{"Produto":7,"Ativo":1}]}');

-- SAT: the Elgin Linker that stubs/SatDevice stands in for, and its activation code. The station
-- sells through it once configuracoes.utilizaSAT is 1 (see the README).
UPDATE configuracoes SET fabricante = 5, modeloSAT = 7, codigoAtivacaoSAT = '12345678';
