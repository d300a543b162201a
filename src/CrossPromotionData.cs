using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One promoted app: its store link, its icon (or cover) and its title in each language.
/// </summary>
public class CrossPromotionData
{
    public string link;
    public Texture2D appIcon;
    public Dictionary<string, string> appNameTranslations;
}
