// Namespaces that files of this project import and that hold no type of their own.
namespace Client.BLL.interfaces { }
namespace Client.BLL.Modelos { }
namespace Client.BLL.Resources { }
namespace Client.BLL.Transmissao { }
namespace Client.BLL.Utils.NotaRepository { }
namespace Client.BLL.Utils.XMLs { }
namespace Client.BLL.Validacao { }
namespace Client.BLL.XML { }
namespace Client.Common.Constants { }
namespace Client.Common.Entity { }
namespace Client.Common.Logs { }
namespace Client.Common.Notify { }
namespace Client.Common.Notify.Models { }
namespace Client.Common.Tools { }
namespace Client.Common.Tools.NFEntrada { }
