using System;
using System.IO;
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

    public void Dispose()
    {
        Directory.Delete(this.folder, true);
    }
}
