/*
 * Shows the one action button that matches an item's state (buy, equip, unequip or not-for-sale)
 * and hides the other three. NotSaleBtn is optional and is null-checked in every case, while the
 * other three must be assigned.
 */
using UnityEngine;
using Kakera;

public class ItemButtonManager : MonoBehaviour {
	public GameObject buyBtn;
	public GameObject EquipBtn, UnEquipBtn; 
	/*상점 판매용 아이템이 아닐때*/public GameObject NotSaleBtn;
	
	/// <summary>
	/// Each case sets all four buttons, so the result does not depend on the previous state; a
	/// value matching no case leaves them untouched.
	/// </summary>
	public void setBtnState(EquipItemManager.ItemState state)
	{
		switch(state)
		{
		case EquipItemManager.ItemState.Sale:
			buyBtn.SetActive(true);
			EquipBtn.SetActive(false);
            UnEquipBtn.SetActive (false);
			if(NotSaleBtn!=null)
				NotSaleBtn.SetActive(false);
			break;
		case EquipItemManager.ItemState.UnEquipped:
			EquipBtn.SetActive(true);
			buyBtn.SetActive(false);
            UnEquipBtn.SetActive (false);
			if(NotSaleBtn!=null)
				NotSaleBtn.SetActive(false);
			break;
		case EquipItemManager.ItemState.Equip:
            UnEquipBtn.SetActive (true);
			buyBtn.SetActive(false);
			EquipBtn.SetActive(false);
			if(NotSaleBtn!=null)
				NotSaleBtn.SetActive(false);
			break;
		case EquipItemManager.ItemState.NotSale:
			if(NotSaleBtn!=null)
				NotSaleBtn.SetActive (true);
			buyBtn.SetActive(false);
			EquipBtn.SetActive(false);
            UnEquipBtn.SetActive (false);
			break;
		}
	}
}
