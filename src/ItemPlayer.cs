/*
 * A character card in the player shop. Its sibling position picks an entry in PlayersManager. It
 * shows the preview animation and name, and exactly one action: in use, equip, buy with coins, or
 * reward. It refreshes on every SpriteState event while enabled. Select equips an owned character.
 * Buy either pays coins or starts a reward ad for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPlayer : MonoBehaviour
{
    #region Properties
    public Image imgBackground;
    public Image imgPreview;
    public Text txtName;
    public Text txtPrice;
    public GameObject btnReward;
    public GameObject btnBuy;
    public GameObject btnEquipt;
    public GameObject btnUsing;
    public GameObject fxUsing;
    public Color normalColor;
    public Color usingColor;
    #endregion

    #region Fields
    private Animator mThisAnimator;
    /// <summary>
    /// Resolves the Animator on the preview image, not on this object, and caches it once found.
    /// </summary>
    private Animator ThisAnimator
    {
        get
        {
            if (mThisAnimator == null && imgPreview.GetComponent<Animator>())
            {
                mThisAnimator = imgPreview.GetComponent<Animator>();
            }
            return mThisAnimator;
        }
    }
    /// <summary>
    /// Sibling position, used as the index into PlayersManager.bases and ItemPlayerName.
    /// </summary>
    private int index = 0;
    #endregion

    #region Methods
    private void OnEnable()
    {
        OnDisplay(SpriteState.Render);
        // Draws once immediately, then subscribes so that any equip or unlock raised through
        // SpriteState refreshes every visible card. OnDisable unsubscribes.
        Eventon<SpriteState>.EventStatic += OnDisplay;
    }

    private void OnDisable()
    {
        Eventon<SpriteState>.EventStatic -= OnDisplay;
    }

    void OnDisplay(SpriteState eventparam)
    {
        if (transform.parent == null)
        {
            return;
        }

        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.Equals(transform.parent.GetChild(i)))
            {
                index = i;
            }
        }

        if (PlayersManager.Instance == null)
        {
            return;
        }

        PlayersManager items = PlayersManager.Instance;

        imgBackground.color = normalColor;
        imgPreview.sprite = items.bases[index].sprPreview;
        imgPreview.SetNativeSize();
        // Overrides the scale that SetNativeSize leaves, drawing the preview at double size.
        imgPreview.transform.localScale = new Vector2(2f, 2f);
        // Plays the animator state named after the base entry, so each character needs a matching
        // state.
        ThisAnimator.Play(items.bases[index].name);
        txtName.text = items.ItemPlayerName[index];

        // Hides every action element first. The branches below then enable only the one that fits.
        btnBuy.gameObject.SetActive(false);
        btnReward.gameObject.SetActive(false);
        txtPrice.gameObject.SetActive(false);
        btnEquipt.gameObject.SetActive(false);
        btnUsing.gameObject.SetActive(false);
        fxUsing.SetActive(false);

        // Owned characters show either the in-use state (highlight colour plus effect) or an equip
        // button. Unowned ones show a price and buy button for coin items, or a reward button for
        // reward items.
        if (items.IsUnlocked(index))
        {
            if (index == items.GetEquiptingIndex())
            {
                imgBackground.color = usingColor;
                btnUsing.gameObject.SetActive(true);
                fxUsing.SetActive(true);
            }
            else
            {
                btnEquipt.gameObject.SetActive(true);
            }
        }
        else
        {
            // Kinds other than Coin and Reward leave every action hidden.
            switch (items.bases[index].kind)
            {
                case ItemKind.Coin:
                    btnBuy.gameObject.SetActive(true);
                    txtPrice.gameObject.SetActive(true);
                    txtPrice.text = items.bases[index].price.ToString();
                    break;
                case ItemKind.Reward:
                    btnReward.gameObject.SetActive(true);
                    break;
            }
        }
    }

    public void Select()
    {
        if (PlayersManager.Instance == null)
        {
            return;
        }
        PlayersManager itemsManager = PlayersManager.Instance;
        // Does nothing for characters not yet owned or already equipped.
        if (!itemsManager.IsUnlocked(index) || index == itemsManager.GetEquiptingIndex())
        {
            return;
        }
        itemsManager.Equipt(index);
    }

    public void Buy()
    {
        if (PlayersManager.Instance == null || Inventory.Instance == null)
        {
            return;
        }
        PlayersManager itemsManager = PlayersManager.Instance;
        Inventory inventory = Inventory.Instance;

        switch (itemsManager.bases[index].kind)
        {
            case ItemKind.Coin:
                // Buying requires coins at least equal to the price. With 90 coins and a price of
                // 100 the method returns without change.
                if (inventory.GetCoin() < itemsManager.bases[index].price)
                {
                    return;
                }
                else
                {
                    // Unlocks first, then deducts the price.
                    itemsManager.Unlock(index);
                    inventory.Pay(itemsManager.bases[index].price);
                }    
                break;
            case ItemKind.Reward:
                // Stores which character the reward ad is for before showing the ad with code "2".
                itemsManager.SetcurrItemPlayerId(index);
                CSharpCallAndroid.Instance.ShowRewardAd("2");
                break;
        }
    }
    #endregion
}
