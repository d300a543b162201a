/*
 * Gathers scene references for the level select screen: world and level scroll holders, popups,
 * the shop, settings, cross-promotion and a large set of localised labels. A lazily found
 * singleton exposes them through LevelSelectControler.Instance. The class mixes UI Text with
 * TextMeshProUGUI components, and besides the lookup it holds no logic.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelSelectControler : MonoBehaviour
{

    /// <summary>
    /// Cached result of the lookup; it stays null until Instance is first read.
    /// </summary>
    private static LevelSelectControler instance;
    public static LevelSelectControler Instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed controller as null, which triggers a new
            // search.
            if (instance == null)
            {
                // When no active LevelSelectControler exists, the getter returns null and every
                // later read searches again.
                instance = FindObjectOfType(typeof(LevelSelectControler)) as LevelSelectControler;
            }

            return instance;
        }
    }



    /// <summary>
    /// The level select menu
    /// </summary>
    public GameObject levelSelectMenu;

    /// <summary>
    /// Worlds scroll rects path
    /// </summary>
    public GameObject worldsScrollRectHolder, levelsScrollRectsHolder;

    /// <summary>
    /// A plain GameObject; this class only holds the reference and never toggles it.
    /// </summary>
    public GameObject clickBlocker;
    public Animator worldLevelAnimator;

    public GameObject loadingHolder;

    public GameObject soundOffIcon, musicOffIcon;

    public GameObject downloadingPopup;
    public GameObject noConnectionPopup;
    public GameObject crossPromotionPanel;
    public GameObject ratePopup;
    public GameObject watchVideoPopup;
    public GameObject videoNotAvailablePopup;

    public GameObject notificationsButton;
    public GameObject plusCoinsHolder;
    public Text plusCoinsNumberText;

    public GameObject languageButtonsHolder;

    public MenuManager menuManager;

    public Text coinsNumber;


    /// <summary>
    /// The thumbnails for locations
    /// </summary>
    public Sprite[] ListaThumbnailovaZaLokacije;

    /// <summary>
    /// The thumbnails for worlds and chapters
    /// </summary>
    public Sprite[] ListaThumbnailovaZaSvetoveIChaptere;



    //popups and shop

    public GameObject shopPopup;
    public GameObject coinsPack2PlusRemoveAdsHolder;
    public GameObject coinsPack3PlusRemoveAdsHolder;
    public GameObject coinsPack2Holder;
    public GameObject coinsPack3Holder;

    /// <summary>
    /// These two labels are TextMeshProUGUI from TMPro and not UnityEngine.UI.Text, so code that
    /// sets them needs the TMPro type.
    /// </summary>
    public TextMeshProUGUI hiddenObjectsMainText;
    public TextMeshProUGUI nameOfTheApplicationText;


    public Text startButtonText;
    public Text moreSimilarGamesCharactersCrossText;
    /// <summary>
    /// Three lines declare fifteen language labels: six here, six on the next line and three on the
    /// line after.
    /// </summary>
    public Text englishLanguageText, frenchLanguageText, russianLanguageText, germanLanguageText, italianLanguageText, spanishLanguageText;
    public Text portugeseLanguageText, turkishLanguageText, dutchLanguageText, danishLanguageText, finnishLanguageText, swedishLanguageText;
    public Text serbianLanguageText, indonesianLanguageText, ukranianLanguageText;
    public Text selectYourLanguageText, likeButtonText, settingsText, notificationsOnText;
    public Text notificationsOffText, resetAllTutorialsButtonText;
    public Text areYouReadyForOurNewGamesText;
    public Text crosspromotionCharacterYesButtonText, crosspromotionCharacterNoButtonText;
    public Text moreSimilarGamesCrossPromoText;
    public Text rateHeaderText;
    public Text rateTakeMomentToReviewText;
    public Text rateButtonText;
    public Text rateLaterButtonText;
    public Text pleaseTurnOnInternetConnectionText, noInternetConnectionText, noInternetConnectionOkText;
    public Text noConnectionHeaderText;
    public Text noConnectionText;
    public Text noConnectionOkText;
    public Text downloadingContentForNewWorldText;
    public Text downloadingText;
    public Text watchVideoToGetMoreCoinsText;
    public Text watchVideoHeaderText;
    public Text watchVideoYesText;
    public Text watchVideoNoText;
    public Text videoNotAvailableText;
    public Text videoNotAvailableWatchVideoHeaderText;
    public Text videoNotAvailableOkText;

    public Text restorInappsButtonText;
    public Text watchVideoShopButtonText;
    public Text shopPopupShopText;
    public Text coins600BuyText;
    public Text coins1500BuyText;
    public Text coins2500BuyText;
    public Text coins1500BuyRemoveAdsText;
    public Text coins2500BuyRemoveAdsText;
    public Text removeAdsBuyText;

    public Text pleaseUpdateGameText;
    public Text pleaseUpdateGameYesButtnText;
    public Text dailyRewardHeaderText;

    /// <summary>
    /// There are six price labels and five amount labels. The five buttons on the next line match
    /// the amount labels, and the remove-ads button is declared on its own.
    /// </summary>
    public Text coins600PriceText, coins1500PriceText, coins2500PriceText, coins1500RAPriceText, coins2500RAPriceText, removeAdsPriceText;
    public Text coins600AmountText, coins1500AmountText, coins2500AmountText, coins1500RAAmountText, coins2500RAAmountText;
    public Button coins600Button, coins1500Button, coins2500Button, coins1500RAButton, coins2500RAButton;
    public Button removeAdsButton;
    public GameObject removeAdsIconGameObject;
    public GameObject removeAdsBoughtIconGameObject;
    /// <summary>
    /// Unlike removeAdsButton and the coin buttons, this holder is a GameObject reference and not a
    /// Button.
    /// </summary>
    public GameObject restoreInappsHolder;
    //buttons
    public GameObject facebookLikeButton;
    public Text facebookLikeCoinsAndText;
    public Text facebookLikeText;

    public GameObject startCrossPromotionHolder;

    public Text startCrossPromotionHeaderText;
    public Text languageSelectButtonText;

    public Image downloadProgressBarImage;

    public Text downloadProgressText;


    /// <summary>
    /// Rate panel variables
    /// </summary>
    public Image[] rateStarImagesFrom1to5;

    /// <summary>
    /// New content popup
    /// </summary>
    public GameObject pleaseUpdateGamePopup;


    public GameObject resetProgressPopup;
    public Text resetProgressHeaderText;
    public Text resetProgressContentText;
    public Text resetProgressYesButtonText;
    public Text resetProgressNoButtonText;
    public Text resetProgressSettingsButtonText;

    /// <summary>
    /// Separate animators for music, sound and notifications, in the opposite declaration order
    /// from LevelControler's sound and music pair.
    /// </summary>
    public Animator toggleMusicAnimator;
    public Animator toggleSoundAnimator;
    public Animator toggleNotificationsAnimator;
    public Animator splashAnimator;
    public Animator backButtonWorldsLevelsAnimator;
    public GameObject settingsPopup;

    /// <summary>
    /// Both scroll buttons are declared on one line and are separate Button references.
    /// </summary>
    public Button currentScrollForwardButton, currentScrollBackwardButton;
    public Animator mainMenuBackground;
    public GameObject worldsScrollBar;
    public GameObject levelsScrollBar;

    public Button startButton;
    public GameObject likeOnFacebookHolder;
    public GameObject visitUsOnWebHolder;
}
