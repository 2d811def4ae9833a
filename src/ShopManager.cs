/*
 * Keeps the shop's item catalog, records purchases and the heroine's charisma total, and dresses
 * on-screen characters from saved equipment. Awake loads the set lists and item metadata from XML,
 * then sums charisma over owned items. BuyItem spends gold and hands off to BuyComplete, which
 * records the item and adds its charisma. EquipItem and UnEquipItem write a slot into
 * DataTable.Instance.CharEquipData and redraw every Character registered for that index;
 * characterUpdate replays the saved slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Tapjoy;

public class ShopManager : Singleton<ShopManager>
{										
	private const string ShopXml = "Shop/";
	public Dictionary<int, string> AnswerItemID = new Dictionary<int, string>() { { 2, "402001" }, { 3, "403001" }, { 4, "404001" }, { 5, "405001" }, { 6, "406001" }, };
	public Dictionary<int, string> costChoiceID = new Dictionary<int, string>() { { 2, "402002" }, { 3, "403002" }, { 4, "404002" }, { 5, "405002" }, { 6, "406002" }, };
	public HeroineCharacter Heroine;
	/// <summary>
	/// The values run 0 to 6 and loops cast each int in that range to a slot, so reordering or
	/// adding values changes which slots those loops visit.
	/// </summary>
	public enum ITEMTYPE { face= 0, acc, hair, bottom, top, set, couple}
    /// <summary>
    /// One list per character index 0 to 5, holding every Character drawn for that index; the lists
    /// exist only after Awake.
    /// </summary>
    public List<Character>[] mainCharacters = new List<Character>[6];
	public List<HeroineSet> NormalSetInfo = new List<HeroineSet>();						
	public List<CoupleSetItem> CoupleSetInfo = new List<CoupleSetItem>();
	public List<SpecialSetItem> SpecialSetInfo = new List<SpecialSetItem>();

	private Dictionary<string, ItemMetaData> ShopItemData = new Dictionary<string, ItemMetaData>();				

	public Dictionary<string, ItemMetaData> getShopItemData{ get{ return Instance.ShopItemData; }}

	public readonly int totalCharisma = 450;
	private int heroineCharisma;						
	public static event Action<int> OnHeroineCharismaChange;
	/// <summary>
	/// The getter caps the stored value at totalCharisma, but the setter stores and announces the
	/// raw value: a stored 440 plus an item worth 20 stores 460, the event receives 460, and reads
	/// return 450.
	/// </summary>
	public int HeroineCharisma {get {return Mathf.Min(heroineCharisma, totalCharisma);} set{heroineCharisma = value; if (OnHeroineCharismaChange != null) OnHeroineCharismaChange(heroineCharisma);}}
															
	public class HeroineSet
	{
		public string name;
		public string detail;												
		public string price;
		public string ID1;
		public string ID2;
		public string ID3;
		public string ID4;
		public string ID5;

		public HeroineSet ()
		{			
		}
		public string[] getIdArray()
		{
			return new string[] { ID1, ID2, ID3, ID4, ID5 };
		}
	}
	public class CoupleSetItem
	{
		public string ID;
	}
	public class SpecialSetItem
	{
		public string ID;
	}

	/// <summary>
	/// Sums charisma over owned items from the normal and special sets only; each owned ID must
	/// have an entry in ShopItemData or the indexer throws.
	/// </summary>
	private int CharismaCheck()
	{
		int charisma = 0;
		for (int i=0; i<NormalSetInfo.Count; i++)
		{
			string[] idList = NormalSetInfo[i].getIdArray();
			for (int idx=0; idx<idList.Length; idx++)
			{
				if (DataTable.Instance.ItemBuyList.ContainsItem(idList[idx]))
				{
					charisma += Instance.ShopItemData[idList[idx]].charisma;
				}
			}
		}
		for (int i=0; i<SpecialSetInfo.Count; i++)
		{
			if (DataTable.Instance.ItemBuyList.ContainsItem(SpecialSetInfo[i].ID))
			{
				charisma += Instance.ShopItemData[SpecialSetInfo[i].ID].charisma;
			}
		}
		return charisma;
	}

	/// <summary>
	/// The price is parsed from its metadata string, and BuyComplete and the caller's callback run
	/// only inside the callback given to GoldManager.loseGold. An unknown ID only logs an error.
	/// </summary>
	public void BuyItem(string id, EventDelegate.Callback callback)
	{
		if (Instance.ShopItemData.ContainsKey(id))
		{
			GoldManager.loseGold
			(
				int.Parse(Instance.ShopItemData[id].price),	
				delegate()
				{
					BuyComplete(id);
					if (callback != null) callback();
				}
			);
		}
		else
		{
			Debug.LogError("ShopManager BuyItem key error id: " + id);
		}
	}

	public void BuyComplete(string id)
	{
		if (DataTable.Instance.ItemBuyList.ContainsItem(id) == false)
		{
			DataTable.Instance.ItemBuyList.addItem(id);
			// Reading HeroineCharisma returns the capped value, so with 460 stored and an item
			// worth 10 the new stored value is 460, not 470.
			HeroineCharisma += Instance.ShopItemData[id].charisma;
			Day7OfferwallAds.Instance.SendRetention (Instance.ShopItemData [id].name);

			AnalyzeTable analyzeTable = new AnalyzeTable();
			AnalyzeTable.AnalyzeItem item = analyzeTable.getItem("ITEM_"+id);
			if (item != null)
			{		
				Day7OfferwallAds.Instance.SendRetention (item.ItemName);
			}
		}
	}

	public void EquipItem(int chId, string id, EventDelegate.Callback callback, bool isSave = true)
	{
		if (Instance.ShopItemData.ContainsKey(id) == false)
		{
			Debug.LogError("ShopManager EquipItem key Error id: " + id);
			return;
		}
		// The item's bodyPart string must match an ITEMTYPE name exactly, or Enum.Parse throws.
		ITEMTYPE bodyPart = (ITEMTYPE)Enum.Parse(typeof(ITEMTYPE), Instance.ShopItemData[id].bodyPart);

		if (isSave)
		{
			DataTable.Instance.CharEquipData[chId, bodyPart] = id;
		}	
		switch (chId)
		{
		case 0:							
			// An equipImg_w of "0" means no image, so nothing is cleared or redrawn, though the
			// slot is already saved and the callback still runs.
			if (Instance.ShopItemData[id].equipImg_w != "0")
			{			
				// A set item clears every other saved slot, couple included, while any other item
				// clears a saved set first, so set and single pieces do not stay equipped
				// together.
				if (bodyPart == ITEMTYPE.set)
				{
					for (int i=0; i<Enum.GetValues(typeof(ITEMTYPE)).Length; i++)
					{
						if (i != (int)ITEMTYPE.set)
						{
							string itemID = DataTable.Instance.CharEquipData[chId, (ITEMTYPE)i];
							if (itemID != "0" && itemID != string.Empty)
							{
								UnEquipItem(chId, (ITEMTYPE)i, null);														
							}
						}
					}
				}
				else
				{
					string itemID = DataTable.Instance.CharEquipData[chId, ITEMTYPE.set];
					if (itemID != "0" && itemID != string.Empty)
					{
						UnEquipItem(chId, ITEMTYPE.set, null);																			
					}
				}
				for (int i=0; i<mainCharacters[chId].Count; i++)
				{
					mainCharacters[chId][i].setPartByItem(bodyPart, Instance.ShopItemData[id].equipImg_w);								
				}
			}
			break;
		case 1:
		case 2:
		case 3:
		case 4:	
		case 5:
			// Indexes 1 to 5 draw equipImg_m and skip the set clearing done for index 0.
			if (Instance.ShopItemData[id].equipImg_m != "0" && mainCharacters[chId].Count > 0)
			{
				for (int i=0; i<mainCharacters[chId].Count; i++)
				{
					mainCharacters[chId][i].setPartByItem(bodyPart, Instance.ShopItemData[id].equipImg_m);
				}
			}
			break;
		default:
			Debug.LogError("ShopManager EquipItem Error chId: "+chId);
			break;
		}
		if (callback != null) callback();
	}
	public void UnEquipItem(int chId, string id, EventDelegate.Callback callback, bool isSave = true)
	{
		if (Instance.ShopItemData.ContainsKey(id) == false)
		{
			Debug.LogError("ShopManager UnEquipItem key Error id: " + id);
			return;
		}
		ITEMTYPE bodyPart = (ITEMTYPE)Enum.Parse(typeof(ITEMTYPE), Instance.ShopItemData[id].bodyPart);
		UnEquipItem(chId, bodyPart, callback, isSave);
	}
	/// <summary>
	/// Saving writes "0", which characterUpdate treats as empty; each registered Character then
	/// shows its default part for the slot.
	/// </summary>
	private void UnEquipItem(int chId, ITEMTYPE type, EventDelegate.Callback callback, bool isSave = true)
	{
		if (isSave)
		{
			DataTable.Instance.CharEquipData[chId, type] = "0";
		}
		switch (chId)
		{
		case 0:
		case 1:	
		case 2:
		case 3:	
        case 4:
        case 5:
			if (mainCharacters[chId].Count > 0)
			{
				for (int i=0; i<mainCharacters[chId].Count; i++)
				{
					mainCharacters[chId][i].setDefaultPart(type);									
				}						
			}
			break;
		default:
			Debug.LogError("ShopManager UnEquipItem Error chId: "+chId);
			break;
		}			
		if (callback != null) callback();
	}

	/// <summary>
	/// Both characters lose every non-couple slot on screen only, since isSave is false, so their
	/// saved single items stay in CharEquipData; the couple item is then equipped on both.
	/// </summary>
	public void CoupleEquipItem(int chId1, int chId2, string id, EventDelegate.Callback callback, bool isSave = true)
	{
		for (int i=0; i<Enum.GetValues(typeof(ITEMTYPE)).Length; i++)
		{
			if (i != (int)ITEMTYPE.couple)
			{
				UnEquipItem(chId1, (ITEMTYPE)i, null, false);
				UnEquipItem(chId2, (ITEMTYPE)i, null, false);
			}
		}
		EquipItem(chId1, id, null, isSave);
		EquipItem(chId2, id, null, isSave);
		if (callback != null) callback();
	}
	public void CoupleUnEquipItem(int chId1, int chId2, string id, EventDelegate.Callback callback, bool isSave = true)
	{	
		UnEquipItem(chId1, id, null, isSave);	
		UnEquipItem(chId2, id, null, isSave);	
		if (callback != null) callback();
	}	

	//메인캐릭터 착장 만들기
	public void characterUpdate(int chIdx)
	{
		// Any saved value other than "0" goes to EquipItem, which logs and returns for an unknown
		// ID; a couple slot holding "0" is left untouched.
		for (int i=0; i<Enum.GetValues(typeof(ITEMTYPE)).Length; i++)
		{
			string itemID = DataTable.Instance.CharEquipData[chIdx, (ITEMTYPE)i];
			if (itemID != "0")
			{						
				EquipItem(chIdx, itemID, null, false);
			}
			else
			{
				if (i != (int)ITEMTYPE.couple)
				{
					UnEquipItem(chIdx, (ITEMTYPE)i, null, false);
				}
			}
		}											
	}

	public void characterUpdate(Character c)
	{
		for (int i=0; i<Enum.GetValues(typeof(ITEMTYPE)).Length; i++)
		{
			ITEMTYPE bodyPart = (ITEMTYPE)i;
			string itemID = DataTable.Instance.CharEquipData[c.chIdx, bodyPart];
			// "0", an empty slot or an ID missing from the item data draws the default part.
			if (Instance.ShopItemData.ContainsKey(itemID))
			{						
				// Index 0 draws equipImg_w and every other index equipImg_m; an image of "0"
				// leaves the slot as it was.
				if (c.chIdx > 0)
				{
					if (Instance.ShopItemData[itemID].equipImg_m != "0")
					{
						c.setPartByItem(bodyPart, Instance.ShopItemData[itemID].equipImg_m);
					}
				}
				else
				{
					if (Instance.ShopItemData[itemID].equipImg_w != "0")
					{
						c.setPartByItem(bodyPart, Instance.ShopItemData[itemID].equipImg_w);
					}
				}
			}
			else
			{
				if (i != (int)ITEMTYPE.couple)
				{
					c.setDefaultPart(bodyPart);
				}
			}
		}											
	}

	/// <summary>
	/// ShopItemData must be filled before CharismaCheck reads it. Only the set list and metadata
	/// paths start with TransLanguageManager.dataPath, and Dictionary.Add throws on a repeated ID.
	/// </summary>
	void Awake()
	{						
		NormalSetInfo = XmlParser.Read<HeroineSet>(TransLanguageManager.dataPath + ShopXml + "HeroineShopSetItem");
		CoupleSetInfo = XmlParser.Read<CoupleSetItem>(ShopXml + "HeroineShopCoupleItem");
		SpecialSetInfo = XmlParser.Read<SpecialSetItem>(ShopXml + "HeroineShopSpecialItem");

		List<ItemMetaData> dataList = XmlParser.Read<ItemMetaData>(TransLanguageManager.dataPath + ShopXml + "ShopItemMeta");
		for (int i=0; i<dataList.Count; i++)
		{
			Instance.ShopItemData.Add(dataList[i].ID, dataList[i]);												
		}

		heroineCharisma = CharismaCheck();
		for (int i = 0; i < mainCharacters.Length; i++)
		{
            mainCharacters[i] = new List<Character>();
		}
	}

	void OnEnable()
	{
		TransLanguageManager.Instance.OnGlobalLanguageChange += OnGlobalLanguageChange;
	}

	void OnDisable()
	{
		TransLanguageManager.Instance.OnGlobalLanguageChange -= OnGlobalLanguageChange;
	}

	void OnGlobalLanguageChange(TransLanguageManager.LanguageType language)
	{
		NormalSetInfo.Clear();

		NormalSetInfo = XmlParser.Read<HeroineSet>(TransLanguageManager.dataPath + ShopXml + "HeroineShopSetItem");

		// Cleared first because Add throws on an ID already present; the couple and special lists
		// and the charisma total are kept.
		ShopItemData.Clear();

		List<ItemMetaData> dataList = XmlParser.Read<ItemMetaData>(TransLanguageManager.dataPath + ShopXml + "ShopItemMeta");
		for (int i=0; i<dataList.Count; i++)
		{
			Instance.ShopItemData.Add(dataList[i].ID, dataList[i]);												
		}
	}
}
