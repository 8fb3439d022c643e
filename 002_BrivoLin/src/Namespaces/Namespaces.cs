// Namespaces of the library that its users import (012, 013) and whose types are not in this
// part: each holds one internal marker type so that the namespace exists.
namespace BrivoLin.Attributes { internal static class NamespaceDoc { } }
namespace BrivoLin.Commands { internal static class NamespaceDoc { } }
namespace BrivoLin.Events { internal static class NamespaceDoc { } }
namespace BrivoLin.Services { internal static class NamespaceDoc { } }
namespace BrivoLin.Configuration { internal static class NamespaceDoc { } }
namespace BrivoLin.Extensions { internal static class NamespaceDoc { } }
namespace BrivoLin.Wizard { internal static class NamespaceDoc { } }
