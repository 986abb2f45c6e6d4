/*
 * Drives one equipment option row in the equipment screen. SetupEquipUI fills in the price, the
 * name and an icon picked by slot type, and stores the owning EquipmentUI_System. It then hands
 * off to Refresh for the locked and selected look. Clicks are passed back to that system with the
 * row's parent and sibling index, so the row's place under its parent is what identifies the
 * option. SetupEquipUI must run before either click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class EquipUIOption_Handler : MonoBehaviour
{
    public Text UIPrice, UIName;
    public GameObject BuyButton;
    public RawImage Avarta;
    public RectTransform ObjRect;
    public Vector2 UnSelectSize, SelectingSize;
    public Color ShadowEquipedColor, ShadowNormalColor;

    private bool IsSelecting;
    private EquipOptionType equiptype;
    private EquipmentUI_System equipsystem;
    private int Price;
    public Texture AVT_maingun, AVT_bodyarmor, AVT_turretarmor, AVT_engine, AVT_smoke, AVT_wheel, AVT_radio;

    public void SetupEquipUI ( bool selecting , bool unlocked, string EquipName , int price , EquipOptionType type , EquipmentUI_System sys)
    {
        gameObject.SetActive(true);

        UIPrice.text = price.ToString();
        Price = price;
        UIName.text = EquipName;
        equiptype = type;

        // Armour slots share icons: the three body faces use AVT_bodyarmor and the three turret
        // faces use AVT_turretarmor. Any other type leaves the previous texture in place.
        if (type == EquipOptionType.MainGun)
            Avarta.texture = AVT_maingun;
        else if (type == EquipOptionType.Engine)
            Avarta.texture = AVT_engine;
        else if (type == EquipOptionType.Smoke)
            Avarta.texture = AVT_smoke;
        else if (type == EquipOptionType.Wheel)
            Avarta.texture = AVT_wheel;
        else if (type == EquipOptionType.Radio)
            Avarta.texture = AVT_radio;
        else if (type == EquipOptionType.BodyFront || type == EquipOptionType.BodySide || type == EquipOptionType.BodyRear)
            Avarta.texture = AVT_bodyarmor;
        else if (type == EquipOptionType.TurretFront || type == EquipOptionType.TurretSide || type == EquipOptionType.TurretRear)
            Avarta.texture = AVT_turretarmor;

        equipsystem = sys;

        Refresh(selecting, unlocked);
    }

    public void Refresh(bool selecting , bool unlocked)
    {
        // The buy button is shown only for locked options. Below, it is made clickable only while
        // the row is selected, so the button responds only on the selected row.
        if (unlocked)
        {
            if (BuyButton.activeInHierarchy)
                BuyButton.SetActive(false);
        }
        else
        {
            if (!BuyButton.activeInHierarchy)
                BuyButton.SetActive(true);
        }

        if (selecting)
        {
            ObjRect.sizeDelta = SelectingSize;
            if (!IsSelecting)
                GetComponent<Shadow>().effectColor = ShadowEquipedColor;

            BuyButton.GetComponent<Button>().enabled = true;
        }
        else
        {
            ObjRect.sizeDelta = UnSelectSize;
            GetComponent<Shadow>().effectColor = ShadowNormalColor;
            BuyButton.GetComponent<Button>().enabled = false;
        }
    }

    public void SelectedByButton()
    {
        equipsystem.RefreshEquipOptionSelection(transform.parent, equiptype , transform.GetSiblingIndex());
    }

    public void BuyCurrentItem()
    {
        equipsystem.GenerateBuyConfirm(transform.parent , Price,ObjRect, equiptype, transform.GetSiblingIndex());
    }
}
