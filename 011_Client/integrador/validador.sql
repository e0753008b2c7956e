-- What the fiscal validator answered for the last card payment started with VFPe IniciarVenda (the
-- client's EnviarPagamento and ValidarPagamento keep no exchange of their own): the payment step
-- answered with its IdPagamento, the status step (Etapa 2) waiting for the fiscal response with the
-- card's data, and the CF-e sale the payment paid (the SAT's answer holding the CF-e, whose DANFE text
-- is the fiscal response's ImpressaoFiscal). The client's background services (Servicos) then send
-- the fiscal response to the Integrador.
UPDATE requisicaoIntegrador SET Status = 2, NSU = 7001, DataRecebimento = datetime('now'),
  XmlEnvio = '<Integrador><Componente Nome="VFP-e"><Metodo Nome="EnviarPagamento"><Parametros><Parametro><Nome>Cnpj</Nome><Valor>' || Cnpj || '</Valor></Parametro></Parametros></Metodo></Componente></Integrador>',
  XmlRecebido = '<Integrador><Resposta><IdPagamento>7001</IdPagamento><StatusPagamento>EnviadoAoValidador</StatusPagamento></Resposta></Integrador>'
WHERE Id_requisicaoIntegrador = (SELECT MAX(Id_requisicaoIntegrador) FROM requisicaoIntegrador WHERE Etapa = 1);

INSERT INTO json (jsonRecebido, data, API, numeroNota, serie, status, nCFe_SAT, chave_Autorizacao, retornoSAT)
VALUES ('{}', datetime('now'), 'EnviarDadosVenda', '000001', '900004321', 'C', '000001', '23261211222333000181599000043210000016578871',
  '1|06000|0000|Emitido com sucesso.|||' || 'PENGZT48aW5mQ0ZlIHZlcnNhb0RhZG9zRW50PSIwLjA4IiBJZD0iQ0ZlMjMyNjEyMTEyMjIzMzMwMDAxODE1OTkwMDAwNDMyMTAw'
  || 'MDAwMTY1Nzg4NzEiIHZlcnNhbz0iMC4wOCIgdmVyc2FvU0I9IjAxMDAwMCI+PGlkZT48Y1VGPjIzPC9jVUY+PGNORj42NTc4ODc8'
  || 'L2NORj48bW9kPjU5PC9tb2Q+PG5zZXJpZVNBVD45MDAwMDQzMjE8L25zZXJpZVNBVD48bkNGZT4wMDAwMDE8L25DRmU+PGRFbWk+'
  || 'MjAyNjEyMTQ8L2RFbWk+PGhFbWk+MTAzMDAwPC9oRW1pPjxjRFY+MTwvY0RWPjx0cEFtYj4yPC90cEFtYj48Q05QSj4xMDYxNTI4'
  || 'MTAwMDE0MDwvQ05QSj48c2lnbkFDPlNHUi1TQVQgU0lTVEVNQSBERSBHRVNUQU8gRSBSRVRBR1VBUkRBIERPIFNBVDwvc2lnbkFD'
  || 'PjxudW1lcm9DYWl4YT4wMDE8L251bWVyb0NhaXhhPjwvaWRlPjxlbWl0PjxDTlBKPjExMjIyMzMzMDAwMTgxPC9DTlBKPjx4Tm9t'
  || 'ZT5MT0pBIEVYRU1QTE8gTFREQTwveE5vbWU+PHhGYW50PkxPSkEgRVhFTVBMTzwveEZhbnQ+PGVuZGVyRW1pdD48eExncj5SVUEg'
  || 'REFTIEZMT1JFUzwveExncj48bnJvPjEwMDwvbnJvPjx4QmFpcnJvPkNFTlRSTzwveEJhaXJybz48eE11bj5TQU8gUEFVTE88L3hN'
  || 'dW4+PENFUD4wMTAwMTAwMDwvQ0VQPjwvZW5kZXJFbWl0PjxJRT4xMTExMTExMTExMTE8L0lFPjxjUmVnVHJpYj4zPC9jUmVnVHJp'
  || 'Yj48aW5kUmF0SVNTUU4+TjwvaW5kUmF0SVNTUU4+PC9lbWl0PjxkZXN0Lz48ZGV0IG5JdGVtPSIxIj48cHJvZD48Y1Byb2Q+MDAx'
  || 'PC9jUHJvZD48eFByb2Q+Q0FGRSA1MDBHPC94UHJvZD48TkNNPjA5MDEyMTAwPC9OQ00+PENGT1A+NTEwMjwvQ0ZPUD48dUNvbT5V'
  || 'TjwvdUNvbT48cUNvbT4yLjAwMDA8L3FDb20+PHZVbkNvbT4xMi41MDwvdlVuQ29tPjx2UHJvZD4yNS4wMDwvdlByb2Q+PGluZFJl'
  || 'Z3JhPkE8L2luZFJlZ3JhPjx2RGVzYz4xLjAwPC92RGVzYz48dkl0ZW0+MjQuMDA8L3ZJdGVtPjwvcHJvZD48aW1wb3N0bz48SUNN'
  || 'Uz48SUNNUzAwPjxPcmlnPjA8L09yaWc+PENTVD4wMDwvQ1NUPjxwSUNNUz4xOC4wMDwvcElDTVM+PHZJQ01TPjQuMzI8L3ZJQ01T'
  || 'PjwvSUNNUzAwPjwvSUNNUz48L2ltcG9zdG8+PC9kZXQ+PGRldCBuSXRlbT0iMiI+PHByb2Q+PGNQcm9kPjAwMjwvY1Byb2Q+PHhQ'
  || 'cm9kPkFDVUNBUiAxS0c8L3hQcm9kPjxOQ00+MTcwMTk5MDA8L05DTT48Q0ZPUD41MTAyPC9DRk9QPjx1Q29tPlVOPC91Q29tPjxx'
  || 'Q29tPjEuMDAwMDwvcUNvbT48dlVuQ29tPjQuOTA8L3ZVbkNvbT48dlByb2Q+NC45MDwvdlByb2Q+PGluZFJlZ3JhPkE8L2luZFJl'
  || 'Z3JhPjx2SXRlbT40LjkwPC92SXRlbT48L3Byb2Q+PGltcG9zdG8+PElDTVM+PElDTVMwMD48T3JpZz4wPC9PcmlnPjxDU1Q+MDA8'
  || 'L0NTVD48cElDTVM+Ny4wMDwvcElDTVM+PHZJQ01TPjAuMzQ8L3ZJQ01TPjwvSUNNUzAwPjwvSUNNUz48L2ltcG9zdG8+PC9kZXQ+'
  || 'PHRvdGFsPjxJQ01TVG90Pjx2SUNNUz40LjY2PC92SUNNUz48dlByb2Q+MjkuOTA8L3ZQcm9kPjx2RGVzYz4xLjAwPC92RGVzYz48'
  || 'dlBJUz4wLjAwPC92UElTPjx2Q09GSU5TPjAuMDA8L3ZDT0ZJTlM+PHZQSVNTVD4wLjAwPC92UElTU1Q+PHZDT0ZJTlNTVD4wLjAw'
  || 'PC92Q09GSU5TU1Q+PHZPdXRybz4wLjAwPC92T3V0cm8+PC9JQ01TVG90Pjx2Q0ZlPjI4LjkwPC92Q0ZlPjwvdG90YWw+PHBndG8+'
  || 'PE1QPjxjTVA+MDM8L2NNUD48dk1QPjI4LjkwPC92TVA+PC9NUD48dlRyb2NvPjAuMDA8L3ZUcm9jbz48L3BndG8+PC9pbmZDRmU+'
  || 'PC9DRmU+'
  || '|20261214103000|CFe23261211222333000181599000043210000016578871|28.90||');

INSERT INTO requisicaoIntegrador (Identificador, Cnpj, XmlEnvio, XmlRecebido, Metodo, Componente, DataEnvio, DataRecebimento, Etapa, Status, ID_Parent, Id_json)
SELECT 'status-' || Id_requisicaoIntegrador, Cnpj, '', '<Integrador><Resposta><IdFila>7001</IdFila></Resposta></Integrador>',
       'VerificarStatusValidador', 'VFP-e', datetime('now'), datetime('now'), 2, 4, Id_requisicaoIntegrador, (SELECT MAX(Id_json) FROM json)
FROM requisicaoIntegrador WHERE Id_requisicaoIntegrador = (SELECT MAX(Id_requisicaoIntegrador) FROM requisicaoIntegrador WHERE Etapa = 1);

INSERT INTO dadosPagamentoCartao (Id_requisicaoIntegrador, DataRequisicao, CodigoAutorizacao, InstituicaoFinanceira, CodigoPagamento, Tipo, ChaveAcessoValidador)
SELECT MAX(Id_requisicaoIntegrador), datetime('now'), '123456', 'CIELO', '000123', 'VISA', '25CFE38D-3B92-46C0-91CA-CFF751A82D3D'
FROM requisicaoIntegrador WHERE Etapa = 2;
