// Stand-in for namespaces that src/ names only in `using` lines (DOTween, HighlightingSystem, MiniJSON,
// SimpleJSON, UnityEngine.Networking, UnityEngine.SocialPlatforms). A namespace exists only once it holds
// a type, so each gets one internal placeholder.
namespace DG.Tweening { internal static class NamespacePlaceholder { } }
namespace HighlightingSystem { internal static class NamespacePlaceholder { } }
namespace MiniJSON { internal static class NamespacePlaceholder { } }
namespace SimpleJSON { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Networking { internal static class NamespacePlaceholder { } }
namespace UnityEngine.SocialPlatforms { internal static class NamespacePlaceholder { } }
