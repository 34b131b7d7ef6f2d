// Stand-in for UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.SceneManagement: src imports them but uses none of their types.
namespace UnityEngine.UI { }
namespace UnityEngine.EventSystems { }
namespace UnityEngine.SceneManagement { }
