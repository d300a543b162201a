/*
 * Drives a single button that cycles through the loaded promoted apps, showing one title and icon
 * at a time and opening the shown app's link when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class StartCrossPromotion : MonoBehaviour
{
    public Text currentText;
    public RawImage currentIcon;
    public float refreshDataTime = 2f;

    private int index = 0;
    private Texture2D[] icons;
    private string[] appNames;
    private string[] links;

    private string currentLink;



    /// <summary>
    /// Copies the lists once, like the exit panel does, then calls ChangeData immediately and again
    /// every refreshDataTime seconds.
    /// </summary>
    private void Awake()
    {
        this.GetComponent<Button>().onClick.AddListener(() => { Clicked(); });
        this.icons = new Texture2D[CrossPromotion.Instance.crossPromotionData.Count];
        this.appNames = new string[CrossPromotion.Instance.crossPromotionData.Count];
        this.links = new string[CrossPromotion.Instance.crossPromotionData.Count];

        for (int i = 0; i < CrossPromotion.Instance.crossPromotionData.Count; i++)
        {
            this.icons[i] = CrossPromotion.Instance.crossPromotionData[i].appIcon;
            this.appNames[i] = CrossPromotion.Instance.crossPromotionData[i].appNameTranslations[LanguageManager.selectedLanguage];
            this.links[i] = CrossPromotion.Instance.crossPromotionData[i].link;
        }

        InvokeRepeating("ChangeData", 0, this.refreshDataTime);
    }

    /// <summary>
    /// Shows the entry at index, then advances index and wraps to 0 after the last entry; with 3
    /// entries the order is 0, 1, 2, 0.
    /// </summary>
    void ChangeData()
    {
        if (this.currentText.tag == "UpperCase")
        {
            this.currentText.text = this.appNames[index].ToUpper();
        }
        else
        {
            this.currentText.text = this.appNames[index];
        }

        this.currentIcon.texture = this.icons[index];
        this.currentLink = this.links[index];

        this.index = this.index == this.appNames.Length - 1 ? 0 : this.index + 1;
    }

    /// <summary>
    /// Opens the link of the entry currently on screen, as set by the last ChangeData call.
    /// </summary>
    public void Clicked()
    {
        Debug.Log("CLICKED: " + this.currentLink);
        Application.OpenURL(this.currentLink);
    }

    /// <summary>
    /// Updates the cached titles for the new language; the label changes on the next ChangeData
    /// tick.
    /// </summary>
    public void RefreshAppNames()
    {
        for (int i = 0; i < CrossPromotion.Instance.crossPromotionData.Count; i++)
        {
            this.appNames[i] = CrossPromotion.Instance.crossPromotionData[i].appNameTranslations[LanguageManager.selectedLanguage];
        }
    }
}
