/*
 * Shows one shop item slot and relays its buy, equip and unequip presses to delegates with the
 * slot index and item ID. SetItem fills name, price and icon; setItemState passes the state to the
 * button and may dim the icon, and OnEnable reapplies the stored state.
 */
using UnityEngine;

public class EquipItemManager : MonoBehaviour
{
	public bool IsDisableIconOnNotSale;

	int itemIdx = 0;
	string ID = string.Empty;
	/// <summary>
	/// Kept as text and parsed by ItemPrice on each read; the int overloads store price.ToString(),
	/// which parses back to the same number.
	/// </summary>
	string price = "0";
	public string resPath = string.Empty;
	public enum ItemState
	{
		Sale = 0,
		UnEquipped,
		Equip,
		NotSale
	}
	public ItemState State = ItemState.Sale;
	public UILabel ItemNameLabel;
	public UILabel ItemPriceLabel;
	public UISprite ItemSprite;
	public UI2DSprite Item2DSprite;
	public ItemButtonManager Button;

	public string ItemID
	{
		get
		{
			return ID;
		}
	}
	public int ItemPrice
	{
		get
		{
			return int.Parse(price);
		}
	}

	#region ButtonCallback
	public delegate void SendEvent(int idx, string ID);
	public SendEvent OnBuyBtnClick;
	public SendEvent OnEquipBtnClick;
	public SendEvent OnUnEquipBtnClick;
	#endregion

	/// <summary>
	/// Also clears any 2D sprite, so a slot reused after the Sprite overload shows only the atlas
	/// icon.
	/// </summary>
	public void SetItem(string itemName, int price, string spriteName, string ID, int itemIndex = 0)
	{
		this.ID = ID;
		itemIdx = itemIndex;
		ItemNameLabel.text = itemName;
		this.price = price.ToString();
		ItemPriceLabel.text = price.ToString();
		ItemSprite.spriteName = spriteName;
		ItemSprite.MakePixelPerfect();
		// Shows the atlas sprite again in case the Sprite overload hid it.
		ItemSprite.gameObject.SetActive(true);
		if (Item2DSprite != null) Item2DSprite.sprite2D = null;
	}

	public void SetItem(string itemName, int price, Sprite sprite2D, string ID, int itemIndex = 0)
	{
		this.ID = ID;
		itemIdx = itemIndex;
		ItemNameLabel.text = itemName;
		this.price = price.ToString();
		ItemPriceLabel.text = price.ToString();
		Item2DSprite.sprite2D = sprite2D;
		Item2DSprite.MakePixelPerfect();
		if (ItemSprite != null) ItemSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Uses the atlas sprite when one is assigned; only without it does this load a Sprite from
	/// Resources at resPath plus the icon name.
	/// </summary>
	public void SetItem(ItemMetaData item, int itemIndex = 0)
	{
		itemIdx = itemIndex;

		ID = item.ID;
		ItemNameLabel.text = item.name;
		price = item.price;
		ItemPriceLabel.text = item.price.ToString();

		if (ItemSprite != null)
		{
			ItemSprite.spriteName = item.iconImg;
			ItemSprite.MakePixelPerfect();
		}
		else if (Item2DSprite != null)
		{
			Item2DSprite.sprite2D = Resources.Load<Sprite>(resPath + item.iconImg);
			Item2DSprite.MakePixelPerfect();
		}
	}

	public void BuyBtnClicked()
	{
		if (OnBuyBtnClick != null) OnBuyBtnClick(itemIdx, ID);
		AudioController.Play("e_button");
	}

	public void EquipBtnClicked()
	{
		if (OnEquipBtnClick != null) OnEquipBtnClick(itemIdx, ID);
		AudioController.Play("e_button");
	}

	public void UnEquipBtnClicked()
	{
		if (OnUnEquipBtnClick != null) OnUnEquipBtnClick(itemIdx, ID);
		AudioController.Play("e_button");
	}
	/// <summary>
	/// With IsDisableIconOnNotSale set, NotSale gives the icons alpha 0.39 and any other state
	/// restores 1.
	/// </summary>
	public void setItemState(ItemState state)
	{
		State = state;
		Button.setBtnState(state);
		if (IsDisableIconOnNotSale)
		{
			bool disable = state == ItemState.NotSale;
			if (ItemSprite != null) ItemSprite.alpha = !disable ? 1f : 0.39f;
			if (Item2DSprite != null) Item2DSprite.alpha = !disable ? 1f : 0.39f;
		}
	}
	/// <summary>
	/// Reapplies State so an inspector-set value reaches the button and icons when the slot becomes
	/// active.
	/// </summary>
	void OnEnable()
	{
		setItemState(State);
	}
}
