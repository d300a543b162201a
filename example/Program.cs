// Does Unity's part for the start: creates the objects a scene would hold and runs the frames.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

if (args.Length != 1)
{
    Console.WriteLine("usage: Example <AssetbundlesPath.xml URL>");
    return 1;
}

Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
CrossPromotion.assetsPathXML = args[0];
int savedVersion = PlayerPrefs.GetInt("CrossPromotionVersion");
new GameObject("CrossPromotion").AddComponent<CrossPromotion>();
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
    Console.WriteLine("  " + app.appNameTranslations[LanguageManager.selectedLanguage] + "  " + app.link);
}
return 0;
