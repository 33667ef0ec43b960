// Stand-in for NGUI (UILocalize): setting the key shows its text on a sibling UILabel. There is no localisation table, so the text is the key itself.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    private string mKey;

    public string key
    {
        get { return mKey; }
        set
        {
            mKey = value;
            UILabel label = GetComponent<UILabel>();
            if (label != null)
            {
                label.text = value;
            }
        }
    }
}
