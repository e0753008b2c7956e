// Namespaces that files of this project import and that hold no type of their own.
namespace MidaZa.Domain.Models.RequestPayload.Abstractions { }
namespace MidaZa.Domain.Models.RequestPayload.DFeConsultaDest { }
namespace MidaZa.Domain.Models.RequestPayload.Downloads { }
namespace MidaZa.Domain.Models.RequestPayload.Danfe { }
namespace MidaZa.Domain.Models.RequestPayload.Evento { }
namespace MidaZa.Domain.Util { }
namespace MidaZa.Domain.Models.Response.SefazResultNfe { }
