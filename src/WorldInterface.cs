/*
 * Holds Inspector references for one world entry: locked and unlocked element holders with
 * thumbnails, four star-count texts, header and number texts, and a transform for gameplay icons.
 * It has no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldInterface : MonoBehaviour
{

    public GameObject lockedElementsHolder;
    public GameObject unlockedElementsHolder;
    public Image lockedThumbnailHolder;
    public Image unlockedThumbnailHolder;
    public Text collectedStarsNumberText;
    public Text totalStarsNumberForThisWorld;
    public Text totalStarsCollected;
    public Text collectedStarsRequiredStars;

    public Text worldLockedHeaderText;
    public Text worldUnlockedHeaderText;
    public Text worldNumberText;

    public Transform gameplayIconsHolder;

}
