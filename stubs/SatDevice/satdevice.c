/*
 * Stand-in for the SAT fiscal device and its maker's native library (libsat.so), which the
 * client's SatDeviceDriver loads from Libs/SAT/<Fabricante>_<Modelo>/ and whose 16 exports it
 * calls. The device can't be had here; this library plays a development SAT (homologation,
 * tpAmb 2) that keeps its memory in two files beside the library: memoria.txt (activation,
 * activation code, lock, AC link, network, numbering, and the issuer's name and address as SEFAZ
 * registers them - blank unless written there) and sessoes.txt (each answer by session, which is
 * also the device's log). A new device (no memoria.txt) must be activated first.
 *
 * Each export answers in the pipe-separated layout the client parses:
 *   session|EEEEE|message|cod|messageSEFAZ[|fields of the command]
 * and sale, cancellation and their queries put CCCC after EEEEE. EnviarDadosVenda checks the sale
 * data and turns it into the CF-e (access key, nCFe, dEmi, hEmi, item values, totals, change)
 * returned in base64; CancelarUltimaVenda cancels the last sale; a wrong activation code gets the
 * command's xx001 refusal. The AC link is checked once a signature has been associated.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define SERIE "900004019"
#define VERSAO "0.07"

typedef struct { char *p; size_t n, cap; } Texto;

static void soma(Texto *t, const char *fmt, ...)
{
    va_list a;
    va_start(a, fmt);
    int k = vsnprintf(NULL, 0, fmt, a);
    va_end(a);
    if (t->n + k + 1 > t->cap) {
        t->cap = (t->n + k + 1) * 2;
        t->p = realloc(t->p, t->cap);
    }
    va_start(a, fmt);
    vsnprintf(t->p + t->n, k + 1, fmt, a);
    va_end(a);
    t->n += k;
}

/* ---- memory of the device ---- */

static struct {
    int ativado, bloqueado, uf, versaoSB;
    long ncfe;
    char codigo[40], cnpj[16], ativacao[16], vinculo[32], assinatura[1024], certificado[16];
    char tipoLan[16], ip[40], mascara[40], gw[40], dns1[40], dns2[40];
    char xNome[64], xFant[64], xLgr[64], nro[16], xCpl[64], xBairro[64], xMun[64], CEP[16];
} m;

#define S(c) { #c, m.c, sizeof m.c, NULL, NULL }
#define I(c) { #c, NULL, 0, &m.c, NULL }
static const struct { const char *nome; char *s; size_t n; int *i; long *l; } campos[] = {
    I(ativado), I(bloqueado), I(uf), I(versaoSB), { "ncfe", NULL, 0, NULL, &m.ncfe }, S(codigo), S(cnpj),
    S(ativacao), S(vinculo), S(assinatura), S(certificado), S(tipoLan), S(ip), S(mascara), S(gw), S(dns1), S(dns2),
    S(xNome), S(xFant), S(xLgr), S(nro), S(xCpl), S(xBairro), S(xMun), S(CEP)
};
#define NCAMPOS (sizeof campos / sizeof campos[0])

static const char *arquivo(const char *nome)
{
    static char caminho[4096];
    Dl_info info;
    dladdr((void *)arquivo, &info);
    snprintf(caminho, sizeof caminho, "%s", info.dli_fname);
    char *barra = strrchr(caminho, '/');
    char *fim = barra ? barra + 1 : caminho;
    snprintf(fim, sizeof caminho - (fim - caminho), "%s", nome);
    return caminho;
}

static void le(void)
{
    memset(&m, 0, sizeof m);
    m.versaoSB = 10000;
    strcpy(m.tipoLan, "DHCP");
    FILE *f = fopen(arquivo("memoria.txt"), "r");
    char linha[2048];
    while (f && fgets(linha, sizeof linha, f)) {
        char *igual = strchr(linha, '=');
        if (!igual) continue;
        *igual = 0;
        linha[strcspn(igual + 1, "\n") + (igual + 1 - linha)] = 0;
        for (size_t i = 0; i < NCAMPOS; i++) {
            if (strcmp(campos[i].nome, linha)) continue;
            if (campos[i].s) snprintf(campos[i].s, campos[i].n, "%s", igual + 1);
            else if (campos[i].i) *campos[i].i = atoi(igual + 1);
            else *campos[i].l = atol(igual + 1);
        }
    }
    if (f) fclose(f);
}

static void grava(void)
{
    FILE *f = fopen(arquivo("memoria.txt"), "w");
    if (!f) return;
    for (size_t i = 0; i < NCAMPOS; i++) {
        if (campos[i].s) fprintf(f, "%s=%s\n", campos[i].nome, campos[i].s);
        else if (campos[i].i) fprintf(f, "%s=%d\n", campos[i].nome, *campos[i].i);
        else fprintf(f, "%s=%ld\n", campos[i].nome, *campos[i].l);
    }
    fclose(f);
}

static void agora(char ts[15])
{
    time_t t = time(NULL);
    strftime(ts, 15, "%Y%m%d%H%M%S", localtime(&t));
}

/* ---- answers and the session log ---- */

static char *resposta;

/* Keeps the answer of the session in the log and hands it to the caller, who reads it before
 * the next call. */
static const char *responde(int sessao, const char *comando, Texto *t)
{
    char ts[15];
    agora(ts);
    FILE *f = fopen(arquivo("sessoes.txt"), "a");
    if (f) {
        fprintf(f, "%06d\t%s\t%s\t%s\n", sessao, ts, comando, t->p);
        fclose(f);
    }
    free(resposta);
    resposta = t->p;
    return resposta;
}

static const char *simples(int sessao, const char *comando, const char *eeeee, const char *mensagem)
{
    Texto t = { 0 };
    soma(&t, "%06d|%s|%s|||", sessao, eeeee, mensagem);
    return responde(sessao, comando, &t);
}

static const char *fiscal(int sessao, const char *comando, const char *eeeee, const char *cccc, const char *mensagem)
{
    Texto t = { 0 };
    soma(&t, "%06d|%s|%s|%s|||", sessao, eeeee, cccc, mensagem);
    return responde(sessao, comando, &t);
}

/* The code checks of a command family ff: not activated (when the family has that answer) and
 * wrong activation code; NULL when the command may run. */
static const char *recusa(int sessao, const char *comando, int ff, int comCCCC, const char *codigo)
{
    char eeeee[6];
    const char *mensagem = "Código de ativação inválido.";
    snprintf(eeeee, sizeof eeeee, "%02d001", ff);
    if (!m.ativado && (ff == 6 || ff == 9 || ff == 11)) {
        snprintf(eeeee, sizeof eeeee, "%02d002", ff);
        mensagem = "SAT ainda não ativado.";
    } else if (m.ativado && codigo && !strcmp(codigo, m.codigo)) {
        return NULL;
    }
    return comCCCC ? fiscal(sessao, comando, eeeee, "0000", mensagem) : simples(sessao, comando, eeeee, mensagem);
}

/* The answer kept for a session; a session < 0 asks for the last sale or cancellation, and
 * sucesso for one the device made. primeira, when given, gets the first one found. */
static char *guardada(int sessao, int sucesso, char comando[32], char **primeira)
{
    FILE *f = fopen(arquivo("sessoes.txt"), "r");
    char *linha = NULL, *achada = NULL;
    size_t n = 0;
    while (f && getline(&linha, &n, f) > 0) {
        char com[32], *resp = strchr(strchr(linha, '\t') + 1, '\t') + 1;
        sscanf(resp, "%31[^\t]", com);
        resp = strchr(resp, '\t') + 1;
        resp[strcspn(resp, "\n")] = 0;
        int venda = !strcmp(com, "EnviarDadosVenda"), canc = !strcmp(com, "CancelarUltimaVenda");
        if (sessao >= 0 ? atoi(linha) != sessao || !strcmp(com, "ConsultarNumeroSessao")
                        : !(venda || canc) || (sucesso && strncmp(strchr(resp, '|') + 1, venda ? "06000" : "07000", 5)))
            continue;
        free(achada);
        achada = strdup(resp);
        strcpy(comando, com);
        if (primeira && !*primeira) *primeira = strdup(resp);
    }
    free(linha);
    if (f) fclose(f);
    return achada;
}

/* Field i of a pipe-separated answer. */
static void campo(const char *resp, int i, char *dest, size_t n)
{
    for (; resp && i > 0; i--) resp = (resp = strchr(resp, '|')) ? resp + 1 : NULL;
    snprintf(dest, n, "%.*s", resp ? (int)strcspn(resp, "|") : 0, resp ? resp : "");
}

/* ---- reading the XML as text ---- */

/* The element <nome ...>...</nome> found in xml: its start and the end past its closing tag; an
 * empty element <nome/> ends at its own tag. */
static const char *elemento(const char *xml, const char *nome, const char **fim)
{
    size_t k = strlen(nome);
    for (const char *p = xml ? strchr(xml, '<') : NULL; p; p = strchr(p + 1, '<')) {
        if (strncmp(p + 1, nome, k) || !strchr(" />", p[k + 1])) continue;
        const char *gt = strchr(p, '>');
        if (!gt) return NULL;
        if (gt[-1] == '/') { *fim = gt + 1; return p; }
        char fecha[64];
        snprintf(fecha, sizeof fecha, "</%s>", nome);
        const char *f = strstr(gt, fecha);
        if (!f) return NULL;
        *fim = f + strlen(fecha);
        return p;
    }
    return NULL;
}

static char *copia(const char *ini, const char *fim)
{
    char *s = malloc(fim - ini + 1);
    memcpy(s, ini, fim - ini);
    s[fim - ini] = 0;
    return s;
}

/* The whole element, or NULL. */
static char *grupo(const char *xml, const char *nome)
{
    const char *fim, *ini = elemento(xml, nome, &fim);
    return ini ? copia(ini, fim) : NULL;
}

/* The text of the element, "" when it is absent or empty. */
static void tag(const char *xml, const char *nome, char *dest, size_t n)
{
    const char *fim, *ini = elemento(xml, nome, &fim);
    const char *gt = ini ? strchr(ini, '>') : NULL;
    *dest = 0;
    if (gt && gt[-1] != '/') snprintf(dest, n, "%.*s", (int)(fim - gt - 4 - strlen(nome)), gt + 1);
}

static double valor(const char *xml, const char *nome)
{
    char v[64];
    tag(xml, nome, v, sizeof v);
    return strtod(v, NULL);
}

static void atributo(const char *xml, const char *nome, char *dest, size_t n)
{
    char busca[64];
    snprintf(busca, sizeof busca, " %s=\"", nome);
    const char *p = xml ? strstr(xml, busca) : NULL;
    *dest = 0;
    if (p) snprintf(dest, n, "%.*s", (int)strcspn(p + strlen(busca), "\""), p + strlen(busca));
}

static int digitos(const char *s, size_t n)
{
    if (strlen(s) != n) return 0;
    for (; *s; s++) if (!isdigit((unsigned char)*s)) return 0;
    return 1;
}

/* ---- base64 ---- */

static const char b64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

static void codifica(Texto *t, const unsigned char *s, size_t n)
{
    for (size_t i = 0; i < n; i += 3) {
        unsigned v = s[i] << 16 | (i + 1 < n ? s[i + 1] << 8 : 0) | (i + 2 < n ? s[i + 2] : 0);
        soma(t, "%c%c%c%c", b64[v >> 18], b64[v >> 12 & 63], i + 1 < n ? b64[v >> 6 & 63] : '=', i + 2 < n ? b64[v & 63] : '=');
    }
}

static char *decodifica(const char *s)
{
    char *d = malloc(strlen(s) + 1), *p = d;
    unsigned v = 0;
    int bits = 0;
    for (; *s && *s != '|'; s++) {
        const char *c = strchr(b64, *s);
        if (!c || *s == '=') continue;
        v = v << 6 | (unsigned)(c - b64);
        if ((bits += 6) >= 8) *p++ = (char)(v >> (bits -= 8));
    }
    *p = 0;
    return d;
}

/* ---- the CF-e ---- */

/* Access key: cUF, AAMM, CNPJ, model 59, serial, number, random code and check digit (mod 11). */
static void gera_chave(char dest[64], const char *ts, long numero)
{
    srand((unsigned)time(NULL) ^ (unsigned)numero);
    snprintf(dest, 64, "%02d%.4s%s59%s%06ld%06ld", m.uf, ts + 2, m.cnpj, SERIE, numero % 1000000, (long)(rand() % 1000000));
    int soma11 = 0, peso = 2;
    for (int i = 42; i >= 0; i--, peso = peso == 9 ? 2 : peso + 1) soma11 += (dest[i] - '0') * peso;
    int dv = 11 - soma11 % 11;
    dest[43] = (char)('0' + (dv >= 10 ? 0 : dv));
    dest[44] = 0;
}

/* The device's signature of the QR code text: a digest of it, in base64. */
static void assina(Texto *t, const char *texto)
{
    unsigned char d[32];
    unsigned long long h = 1469598103934665603ULL;
    for (int i = 0; i < 32; i++) {
        for (const char *c = texto; *c; c++) h = (h ^ (unsigned char)*c ^ i) * 1099511628211ULL;
        d[i] = (unsigned char)(h >> 29);
    }
    codifica(t, d, sizeof d);
}

static void ide(Texto *t, const char *dados, const char *chv, const char *ts, const char *qr)
{
    char sh[32], sign[1024], caixa[16];
    tag(dados, "CNPJ", sh, sizeof sh);
    tag(dados, "signAC", sign, sizeof sign);
    tag(dados, "numeroCaixa", caixa, sizeof caixa);
    soma(t, "<ide><cUF>%02d</cUF><cNF>%.6s</cNF><mod>59</mod><nserieSAT>%s</nserieSAT><nCFe>%.6s</nCFe>"
            "<dEmi>%.8s</dEmi><hEmi>%.6s</hEmi><cDV>%c</cDV><tpAmb>2</tpAmb><CNPJ>%s</CNPJ><signAC>%s</signAC>"
            "<assinaturaQRCODE>%s</assinaturaQRCODE><numeroCaixa>%s</numeroCaixa></ide>",
         m.uf, chv + 37, SERIE, chv + 31, ts, ts + 8, chv[43], sh, sign, qr, caixa);
}

typedef struct { char chave[64], ts[15], total[24], doc[16]; Texto cfe, qr; } Cupom;

/* The CF-e of the sale data, numbered numero; NULL, or the rejection code (CCCC) of the data. */
static const char *venda(const char *dados, long numero, Cupom *c)
{
    char versao[16], emitCnpj[32], ie[32], sh[32], regra[8];
    atributo(dados, "versaoDadosEnt", versao, sizeof versao);
    char *ideIn = grupo(dados, "ide"), *emit = grupo(dados, "emit"), *dest = grupo(dados, "dest");
    tag(ideIn, "CNPJ", sh, sizeof sh);
    tag(emit, "CNPJ", emitCnpj, sizeof emitCnpj);
    tag(emit, "IE", ie, sizeof ie);
    free(ideIn);
    const char *rejeicao = !*versao ? "1004" : !digitos(sh, 14) ? "1224" : strcmp(emitCnpj, m.cnpj) ? "1203" : !*ie ? "1229" : NULL;

    /* items: vProd = qCom x vUnCom, vItem = vProd - vDesc + vOutro, vICMS at the item's rate */
    Texto dets = { 0 };
    double vProd = 0, vDesc = 0, vOutro = 0, vICMS = 0, vItens = 0, vMP = 0;
    int itens = 0;
    const char *fim, *p = dados;
    for (const char *d; !rejeicao && (d = elemento(p, "det", &fim)); p = fim) {
        char *det = copia(d, fim);
        double q = valor(det, "qCom"), u = valor(det, "vUnCom"), pr = (long long)(q * u * 100 + 0.5) / 100.0;
        double item = pr - valor(det, "vDesc") + valor(det, "vOutro"), icms = (long long)(item * valor(det, "pICMS") + 0.5) / 100.0;
        tag(det, "indRegra", regra, sizeof regra);
        char *a = strstr(det, "</vUnCom>"), *b = strstr(det, "<obsFiscoDet"), *e = strstr(det, "</pICMS>");
        b = b ? b : strstr(det, "</prod>");
        rejeicao = q <= 0 ? "1464" : u <= 0 || !a || !b ? "1465" : strcmp(regra, "A") && strcmp(regra, "T") ? "1467" : NULL;
        if (!rejeicao) {
            a += 9;
            soma(&dets, "%.*s<vProd>%.2f</vProd>%.*s<vItem>%.2f</vItem>", (int)(a - det), det, pr, (int)(b - a), a, item);
            if (e) soma(&dets, "%.*s<vICMS>%.2f</vICMS>%s", (int)(e + 8 - b), b, icms, e + 8);
            else soma(&dets, "%s", b);
        }
        vProd += pr, vDesc += valor(det, "vDesc"), vOutro += valor(det, "vOutro"), vICMS += icms, vItens += item, itens++;
        free(det);
    }
    char *total = grupo(dados, "total"), *pgto = grupo(dados, "pgto"), *adic = grupo(dados, "infAdic");
    double vCFe = vItens - valor(total, "vDescSubtot") + valor(total, "vAcresSubtot");
    char *descAcr = grupo(total, "DescAcrEntr"), *lei = grupo(total, "vCFeLei12741");
    Texto mps = { 0 };
    for (p = pgto; p && (p = elemento(p, "MP", &fim)); p = fim) {
        char *mp = copia(p, fim), cmp[8];
        tag(mp, "cMP", cmp, sizeof cmp);
        rejeicao = rejeicao ? rejeicao : !*cmp ? "1527" : valor(mp, "vMP") <= 0 ? "1528" : NULL;
        vMP += valor(mp, "vMP");
        soma(&mps, "%s", mp);
        free(mp);
    }
    rejeicao = rejeicao ? rejeicao : !itens ? "1019" : !mps.n ? "1527" : vMP + 0.005 < vCFe ? "1408" : NULL;

    if (!rejeicao) {
        agora(c->ts);
        gera_chave(c->chave, c->ts, numero);
        snprintf(c->total, sizeof c->total, "%.2f", vCFe);
        char doc[16];
        tag(dest, "CPF", doc, sizeof doc);
        if (!*doc) tag(dest, "CNPJ", doc, sizeof doc);
        snprintf(c->doc, sizeof c->doc, "%s", doc);
        Texto qr = { 0 };
        soma(&qr, "%s|%s|%s|%s|", c->chave, c->ts, c->total, doc);
        assina(&c->qr, qr.p);
        free(qr.p);
        /* the issuer as registered with SEFAZ (name and address held by the device), then the
         * groups of the sale data */
        Texto registro = { 0 };
        soma(&registro, "<emit><CNPJ>%s</CNPJ><xNome>%s</xNome><xFant>%s</xFant><enderEmit><xLgr>%s</xLgr><nro>%s</nro>"
                        "<xCpl>%s</xCpl><xBairro>%s</xBairro><xMun>%s</xMun><CEP>%s</CEP></enderEmit>%s",
             m.cnpj, m.xNome, m.xFant, m.xLgr, m.nro, m.xCpl, m.xBairro, m.xMun, m.CEP, strstr(emit, "</CNPJ>") + 7);
        soma(&c->cfe, "<CFe><infCFe Id=\"CFe%s\" versao=\"" VERSAO "\" versaoDadosEnt=\"%s\" versaoSB=\"%06d\">", c->chave, versao, m.versaoSB);
        ide(&c->cfe, dados, c->chave, c->ts, c->qr.p);
        soma(&c->cfe, "%s%s%s<total><ICMSTot><vICMS>%.2f</vICMS><vProd>%.2f</vProd><vDesc>%.2f</vDesc><vPIS>0.00</vPIS>"
                      "<vCOFINS>0.00</vCOFINS><vPISST>0.00</vPISST><vCOFINSST>0.00</vCOFINSST><vOutro>%.2f</vOutro></ICMSTot>"
                      "<vCFe>%.2f</vCFe>%s%s</total><pgto>%s<vTroco>%.2f</vTroco></pgto>%s</infCFe></CFe>",
             registro.p, dest ? dest : "<dest/>", dets.p, vICMS, vProd, vDesc, vOutro, vCFe, descAcr ? descAcr : "", lei ? lei : "",
             mps.p, vMP - vCFe, adic ? adic : "");
        free(registro.p);
    }
    free(emit), free(dest), free(dets.p), free(total), free(pgto), free(adic), free(descAcr), free(lei), free(mps.p);
    return rejeicao;
}

static const char *emitido(int sessao, const char *comando, const char *eeeee, const char *mensagem, Cupom *c)
{
    Texto t = { 0 };
    soma(&t, "%06d|%s|0000|%s|||", sessao, eeeee, mensagem);
    codifica(&t, (unsigned char *)c->cfe.p, c->cfe.n);
    soma(&t, "|%s|CFe%s|%s|%s|%s", c->ts, c->chave, c->total, c->doc, c->qr.p);
    free(c->cfe.p), free(c->qr.p);
    return responde(sessao, comando, &t);
}

/* ---- exports ---- */

const char *ConsultarSAT(int numeroSessao)
{
    le();
    return simples(numeroSessao, "ConsultarSAT", "08000", "SAT em operação.");
}

const char *AtivarSAT(int numeroSessao, int subComando, const char *codigoDeAtivacao, const char *CNPJ, int cUF)
{
    const char *c = "AtivarSAT";
    le();
    if (subComando < 1 || subComando > 3) return simples(numeroSessao, c, "04099", "Subcomando de ativação inválido.");
    if (m.ativado && subComando != 3) return simples(numeroSessao, c, "04003", "SAT já ativado");
    if (!CNPJ || !digitos(CNPJ, 14)) return simples(numeroSessao, c, "04002", "SEFAZ não reconhece este SAT (CNPJ inválido)");
    if (cUF < 11 || cUF > 53) return simples(numeroSessao, c, "04099", "Código da UF não confere com a Tabela do IBGE");
    if (!codigoDeAtivacao || strlen(codigoDeAtivacao) < 8 || strlen(codigoDeAtivacao) >= sizeof m.codigo)
        return simples(numeroSessao, c, "04099", "Código de ativação fora do padrão (8 a 32 caracteres).");
    m.ativado = 1, m.uf = cUF;
    snprintf(m.codigo, sizeof m.codigo, "%s", codigoDeAtivacao);
    snprintf(m.cnpj, sizeof m.cnpj, "%s", CNPJ);
    agora(m.ativacao);
    grava();
    if (subComando == 1) return simples(numeroSessao, c, "04000", "Ativado corretamente");
    Texto t = { 0 }, sujeito = { 0 };
    soma(&sujeito, "CN=%s,O=%s,ST=%02d", SERIE, CNPJ, cUF);
    soma(&t, "%06d|04006|CSR ICP-BRASIL criado com sucesso|||", numeroSessao);
    codifica(&t, (unsigned char *)sujeito.p, sujeito.n);
    free(sujeito.p);
    return responde(numeroSessao, c, &t);
}

const char *ComunicarCertificadoICPBRASIL(int numeroSessao, const char *codigoAtivacao, const char *certificado)
{
    const char *c = "ComunicarCertificadoICPBRASIL", *r;
    le();
    if ((r = recusa(numeroSessao, c, 5, 0, codigoAtivacao))) return r;
    size_t k = certificado ? strspn(certificado, b64) : 0;
    if (!k || strspn(certificado + k, "=\r\n -BEGINCRTFA") != strlen(certificado + k))
        return simples(numeroSessao, c, "05003", "Certificado Inválido");
    agora(m.certificado);
    grava();
    return simples(numeroSessao, c, "05000", "Certificado transmitido com Sucesso");
}

const char *EnviarDadosVenda(int numeroSessao, const char *codigoDeAtivacao, const char *dadosVenda)
{
    const char *c = "EnviarDadosVenda", *r;
    char sh[32], cnpj[32], sign[1024], vinculo[64];
    le();
    if ((r = recusa(numeroSessao, c, 6, 1, codigoDeAtivacao))) return r;
    if (m.bloqueado) return fiscal(numeroSessao, c, "06006", "0000", "SAT bloqueado pelo contribuinte");
    char *ideIn = grupo(dadosVenda, "ide"), *emit = grupo(dadosVenda, "emit");
    tag(ideIn, "CNPJ", sh, sizeof sh);
    tag(ideIn, "signAC", sign, sizeof sign);
    tag(emit, "CNPJ", cnpj, sizeof cnpj);
    free(ideIn), free(emit);
    snprintf(vinculo, sizeof vinculo, "%s%s", sh, cnpj);
    if (*m.vinculo && (strcmp(vinculo, m.vinculo) || strcmp(sign, m.assinatura)))
        return fiscal(numeroSessao, c, "06004", "0000", "Vinculação do AC não confere");
    Cupom cupom = { 0 };
    if ((r = venda(dadosVenda, m.ncfe + 1, &cupom))) return fiscal(numeroSessao, c, "06010", r, "Erro de validação do conteúdo.");
    m.ncfe++;
    grava();
    return emitido(numeroSessao, c, "06000", "Emitido com sucesso + conteúdo notas.", &cupom);
}

const char *CancelarUltimaVenda(int numeroSessao, const char *codigoAtivacao, const char *chave, const char *dadosCancelamento)
{
    const char *c = "CancelarUltimaVenda", *r;
    char com[32] = "", chCanc[64], id[64], data[16], hora[16], docVenda[16], docCanc[16];
    le();
    if ((r = recusa(numeroSessao, c, 7, 1, codigoAtivacao))) return r;
    if (m.bloqueado) return fiscal(numeroSessao, c, "07003", "0000", "SAT bloqueado pelo contribuinte");
    if (!chave || strncmp(chave, "CFe", 3) || !digitos(chave + 3, 44))
        return fiscal(numeroSessao, c, "07007", "1270", "Erro de validação do conteúdo");

    /* the last sale or cancellation the device made, and the CF-e it returned */
    char *ultima = guardada(-1, 1, com, NULL), *cfe = NULL;
    if (ultima) {
        const char *campo = ultima;
        for (int i = 0; i < 6; i++) campo = strchr(campo, '|') + 1;
        cfe = decodifica(campo);
    }
    atributo(cfe, strcmp(com, "CancelarUltimaVenda") ? "Id" : "chCanc", id, sizeof id);
    free(ultima);
    if (!cfe || strcmp(id, chave) || !strcmp(com, "CancelarUltimaVenda")) {
        r = cfe && !strcmp(id, chave) ? "1218" : "1412";
        free(cfe);
        return fiscal(numeroSessao, c, "07002", r, "Cupom inválido");
    }
    char *ideVenda = grupo(cfe, "ide"), *emit = grupo(cfe, "emit"), *dest = grupo(cfe, "dest"), *destCanc = grupo(dadosCancelamento, "dest");
    tag(ideVenda, "dEmi", data, sizeof data);
    tag(ideVenda, "hEmi", hora, sizeof hora);
    tag(dest, "CPF", docVenda, sizeof docVenda);
    if (!*docVenda) tag(dest, "CNPJ", docVenda, sizeof docVenda);
    tag(destCanc, "CPF", docCanc, sizeof docCanc);
    if (!*docCanc) tag(destCanc, "CNPJ", docCanc, sizeof docCanc);
    atributo(dadosCancelamento, "chCanc", chCanc, sizeof chCanc);

    Cupom cupom = { 0 };
    struct tm quando = { 0 };
    sscanf(data, "%4d%2d%2d", &quando.tm_year, &quando.tm_mon, &quando.tm_mday);
    sscanf(hora, "%2d%2d%2d", &quando.tm_hour, &quando.tm_min, &quando.tm_sec);
    quando.tm_year -= 1900, quando.tm_mon -= 1, quando.tm_isdst = -1;
    r = strcmp(chCanc, chave) ? "1270" : difftime(time(NULL), mktime(&quando)) > 30 * 60 ? "1210"
      : *docCanc && strcmp(docCanc, docVenda) ? (strlen(docCanc) == 11 ? "1233" : "1232") : NULL;
    if (!r) {
        agora(cupom.ts);
        gera_chave(cupom.chave, cupom.ts, m.ncfe + 1);
        snprintf(cupom.total, sizeof cupom.total, "%.2f", valor(cfe, "vCFe"));
        snprintf(cupom.doc, sizeof cupom.doc, "%s", docVenda);
        Texto qr = { 0 };
        soma(&qr, "%s|%s|%s|%s|", cupom.chave, cupom.ts, cupom.total, docVenda);
        assina(&cupom.qr, qr.p);
        free(qr.p);
        char *adic = grupo(dadosCancelamento, "infAdic");
        soma(&cupom.cfe, "<CFeCanc><infCFe Id=\"CFe%s\" chCanc=\"%s\" versao=\"" VERSAO "\"><dEmi>%s</dEmi><hEmi>%s</hEmi>",
             cupom.chave, chave, data, hora);
        ide(&cupom.cfe, dadosCancelamento, cupom.chave, cupom.ts, cupom.qr.p);
        soma(&cupom.cfe, "%s%s<total><vCFe>%s</vCFe></total>%s</infCFe></CFeCanc>", emit, dest ? dest : "<dest/>", cupom.total,
             adic ? adic : "");
        free(adic);
    }
    free(cfe), free(ideVenda), free(emit), free(dest), free(destCanc);
    if (r) return fiscal(numeroSessao, c, "07007", r, "Erro de validação do conteúdo");
    m.ncfe++;
    grava();
    return emitido(numeroSessao, c, "07000", "Cupom cancelado com sucesso + conteúdo CF-e-SAT cancelado.", &cupom);
}

const char *ConsultarStatusOperacional(int numeroSessao, const char *codigoAtivacao)
{
    const char *c = "ConsultarStatusOperacional", *r;
    char com[32], ultimoCFe[64] = "", dhCFe[16] = "", inicial[64] = "", vencimento[16] = "", ts[15];
    le();
    if ((r = recusa(numeroSessao, c, 10, 0, codigoAtivacao))) return r;
    char *primeira = NULL, *ultima = guardada(-1, 1, com, &primeira);
    campo(ultima, 8, ultimoCFe, sizeof ultimoCFe);
    campo(ultima, 7, dhCFe, sizeof dhCFe);
    campo(primeira, 8, inicial, sizeof inicial);
    free(ultima), free(primeira);
    int ano = 0;
    sscanf(m.ativacao, "%4d", &ano);
    snprintf(vencimento, sizeof vencimento, "%04d%.4s", ano + 5, m.ativacao + 4);
    FILE *f = fopen(arquivo("sessoes.txt"), "r");
    long usada = 0;
    if (f) { fseek(f, 0, SEEK_END); usada = ftell(f); fclose(f); }
    agora(ts);
    Texto t = { 0 };
    soma(&t, "%06d|10000|Resposta com Sucesso.|||%s|%s|%s|00:53:%.2s:%.2s:%.2s:%.2s|%s|%s|%s|%s|CONECTADO|ALTO|4096 Kbytes|%ld Kbytes|"
             "%s|%02d.%02d.%02d|00.07|%s|%s|%s|%s|%s|%.8s|%s|%d",
         numeroSessao, SERIE, m.tipoLan, m.ip, SERIE + 1, SERIE + 3, SERIE + 5, SERIE + 7, m.mascara, m.gw, m.dns1, m.dns2,
         (usada + 1023) / 1024, ts, m.versaoSB / 10000, m.versaoSB / 100 % 100, m.versaoSB % 100, ultimoCFe + (*ultimoCFe ? 3 : 0),
         inicial + (*inicial ? 3 : 0), ultimoCFe + (*ultimoCFe ? 3 : 0), dhCFe, m.ativacao, m.ativacao, vencimento, m.bloqueado ? 2 : 0);
    return responde(numeroSessao, c, &t);
}

static const char *repete(int numeroSessao, const char *c, char *guardado)
{
    if (!guardado) return simples(numeroSessao, c, "11003", "Sessão não existe.");
    Texto t = { guardado, strlen(guardado), strlen(guardado) + 1 };
    return responde(numeroSessao, c, &t);
}

const char *ConsultarNumeroSessao(int numeroSessao, const char *codigoAtivacao, int cNumeroDeSessao)
{
    const char *c = "ConsultarNumeroSessao", *r;
    char com[32];
    le();
    if ((r = recusa(numeroSessao, c, 11, 0, codigoAtivacao))) return r;
    return repete(numeroSessao, c, guardada(cNumeroDeSessao, 0, com, NULL));
}

const char *ConsultarUltimaSessaoFiscal(int numeroSessao, const char *codigoAtivacao)
{
    const char *c = "ConsultarUltimaSessaoFiscal", *r;
    char com[32];
    le();
    if ((r = recusa(numeroSessao, c, 11, 0, codigoAtivacao))) return r;
    return repete(numeroSessao, c, guardada(-1, 0, com, NULL));
}

const char *ConfigurarInterfaceDeRede(int numeroSessao, const char *codigoAtivacao, const char *dadosConfiguracao)
{
    const char *c = "ConfigurarInterfaceDeRede", *r;
    char tipo[16], ip[40], mascara[40], gw[40];
    le();
    if ((r = recusa(numeroSessao, c, 12, 0, codigoAtivacao))) return r;
    tag(dadosConfiguracao, "tipoLan", tipo, sizeof tipo);
    tag(dadosConfiguracao, "lanIP", ip, sizeof ip);
    tag(dadosConfiguracao, "lanMask", mascara, sizeof mascara);
    tag(dadosConfiguracao, "lanGW", gw, sizeof gw);
    if (strcmp(tipo, "DHCP") && (strcmp(tipo, "IPFIX") || !*ip || !*mascara || !*gw))
        return simples(numeroSessao, c, "12002", "Dados fora do padrão a ser informado");
    snprintf(m.tipoLan, sizeof m.tipoLan, "%s", tipo);
    snprintf(m.ip, sizeof m.ip, "%s", ip);
    snprintf(m.mascara, sizeof m.mascara, "%s", mascara);
    snprintf(m.gw, sizeof m.gw, "%s", gw);
    tag(dadosConfiguracao, "lanDNS1", m.dns1, sizeof m.dns1);
    tag(dadosConfiguracao, "lanDNS2", m.dns2, sizeof m.dns2);
    grava();
    return simples(numeroSessao, c, "12000", "Rede Configurada com Sucesso");
}

const char *AssociarAssinatura(int numeroSessao, const char *codigoAtivacao, const char *CNPJ, const char *assinaturaCNPJs)
{
    const char *c = "AssociarAssinatura", *r;
    le();
    if ((r = recusa(numeroSessao, c, 13, 0, codigoAtivacao))) return r;
    if (!CNPJ || !digitos(CNPJ, 28) || strcmp(CNPJ + 14, m.cnpj))
        return simples(numeroSessao, c, "13004", "CNPJ da Software House + CNPJ do emitente difere do informado");
    if (!assinaturaCNPJs || !*assinaturaCNPJs || strlen(assinaturaCNPJs) >= sizeof m.assinatura)
        return simples(numeroSessao, c, "13003", "Assinatura fora do padrão informado");
    snprintf(m.vinculo, sizeof m.vinculo, "%s", CNPJ);
    snprintf(m.assinatura, sizeof m.assinatura, "%s", assinaturaCNPJs);
    grava();
    return simples(numeroSessao, c, "13000", "Assinatura do AC Registrada");
}

const char *AtualizarSoftwareSAT(int numeroSessao, const char *codigoAtivacao)
{
    const char *c = "AtualizarSoftwareSAT", *r;
    le();
    if ((r = recusa(numeroSessao, c, 14, 0, codigoAtivacao))) return r;
    m.versaoSB++;
    grava();
    return simples(numeroSessao, c, "14000", "Software Atualizado com Sucesso");
}

const char *ExtrairLogs(int numeroSessao, const char *codigoAtivacao)
{
    const char *c = "ExtrairLogs", *r;
    le();
    if ((r = recusa(numeroSessao, c, 15, 0, codigoAtivacao))) return r;
    Texto log = { 0 }, t = { 0 };
    FILE *f = fopen(arquivo("sessoes.txt"), "r");
    char *linha = NULL, sessao[8], ts[16], com[32], eeeee[8];
    size_t n = 0;
    soma(&log, "%s", "");
    while (f && getline(&linha, &n, f) > 0)
        if (sscanf(linha, "%7[^\t]\t%15[^\t]\t%31[^\t]\t%*[^|]|%7[^|]", sessao, ts, com, eeeee) == 4)
            soma(&log, "%s %s %s %s\n", ts, sessao, com, eeeee);
    free(linha);
    if (f) fclose(f);
    soma(&t, "%06d|15000|Transferência completa|||", numeroSessao);
    codifica(&t, (unsigned char *)log.p, log.n);
    free(log.p);
    return responde(numeroSessao, c, &t);
}

const char *BloquearSAT(int numeroSessao, const char *codigoAtivacao)
{
    const char *c = "BloquearSAT", *r;
    le();
    if ((r = recusa(numeroSessao, c, 16, 0, codigoAtivacao))) return r;
    if (m.bloqueado) return simples(numeroSessao, c, "16002", "Equipamento SAT já está bloqueado.");
    m.bloqueado = 1;
    grava();
    return simples(numeroSessao, c, "16000", "Equipamento SAT bloqueado com sucesso.");
}

const char *DesbloquearSAT(int numeroSessao, const char *codigoAtivacao)
{
    const char *c = "DesbloquearSAT", *r;
    le();
    if ((r = recusa(numeroSessao, c, 17, 0, codigoAtivacao))) return r;
    m.bloqueado = 0;
    grava();
    return simples(numeroSessao, c, "17000", "Equipamento SAT desbloqueado com sucesso.");
}

const char *TrocarCodigoDeAtivacao(int numeroSessao, const char *codigoAtivacao, int opcao, const char *novoCodigo, const char *confNovoCodigo)
{
    const char *c = "TrocarCodigoDeAtivacao", *r;
    le();
    if (opcao != 1) return simples(numeroSessao, c, "18002", "Código de ativação de emergência Incorreto.");
    if ((r = recusa(numeroSessao, c, 18, 0, codigoAtivacao))) return r;
    if (!novoCodigo || !confNovoCodigo || strcmp(novoCodigo, confNovoCodigo) || strlen(novoCodigo) < 8 || strlen(novoCodigo) >= sizeof m.codigo)
        return simples(numeroSessao, c, "18099", "Novo código de ativação e confirmação não conferem ou fora do padrão.");
    snprintf(m.codigo, sizeof m.codigo, "%s", novoCodigo);
    grava();
    return simples(numeroSessao, c, "18000", "Código de ativação alterado com sucesso.");
}

const char *TesteFimAFim(int numeroSessao, const char *codigoAtivacao, const char *dadosVenda)
{
    const char *c = "TesteFimAFim", *r;
    le();
    if ((r = recusa(numeroSessao, c, 9, 0, codigoAtivacao))) return r;
    Cupom cupom = { 0 };
    if ((r = venda(dadosVenda, 0, &cupom))) {
        Texto t = { 0 };
        soma(&t, "%06d|09099|Erro de validação do conteúdo (rejeição %s)|||", numeroSessao, r);
        return responde(numeroSessao, c, &t);
    }
    Texto t = { 0 };
    soma(&t, "%06d|09000|Emitido com sucesso|||", numeroSessao);
    codifica(&t, (unsigned char *)cupom.cfe.p, cupom.cfe.n);
    soma(&t, "|%s|%.6s|CFe%s", cupom.ts, cupom.chave + 31, cupom.chave);
    free(cupom.cfe.p), free(cupom.qr.p);
    return responde(numeroSessao, c, &t);
}
