// Stand-in for Unity's UI components, the part of the engine that src/ uses.
namespace UnityEngine.UI;

public class Text : Component {
    public string text;
}

public class Image : Component {
    public Sprite sprite;
    public Color color = Color.white;
}
