/*
 * Forwards a click on this list item to NationChoose, passing its own transform, whose sibling
 * index selects the nation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NationItem_Engine : MonoBehaviour, IPointerClickHandler
{
    public NationChoose_Engine NationChoose;
    public void OnPointerClick(PointerEventData eventData)
    {
        NationChoose.ChooseThisNation(transform);
    }
}
