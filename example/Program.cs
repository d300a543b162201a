// Does Unity's part for the start: creates the objects a scene would hold and runs the frames.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// Exactly one argument is expected, the URL of the assets path XML; any other count prints the
// usage and exits with code 1.
if (args.Length != 1)
{
    Console.WriteLine("usage: Example <AssetbundlesPath.xml URL>");
    return 1;
}

// This is set before anything reads PlayerPrefs, because the PlayerPrefs stub reads its file from
// this folder; keeping the folder beside the program lets a second run find what the first one
// stored.
Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
CrossPromotion.assetsPathXML = args[0];
// The version is read before loading starts; a key that was never saved reads as 0.
int savedVersion = PlayerPrefs.GetInt("CrossPromotionVersion");
new GameObject("CrossPromotion").AddComponent<CrossPromotion>();
// Each pass sleeps 16 ms and advances game time by 0.016 s, about sixty frames a second, so
// fetches run in the background while the coroutines wait.
while (!CrossPromotion.loadingFinished)
{
    Thread.Sleep(16);
    Engine.RunFrame(0.016f);
}

// Only a finished download saves a new list version.
string source = !CrossPromotion.crossPromotionLoaded ? "bundled list" : PlayerPrefs.GetInt("CrossPromotionVersion") != savedVersion ? "download" : "disk cache";
Console.WriteLine("List from the " + source + " (crossPromotionLoaded: " + CrossPromotion.crossPromotionLoaded + ", CMS message: " + ZenvirixCMSBinding.lastMessage + ")");
foreach (CrossPromotionData app in CrossPromotion.Instance.crossPromotionData)
{
    // Titles are looked up by the selected language, so an app whose translations lack that key
    // throws KeyNotFoundException.
    Console.WriteLine("  " + app.appNameTranslations[LanguageManager.selectedLanguage] + "  " + app.link);
}

// The start screen's promo button and an exit panel with more slots than apps, as a scene holds them.
GameObject startObject = new GameObject("StartCrossPromotion");
StartCrossPromotion start = startObject.AddComponent<StartCrossPromotion>();
start.currentText = new GameObject("Title").AddComponent<Text>();
start.currentIcon = new GameObject("Icon").AddComponent<RawImage>();

Transform appsHolder = new GameObject("AppsHolder").transform;
for (int i = 0; i < CrossPromotion.Instance.crossPromotionData.Count + 2; i++)
{
    // Each slot nests Frame and then Content, and ShowScreens reaches the title through
    // GetChild(0).GetChild(0), so this shape has to match.
    Transform slot = new GameObject("Slot " + i).transform;
    slot.SetParent(appsHolder);
    Transform frame = new GameObject("Frame").transform;
    frame.SetParent(slot);
    Transform content = new GameObject("Content").transform;
    content.SetParent(frame);
    new GameObject("TextGamePromotion").AddComponent<Text>().transform.SetParent(content);
    new GameObject("Icon").AddComponent<RawImage>().transform.SetParent(content);
}
GameObject exitObject = new GameObject("ExitCrossPromotion");
// The panel is built inactive so that Awake waits until appsHolder is assigned; SetActive(true)
// below then wakes it.
exitObject.SetActive(false);
ExitCrossPromotion exit = exitObject.AddComponent<ExitCrossPromotion>();
exit.appsHolder = appsHolder;
exitObject.SetActive(true);

// Each frame advances time by the start button's refreshDataTime and prints the button's title;
// then every slot prints its title, or hidden when it is inactive.
void ShowScreens(int refreshes)
{
    for (int i = 0; i < refreshes; i++)
    {
        Engine.RunFrame(start.refreshDataTime);
        Console.WriteLine("Start button shows: " + start.currentText.text);
    }
    for (int i = 0; i < appsHolder.childCount; i++)
    {
        Transform slot = appsHolder.GetChild(i);
        Console.WriteLine("Exit panel " + slot.name + ": " + (slot.gameObject.activeSelf ? slot.GetChild(0).GetChild(0).Find("TextGamePromotion").GetComponent<Text>().text : "hidden"));
    }
}

ShowScreens(CrossPromotion.Instance.crossPromotionData.Count + 1);
startObject.GetComponent<Button>().onClick.Invoke();
exit.ItemClicked(1);

LanguageManager.selectedLanguage = "fr";
start.RefreshAppNames();
exit.RefreshAppNames();
Console.WriteLine("Language: " + LanguageManager.selectedLanguage);
ShowScreens(1);
return 0;
