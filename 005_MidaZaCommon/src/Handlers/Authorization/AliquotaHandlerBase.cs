/*
 * Fills tax-rate fields on an item's IS and IBS/CBS formula objects from an AliquotaResponse,
 * leaving every lookup to two abstract methods that subclasses implement. EnrichInternalAsync runs
 * the IS step first. Then, when the IBS/CBS formula asks for calculation, it checks a per-CST flag
 * and either fills CBS, state IBS, municipal IBS, regular-regime reduction and reduction groups,
 * or clears the group. FillExpressionsOnItem and HasAnyItemToCalculateInternal both consult the
 * same list of expression fillers, built once in the constructor.
 */
using MidaZa.Common.Handlers.Authorization.FillItemsExpressions;
using MidaZa.Common.Interfaces;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.Cache.Aliquota;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.Config.Aliquota;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.SolucaoFiscal.Taxes;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MidaZa.Common.Handlers.Authorization
{
    public abstract class AliquotaHandlerBase
    {
        /// <summary>
        /// Expression fillers in list order, IS first and then IBS/CBS; FillExpressionsOnItem calls
        /// them in this order.
        /// </summary>
        private readonly List<IFillItemsExpressions> _fillItemsExpressions;

        /// <summary>
        /// Single-value lookup by key; callers treat a default result (null for reference types) as
        /// not found.
        /// </summary>
        protected abstract Task<T> GetAsAsync<T>(AliquotaResponse data, string key);
        /// <summary>
        /// Lookup of one field inside a keyed group; a default T means missing, so for bool an
        /// absent flag reads as false.
        /// </summary>
        protected abstract Task<T> GetHashFieldAsync<T>(AliquotaResponse data, string hashKey, string field);
        private static List<IFillItemsExpressions> InitializeFillItemsExpressions()
        {
            return new List<IFillItemsExpressions>
            {
                new FillItemsExpressionsIs(), new FillItemsExpressionsIbsCbs()
            };
        }
        protected AliquotaHandlerBase()
        {
            _fillItemsExpressions = InitializeFillItemsExpressions();
        }
        /// <summary>
        /// EnrichReducaoAsync must run last because it writes GRed on the GCBS, GIBSUF and GIBSMun
        /// items that the earlier steps create; run first, those items could still be null.
        /// </summary>
        protected async Task EnrichIbsCbsAsync(AliquotaResponse data, ImpostoIbsCbsFormula impostoIbsCbsFormula, string uf, int codigoIbgeMunicipio)
        {
            impostoIbsCbsFormula.GIBSCBS ??= new GrupoIbsCbs();
            await EnrichCbsAsync(data, impostoIbsCbsFormula.GIBSCBS);
            await EnrichIbsUfAsync(data, impostoIbsCbsFormula.GIBSCBS, uf);
            await EnrichIbsMunicipalAsync(data, impostoIbsCbsFormula.GIBSCBS, codigoIbgeMunicipio);
            await EnrichTribRegularAsync(data, impostoIbsCbsFormula.GIBSCBS);
            await EnrichReducaoAsync(data, impostoIbsCbsFormula.Cst, impostoIbsCbsFormula.cClassTrib, impostoIbsCbsFormula.GIBSCBS);
        }
        private async  Task EnrichCbsAsync(AliquotaResponse data, GrupoIbsCbs grupoIbsCbs)
        {
            grupoIbsCbs.GCBS ??= new GrupoIbsCbsItem();
            // The dedicated CBS rate wins, and the 'CBS' field of the reference-rate group is used
            // only when it is null; a found rate of 0 is kept, since ?? replaces only null.
            grupoIbsCbs.GCBS.PCBS = await GetAlicotaAsync(data, "aliquota-cbs") ?? await GetAlicotaAsync(data, "aliquota-referencia", "CBS");
        }
        private async Task EnrichIbsMunicipalAsync(AliquotaResponse data, GrupoIbsCbs grupoIbsCbs, int codigoIBGEMunicipio)
        {
            grupoIbsCbs.GIBSMun ??= new GrupoIbsCbsItem();
            // The IBGE code is looked up as text, so code 1234567 reads field "1234567"; the 'IBS
            // Mun' reference rate is the fallback.
            grupoIbsCbs.GIBSMun.PIBSMun = await GetAlicotaAsync(data, "aliquota-ibs-municipal", codigoIBGEMunicipio.ToString()) ?? await GetAlicotaAsync(data, "aliquota-referencia", "IBS Mun");
        }
        private async Task EnrichIbsUfAsync(AliquotaResponse data, GrupoIbsCbs grupoIbsCbs, string uf)
        {
            grupoIbsCbs.GIBSUF ??= new GrupoIbsCbsItem();
            grupoIbsCbs.GIBSUF.PIBSUF = await GetAlicotaAsync(data, "aliquota-ibs-uf", uf) ?? await GetAlicotaAsync(data, "aliquota-referencia", "IBS UF");
        }
        private async Task EnrichReducaoAsync(AliquotaResponse data, string cst, string? cClassTrib, GrupoIbsCbs gIBSCBS)
        {
            // Without a classification code there is no field to read, so any existing reduction
            // groups stay as they are.
            if (string.IsNullOrWhiteSpace(cClassTrib))
                return;

            // The hash key embeds the CST and the field is the classification code; the
            // null-forgiving operator relies on the check above.
            var reducao = await GetHashFieldAsync<double?>(data, $"codigo-classificacao-tributaria-rt:{cst}", cClassTrib!);
            if(reducao != null)
            {
                // The same reduction goes to all three items, replacing any GRed already there.
                SetReducao(gIBSCBS.GIBSUF, reducao);
                SetReducao(gIBSCBS.GIBSMun, reducao);
                SetReducao(gIBSCBS.GCBS, reducao);
            }
        }
        private static void SetReducao(GrupoIbsCbsItem grupoIbsCbsItem, double? reducao)
        {
            // The fallback to 0 matters only for other callers, since EnrichReducaoAsync passes a
            // non-null value.
            grupoIbsCbsItem.GRed = new GrupoCamposReducaoAliquota
            {
                pRedAliq = reducao ?? 0
            };
        }
        private async Task EnrichTribRegularAsync(AliquotaResponse data, GrupoIbsCbs gIBSCBS)
        {
            // This step never creates the regular-regime group; it needs an existing one with a
            // classification code.
            if (gIBSCBS.GTribRegular == null || string.IsNullOrWhiteSpace(gIBSCBS.GTribRegular.cClassTribReg))
                return;

            var reducao = await GetHashFieldAsync<double?>(data, $"codigo-classificacao-tributaria-rt:{gIBSCBS.GTribRegular.CSTReg}", gIBSCBS.GTribRegular.cClassTribReg);
            // Unlike EnrichReducaoAsync, a missing reduction writes null here, overwriting any
            // earlier value.
            gIBSCBS.GTribRegular!.pRedAliqReg = reducao;
        }
        private async Task<double?> GetAlicotaAsync(AliquotaResponse data, string key, string field)
        {
            var imposto = await GetHashFieldAsync<Imposto>(data, key, field);
            return imposto?.Aliquota;
        }
        private async Task<double?> GetAlicotaAsync(AliquotaResponse data, string key)
        {
            var imposto = await GetAsAsync<Imposto>(data, key);
            return imposto?.Aliquota;
        }
        protected async Task EnrichInternalAsync(AliquotaResponse data, ImpostoSeletivoFormula seletivoFormula, ImpostoIbsCbsFormula ibsCbsFormula, string uf, int codigoIbgeMunicipio)
        {
            await EnrichIsAsync(data, seletivoFormula);
            // A null formula, or one with CalculaIBSCBS false, leaves IBS/CBS untouched.
            if (ibsCbsFormula != null && ibsCbsFormula.CalculaIBSCBS)
            {
                // The flag is keyed by CST; a missing entry gives false, which clears GIBSCBS
                // below.
                var obrigatoriedade = await GetHashFieldAsync<bool>(data, "obrigatoriedade-gIBSCBS", ibsCbsFormula.Cst);
                if (obrigatoriedade)
                    await EnrichIbsCbsAsync(data, ibsCbsFormula, uf, codigoIbgeMunicipio);
                else
                    ibsCbsFormula.GIBSCBS = null;
            }
        }

        protected async Task EnrichIsAsync(AliquotaResponse data, ImpostoSeletivoFormula impostoSeletivoFormula)
        {
            if (impostoSeletivoFormula == null || !impostoSeletivoFormula.CalculaIS)
                return;
            var aliquotaIs = await GetAlicotaAsync(data, "aliquota-is");
            // A missing rate leaves pIS as it was instead of writing null.
            if (aliquotaIs.HasValue)
                impostoSeletivoFormula.pIS = aliquotaIs;
        }
        protected void FillExpressionsOnItem(AliquotaResponse data, IItemNFCe item)
        {
            // Skips the formula lookup entirely when no filler applies to this item.
            var hasToFill = _fillItemsExpressions.Any(x => x.CanCalculate(item));

            if (!hasToFill) return;

            // Fillers read the 'formulas:default' entry; without it the item is left unchanged,
            // Expressions included.
            var model = data?.ParametrosCalculoTributario?.FirstOrDefault(x => x.Key == "formulas:default");
            if (model == null)
                return;

            // Ensures Expressions exists before any filler runs.
            if (item.Expressions == null)
                item.Expressions = new List<TaxCalculationExpression>();

            // Every filler in the list is called, not only those whose CanCalculate returned true.
            foreach (var fillItemsExpressionsCBSIBS in _fillItemsExpressions)
            {
                fillItemsExpressionsCBSIBS.FillExpressions(model, item);
            }
        }
        protected bool HasAnyItemToCalculateInternal(ICollection<IItemNFCe> items)
        {
            // True when any filler accepts any item; an empty collection gives false.
            var hasToCalculate = _fillItemsExpressions.Any(x =>  items.Any(item => x.CanCalculate(item)));
            if (!hasToCalculate) return false;

            else return true;
        }
        /// <summary>
        /// Issuer-level gate that is just the Utiliza_NT_2025_002 flag.
        /// </summary>
        protected bool HasAnyItemToCalculateInternal(DadosEmissor dadosEmissor)
        {
            return dadosEmissor.Utiliza_NT_2025_002;
        }
    }
}
