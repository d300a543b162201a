/*
 * Replaces one Text label's content with the passed string.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlusMinusHolderInterface : MonoBehaviour
{

    public Text plusMinusTextHolder;

    public void SetPlusMinusText(string text)
    {
        plusMinusTextHolder.text = text;
    }
}
