// Stand-in for packages the game imports and never uses (ProCamera2D, Master Audio, TopDown Engine / Feel / Nice Vibrations, Text Animator, TigerForge, UnityEditor): empty namespaces (a marker type each, so the namespace exists in the built assembly).
namespace Com.LuisPedroFonseca.ProCamera2D { internal static class NamespaceMarker { } }
namespace DarkTonic.MasterAudio { internal static class NamespaceMarker { } }
namespace DarkTonic.MasterAudio.Examples { internal static class NamespaceMarker { } }
namespace MoreMountains.TopDownEngine { internal static class NamespaceMarker { } }
namespace MoreMountains.Feedbacks { internal static class NamespaceMarker { } }
namespace MoreMountains.NiceVibrations { internal static class NamespaceMarker { } }
namespace Febucci.UI { internal static class NamespaceMarker { } }
namespace TigerForge { internal static class NamespaceMarker { } }
namespace UnityEditor { internal static class NamespaceMarker { } }
