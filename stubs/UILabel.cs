// Stand-in for NGUI's UILabel: a component holding a text; each new text is printed as part of the screen.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    string _text = "";

    public string text
    {
        get { return _text; }
        set
        {
            if (_text == value) return;
            _text = value;
            Engine.Print(gameObject, name + ": " + value);
        }
    }
}
