/*
 * Fills a fixed set of slots under appsHolder with the loaded icons and their titles in the
 * selected language. Slots with no data or an empty title are hidden, and clicking a slot opens
 * its app's link.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitCrossPromotion : MonoBehaviour
{
    private Texture2D[] icons;
    private string[] appNames;
    private string[] links;

    public Transform appsHolder;

    /// <summary>
    /// Copies the lists once, so CrossPromotion must finish loading before this object wakes. Each
    /// entry needs a title for LanguageManager.selectedLanguage, or the dictionary lookup throws.
    /// Slot i shows entry i; for example, 8 entries and 10 slots hide slots 8 and 9.
    /// </summary>
    private void Awake()
    {
        this.icons = new Texture2D[CrossPromotion.Instance.crossPromotionData.Count];
        this.appNames = new string[CrossPromotion.Instance.crossPromotionData.Count];
        this.links = new string[CrossPromotion.Instance.crossPromotionData.Count];

        for (int i = 0; i < CrossPromotion.Instance.crossPromotionData.Count; i++)
        {
            this.icons[i] = CrossPromotion.Instance.crossPromotionData[i].appIcon;
            this.appNames[i] = CrossPromotion.Instance.crossPromotionData[i].appNameTranslations[LanguageManager.selectedLanguage];
            this.links[i] = CrossPromotion.Instance.crossPromotionData[i].link;
        }

        for (int i = 0; i < appsHolder.childCount; i++)
        {
            if (i < this.appNames.Length && i < this.icons.Length && !this.appNames[i].Equals(string.Empty))
            {
                // Each slot's label and icon sit under child 0 of child 0, and a label tagged
                // UpperCase shows the title in capitals.
                if (appsHolder.GetChild(i).GetChild(0).GetChild(0).Find("TextGamePromotion").tag == "UpperCase")
                {
                    appsHolder.GetChild(i).GetChild(0).GetChild(0).Find("TextGamePromotion").GetComponent<Text>().text = this.appNames[i].ToUpper();
                }
                else
                {
                    appsHolder.GetChild(i).GetChild(0).GetChild(0).Find("TextGamePromotion").GetComponent<Text>().text = this.appNames[i];
                }
                
                appsHolder.GetChild(i).GetChild(0).GetChild(0).Find("Icon").GetComponent<RawImage>().texture = this.icons[i];
            }
            else
            {
                appsHolder.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// index is the slot number, which matches the entry order copied in Awake.
    /// </summary>
    public void ItemClicked(int index)
    {
        Application.OpenURL(this.links[index]);
    }

    /// <summary>
    /// Re-reads titles from CrossPromotion for the current language. Hidden slots stay hidden and
    /// icons are left as they are.
    /// </summary>
    public void RefreshAppNames()
    {
        for (int i = 0; i < appsHolder.childCount; i++)
        {
            if (i < this.appNames.Length && i < this.icons.Length && !this.appNames[i].Equals(string.Empty))
            {
                if (appsHolder.GetChild(i).GetChild(0).GetChild(0).Find("TextGamePromotion").tag == "UpperCase")
                {
                    appsHolder.GetChild(i).GetChild(0).GetChild(0).Find("TextGamePromotion").GetComponent<Text>().text = CrossPromotion.Instance.crossPromotionData[i].appNameTranslations[LanguageManager.selectedLanguage].ToUpper();
                }
                else
                {
                    appsHolder.GetChild(i).GetChild(0).GetChild(0).Find("TextGamePromotion").GetComponent<Text>().text = CrossPromotion.Instance.crossPromotionData[i].appNameTranslations[LanguageManager.selectedLanguage];
                }
            }
        }
    }
}
