/*
 * Binds the exported functions of a native library loaded at run time to managed delegates and
 * exposes each one as a public static wrapper. The caller first puts the module handle in
 * gDllHandle, normally from LoadLibrary. It then calls the matching Load_* method, which resolves
 * the export by name into its delegate field. Only after that can it call the lowercase wrapper,
 * which invokes the delegate and returns the raw IntPtr result without reading it. Every native
 * function is declared StdCall, and Free releases the module and clears the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Client.BLL.Produtos
{
  public static class IntegradorDll
  {
    /// <summary>
    /// Holds the handle of the loaded native module and is shared by every lookup.
    /// GetDelegateFromDLL reads it on each Load_* call, so it must hold a valid module handle
    /// before any of them runs.
    /// </summary>
    public static IntPtr gDllHandle;

    /// <summary>
    /// Each private delegate mirrors one native export with the StdCall convention. Its string
    /// parameters use the default ANSI marshalling, and its IntPtr return is left for the caller to
    /// interpret. The delegate name matches the export name passed to GetDelegateFromDLL.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr AssociarAssinatura(int numeroSessao,
                                              string codigoDeAtivacao,
                                              string CNPJ,
                                              string assinaturaCNPJs);
    /// <summary>
    /// Each g* field stays null until its Load_* method runs, so calling the matching wrapper
    /// before that throws NullReferenceException.
    /// </summary>
    private static AssociarAssinatura gAssociarAssinatura = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr AtivarSAT(
               int numeroSessao,
               int subComando,
               string codigoDeAtivacao,
               string CNPJ,
               int cUF);
    private static AtivarSAT gAtivarSAT = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr AtualizarSoftwareSAT(int numeroSessao, string codigoDeAtivacao);
    private static AtualizarSoftwareSAT gAtualizarSoftwareSAT = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr BloquearSAT(int numeroSessao, string codigoDeAtivacao);
    private static BloquearSAT gBloquearSAT = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr CancelarUltimaVenda(int numeroSessao, string codigoAtivacao, string chaveAcesso, string dadosCancelamento);
    private static CancelarUltimaVenda gCancelarUltimaVenda = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr ComunicarCertificadoICPBRASIL(int numeroSessao, string codigoDeAtivacao, string certificado);
    private static ComunicarCertificadoICPBRASIL gComunicarCertificadoICPBRASIL = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr ConfigurarInterfaceDeRede(int numeroSessao, string codigoAtivacao, string dadosConfiguracao);
    private static ConfigurarInterfaceDeRede gConfigurarInterfaceDeRede = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr ConsultarNumeroSessao(int nSessionRandom, string codigoAtivacao, int numeroSessao);
    private static ConsultarNumeroSessao gConsultarNumeroSessao = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr ConsultarSAT(int nSessionRandom);
    private static ConsultarSAT gConsultarSAT = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr ConsultarStatusOperacional(int numeroSessao, string codigoDeAtivacao);
    private static ConsultarStatusOperacional gConsultarStatusOperacional = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr DesbloquearSAT(int numeroSessao, string codigoDeAtivacao);
    private static DesbloquearSAT gDesbloquearSAT = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr EnviarDadosVenda(int numeroSessao, string codigoAtivacao, string dadosVenda);
    private static EnviarDadosVenda gEnviarDadosVenda = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr ExtrairLogs(int numeroSessao, string codigoDeAtivacao);
    private static ExtrairLogs gExtrairLogs = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr TesteFimAFim(int numeroSessao, string codigoAtivacao, string dadosVenda);
    private static TesteFimAFim gTesteFimAFim = null;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate IntPtr TrocarCodigoDeAtivacao(int numeroSessao, string codigoAtivacao, int opcao, string novoCodigo, string confNovoCodigo);
    private static TrocarCodigoDeAtivacao gTrocarCodigoDeAtivacao = null;

    /// <summary>
    /// These thin Win32 imports load, resolve and release the native module. FreeLibrary's bool
    /// result is not checked by Free.
    /// </summary>
    [DllImport("kernel32.dll")]
    public static extern bool FreeLibrary(IntPtr pDll);

    [DllImport("kernel32")]
    public static extern IntPtr GetProcAddress(IntPtr pDll, string pFunction);

    /// <summary>
    /// With SetLastError set, a caller can read the failure reason through
    /// Marshal.GetLastWin32Error when LoadLibrary returns IntPtr.Zero.
    /// </summary>
    [DllImport("kernel32", SetLastError = true)]
    public static extern IntPtr LoadLibrary(string pFilename);

    /// <summary>
    /// Looks up pFunction in the module held by gDllHandle and wraps the resulting address in a
    /// delegate of type pType, which the caller then casts back to that same type. If the export is
    /// missing, GetProcAddress yields IntPtr.Zero and the delegate creation throws rather than
    /// returning null. A misspelled name therefore fails at Load time, not at call time.
    /// </summary>
    private static object GetDelegateFromDLL(string pFunction, Type pType)
    {
      return Marshal.GetDelegateForFunctionPointer(GetProcAddress(gDllHandle, pFunction), pType);
    }

    /// <summary>
    /// Releases the module only when a handle is held, swallowing any exception from FreeLibrary.
    /// It always resets gDllHandle to IntPtr.Zero, so a repeated Free does nothing. The g* delegate
    /// fields keep their values, so after loading the library again every needed Load_* must run
    /// again to bind to the new module.
    /// </summary>
    public static void Free()
    {
      if (gDllHandle != IntPtr.Zero)
        try
        {
          FreeLibrary(gDllHandle);
        }
        catch { }
      gDllHandle = IntPtr.Zero;
    }

    /// <summary>
    /// Sets the wrapper pattern repeated below: the arguments go unchanged to the delegate bound by
    /// Load_AtivarSAT and its pointer comes back as is. No marshalling of the result or error
    /// translation happens here.
    /// </summary>
    public static IntPtr ativarSAT(int numeroSessao,
                         int subComando,
                         string codigoDeAtivacao,
                         string CNPJ,
                         int cUF)
    {
      return gAtivarSAT(numeroSessao, subComando, codigoDeAtivacao, CNPJ, cUF);
    }

    /// <summary>
    /// Binds the AtivarSAT export. Like every Load_* method, it can be called again, replacing the
    /// previous delegate.
    /// </summary>
    public static void Load_AtivarSAT()
    {
      gAtivarSAT = (AtivarSAT)GetDelegateFromDLL("AtivarSAT", typeof(AtivarSAT));
    }

    public static IntPtr comunicarcertificadoICPBRASIL(int numeroSessao, string codigoDeAtivacao, string certificado)
    {
      return gComunicarCertificadoICPBRASIL(numeroSessao, codigoDeAtivacao, certificado);
    }

    public static void Load_ComunicarCertificadoICPBRASIL()
    {
      gComunicarCertificadoICPBRASIL = (ComunicarCertificadoICPBRASIL)GetDelegateFromDLL("ComunicarCertificadoICPBRASIL", typeof(ComunicarCertificadoICPBRASIL));
    }

    public static IntPtr enviardadosvenda(int numeroSessao, string codigoAtivacao, string dadosVenda)
    {
      return gEnviarDadosVenda(numeroSessao, codigoAtivacao, dadosVenda);
    }

    public static void Load_EnviarDadosVenda()
    {
      gEnviarDadosVenda = (EnviarDadosVenda)GetDelegateFromDLL("EnviarDadosVenda", typeof(EnviarDadosVenda));
    }

    public static IntPtr cancelarultimavenda(int numeroSessao, string codigoAtivacao, string chaveAcesso, string dadosCancelamento)
    {
      return gCancelarUltimaVenda(numeroSessao, codigoAtivacao, chaveAcesso, dadosCancelamento);
    }

    public static void Load_CancelarUltimaVenda()
    {
      gCancelarUltimaVenda = (CancelarUltimaVenda)GetDelegateFromDLL("CancelarUltimaVenda", typeof(CancelarUltimaVenda));
    }

    /// <summary>
    /// This wrapper and consultarnumerosessao take nSessionRandom instead of numeroSessao, and
    /// ConsultarSAT passes only that value.
    /// </summary>
    public static IntPtr consultarSAT(int nSessionRandom)
    {
      return gConsultarSAT(nSessionRandom);
    }

    public static void Load_ConsultarSAT()
    {
      gConsultarSAT = (ConsultarSAT)GetDelegateFromDLL("ConsultarSAT", typeof(ConsultarSAT));
    }

    /// <summary>
    /// Here the Load_ method comes before its wrapper, the reverse of the surrounding pairs, but
    /// order within the class has no effect on binding.
    /// </summary>
    public static void Load_TesteFimAFim()
    {
      gTesteFimAFim = (TesteFimAFim)GetDelegateFromDLL("TesteFimAFim", typeof(TesteFimAFim));
    }

    public static IntPtr testefimafim(int numeroSessao, string codigoAtivacao, string dadosVenda)
    {
      return gTesteFimAFim(numeroSessao, codigoAtivacao, dadosVenda);
    }

    public static IntPtr consultarstatusoperacional(int numeroSessao, string codigoDeAtivacao)
    {
      return gConsultarStatusOperacional(numeroSessao, codigoDeAtivacao);
    }

    public static void Load_ConsultarStatusOperacional()
    {
      gConsultarStatusOperacional = (ConsultarStatusOperacional)GetDelegateFromDLL("ConsultarStatusOperacional", typeof(ConsultarStatusOperacional));
    }

    public static IntPtr consultarnumerosessao(int nSessionRandom, string codigoAtivacao, int numeroSessao)
    {
      return gConsultarNumeroSessao(nSessionRandom, codigoAtivacao, numeroSessao);
    }

    public static void Load_ConsultarNumeroSessao()
    {
      gConsultarNumeroSessao = (ConsultarNumeroSessao)GetDelegateFromDLL("ConsultarNumeroSessao", typeof(ConsultarNumeroSessao));
    }

    public static IntPtr configurarinterfacederede(int numeroSessao, string codigoAtivacao, string dadosConfiguracao)
    {
      return gConfigurarInterfaceDeRede(numeroSessao, codigoAtivacao, dadosConfiguracao);
    }

    public static void Load_ConfigurarInterfaceDeRede()
    {
      gConfigurarInterfaceDeRede = (ConfigurarInterfaceDeRede)GetDelegateFromDLL("ConfigurarInterfaceDeRede", typeof(ConfigurarInterfaceDeRede));
    }

    public static IntPtr associarassinatura(int numeroSessao, string codigoDeAtivacao, string CNPJ, string assinaturaCNPJs)
    {
      return gAssociarAssinatura(numeroSessao, codigoDeAtivacao, CNPJ, assinaturaCNPJs);
    }

    public static void Load_AssociarAssinatura()
    {
      gAssociarAssinatura = (AssociarAssinatura)GetDelegateFromDLL("AssociarAssinatura", typeof(AssociarAssinatura));
    }

    public static IntPtr atualizarsoftwareSAT(int numeroSessao, string codigoDeAtivacao)
    {
      return gAtualizarSoftwareSAT(numeroSessao, codigoDeAtivacao);
    }

    public static void Load_AtualizarSoftwareSAT()
    {
      gAtualizarSoftwareSAT = (AtualizarSoftwareSAT)GetDelegateFromDLL("AtualizarSoftwareSAT", typeof(AtualizarSoftwareSAT));
    }

    public static IntPtr extrairlogs(int numeroSessao, string codigoDeAtivacao)
    {
      return gExtrairLogs(numeroSessao, codigoDeAtivacao);
    }

    public static void Load_ExtrairLogs()
    {
      gExtrairLogs = (ExtrairLogs)GetDelegateFromDLL("ExtrairLogs", typeof(ExtrairLogs));
    }

    public static IntPtr bloquearSAT(int numeroSessao, string codigoDeAtivacao)
    {
      return gBloquearSAT(numeroSessao, codigoDeAtivacao);
    }

    public static void Load_BloquearSAT()
    {
      gBloquearSAT = (BloquearSAT)GetDelegateFromDLL("BloquearSAT", typeof(BloquearSAT));
    }

    public static IntPtr desbloquearSAT(int numeroSessao, string codigoDeAtivacao)
    {
      return gDesbloquearSAT(numeroSessao, codigoDeAtivacao);
    }

    public static void Load_DesbloquearSAT()
    {
      gDesbloquearSAT = (DesbloquearSAT)GetDelegateFromDLL("DesbloquearSAT", typeof(DesbloquearSAT));
    }

    public static void Load_TrocarCodigoDeAtivacao()
    {
      gTrocarCodigoDeAtivacao = (TrocarCodigoDeAtivacao)GetDelegateFromDLL("TrocarCodigoDeAtivacao", typeof(TrocarCodigoDeAtivacao));
    }

    /// <summary>
    /// Forwards opcao and both new-code strings unchanged. This wrapper does not compare novoCodigo
    /// with confNovoCodigo itself.
    /// </summary>
    public static IntPtr trocarcodigodeativacao(int numeroSessao, string codigoAtivacao, int opcao, string novoCodigo, string confNovoCodigo)
    {
      return gTrocarCodigoDeAtivacao(numeroSessao, codigoAtivacao, opcao, novoCodigo, confNovoCodigo);
    }


  }
}
