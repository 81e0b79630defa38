/*
 * Drives one shop tile for a ninja character, identified by ninjaId. Awake caches the tile's
 * sprites, label and button, looks up the price once and hides the optional TapHere hint.
 * UpdateState repaints the tile as selected, owned or for sale from UserManager's data. A click
 * selects an owned ninja or buys an affordable one, then UpdateShopItems repaints every tile in
 * the scene, since one change affects the others' selected and affordable state.
 */
using UnityEngine;
using PelbeLor.Library.Unity;
using PelbeLor;
using PelbeLor.Library;

public class ShopItemNinja : MonoBehaviour {

    public int ninjaId;

    private UILabel m_labelPrice;
    private UI2DSprite m_icon;
    private UI2DSprite m_bg;
    private UIButton m_button;
    private int m_ninjaPrice;
    private GameObject m_tapHere;

    void Awake() {
        
        m_bg = GetComponent<UI2DSprite>();
        m_button = GetComponent<UIButton>();
        
        m_icon = transform.FindChild("Icon").GetComponent<UI2DSprite>();
        m_labelPrice = transform.FindChild("Price").GetComponent<UILabel>();

        // The price is read only once here, so ninjaId must already be set, for example in the
        // Inspector, before Awake runs.
        m_ninjaPrice = TMonoSingleton<GameLevelManager>.Instance.GetNinjaPrice(ninjaId);

        Transform tapHere = transform.FindChild("TapHere");

        if (null != tapHere) {
            m_tapHere = tapHere.gameObject;
            m_tapHere.SetActive(false);
        }
        else {
            m_tapHere = null;
        }

        UpdateState();

    }

    void OnEnable() {
        UpdateState();
    }

    // Update is called once per frame
    void Update () {

	}


    /// <summary>
    /// An unowned ninja the user cannot afford leaves the data unchanged, but the repaint still
    /// runs.
    /// </summary>
    public void OnClick() {
        if (TMonoSingleton<UserManager>.Instance.IsHaveNinja(ninjaId)) {
            TMonoSingleton<UserManager>.Instance.ChangeNinja(ninjaId);
        } else {
            if (TMonoSingleton<UserManager>.Instance.Choco >= m_ninjaPrice) {
                buy();

            }
        }
        UpdateShopItems();
    }


    /// <summary>
    /// AddNinja also selects the new ninja, and the coins are taken afterwards. For example, with
    /// 50 Choco and a price of 30, the balance becomes 20.
    /// </summary>
    void buy() {
        TMonoSingleton<UserManager>.Instance.AddNinja(ninjaId);
        TMonoSingleton<UserManager>.Instance.DecreaseCoin(m_ninjaPrice);

        
    }
    
    public static void UpdateShopItems() {
        ShopItemNinja[] items = FindObjectsOfType<ShopItemNinja>();
        foreach (ShopItemNinja item in items) {
            item.UpdateState();
        }
    }

    //Update icon color
    public void UpdateState() {
        if (TMonoSingleton<UserManager>.Instance.IsHaveNinja(ninjaId)) {
            if (ninjaId == TMonoSingleton<UserManager>.Instance.CurrentNinja) {
                m_labelPrice.text = "SELECTED";
                m_bg.color = new Color(1, 0.4f, 0.2509804f);
                m_button.defaultColor = new Color(1, 0.4f, 0.2509804f);
            }
            else {
                m_labelPrice.text = "SELECT";
                m_bg.color = new Color(12 / 255.0f, 119 / 255.0f, 144 / 255.0f, 128 / 255.0f);
                m_button.defaultColor = new Color(12 / 255.0f, 119 / 255.0f, 144 / 255.0f, 128 / 255.0f);
            }
            
            m_icon.color = Color.white;

            if (null != m_tapHere) {
                m_tapHere.SetActive(false);
            }
        }
        else {
            m_labelPrice.text = "x" + m_ninjaPrice.ToString();
            m_icon.color = Color.black;
            m_bg.color = new Color(12 / 255.0f, 119 / 255.0f, 144 / 255.0f);
            m_button.defaultColor = new Color(12 / 255.0f, 119 / 255.0f, 144 / 255.0f);
            // TapHere shows only on tiles that are unowned yet affordable.
            if (TMonoSingleton<UserManager>.Instance.Choco >= m_ninjaPrice) {
                if (null != m_tapHere) {
                    m_tapHere.SetActive(true);
                }
            }
            else if (null != m_tapHere) {
                m_tapHere.SetActive(false);
            }
        }

        // Reapplies the button's colour so the new defaultColor takes effect straight away.
        m_button.UpdateColor(true, true);

    }
}
