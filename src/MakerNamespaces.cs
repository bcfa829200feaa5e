// The maker's namespaces that the game's files import with `using` but take nothing from.
namespace Telrolins { }
namespace TelrolinInput { }
namespace DynamicDataId { }
namespace TableEnum { }
namespace BLabStream { }
namespace LightBuilder { }
