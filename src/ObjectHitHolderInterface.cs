/*
 * Sets the two labels of a hit display, points and X, each replaced by the passed string.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectHitHolderInterface : MonoBehaviour
{

    public Text pointsNumberTextHolder;
    public Text XTextHolder;

    public void SetPointsNumberText(string text)
    {
        pointsNumberTextHolder.text = text;
    }

    public void SetXText(string text)
    {
        XTextHolder.text = text;
    }
}
