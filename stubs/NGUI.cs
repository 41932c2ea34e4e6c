// Stand-in for the NGUI widgets: only the label text and button colour that Gamemanager writes.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor;
}
