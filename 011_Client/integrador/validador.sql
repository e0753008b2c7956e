-- What the fiscal validator answered for the last card payment started with VFPe IniciarVenda (the
-- client's EnviarPagamento and ValidarPagamento keep no exchange of their own): the payment step
-- answered with its IdPagamento, the status step (Etapa 2) waiting for the fiscal response with the
-- card's data, and the CF-e sale the payment paid. The client's background services (Servicos)
-- then send the fiscal response to the Integrador.
UPDATE requisicaoIntegrador SET Status = 2, NSU = 7001, DataRecebimento = datetime('now'),
  XmlEnvio = '<Integrador><Componente Nome="VFP-e"><Metodo Nome="EnviarPagamento"><Parametros><Parametro><Nome>Cnpj</Nome><Valor>' || Cnpj || '</Valor></Parametro></Parametros></Metodo></Componente></Integrador>',
  XmlRecebido = '<Integrador><Resposta><IdPagamento>7001</IdPagamento><StatusPagamento>EnviadoAoValidador</StatusPagamento></Resposta></Integrador>'
WHERE Id_requisicaoIntegrador = (SELECT MAX(Id_requisicaoIntegrador) FROM requisicaoIntegrador WHERE Etapa = 1);

INSERT INTO json (jsonRecebido, data, API, numeroNota, serie, status, nCFe_SAT, chave_Autorizacao)
VALUES ('{}', datetime('now'), 'EnviarDadosVenda', '000001', '900004321', 'C', '000001', '23261211222333000181599000043210000016578871');

INSERT INTO requisicaoIntegrador (Identificador, Cnpj, XmlEnvio, XmlRecebido, Metodo, Componente, DataEnvio, DataRecebimento, Etapa, Status, ID_Parent, Id_json)
SELECT 'status-' || Id_requisicaoIntegrador, Cnpj, '', '<Integrador><Resposta><IdFila>7001</IdFila></Resposta></Integrador>',
       'VerificarStatusValidador', 'VFP-e', datetime('now'), datetime('now'), 2, 4, Id_requisicaoIntegrador, (SELECT MAX(Id_json) FROM json)
FROM requisicaoIntegrador WHERE Id_requisicaoIntegrador = (SELECT MAX(Id_requisicaoIntegrador) FROM requisicaoIntegrador WHERE Etapa = 1);

INSERT INTO dadosPagamentoCartao (Id_requisicaoIntegrador, DataRequisicao, CodigoAutorizacao, InstituicaoFinanceira, CodigoPagamento, Tipo, ChaveAcessoValidador)
SELECT MAX(Id_requisicaoIntegrador), datetime('now'), '123456', 'CIELO', '000123', 'VISA', '25CFE38D-3B92-46C0-91CA-CFF751A82D3D'
FROM requisicaoIntegrador WHERE Etapa = 2;
