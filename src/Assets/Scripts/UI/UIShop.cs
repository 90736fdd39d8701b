/*
 * Runs the shop screen for ten player colours, where each entry can be bought with coins or
 * selected. Awake finds the shared UI objects, and Start caches each entry's button Image and
 * label by fixed child positions under the container. UpdateButtons repaints every entry from the
 * save data: an unlock flag picks "Buy" or "Select", and the current PlayerType gets "Selected".
 * Each Buy method either selects a colour that is already unlocked, or checks and deducts the
 * price, unlocks, selects, saves and repaints. Display pushes the screen onto UIController and
 * Hide pops it and saves the game.
 */
using UnityEngine;
using UnityEngine.UI;
using static PlayerData;
using TMPro;
using Sirenix.OdinInspector;

/// <summary>
/// One shop per GameObject, because Awake reads a single UIAnimator from the same object.
/// </summary>
[DisallowMultipleComponent]
public class UIShop : MonoBehaviour
{
    /// <summary>
    /// Its children 0 to 9 are, in order, turquoise, yellow, green, red, purple, orange, blue,
    /// pink, grey and clear. Inside each child, index 4 is the button Image, and that button's
    /// first child holds the label.
    /// </summary>
    [SerializeField]
    private GameObject _shopContainerGameObject = null;

    /// <summary>
    /// Sprite for every entry that is not the current selection, whether its label reads "Buy" or
    /// "Select".
    /// </summary>
    [SerializeField]
    private Sprite _buySelectSprite = null;

    /// <summary>
    /// Sprite used only for the entry that matches SaveGameData.PlayerType.
    /// </summary>
    [SerializeField]
    private Sprite _selectedSprite = null;

    /// <summary>
    /// Coin prices set in the Inspector; a price of 0 lets the colour unlock with any non-negative
    /// balance. Turquoise has no price field, because BuyTurquoiseItem fixes its cost at 0.
    /// </summary>
    [SerializeField]
    private int _yellowBlobAmount = 0;

    [SerializeField]
    private int _greenBlobAmount = 0;

    [SerializeField]
    private int _redBlobAmount = 0;

    [SerializeField]
    private int _purpleBlobAmount = 0;

    [SerializeField]
    private int _orangeBlobAmount = 0;

    [SerializeField]
    private int _blueBlobAmount = 0;

    [SerializeField]
    private int _pinkBlobAmount = 0;

    [SerializeField]
    private int _greyBlobAmount = 0;

    [SerializeField]
    private int _clearBlobAmount = 0;

    /// <summary>
    /// Scene-wide UI objects found once in Awake and used by Display, Hide and the Buy methods.
    /// </summary>
    private UIController _uiController = null;
    private UIInfo _uiInfo = null;
    private UIViewCoin _uiViewCoin = null;
    private UIAnimator _uiAnimator = null;

    /// <summary>
    /// Filled in Start, so they are null until Start has run; UpdateButtons needs them.
    /// </summary>
    private Image _turquoiseButton = null;
    private Image _yellowButton = null;
    private Image _greenButton = null;
    private Image _redButton = null;
    private Image _purpleButton = null;
    private Image _orangeButton = null;
    private Image _blueButton = null;
    private Image _pinkButton = null;
    private Image _greyButton = null;
    private Image _clearButton = null;

    private TextMeshProUGUI _turquoiseTextMeshProUgui = null;
    private TextMeshProUGUI _yellowTextMeshProUgui = null;
    private TextMeshProUGUI _greenTextMeshProUgui = null;
    private TextMeshProUGUI _redTextMeshProUgui = null;
    private TextMeshProUGUI _purpleTextMeshProUgui = null;
    private TextMeshProUGUI _orangeTextMeshProUgui = null;
    private TextMeshProUGUI _blueTextMeshProUgui = null;
    private TextMeshProUGUI _pinkTextMeshProUgui = null;
    private TextMeshProUGUI _greyTextMeshProUgui = null;
    private TextMeshProUGUI _clearTextMeshProUgui = null;

    /// <summary>
    /// FindObjectOfType returns the first active instance it finds, and GetComponent expects a
    /// UIAnimator on this same GameObject.
    /// </summary>
    private void Awake()
    {
        _uiController = FindObjectOfType<UIController>();
        _uiInfo = FindObjectOfType<UIInfo>();
        _uiViewCoin = FindObjectOfType<UIViewCoin>();
        _uiAnimator = GetComponent<UIAnimator>();
    }

    /// <summary>
    /// Lookups are by position, so reordering or inserting children under the container changes
    /// which colour each field points to. GetChild throws if an index is out of range.
    /// </summary>
    private void Start()
    {
        _turquoiseButton = _shopContainerGameObject.transform.GetChild(0).GetChild(4).GetComponent<Image>();
        _yellowButton = _shopContainerGameObject.transform.GetChild(1).GetChild(4).GetComponent<Image>();
        _greenButton = _shopContainerGameObject.transform.GetChild(2).GetChild(4).GetComponent<Image>();
        _redButton = _shopContainerGameObject.transform.GetChild(3).GetChild(4).GetComponent<Image>();
        _purpleButton = _shopContainerGameObject.transform.GetChild(4).GetChild(4).GetComponent<Image>();
        _orangeButton = _shopContainerGameObject.transform.GetChild(5).GetChild(4).GetComponent<Image>();
        _blueButton = _shopContainerGameObject.transform.GetChild(6).GetChild(4).GetComponent<Image>();
        _pinkButton = _shopContainerGameObject.transform.GetChild(7).GetChild(4).GetComponent<Image>();
        _greyButton = _shopContainerGameObject.transform.GetChild(8).GetChild(4).GetComponent<Image>();
        _clearButton = _shopContainerGameObject.transform.GetChild(9).GetChild(4).GetComponent<Image>();

        // Each label is the first child of the button Image found above, for example container
        // child 3, then child 4, then child 0 for red.
        _turquoiseTextMeshProUgui = _shopContainerGameObject.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
        _yellowTextMeshProUgui = _shopContainerGameObject.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
        _greenTextMeshProUgui = _shopContainerGameObject.transform.GetChild(2).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
        _redTextMeshProUgui = _shopContainerGameObject.transform.GetChild(3).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
        _purpleTextMeshProUgui = _shopContainerGameObject.transform.GetChild(4).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
        _orangeTextMeshProUgui = _shopContainerGameObject.transform.GetChild(5).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
        _blueTextMeshProUgui = _shopContainerGameObject.transform.GetChild(6).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
        _pinkTextMeshProUgui = _shopContainerGameObject.transform.GetChild(7).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
        _greyTextMeshProUgui = _shopContainerGameObject.transform.GetChild(8).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
        _clearTextMeshProUgui = _shopContainerGameObject.transform.GetChild(9).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// UpdateButtons runs before PushUI so the labels already match the save data when the screen
    /// is pushed. The background animation is optional so this screen can open over another one
    /// that already shows a background.
    /// </summary>
    public void Display(bool displayUIBackground)
    {
        if (displayUIBackground)
        {
            _uiAnimator.DisplayBackgroundAnimation();
        }

        _uiAnimator.DisplayAnimation();
        UpdateButtons();
        _uiController.PushUI(UIController.UIType.Shop);
        UnityAnalyticsController.Instance.TriggerEvent("UIShop");
    }

    /// <summary>
    /// When the shared background stays up, control of it goes back to the previous UI rather than
    /// being animated out. The final save persists any selection made through the already-unlocked
    /// path, which does not save on its own.
    /// </summary>
    public void Hide(bool hideUIBackground)
    {
        if (hideUIBackground)
        {
            _uiAnimator.HideBackgroundAnimation();
        }
        else
        {
            _uiController.SetUIBackgroundToPreviousUI();
        }

        _uiAnimator.HideAnimation();
        _uiController.PopUI();
        SaveGameController.Instance.SaveGame();
    }

    /// <summary>
    /// First pass resets all ten entries to the buy/select sprite and sets each label from its
    /// unlock flag. Second pass marks exactly one entry "Selected" by PlayerType; if PlayerType
    /// matches none of the ten, no entry is highlighted. For example, with GreenUnlocked true and
    /// PlayerType Green, green ends as "Selected" with _selectedSprite.
    /// </summary>
    public void UpdateButtons()
    {
        _greenButton.sprite = _buySelectSprite;
        _yellowButton.sprite = _buySelectSprite;
        _blueButton.sprite = _buySelectSprite;
        _redButton.sprite = _buySelectSprite;
        _purpleButton.sprite = _buySelectSprite;
        _orangeButton.sprite = _buySelectSprite;
        _turquoiseButton.sprite = _buySelectSprite;
        _pinkButton.sprite = _buySelectSprite;
        _greyButton.sprite = _buySelectSprite;
        _clearButton.sprite = _buySelectSprite;

        // Turquoise has no unlock flag, so its label is always "Select" unless it is the current
        // type.
        _turquoiseTextMeshProUgui.SetText("Select");

        if (SaveGameController.Instance.SaveGameData.YellowUnlocked)
        {
            _yellowTextMeshProUgui.SetText("Select");
        }
        else
        {
            _yellowTextMeshProUgui.SetText("Buy");
        }

        if (SaveGameController.Instance.SaveGameData.GreenUnlocked)
        {
            _greenTextMeshProUgui.SetText("Select");
        }
        else
        {
            _greenTextMeshProUgui.SetText("Buy");
        }

        if (SaveGameController.Instance.SaveGameData.RedUnlocked)
        {
            _redTextMeshProUgui.SetText("Select");
        }
        else
        {
            _redTextMeshProUgui.SetText("Buy");
        }

        if (SaveGameController.Instance.SaveGameData.PurpleUnlocked)
        {
            _purpleTextMeshProUgui.SetText("Select");
        }
        else
        {
            _purpleTextMeshProUgui.SetText("Buy");
        }

        if (SaveGameController.Instance.SaveGameData.OrangeUnlocked)
        {
            _orangeTextMeshProUgui.SetText("Select");
        }
        else
        {
            _orangeTextMeshProUgui.SetText("Buy");
        }

        if (SaveGameController.Instance.SaveGameData.BlueUnlocked)
        {
            _blueTextMeshProUgui.SetText("Select");
        }
        else
        {
            _blueTextMeshProUgui.SetText("Buy");
        }

        if (SaveGameController.Instance.SaveGameData.PinkUnlocked)
        {
            _pinkTextMeshProUgui.SetText("Select");
        }
        else
        {
            _pinkTextMeshProUgui.SetText("Buy");
        }

        if (SaveGameController.Instance.SaveGameData.GreyUnlocked)
        {
            _greyTextMeshProUgui.SetText("Select");
        }
        else
        {
            _greyTextMeshProUgui.SetText("Buy");
        }

        if (SaveGameController.Instance.SaveGameData.ClearUnlocked)
        {
            _clearTextMeshProUgui.SetText("Select");
        }
        else
        {
            _clearTextMeshProUgui.SetText("Buy");
        }

        //Which type is selected
        if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Green)
        {
            // Overrides the label set in the first pass and swaps in the selected sprite for the
            // current type only.
            _greenTextMeshProUgui.SetText("Selected");
            _greenButton.sprite = _selectedSprite;
        }
        else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Yellow)
        {
            _yellowTextMeshProUgui.SetText("Selected");
            _yellowButton.sprite = _selectedSprite;
        }
        else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Blue)
        {
            _blueTextMeshProUgui.SetText("Selected");
            _blueButton.sprite = _selectedSprite;
        }
        else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Red)
        {
            _redTextMeshProUgui.SetText("Selected");
            _redButton.sprite = _selectedSprite;
        }
        else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Purple)
        {
            _purpleTextMeshProUgui.SetText("Selected");
            _purpleButton.sprite = _selectedSprite;
        }
        else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Orange)
        {
            _orangeTextMeshProUgui.SetText("Selected");
            _orangeButton.sprite = _selectedSprite;
        }
        else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Turquoise)
        {
            _turquoiseTextMeshProUgui.SetText("Selected");
            _turquoiseButton.sprite = _selectedSprite;
        }
        else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Pink)
        {
            _pinkTextMeshProUgui.SetText("Selected");
            _pinkButton.sprite = _selectedSprite;
        }
        else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Grey)
        {
            _greyTextMeshProUgui.SetText("Selected");
            _greyButton.sprite = _selectedSprite;
        }
        else if (SaveGameController.Instance.SaveGameData.PlayerType == PlayerType.Clear)
        {
            _clearTextMeshProUgui.SetText("Selected");
            _clearButton.sprite = _selectedSprite;
        }
    }

    /// <summary>
    /// Selection and the repaint happen before the coin check, so PlayerType becomes Turquoise on
    /// either branch. With cost 0 the check only fails if Coin is negative; otherwise it subtracts
    /// nothing, animates the coin text over 0.25 seconds and saves.
    /// </summary>
    public void BuyTurquoiseItem()
    {
        int cost = 0;

        SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Turquoise;
        UpdateButtons();

        if(cost > SaveGameController.Instance.SaveGameData.Coin)
        {
            _uiInfo.FailedCoinPurchase();
        }
        else
        {
            SaveGameController.Instance.SaveGameData.Coin -= cost;
            _uiViewCoin.UpdateCoinText(0.25f);
            SaveGameController.Instance.SaveGame();
        }
    }

    /// <summary>
    /// An unlocked colour is simply selected, with no coin change and no save. Otherwise the
    /// purchase succeeds when Coin is at least the price; for example Coin 50 and price 50 leaves
    /// Coin 0.
    /// </summary>
    public void BuyYellowItem()
    {
        int cost = _yellowBlobAmount;

        if(SaveGameController.Instance.SaveGameData.YellowUnlocked == true)
        {
            SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Yellow;
            UpdateButtons();
        }
        else
        {
            if (cost > SaveGameController.Instance.SaveGameData.Coin)
            {
                _uiInfo.FailedCoinPurchase();
            }
            else
            {
                // Coin is deducted before UpdateCoinText because that call reads Coin as its count
                // target. The unlock and selection are then written and saved before the repaint,
                // so UpdateButtons sees the new flag.
                SaveGameController.Instance.SaveGameData.Coin -= cost;
                _uiViewCoin.UpdateCoinText(0.25f);
                // The ordinal in the event name follows the shop order, with yellow counted as the
                // first paid item.
                UnityAnalyticsController.Instance.TriggerEvent("UIShopFirstItemBought");
                SaveGameController.Instance.SaveGameData.YellowUnlocked = true;
                SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Yellow;
                SaveGameController.Instance.SaveGame();
                UpdateButtons();
            }
        }
    }

    /// <summary>
    /// Same flow as BuyYellowItem for green, using _greenBlobAmount, GreenUnlocked and the "Second"
    /// analytics event.
    /// </summary>
    public void BuyGreenItem()
    {
        int cost = _greenBlobAmount;

        if (SaveGameController.Instance.SaveGameData.GreenUnlocked == true)
        {
            SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Green;
            UpdateButtons();
        }
        else
        {
            if (cost > SaveGameController.Instance.SaveGameData.Coin)
            {
                _uiInfo.FailedCoinPurchase();
            }
            else
            {
                SaveGameController.Instance.SaveGameData.Coin -= cost;
                _uiViewCoin.UpdateCoinText(0.25f);
                UnityAnalyticsController.Instance.TriggerEvent("UIShopSecondItemBought");
                SaveGameController.Instance.SaveGameData.GreenUnlocked = true;
                SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Green;
                SaveGameController.Instance.SaveGame();
                UpdateButtons();
            }
        }
    }

    /// <summary>
    /// Same flow as BuyYellowItem for red, using _redBlobAmount, RedUnlocked and the "Third" event.
    /// </summary>
    public void BuyRedItem()
    {
        int cost = _redBlobAmount;

        if (SaveGameController.Instance.SaveGameData.RedUnlocked == true)
        {
            SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Red;
            UpdateButtons();
        }
        else
        {
            if (cost > SaveGameController.Instance.SaveGameData.Coin)
            {
                _uiInfo.FailedCoinPurchase();
            }
            else
            {
                SaveGameController.Instance.SaveGameData.Coin -= cost;
                _uiViewCoin.UpdateCoinText(0.25f);
                UnityAnalyticsController.Instance.TriggerEvent("UIShopThirdItemBought");
                SaveGameController.Instance.SaveGameData.RedUnlocked = true;
                SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Red;
                SaveGameController.Instance.SaveGame();
                UpdateButtons();
            }
        }
    }

    /// <summary>
    /// Same flow as BuyYellowItem for purple, using _purpleBlobAmount, PurpleUnlocked and the
    /// "Fourth" event.
    /// </summary>
    public void BuyPurpleItem()
    {
        int cost = _purpleBlobAmount;

        if (SaveGameController.Instance.SaveGameData.PurpleUnlocked == true)
        {
            SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Purple;
            UpdateButtons();
        }
        else
        {
            if (cost > SaveGameController.Instance.SaveGameData.Coin)
            {
                _uiInfo.FailedCoinPurchase();
            }
            else
            {
                SaveGameController.Instance.SaveGameData.Coin -= cost;
                _uiViewCoin.UpdateCoinText(0.25f);
                UnityAnalyticsController.Instance.TriggerEvent("UIShopFourthItemBought");
                SaveGameController.Instance.SaveGameData.PurpleUnlocked = true;
                SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Purple;
                SaveGameController.Instance.SaveGame();
                UpdateButtons();
            }
        }
    }

    /// <summary>
    /// Same flow as BuyYellowItem for orange, using _orangeBlobAmount, OrangeUnlocked and the
    /// "Fifth" event.
    /// </summary>
    public void BuyOrangeItem()
    {
        int cost = _orangeBlobAmount;

        if (SaveGameController.Instance.SaveGameData.OrangeUnlocked == true)
        {
            SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Orange;
            UpdateButtons();
        }
        else
        {
            if (cost > SaveGameController.Instance.SaveGameData.Coin)
            {
                _uiInfo.FailedCoinPurchase();
            }
            else
            {
                SaveGameController.Instance.SaveGameData.Coin -= cost;
                _uiViewCoin.UpdateCoinText(0.25f);
                UnityAnalyticsController.Instance.TriggerEvent("UIShopFifthItemBought");
                SaveGameController.Instance.SaveGameData.OrangeUnlocked = true;
                SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Orange;
                SaveGameController.Instance.SaveGame();
                UpdateButtons();
            }
        }
    }

    /// <summary>
    /// Same flow as BuyYellowItem for blue, using _blueBlobAmount, BlueUnlocked and the "Sixth"
    /// event.
    /// </summary>
    public void BuyBlueItem()
    {
        int cost = _blueBlobAmount;

        if (SaveGameController.Instance.SaveGameData.BlueUnlocked == true)
        {
            SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Blue;
            UpdateButtons();
        }
        else
        {
            if (cost > SaveGameController.Instance.SaveGameData.Coin)
            {
                _uiInfo.FailedCoinPurchase();
            }
            else
            {
                SaveGameController.Instance.SaveGameData.Coin -= cost;
                _uiViewCoin.UpdateCoinText(0.25f);
                UnityAnalyticsController.Instance.TriggerEvent("UIShopSixthItemBought");
                SaveGameController.Instance.SaveGameData.BlueUnlocked = true;
                SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Blue;
                SaveGameController.Instance.SaveGame();
                UpdateButtons();
            }
        }
    }

    /// <summary>
    /// Same flow as BuyYellowItem for pink, using _pinkBlobAmount, PinkUnlocked and the "Seventh"
    /// event.
    /// </summary>
    public void BuyPinkItem()
    {
        int cost = _pinkBlobAmount;

        if (SaveGameController.Instance.SaveGameData.PinkUnlocked == true)
        {
            SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Pink;
            UpdateButtons();
        }
        else
        {
            if (cost > SaveGameController.Instance.SaveGameData.Coin)
            {
                _uiInfo.FailedCoinPurchase();
            }
            else
            {
                SaveGameController.Instance.SaveGameData.Coin -= cost;
                _uiViewCoin.UpdateCoinText(0.25f);
                UnityAnalyticsController.Instance.TriggerEvent("UIShopSeventhItemBought");
                SaveGameController.Instance.SaveGameData.PinkUnlocked = true;
                SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Pink;
                SaveGameController.Instance.SaveGame();
                UpdateButtons();
            }
        }
    }

    /// <summary>
    /// Same flow as BuyYellowItem for grey, using _greyBlobAmount, GreyUnlocked and the "Eighth"
    /// event.
    /// </summary>
    public void BuyGreyItem()
    {
        int cost = _greyBlobAmount;

        if (SaveGameController.Instance.SaveGameData.GreyUnlocked == true)
        {
            SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Grey;
            UpdateButtons();
        }
        else
        {
            if (cost > SaveGameController.Instance.SaveGameData.Coin)
            {
                _uiInfo.FailedCoinPurchase();
            }
            else
            {
                SaveGameController.Instance.SaveGameData.Coin -= cost;
                _uiViewCoin.UpdateCoinText(0.25f);
                UnityAnalyticsController.Instance.TriggerEvent("UIShopEighthItemBought");
                SaveGameController.Instance.SaveGameData.GreyUnlocked = true;
                SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Grey;
                SaveGameController.Instance.SaveGame();
                UpdateButtons();
            }
        }
    }

    /// <summary>
    /// Same flow as BuyYellowItem for clear, using _clearBlobAmount, ClearUnlocked and the "Ninth"
    /// event.
    /// </summary>
    public void BuyClearItem()
    {
        int cost = _clearBlobAmount;

        if (SaveGameController.Instance.SaveGameData.ClearUnlocked == true)
        {
            SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Clear;
            UpdateButtons();
        }
        else
        {
            if (cost > SaveGameController.Instance.SaveGameData.Coin)
            {
                _uiInfo.FailedCoinPurchase();
            }
            else
            {
                SaveGameController.Instance.SaveGameData.Coin -= cost;
                _uiViewCoin.UpdateCoinText(0.25f);
                UnityAnalyticsController.Instance.TriggerEvent("UIShopNinthItemBought");
                SaveGameController.Instance.SaveGameData.ClearUnlocked = true;
                SaveGameController.Instance.SaveGameData.PlayerType = PlayerType.Clear;
                SaveGameController.Instance.SaveGame();
                UpdateButtons();
            }
        }
    }
}
