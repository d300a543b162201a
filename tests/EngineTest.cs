using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with its own persistent data folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected EngineTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(this.folder, "data");
        LanguageManager.selectedLanguage = "en";
    }

    /// <summary>
    /// Starts the game afresh, as after a restart, and runs frames until the list is loaded.
    /// </summary>
    protected List<string> StartGame(string assetsPathXML, float timeToDownloadIcons = 22f)
    {
        Engine.Reset();
        CrossPromotion.assetsPathXML = assetsPathXML;
        CrossPromotion.xmlURL = null;
        CrossPromotion.version = 0;
        CrossPromotion.crossPromotionLoaded = false;
        CrossPromotion.loadingFinished = false;
        CrossPromotion.timeToDownloadIcons = timeToDownloadIcons;
        new GameObject("CrossPromotion").AddComponent<CrossPromotion>();
        for (int frame = 0; frame < 1000 && !CrossPromotion.loadingFinished; frame++)
        {
            Thread.Sleep(1);
            Engine.RunFrame(0.01f);
        }
        Assert.True(CrossPromotion.loadingFinished);
        return CrossPromotion.Instance.crossPromotionData.Select(d => d.appNameTranslations["en"]).ToList();
    }

    public void Dispose()
    {
        Directory.Delete(this.folder, true);
    }
}
