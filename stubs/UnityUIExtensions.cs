// Stand-in for the Unity UI Extensions package: GameController names its namespace and calls nothing in it.
namespace UnityEngine.UI.Extensions { }
