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
new GameObject("CrossPromotion").AddComponent<CrossPromotion>();
while (!CrossPromotion.loadingFinished)
{
    Thread.Sleep(16);
    Engine.RunFrame(0.016f);
}

Console.WriteLine("crossPromotionLoaded: " + CrossPromotion.crossPromotionLoaded + ", CMS message: " + ZenvirixCMSBinding.lastMessage);
foreach (CrossPromotionData app in CrossPromotion.Instance.crossPromotionData)
{
    Console.WriteLine("  " + app.appNameTranslations[LanguageManager.selectedLanguage] + "  " + app.link);
}
return 0;
