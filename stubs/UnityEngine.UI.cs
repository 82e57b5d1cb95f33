// Stand-in for Unity's UI types, beside stubs/UnityEngine.cs.
namespace UnityEngine.UI {
    public class Text : Behaviour { }

    public class Image : Behaviour { }
}

// Named only by UiController's using.
namespace UnityEngine.SceneManagement { }
