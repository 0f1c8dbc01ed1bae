// Stand-in for outside namespaces that src/ imports but never calls into: each needs one type to exist.
namespace Doozy.Engine { internal static class NamespaceStub { } }
namespace Doozy.Engine.UI { internal static class NamespaceStub { } }
namespace Sirenix.OdinInspector { internal static class NamespaceStub { } }
namespace BestHTTP { internal static class NamespaceStub { } }
namespace DigitalRubyShared { internal static class NamespaceStub { } }
namespace Hypertonic.Modules.ALittleCore.Functions { internal static class NamespaceStub { } }
namespace DragonBoneCore { internal static class NamespaceStub { } }
namespace JalvaLiaLib { internal static class NamespaceStub { } }
namespace IxrarixFrame.Managers { internal static class NamespaceStub { } }
namespace Stores { internal static class NamespaceStub { } }
namespace Game { internal static class NamespaceStub { } }
namespace CALRILIO { internal static class NamespaceStub { } }
