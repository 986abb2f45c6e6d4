/*
 * Drives a shell selection menu built on three slots. Contain[0] holds the current shell and stays
 * visible, while slots 1 and 2 are shown or hidden together. Each ChangeTo method puts the chosen
 * shell in slot 0 and the others in the remaining slots, then toggles the menu. The SPEC count
 * label is filled from saved data or from a given amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShellChoose_Engine : MonoBehaviour {
    public RectTransform[] Contain;

    public RectTransform APDS, HE,SPEC;
    public Text SPECCountText;

    bool Opening;

	/// <summary>
	/// Contain needs at least three entries, or these lines throw.
	/// </summary>
	void Start () {
        Contain[0].gameObject.SetActive(true);
        Contain[1].gameObject.SetActive(false);
        Contain[2].gameObject.SetActive(false);

        RefreshSPECCount();
	}
	
    public void OpenCloseShellChose()
    {
        if (Opening)
        {
            Contain[1].gameObject.SetActive(false);
            Contain[2].gameObject.SetActive(false);
            Opening = false;
        }
        else
        {
            Contain[1].gameObject.SetActive(true);
            Contain[2].gameObject.SetActive(true);
            Opening = true;
        }
    }

    public void ChangeToAPDS()
    {
        // Setting parent keeps the world position, so the anchored positions are zeroed below to
        // centre each button in its new slot.
        APDS.parent = Contain[0];
        HE.parent = Contain[1];
        SPEC.parent = Contain[2];

        APDS.anchoredPosition = Vector3.zero;
        HE.anchoredPosition = Vector3.zero;
        SPEC.anchoredPosition = Vector3.zero;

        // This toggles rather than closes, so a call made while the menu is closed opens it.
        OpenCloseShellChose();
    }
    public void ChangeToHE()
    {
        APDS.parent = Contain[1];
        HE.parent = Contain[0];
        SPEC.parent = Contain[2];


        APDS.anchoredPosition = Vector3.zero;
        HE.anchoredPosition = Vector3.zero;
        SPEC.anchoredPosition = Vector3.zero;

        OpenCloseShellChose();
    }
    public void ChangeToSPEC()
    {
        APDS.parent = Contain[2];
        HE.parent = Contain[1];
        SPEC.parent = Contain[0];

        APDS.anchoredPosition = Vector3.zero;
        HE.anchoredPosition = Vector3.zero;
        SPEC.anchoredPosition = Vector3.zero;
        OpenCloseShellChose();
    }

    public void RefreshSPECCount()
    {
        SPECCountText.text = SaveLoadSystem.LoadSPEC().ToString();
    }
    /// <summary>
    /// Shows the given amount without reading saved data.
    /// </summary>
    public void RefreshSPECCount(int amount)
    {
        SPECCountText.text = amount.ToString();
    }
}
