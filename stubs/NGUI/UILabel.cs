// Stand-in for NGUI (UILabel): a text widget that holds its text. Draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}
