// Part of the plain Unity stand-in (see UnityEngine.cs): the UI text of the win screen.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
    public Color color;
}
