/*
 * Gathers scene references for the gameplay interface: the pause and game-over panels, hint
 * button, object arrays, shop, download popup and many localised labels. A lazily found singleton
 * lets other code reach them through LevelControler.Instance. Apart from that lookup, the class
 * holds no logic, and every field is set in the Inspector or by other scripts.
 */
using UnityEngine;
using UnityEngine.UI;



public class LevelControler : MonoBehaviour
{

    /// <summary>
    /// Cached result of the lookup; it stays null until Instance is first read.
    /// </summary>
    private static LevelControler instance;
    public static LevelControler Instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed object as null, so once the cached
            // controller is destroyed, the next read searches the scene again.
            if (instance == null)
            {
                // When no active LevelControler exists, the getter returns null and every later
                // read searches again. When there are several, the search makes no promise about
                // which one it returns.
                instance = FindObjectOfType(typeof(LevelControler)) as LevelControler;
            }

            return instance;
        }
    }


    public Image bonusPointsTimeBar;
    public GameObject pausePanel;
    public Text pauseCounterText;
    public GameObject pauseButtonsHolder;
    public GameObject continueButtonHolder;
    public Animator hintButtonAnimator;
    public Image hintButtonIcon;
    public Image hintButtonBackground;
    public GameObject hintHolder;
    public GameObject findTheDifferenceHintHolder;
    public GameObject gameOverPanel;
    public Text gameOverScoreText;
    public GameObject finishContinueButton;
    public GameObject finishReplayButton;
    public GameObject finishHomeButton;
    public Text gameOverStarsCollectedText;
    public Text collectedCoinsText;

    public Timer timeAttackTimerHolder;
    public GameObject timerHolder;

    /// <summary>
    /// These arrays have their lengths and contents set in the scene; nothing here sizes or fills
    /// them.
    /// </summary>
    public GameObject[] hitGraphicsPool;
    public GameObject[] missGraphicsPool;
    public GameObject[] findTheDifferencePool;
    /// <summary>
    /// levelFinishedStars and levelStarFinishParticles are separate arrays, and nothing in this
    /// class keeps their lengths equal.
    /// </summary>
    public Image[] levelFinishedStars;
    public GameObject[] levelStarFinishParticles;
    public GameObject levelFinishedParticlesHolder;
    public Text pointsLeftForNextStar;
    public GameObject loadingHolder;
    /// <summary>
    /// Both off icons are declared on one line and are separate GameObject references.
    /// </summary>
    public GameObject soundOffIcon, musicOffIcon;

    public GameObject watchVideoPanel;
    public GameObject videoNotAvailablePanel;

    public Text readyText, goText;


    public GameObject plusCoinsHolder, minusCoinsHolder;
    public Text plusCoinsTextHolder;
    public Text minusCoinsTextHolder;
    public Text findTheDifferenceText;
    public Text findTheDifferenceRequirementText;

    /// <summary>
    /// Mosaic game
    /// </summary>
    public GameObject mosaicGamePanelHolder;
    public Sprite mosaicGameHintIcon;


    /// <summary>
    /// MEMORY GAME
    /// </summary>
    public GameObject memoryGameInterfaceHolder;

    public GameObject cardGamePanelHolder;

    public GameObject scenePartPrefab;

    public GameObject fillStarInterfaceHolder;
    public GameObject doubleCoinsInterfaceHolder;

    public Image hintProgressImage;

    /// <summary>
    /// SHOP 
    /// </summary>
    public GameObject shopPopup;
    public GameObject coinsPack2PlusRemoveAdsHolder;
    public GameObject coinsPack3PlusRemoveAdsHolder;
    public GameObject coinsPack2Holder;
    public GameObject coinsPack3Holder;

    public GameObject storyCanvas; //reference to the story canvas gameobject
    public Button hintButton;  //reference to the hint button from interface

    /// <summary>
    /// The six price labels include removeAdsPriceText, which has no amount label on the next line,
    /// so there are five amount labels.
    /// </summary>
    public Text coins600PriceText, coins1500PriceText, coins2500PriceText, coins1500RAPriceText, coins2500RAPriceText, removeAdsPriceText;
    public Text coins600AmountText, coins1500AmountText, coins2500AmountText, coins1500RAAmountText, coins2500RAAmountText;
    public Button removeAdsButton;
    public GameObject removeAdsIcon, removeAdsBoughtIcon;
    public GameObject restoreInappsHolder;
    public GameObject findTheDifferenceFrameHolder;
    public Image findTheDifferenceBonusProgressImage;
    public GameObject bonusProgressHolder;

    public GameObject bonusProgressFindTheDifferenceHolder;

    #region HiddenObjectsInterface variables
    /// <summary>
    /// There are four holder objects but five prefabs, since hiddenObjectInterfacePrefab has no
    /// holder of its own.
    /// </summary>
    public Transform hiddenObjectsHolderInterface;

    public GameObject textHOHolder;
    public GameObject picturesHOHolder;
    public GameObject silhouettesHOHolder;
    public GameObject scenePartsHOHolder;

    public GameObject hiddenObjectInterfacePrefab;
    public GameObject textHOInterfacePrefab;
    public GameObject picturesHOInterfacePrefab;
    public GameObject silhouettesHOInterfacePrefab;
    public GameObject scenePartsHOInterfacePrefab;

    #endregion

    public GameObject pauseButton;
    public GameObject pointsToNextStarHolder;
    public GameObject arrowGameObject;
    public GameObject allStarsCollectedHolder;


    #region UI fields
    //pausePanel
    public Text pauseText;
    public Text pauseContinueText;
    public Text pauseResumeText;
    public Text pauseQuitText;

    //Level finished panel
    public Text levelFinishedCoinsRewardText;
    public Text levelFinishedPointsToNextStarText;
    public Text levelFinishedContinueText;
    public Text levelFinishedFillStarText;
    public Text levelFinishedFillStarPriceText;
    public Text levelFinishedDoubleCoinsText;
    public Text levelFinishedPointsWonText;

    //watchVideoPanel   
    public Text videoAvailableWatchVideoToGetMoreCoinsText;
    public Text videoAvailableWatchVideoText;
    public Text videoAvailableYesText;
    public Text videoAvailableNoText;


    //videoNotAvailablePanel   
    public Text videoUnavailableVideoNotAvailableText;
    public Text videoUnavailableWatchVideoText;
    public Text videoUnavailableOkText;

    //shopPopup
    public Text shopRestoreText;
    public Text shopWatchVideoText;
    public Text shopShopText;
    public Text shopCoins600BuyText;
    public Text shopCoins1500BuyText;
    public Text shopCoins2500BuyText;
    public Text shopCoins1500RABuyText;
    public Text shopCoins2500RABuyText;
    public Text removeAdsBuyText;

    //fillStarInterfaceHolder
    public Button fillStarButton;

    //downloadingPopup
    public Image downloadProgressBarImage;
    public Text downloadProgressText;

    public GameObject downloadingPopup;
    public Text downloadingText;
    public Text downloadingContentText;

    public GameObject coinsAndStarsHolder;
    public GameObject starsHolder;
    public GameObject starsNumberHolder;
    public GameObject storyGameplayTrophyHolder;

    /// <summary>
    /// These animators for the sound and music toggles are separate from the soundOffIcon and
    /// musicOffIcon objects declared above.
    /// </summary>
    public Animator toggleSoundAnimator;
    public Animator toggleMusicAnimator;
    #endregion
    /// <summary>
    /// Kept apart from other cameras so that code needing the interface camera does not have to
    /// search for it.
    /// </summary>
    public Camera interfaceCamera;

    public MenuManager menuManager;

    public GameObject ratePopup;
    public Text rateTakeMomentToReviewText;
    public Text rateButtonText;
    public Text rateLaterButtonText;

}
