// Stand-in for NGUI (UIInput): an input field that holds its typed value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
}
