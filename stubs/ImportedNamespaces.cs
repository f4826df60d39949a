// Stand-in: namespaces that the project's code only imports and takes no type from
// (QFramework, Unity's scene management, DOTween's internals). Compiled into each project that imports them.
namespace QFramework { }
namespace UnityEngine.SceneManagement { }
namespace DG.Tweening.Core { }
namespace DG.Tweening.Plugins.Options { }
