/*
 * A UI slot for one hidden object that can show it as a sprite, as a text label, or as a region of
 * a texture through a RawImage. The Set methods swap the content at once. The Refresh methods each
 * start a coroutine that plays the "HiddenObjectDeparting" state on this GameObject's Animator,
 * waits 0.7 seconds, swaps the content and then plays "HiddenObjectComing", so an Animator must
 * sit on the same GameObject. Calling a Refresh method again within 0.7 seconds starts a second
 * coroutine alongside the first, and each swaps in its own turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HiddenObjectInterface : MonoBehaviour
{

    public Image hiddenObjectImage;
    public RawImage hiddenObjectRawImage;
    public Text hiddenObjectText;
    public GameObject imagesGameplayHolder;
    public GameObject textsGameplayHolder;


    public void SetImage(Sprite image)
    {
        hiddenObjectImage.sprite = image;
    }

    public void SetText(string text)
    {
        hiddenObjectText.text = text;
    }


    /// <summary>
    /// Shows the texture region of the passed RawImage in the slot's own RawImage.
    /// </summary>
    public void SetRawImage(RawImage ri)
    {
        // Only the uvRect is copied; the texture the slot's RawImage draws from stays as it was.
        hiddenObjectRawImage.uvRect = ri.uvRect;
    }


    public void RefreshTextGraphics(string text)
    {

        StartCoroutine(RefreshTextGraphicsCoroutine(text));
    }

    IEnumerator RefreshTextGraphicsCoroutine(string text)
    {
        // Passing layer 0 and normalized time 0 restarts the state from its beginning, even if it
        // is already playing.
        GetComponent<Animator>().Play("HiddenObjectDeparting", 0, 0);
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the swap and the coming
        // animation are held back.
        yield return new WaitForSeconds(0.7f);
        hiddenObjectText.text = text;
        GetComponent<Animator>().Play("HiddenObjectComing", 0, 0);
    }

    public void RefreshImageGraphics(Sprite image)
    {

        StartCoroutine(RefreshImageGraphicsCoroutine(image));
    }

    IEnumerator RefreshImageGraphicsCoroutine(Sprite image)
    {
        GetComponent<Animator>().Play("HiddenObjectDeparting", 0, 0);
        yield return new WaitForSeconds(0.7f);
        hiddenObjectImage.sprite = image;

        // The short 70-unit height is used only when both sides of the sprite's texture rect are
        // under 70 pixels. A 60x60 sprite gets 70, while 60x80 or 80x60 gets 150. The
        // RectTransform's width is kept in both branches.
        if (image.textureRect.height < 70 && image.textureRect.width < 70)
        {
            hiddenObjectImage.GetComponent<RectTransform>().sizeDelta = new Vector2(
                hiddenObjectImage.GetComponent<RectTransform>().sizeDelta.x, 70f);
        }
        else
        {
            hiddenObjectImage.GetComponent<RectTransform>().sizeDelta = new Vector2(
                hiddenObjectImage.GetComponent<RectTransform>().sizeDelta.x, 150f);
        }

        GetComponent<Animator>().Play("HiddenObjectComing", 0, 0);
    }


    public void RefreshRawImageGraphics(RawImage image)
    {

        StartCoroutine(RefreshRawImageGraphicsCoroutine(image));
    }

    IEnumerator RefreshRawImageGraphicsCoroutine(RawImage image)
    {
        GetComponent<Animator>().Play("HiddenObjectDeparting", 0, 0);
        yield return new WaitForSeconds(0.7f);
        hiddenObjectRawImage.uvRect = image.uvRect;
        GetComponent<Animator>().Play("HiddenObjectComing", 0, 0);
    }
}
