// Stand-in for NGUI (UI2DSprite): a 2D sprite widget; disabling the component hides it. Draws nothing.
using UnityEngine;

public class UI2DSprite : MonoBehaviour
{
}
