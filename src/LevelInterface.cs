/*
 * Holds Inspector references for one level entry: locked and unlocked holders with thumbnails,
 * five separate star fill images, texts for points to the next star, and a transform for gameplay
 * icons. It has no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInterface : MonoBehaviour
{

    public GameObject unlockedHolder;
    public GameObject lockedHolder;
    public Image lockedThumbnailHolder;
    public Image unlockedThumbnailHolder;
    public Text collectedStarsNumberText;
    /// <summary>
    /// The five star images are single fields and not an array, so code that walks them has to name
    /// each one.
    /// </summary>
    public Image star1FillImage;
    public Image star2FillImage;
    public Image star3FillImage;
    public Image star4FillImage;
    public Image star5FillImage;
    public GameObject pointsToNextStarHolder;
    public GameObject numberOfColledtedStarsHolder;
    public GameObject starsObjectsHolder;
    public Text remainingPointsToNextStarText;
    public Text remainingPointsToNextStarNumberText;
    public GameObject levelRequirementsHolder;
    public Text levelLockedHeaderText;
    public Text levelUnlockedHeaderText;
    public Text youNeed3StarsText;
    public Text playButtonText;
    public GameObject playButtonGameObject;
    public Transform gameplayIconHolder;
}
