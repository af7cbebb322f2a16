// The project's namespaces that files import and take nothing from.
namespace GameUtils { }
namespace CLTable { }
namespace SuperExtendMethod { }
namespace FOG.Common { }
namespace FOG.Debug { }
namespace CYRERIODebug { }
namespace CYRERIO.UI.Dialog { }
