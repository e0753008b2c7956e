/*
 * Keeps the Status_Sefaz table in step with a supplied StatusSefaz list. Each incoming code is
 * inserted or updated by cStat. Afterwards, entries are built from the CodigosErro enum through
 * Erros, each with per-code indicator letters, and are also inserted or updated. Any exception is
 * logged with the method name and rethrown.
 */
using Client.BLL.Common;
using Client.BLL.Interfaces;
using Client.BMD;
using Client.BMD.Context;
using Client.Common.External.Model;
using Client.Common.Interfaces;
using Client.Common.Models;
using Client.DAL;
using System;
using System.Collections.Generic;

namespace Client.BLL
{
    public class StatusSefazBll : IStatusSefazBll
    {
        private readonly StatusSefazDal _dalStatus;

        public StatusSefazBll(ClientCoreDBContext db)
        {
            _dalStatus = new StatusSefazDal(db);
        }

        public void AtualizaStatus_Sefaz(Status_Sefaz statussefaz)
        {
            _dalStatus.Update(statussefaz);
        }

        public void DownloadStatusSefaz(IList<StatusSefaz> statusSefazList, ILoggerAdapter logger)
        {
            try
            {
                // A null or empty list returns early, so the CodigosErro entries are not refreshed
                // either.
                if (statusSefazList == null)
                    return;

                if (statusSefazList.Count == 0)
                    return;

                foreach (StatusSefaz item in statusSefazList)
                {
                    // An unknown cStat is inserted. A known one is loaded and has its description
                    // and three indicators overwritten, while its code stays as it is.
                    var statusSefaz = GetStatusSefaz(item.cStat);
                    if (statusSefaz == null)
                    {
                        statusSefaz = new Status_Sefaz
                        {
                            cod_status_sefaz = item.cStat,
                            descr_status_sefaz = item.Descricao,
                            autorizacao = item.Indicador_Autorizacao,
                            canc_inut = item.Indicador_Canc_Inut,
                            consulta = item.Indicador_Consulta
                        };

                        SalvarStatusSefaz(statusSefaz);
                    }
                    else
                    {
                        statusSefaz.descr_status_sefaz = item.Descricao;
                        statusSefaz.autorizacao = item.Indicador_Autorizacao;
                        statusSefaz.canc_inut = item.Indicador_Canc_Inut;
                        statusSefaz.consulta = item.Indicador_Consulta;
                        AtualizaStatus_Sefaz(statusSefaz);
                    }
                }

                #region Atualizacao dos codigos de erro

                var erros = new Erros();
                Status_Sefaz statusSefaz_Erro = null;
                // Walks every CodigosErro value but skips NotFound and any value whose underlying
                // number is 100 or more.
                foreach (CodigosErro item in Enum.GetValues(typeof(CodigosErro)))
                {
                    if (item != CodigosErro.NotFound && item.GetHashCode() < 100)
                    {
                        // All three indicators start as R, and the checks below override them for
                        // specific codes.
                        statusSefaz_Erro = new Status_Sefaz()
                        {
                            cod_status_sefaz = erros.RetornaCodErro(item),
                            descr_status_sefaz = erros.RetornaDescErro(item),
                            autorizacao = "R",
                            canc_inut = "R",
                            consulta = "R"
                        };

                        // A code whose description from Erros is blank is neither inserted nor
                        // updated.
                        if (!string.IsNullOrWhiteSpace(statusSefaz_Erro.descr_status_sefaz))
                        {
                            // Each check tests a different enum value, so at most one override
                            // applies. The network-type codes set EC on all three indicators, and
                            // LocalError sets A on all three.
                            if (item == CodigosErro.NoBilling
                                || item == CodigosErro.ConnectionTimeOut
                                || item == CodigosErro.UnavailableService
                                || item == CodigosErro.NetworkFailures)
                            {
                                statusSefaz_Erro.autorizacao = "EC";
                                statusSefaz_Erro.canc_inut = "EC";
                                statusSefaz_Erro.consulta = "EC";
                            }
                            if (item == CodigosErro.LocalError)
                            {
                                statusSefaz_Erro.autorizacao = "A";
                                statusSefaz_Erro.canc_inut = "A";
                                statusSefaz_Erro.consulta = "A";
                            }
                            // Only autorizacao becomes PC, so canc_inut and consulta stay R for
                            // these two codes.
                            if (item == CodigosErro.UnavailableServiceProcessing
                                || item == CodigosErro.UnavailableServiceAccepting)
                            {
                                statusSefaz_Erro.autorizacao = "PC";
                            }

                            if (GetStatusSefaz(statusSefaz_Erro.cod_status_sefaz) == null)
                                SalvarStatusSefaz(statusSefaz_Erro);
                            else
                                AtualizaStatus_Sefaz(statusSefaz_Erro);
                        }
                    }
                }
                #endregion
            }
            catch(Exception ex)
            {
                logger.LogAsError(ex, "Erro inesperado", nameof(DownloadStatusSefaz));
                // A bare throw rethrows the original exception with its stack trace after logging.
                throw;
            }
        }

        public IList<Status_Sefaz> GetAll()
        {
            return _dalStatus.GetAll();
        }

        public Status_Sefaz GetStatusSefaz(string cod_status_sefaz)
        {
            return _dalStatus.GetStatusSefaz(cod_status_sefaz);
        }

        public void SalvarStatusSefaz(Status_Sefaz statussefaz)
        {
            _dalStatus.Save(statussefaz);
        }
    }
}
