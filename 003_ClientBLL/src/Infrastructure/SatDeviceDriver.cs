namespace Client.BLL.Infrastructure;

using System;
using System.Linq;
using System.Runtime.InteropServices;
using Client.Common.Models;
using Client.Tools.Extensions;
using Client.Tools.IO;

/// <summary>
/// Process-wide wrapper around one native driver at a time. All state is static, so every caller
/// shares the same loaded library and cached entry points. Call Load before any wrapper and Unload
/// before switching to another driver.
/// </summary>
public static class SatDeviceDriver
{
    /// <summary>
    /// Handle the dynamic lib when doing LoadLibrary.
    /// </summary>
    private static IntPtr _libHandle = IntPtr.Zero;

    /// <summary>
    /// Checks if the lib already was initialized.
    /// </summary>
    public static bool Initialized => _libHandle != IntPtr.Zero;

    /// <summary>
    /// Path for load the driver dll/so.
    /// </summary>
    public static string LibraryPath => _completeLibraryPath;

    #region Delegates

    /// <summary>
    /// AssociarAssinatura
    /// </summary>
    private static AssociarAssinaturaDelegate _associarAssinatura;

    /// <summary>
    /// AtivarSAT
    /// </summary>
    private static AtivarSATDelegate _ativarSAT;

    /// <summary>
    /// AtualizarSoftwareSAT
    /// </summary>
    private static AtualizarSoftwareSATDelegate _atualizarSoftwareSAT;

    /// <summary>
    /// BloquearSAT
    /// </summary>
    private static BloquearSATDelegate _bloquearSAT;

    /// <summary>
    /// CancelarUltimaVenda
    /// </summary>
    private static CancelarUltimaVendaDelegate _cancelarUltimaVenda;

    /// <summary>
    /// Path completo da library a ser carregada.
    /// </summary>
    private static string _completeLibraryPath;

    /// <summary>
    /// ComunicarCertificadoICPBRASIL
    /// </summary>
    private static ComunicarCertificadoICPBRASILDelegate _comunicarCertificadoICPBRASIL;

    /// <summary>
    /// ConfigurarInterfaceDeRede
    /// </summary>
    private static ConfigurarInterfaceDeRedeDelegate _configurarInterfaceDeRede;

    /// <summary>
    /// ConsultarNumeroSessao
    /// </summary>
    private static ConsultarNumeroSessaoDelegate _consultarNumeroSessao;

    /// <summary>
    /// ConsultarSAT
    /// </summary>
    private static ConsultarSATDelegate _consultarSAT;

    /// <summary>
    /// ConsultarStatusOperacional
    /// </summary>
    private static ConsultarStatusOperacionalDelegate _consultarStatusOperacional;

    /// <summary>
    /// ConsultarUltimaSessaoFiscal
    /// </summary>
    private static ConsultarUltimaSessaoFiscalDelegate _consultarUltimaSessaoFiscal;

    /// <summary>
    /// DesbloquearSAT
    /// </summary>
    private static DesbloquearSATDelegate _desbloquearSAT;

    /// <summary>
    /// EnviarDadosVenda
    /// </summary>
    private static EnviarDadosVendaDelegate _enviarDadosVenda;

    /// <summary>
    /// ExtrairLogs
    /// </summary>
    private static ExtrairLogsDelegate _extrairLogs;

    /// <summary>
    /// TesteFimAFim
    /// </summary>
    private static TesteFimAFimDelegate _testeFimAFim;

    /// <summary>
    /// TrocarCodigoDeAtivacao
    /// </summary>
    private static TrocarCodigoDeAtivacaoDelegate _trocarCodigoDeAtivacao;

    #endregion

    #region Private Methods

    /// <summary>
    /// Create the path for the lib Linux.
    /// </summary>
    /// <param name="fabricante">Fabricante do equipamento SATCFe/SAT-CFe</param>
    /// <param name="modelo">Modelo da Biblioteca CF-e SAT</param>
    /// <param name="isMFE">Se está setado para gerar Biblioteca CF-e SAT-DGR Desktop Grafico Respaldo caso contrário Biblioteca CF-e SAT para ECF(SAT sem MFe)</param>
    /// <returns>Path para Library SAT</returns>
    private static string CreateLibraryPathLinux(Fabricante fabricante, string modelo, bool isMFE)
    {
        if (isMFE)
        {
            return PathExtensions.PathCombineOSPlatform(ConstsCommon.LibraryMFEPath, ConstsCommon.LIbraryMFEFile);
        }
        else if (!string.IsNullOrWhiteSpace(modelo))
        {
            // The "<fabricante>_<modelo>" segment uses the enum name. Load appends the
            // manufacturer file name after it, so this segment acts as a folder, not the library
            // file.
            return PathExtensions.PathCombineOSPlatform(ConstsCommon.LibrarySATPath, $"{fabricante}_{modelo}");
        }
        else
        {
            // A null, empty or whitespace modelo is only accepted in MFE mode. Otherwise Load
            // fails here before anything is loaded.
            throw new NotImplementedException($"A lib do Fabricante {fabricante} e modelo {modelo} não está disponível.");
        }
    }

    /// <summary>
    /// Create the path for the lib Windows.
    /// </summary>
    /// <param name="fabricante">Fabricante do equipamento SATCFe/SAT-CFe</param>
    /// <param name="modelo">Modelo da Biblioteca CF-e SAT</param>
    /// <param name="isMFE">Se está setado para gerar Biblioteca CF-e SAT-DGR Desktop Grafico Respaldo caso contrário Biblioteca CF-e SAT para ECF(SAT sem MFe)</param>
    /// <returns>Path para Library SAT</returns>
    private static string CreateLibraryPathWindows(Fabricante fabricante, string modelo, bool isMFE)
    {
        if (isMFE)
        {
            return PathExtensions.PathCombineOSPlatform(ConstsCommon.DriverMFEPath, ConstsCommon.DriverMFEFile);
        }
        else if (!string.IsNullOrWhiteSpace(modelo))
        {
            // Same layout as the Linux path, but rooted at the Windows driver directory constants.
            return PathExtensions.PathCombineOSPlatform(ConstsCommon.DriverSATPath, $"{fabricante}_{modelo}");
        }
        else
        {
            // A null, empty or whitespace modelo is only accepted in MFE mode. Otherwise Load
            // fails here before anything is loaded.
            throw new NotImplementedException($"A dll do Fabricante {fabricante} e modelo {modelo} não está disponível.");
        }
    }

    /// <summary>
    /// Find a method in the lib dynamically.
    /// </summary>
    /// <typeparam name="TDelegate">Tipo do delegate</typeparam>
    /// <param name="methodName">Nome do Método</param>
    /// <returns>The Delegate</returns>
    private static TDelegate FindMethod<TDelegate>(string methodName)
    {
        // Resolves an export from the currently loaded handle. The delegate type must match the
        // native signature, because the pointer is used as given without any check.
        if (NativeLibrary.TryGetExport(_libHandle, methodName, out IntPtr methodHandle))
        {
            return Marshal.GetDelegateForFunctionPointer<TDelegate>(methodHandle);
        }
        else
        {
            // A missing export raises NotSupportedException carrying the export name. The wrappers
            // call this outside their try block, so this exception reaches the caller instead of
            // being turned into null.
            throw new NotSupportedException(methodName);
        }
    }

    /// <summary>
    /// Obtem o nome da library de acordo com o fabricante.
    /// </summary>
    /// <param name="fabricante">Fabricante do Equipamento SATCFe/SAT-CFe.</param>
    /// <returns>Nome da Library correspondente ao Fabricante.</returns>
    private static string GetFabricanteLibraryName(Fabricante fabricante, bool dllMFe)
    {
        string NameDLL = string.Empty;

        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            // FirstOrDefault gives null when the fabricante has no entry in the table. That null
            // then goes into the path combine in Load.
            NameDLL = LibraryNames.LinuxLibraryNames
                .Where(x => x.Key == fabricante)
                .Select(x => x.Value)
                .FirstOrDefault();
        }
        else
        {
            NameDLL = LibraryNames.WindowsLibraryNames
                .Where(x => x.Key == fabricante)
                .Select(x => x.Value)
                .FirstOrDefault();
        }

        // In MFE mode the manufacturer lookup is discarded. The MFE path already ends in the MFE
        // file constant, so no per-manufacturer file name is appended to it.
        NameDLL = dllMFe ? "" : NameDLL;

        return NameDLL;
    }

    /// <summary>
    /// Get the path to the driver/lib.
    /// </summary>
    /// <param name="fabricante">Fabricante do equipamento SATCFe/SAT-CFe</param>
    /// <param name="modelo">Modelo da Biblioteca CF-e SAT</param>
    /// <param name="isMFE">Se está setado para gerar Biblioteca CF-e SAT-DGR Desktop Grafico Respaldo caso contrário Biblioteca CF-e SAT para ECF(SAT sem MFe)</param>
    /// <returns>Path para Library SAT</returns>
    private static string GetLibraryPath(Fabricante fabricante, string modelo, bool isMFE)
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            return CreateLibraryPathLinux(fabricante, modelo, isMFE);
        }
        else
        {
            return CreateLibraryPathWindows(fabricante, modelo, isMFE);
        }
    }

    /// <summary>
    /// Remove o arquivo de configuração do driver SAT no Linux.
    /// </summary>
    private static void RemoveConfigFile()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            string configFile = PathExtensions.CombineOSPlatform(AppDirectories.WorkingDirectoryFullPath, "bemasat.xml");
            if (System.IO.File.Exists(configFile))
            {
                System.IO.File.Delete(configFile);
            }
        }
    }

    #endregion

    #region Exported Methods

    /// <summary>
    /// ConsultarUltimaSessaoFiscal
    /// </summary>
    public static bool FindMethodConsultarUltimaSessaoFiscal()
    {
        // Only probes for the export and caches nothing. Callers can use it to test whether the
        // loaded driver offers this command before calling ConsultarUltimaSessaoFiscal.
        if (NativeLibrary.TryGetExport(_libHandle, "ConsultarUltimaSessaoFiscal", out IntPtr methodHandle))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Method to load the lib.
    /// </summary>
    /// <param name="fabricante">Fabricante do equipamento SATCFe/SAT-CFe</param>
    /// <param name="modelo">Modelo da Biblioteca CF-e SAT</param>
    /// <param name="dllMFe">Se está setado para gerar Biblioteca CF-e SAT-DGR Desktop Grafico Respaldo caso contrário Biblioteca CF-e SAT para ECF(SAT sem MFe)</param>
    /// <exception cref="DllNotFoundException"></exception>
    public static void Load(Fabricante fabricante, string modelo, bool dllMFe = false)
    {
        // A second Load is ignored while a library is loaded, even with a different fabricante,
        // modelo or dllMFe. Call Unload first to change drivers.
        if (Initialized) return;

        // The config file is removed before the library is loaded, so it is always gone by the
        // time the driver starts. This happens on Linux only.
        RemoveConfigFile();

        string libraryPath = GetLibraryPath(fabricante, modelo, dllMFe);
        string name = GetFabricanteLibraryName(fabricante, dllMFe);

        // _completeLibraryPath is assigned before NativeLibrary.Load runs. If the load throws,
        // LibraryPath still reports the attempted path and _libHandle stays zero, so Initialized
        // remains false. The final path is WorkingDirectory + libraryPath + name. For example,
        // with a non-MFE driver it becomes WorkingDirectory/<SAT
        // path>/<fabricante>_<modelo>/<manufacturer file>.
        _libHandle = NativeLibrary.Load(_completeLibraryPath = PathExtensions.PathCombineOSPlatform(AppDirectories.WorkingDirectory, libraryPath, name));
    }

    /// <summary>
    /// Unload the Library and free the HANDLE.
    /// </summary>
    public static void Unload()
    {
        if (!Initialized) return;

        // After Free, every cached delegate points into unloaded code, so all of them are cleared
        // below.
        NativeLibrary.Free(_libHandle);

        _libHandle = IntPtr.Zero;

        // Clearing the delegates forces each wrapper to look its export up again from the next
        // loaded library. Any new delegate field must be added to this list.
        _extrairLogs = null;
        _consultarSAT = null;
        _ativarSAT = null;
        _comunicarCertificadoICPBRASIL = null;
        _enviarDadosVenda = null;
        _cancelarUltimaVenda = null;
        _testeFimAFim = null;
        _consultarStatusOperacional = null;
        _consultarNumeroSessao = null;
        _configurarInterfaceDeRede = null;
        _associarAssinatura = null;
        _atualizarSoftwareSAT = null;
        _bloquearSAT = null;
        _desbloquearSAT = null;
        _trocarCodigoDeAtivacao = null;
        _consultarUltimaSessaoFiscal = null;

    }

    #endregion

    #region Exported wrappers

    /// <summary>
    /// Invoca método 'AssociarAssinatura'.
    /// </summary>
    public static string AssociarAssinatura(int numeroSessao, string codigoAtivacao, string CNPJ, string assinaturaCNPJs)
    {
        // The delegate is resolved on first use and then reused until Unload.
        if (_associarAssinatura is null)
        {
            _associarAssinatura = FindMethod<AssociarAssinaturaDelegate>("AssociarAssinatura");
        }

        // Only the native call and the string conversion are inside the try. Any exception there
        // becomes a null return, so null means the call failed, not that the device replied with
        // nothing.
        try
        {
            IntPtr result = _associarAssinatura(numeroSessao, codigoAtivacao, CNPJ, assinaturaCNPJs);
            // The reply is read as UTF-8 up to its terminator, and a zero pointer gives null. The
            // native buffer is not released here.
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string AtivarSAT(int numeroSessao, int subComando, string codigoDeAtivacao, string CNPJ, int cUF)
    {
        if (_ativarSAT is null)
        {
            _ativarSAT = FindMethod<AtivarSATDelegate>("AtivarSAT");
        }

        try
        {
            IntPtr result = _ativarSAT(numeroSessao, subComando, codigoDeAtivacao, CNPJ, cUF);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string AtualizarSoftwareSAT(int numeroSessao, string codigoAtivacao)
    {
        if (_atualizarSoftwareSAT is null)
        {
            _atualizarSoftwareSAT = FindMethod<AtualizarSoftwareSATDelegate>("AtualizarSoftwareSAT");
        }

        try
        {
            IntPtr result = _atualizarSoftwareSAT(numeroSessao, codigoAtivacao);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string BloquearSAT(int numeroSessao, string codigoAtivacao)
    {
        if (_bloquearSAT is null)
        {
            _bloquearSAT = FindMethod<BloquearSATDelegate>("BloquearSAT");
        }

        try
        {
            IntPtr result = _bloquearSAT(numeroSessao, codigoAtivacao);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string CancelarUltimaVenda(int numeroSessao, string codigoAtivacao, string chaveAcesso, string xmlCancelamento)
    {
        if (_cancelarUltimaVenda is null)
        {
            _cancelarUltimaVenda = FindMethod<CancelarUltimaVendaDelegate>("CancelarUltimaVenda");
        }

        try
        {
            IntPtr result = _cancelarUltimaVenda(numeroSessao, codigoAtivacao, chaveAcesso, xmlCancelamento);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string ComunicarCertificadoICPBRASIL(int numeroSessao, string codigoAtivacao, string certificado)
    {
        if (_comunicarCertificadoICPBRASIL is null)
        {
            _comunicarCertificadoICPBRASIL = FindMethod<ComunicarCertificadoICPBRASILDelegate>("ComunicarCertificadoICPBRASIL");
        }

        try
        {
            IntPtr result = _comunicarCertificadoICPBRASIL(numeroSessao, codigoAtivacao, certificado);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string ConfigurarInterfaceDeRede(int numeroSessao, string codigoAtivacao, string dadosConfiguracao)
    {
        if (_configurarInterfaceDeRede is null)
        {
            _configurarInterfaceDeRede = FindMethod<ConfigurarInterfaceDeRedeDelegate>("ConfigurarInterfaceDeRede");
        }

        try
        {
            IntPtr result = _configurarInterfaceDeRede(numeroSessao, codigoAtivacao, dadosConfiguracao);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Invoca o método 'ConsultarNumeroSessao'
    /// </summary>
    public static string ConsultarNumeroSessao(int nSessionRandom, string codigoAtivacao, int numeroSessao)
    {
        if (_consultarNumeroSessao is null)
        {
            _consultarNumeroSessao = FindMethod<ConsultarNumeroSessaoDelegate>("ConsultarNumeroSessao");
        }

        try
        {
            IntPtr result = _consultarNumeroSessao(nSessionRandom, codigoAtivacao, numeroSessao);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// This is the only command called without an activation code. The entry point is resolved
    /// lazily and cached, with the same null-on-failure rule as the other wrappers.
    /// </summary>
    public static string ConsultarSAT(int numeroSessao)
    {
        if (_consultarSAT is null)
        {
            _consultarSAT = FindMethod<ConsultarSATDelegate>("ConsultarSAT");
        }

        try
        {
            IntPtr result = _consultarSAT(numeroSessao);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }
    
    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string ConsultarStatusOperacional(int numeroSessao, string codigoAtivacao)
    {
        if (_consultarStatusOperacional is null)
        {
            _consultarStatusOperacional = FindMethod<ConsultarStatusOperacionalDelegate>("ConsultarStatusOperacional");
        }

        try
        {
            IntPtr result = _consultarStatusOperacional(numeroSessao, codigoAtivacao);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Not every driver exports this command. FindMethodConsultarUltimaSessaoFiscal checks for it
    /// without the exception that this wrapper raises when the export is absent.
    /// </summary>
    public static string ConsultarUltimaSessaoFiscal(int numeroSessao, string codigoAtivacao)
    {
        if (_consultarUltimaSessaoFiscal is null)
        {
            _consultarUltimaSessaoFiscal = FindMethod<ConsultarUltimaSessaoFiscalDelegate>("ConsultarUltimaSessaoFiscal");
        }

        try
        {
            IntPtr result = _consultarUltimaSessaoFiscal(numeroSessao, codigoAtivacao);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string DesbloquearSAT(int numeroSessao, string codigoAtivacao)
    {
        if (_desbloquearSAT is null)
        {
            _desbloquearSAT = FindMethod<DesbloquearSATDelegate>("DesbloquearSAT");
        }

        try
        {
            IntPtr result = _desbloquearSAT(numeroSessao, codigoAtivacao);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string EnviarDadosVenda(int numeroSessao, string codigoAtivacao, string xmlVenda)
    {
        if (_enviarDadosVenda is null)
        {
            _enviarDadosVenda = FindMethod<EnviarDadosVendaDelegate>("EnviarDadosVenda");
        }

        try
        {
            IntPtr result = _enviarDadosVenda(numeroSessao, codigoAtivacao, xmlVenda);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string ExtrairLogs(int numeroSessao, string codigoAtivacao)
    {
        if (_extrairLogs is null)
        {
            _extrairLogs = FindMethod<ExtrairLogsDelegate>("ExtrairLogs");
        }

        try
        {
            IntPtr result = _extrairLogs(numeroSessao, codigoAtivacao);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entry point is resolved lazily and cached until Unload. A missing export throws, while a
    /// failure during the call returns null.
    /// </summary>
    public static string TesteFimAFim(int numeroSessao, string codigoAtivacao, string dadosVenda)
    {
        if (_testeFimAFim is null)
        {
            _testeFimAFim = FindMethod<TesteFimAFimDelegate>("TesteFimAFim");
        }

        try
        {
            IntPtr result = _testeFimAFim(numeroSessao, codigoAtivacao, dadosVenda);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// novoCodigo and confNovoCodigo are passed to the driver as given, with no comparison made
    /// here. Any check on them is left to the device.
    /// </summary>
    public static string TrocarCodigoDeAtivacao(int numeroSessao, string codigoAtivacao, int opcao, string novoCodigo, string confNovoCodigo)
    {
        if (_trocarCodigoDeAtivacao is null)
        {
            _trocarCodigoDeAtivacao = FindMethod<TrocarCodigoDeAtivacaoDelegate>("TrocarCodigoDeAtivacao");
        }

        try
        {
            IntPtr result = _trocarCodigoDeAtivacao(numeroSessao, codigoAtivacao, opcao, novoCodigo, confNovoCodigo);
            return Marshal.PtrToStringUTF8(result);
        }
        catch
        {
            return null;
        }
    }

    #endregion
}
