// Stand-in for the Unity engine's UI (not Unity itself): Graphic, Text and Image hold their values;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }
}

namespace UnityScript.Lang
{
    /// <summary>Stand-in for UnityScript's dynamic Array.</summary>
    public class Array
    {
        readonly System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object>();

        public void Add(object value) { items.Add(value); }
        public void RemoveAt(int index) { items.RemoveAt(index); }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
        public int length { get { return items.Count; } }
    }
}
