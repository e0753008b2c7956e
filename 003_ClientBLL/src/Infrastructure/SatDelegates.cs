/*
 * Delegate types for the SAT library's exports, one per device command, so that a function pointer
 * taken from the loaded library can be called from managed code. Every one uses StdCall and takes
 * the session number first, and most take the activation code next. None sets a CharSet, so string
 * arguments use the default ANSI string marshaling. Each returns an IntPtr, so the answer text is
 * not converted automatically and the caller reads it from the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Client.BLL.Infrastructure;

// Exports of the SAT library (SatDeviceDriver). Each returns a pointer to the pipe-separated answer
// of the device, read as UTF-8.

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr AssociarAssinaturaDelegate(int numeroSessao, string codigoAtivacao, string CNPJ, string assinaturaCNPJs);

/// <summary>
/// This is the one export where the activation code is not second: the sub-command comes before it,
/// and the state code cUF goes as an int.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr AtivarSATDelegate(int numeroSessao, int subComando, string codigoDeAtivacao, string CNPJ, int cUF);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr AtualizarSoftwareSATDelegate(int numeroSessao, string codigoAtivacao);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr BloquearSATDelegate(int numeroSessao, string codigoAtivacao);

/// <summary>
/// Takes the key of the sale being cancelled and the cancellation data as text.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr CancelarUltimaVendaDelegate(int numeroSessao, string codigoAtivacao, string chave, string dadosCancelamento);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr ComunicarCertificadoICPBRASILDelegate(int numeroSessao, string codigoAtivacao, string certificado);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr ConfigurarInterfaceDeRedeDelegate(int numeroSessao, string codigoAtivacao, string dadosConfiguracao);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr ConsultarNumeroSessaoDelegate(int numeroSessao, string codigoAtivacao, int cNumeroDeSessao);

/// <summary>
/// Takes only the session number, with no activation code.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr ConsultarSATDelegate(int numeroSessao);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr ConsultarStatusOperacionalDelegate(int numeroSessao, string codigoAtivacao);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr ConsultarUltimaSessaoFiscalDelegate(int numeroSessao, string codigoAtivacao);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr DesbloquearSATDelegate(int numeroSessao, string codigoAtivacao);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr EnviarDadosVendaDelegate(int numeroSessao, string codigoAtivacao, string dadosVenda);

[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr ExtrairLogsDelegate(int numeroSessao, string codigoAtivacao);

/// <summary>
/// Takes the same parameters, in the same order, as EnviarDadosVendaDelegate.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr TesteFimAFimDelegate(int numeroSessao, string codigoAtivacao, string dadosVenda);

/// <summary>
/// The int option comes before the new code, and the new code and its confirmation are separate
/// strings.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
public delegate IntPtr TrocarCodigoDeAtivacaoDelegate(int numeroSessao, string codigoAtivacao, int opcao, string novoCodigo, string confNovoCodigo);
