// Namespaces that files of this project import without using any type from them. They are
// declared here, empty, so that those using directives resolve.

namespace Client.BMD.Constants { }
namespace Client.BMD.Context.Migrations { }
namespace Client.BMD.Context.Migrations.Scripts { }
namespace Client.BMD.Context.Sinc { }
namespace Client.BMD.Contracts { }
namespace Client.BMD.Core { }
namespace Client.BMD.Enumeradores { }
namespace Client.BMD.Enums { }
namespace Client.BMD.Ferramentas { }
namespace Client.BMD.Model { }
namespace Client.BMD.ObjectValues.Aplicacao { }
namespace Client.BMD.ObjectValues.Commands { }
namespace Client.BMD.ObjectValues.DTO { }
namespace Client.BMD.ObjectValues.Extensions { }
namespace Client.BMD.ObjectValues.SettingsDomain { }
namespace Client.BMD.ObjectValues.SqlServer { }
namespace Client.BMD.Servicos { }
namespace Client.DAL.DataBaseScripts.Sqlite { }
namespace Client.DAL.Models { }
namespace Client.DAL.Service.Diagnostico { }
namespace Client.DAL.SettingsDomain.Query { }
namespace Client.DAL.SettingsDomain.Script { }
namespace Client.Tools.Models { }
namespace MidaZa.Domain.Diagnostico { }
namespace MidaZa.Domain.Diagnostico.Interfaces { }
namespace MidaZa.Domain.Execoes { }
namespace MidaZa.Domain.Integradores.Entidades { }
namespace MidaZa.Domain.Interfaces.Mensagem { }
namespace MidaZa.Domain.Interfaces.Threading { }
namespace MidaZa.Domain.Log { }
namespace MidaZa.Domain.ObjectValues.Aplicacao { }
namespace MidaZa.Domain.ObjectValues.Comandos { }
