/*
 * Builds the room screen for the character index in DataTable.hisRoomBoyIdx. Awake loads the item,
 * mind-story and greeting XML tables, where row n belongs to character n. Start runs queued
 * OnStart callbacks once, then setHisRoom fills the item slots, background, model, greeting and
 * music, and lockBtnCheck sets the two spin-off locks. A purchase goes through popups and
 * ShopManager, equips the item and rechecks the locks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class HisRoomManager : BCScene
{
	public class HisRoomLogic
	{
		#region Param
		public int BoyIdx;
		public string bg = string.Empty;
		public string[,] boyItemIDs;
		#endregion
		private const string ItemInfoXmlPath = "Shop/boyItemInfoData";
		public class boyItemInfo
		{
			public string ItemId_1;
			public string ItemId_2;
		}
		/// <summary>
		/// Leaves boyItemIDs null and bg empty, so SpinOffItemCheck needs the other constructor.
		/// </summary>
		public HisRoomLogic()
		{
			BoyIdx = 0;
		}
		public HisRoomLogic(int _BoyIdx)
		{
			BoyIdx = _BoyIdx;

			// Each XML row holds one character's two item IDs, read back as boyItemIDs[row,
			// column].
			List<boyItemInfo> itemInfoList = XmlParser.Read<boyItemInfo>(ItemInfoXmlPath);

			boyItemIDs = new string[itemInfoList.Count, 2];

			for (int i = 0; i < itemInfoList.Count; i++)
			{
				boyItemIDs[i, 0] = itemInfoList[i].ItemId_1;
				boyItemIDs[i, 1] = itemInfoList[i].ItemId_2;
			}

			// There are only five backgrounds, so _BoyIdx must be 0 to 4 or this throws
			// IndexOutOfRangeException.
			string[] BGs = { "bg_21", "bg_23", "bg_24", "bg_25", "bg_26" };
			bg = BGs[_BoyIdx];
		}
        /// <summary>
        /// timcheck
        /// </summary>
        /// <param name="btnIdx">0 : mind 1 : story</param>
        /// <returns></returns>
		public bool SpinOffTimingCheck(int btnIdx)
		{
			// Slot 0 opens once the ending is reached or once Episode is strictly above the
			// character's threshold. For example, BoyIdx 3 needs 14, so Episode 15 passes and 14
			// fails. Slot 1 opens only with the ending.
			switch(btnIdx)
			{
			case 0:
				if (Singleton<DataTable>.Instance.IsHasEnding)
				{
					return true;
				}

				Dictionary<int, int> needStory = new Dictionary<int, int>()
				{
					{ 0, 7 },
					{ 1, 10},
					{ 2, 5},
					{ 3, 14},
					{ 4, 9}
				};
				int needStoryIdx = needStory[BoyIdx];

                if(Singleton<DataTable>.Instance.Episode > needStoryIdx)
                    return true;
                else
                    return false;
			case 1:
				return Singleton<DataTable>.Instance.IsHasEnding;
			default:
				Debug.LogError("[dev] HisRoomLogic SpinOffTimingCheck error. btnIdx : " + btnIdx);
				return false;
			}
		}
        /// <summary>
        /// item buy check -> Singleton Data
        /// </summary>
        /// <param name="itemIdx">0 : item1, 1 : item2</param>
        /// <returns></returns>
		public bool SpinOffItemCheck(int itemIdx)
		{
			// Both slots do the same lookup: the ID at this character's row and column itemIdx,
			// tested against the bought list.
			switch(itemIdx)
			{
			case 0:
				return	Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(boyItemIDs[BoyIdx, itemIdx]);
			case 1:
				return	Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(boyItemIDs[BoyIdx, itemIdx]);
			default:
				Debug.LogError("[dev] HisRoomLogic SpinOffTimingCheck error. itemIdx : " + itemIdx);
				return false;
			}
		}
	}

	#region HisMindStory
	public class HisMindStory
	{
		public string story1, story2;
	}
	#endregion
	private const string HisMindStoryXmlPath = "HisRoomScene/xml/HisMindInfo";
	private string[,] hisMindStorys;

	# region HisRoomMent
	public class HisMent
	{
		public string ment1, ment2;
	}
	#endregion

	private const string HisMentXmlPath = "HisRoomScene/xml/HisRoomMent";
	private const int mentCount = 2;
	private string[,] hisMents;

	public HisRoomLogic logic;
	public EquipItemManager[] Items;
	public List <GameObject> locks;
	public Transform CharObj;
	public UILabel roomTitle;

	public MentBubble boyMent;

	public Transform ParticlePos;

	public UI2DSprite bg;
	private bool isParticle = true;

	#region StartCallback
	/// <summary>
	/// Static, so subscribers added before this scene starts wait for the next Start, which calls
	/// them once and clears them.
	/// </summary>
	private static EventDelegate.Callback _onStart;
	public static event EventDelegate.Callback OnStart
	{
		add
		{
			// Lock-free add: retries the CompareExchange until no other thread has replaced the
			// delegate between the read and the write. Remove works the same way with
			// Delegate.Remove.
			EventDelegate.Callback newStart = _onStart;
			EventDelegate.Callback oldStart;
			do
			{
				oldStart = newStart;
				newStart = System.Threading.Interlocked.CompareExchange(ref _onStart, (EventDelegate.Callback)System.Delegate.Combine(oldStart, value), oldStart);
			} while (newStart != oldStart);
		}
		remove
		{
			EventDelegate.Callback newStart = _onStart;
			EventDelegate.Callback oldStart;
			do
			{
				oldStart = newStart;
				newStart = System.Threading.Interlocked.CompareExchange(ref _onStart, (EventDelegate.Callback)System.Delegate.Remove(oldStart, value), oldStart);
			} while (newStart != oldStart);
		}
	}

	#endregion

	#region BGM
	private string[] bgms = { "bgm_jhhroom", "bgm_kahroom", "bgm_sjhroom", "bgm_cshroom", "bgm_jjsroom" };
	#endregion

	void setHisRoom(int boyIdx)
	{
		// Slot i shows item column i, so Items must hold at most two slots. Owned items show Equip
		// or UnEquipped from the equip data keyed by boyIdx + 1. Unowned items are Sale, except
		// slot 1, which stays NotSale until the ending is reached.
		for (int i = 0; i < Items.Length; i++)
		{
			Items[i].SetItem(Singleton<ShopManager>.Instance.getShopItemData [logic.boyItemIDs [boyIdx, i]],i);
			Items[i].OnBuyBtnClick = ItemBuy;
			Items[i].OnEquipBtnClick = ItemEquip;
			Items[i].OnUnEquipBtnClick = ItemUnEquip;

			if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(logic.boyItemIDs[boyIdx, i])) {
				if (Singleton<DataTable>.Instance.CharEquipData.containsItem (boyIdx + 1, logic.boyItemIDs [boyIdx, i])) {
					Items[i].setItemState(EquipItemManager.ItemState.Equip);
				} else {
					Items[i].setItemState(EquipItemManager.ItemState.UnEquipped);
				}
			}
			else {
				Items[i].setItemState (EquipItemManager.ItemState.Sale);

				bool timingCheck = logic.SpinOffTimingCheck (i);
				if (i == 1 && !timingCheck) {
					Items [i].setItemState (EquipItemManager.ItemState.NotSale);
				}
			}
		}
		AssetBundle bgBundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.bg);
		bg.sprite2D = bgBundle.LoadAsset<Sprite>(logic.bg + ".png");
		AssetBundle charBundle = BundleManager.BundleLogic.getAssetBundle(BundleManager.BundleName.character);
		// Prefab names are indexed from 1, hence boyIdx + 1. Local values are reset after
		// parenting so the model sits at CharObj's origin at unit scale.
		Transform charTransform = GameObject.Instantiate (charBundle.LoadAsset<GameObject>(DataTable.chPrefabName [boyIdx + 1] + ".prefab").transform);
		charTransform.parent = CharObj;
		charTransform.localScale = new Vector3 (1f, 1f, 1f);
		charTransform.localPosition = new Vector3 (0f, 0f, 0f);
        charTransform.gameObject.SetActive(true);

		roomTitle.text = TransLanguageManager.Instance.getTranslateText (string.Format ("BOY_ROOM_TITLE_{0}", boyIdx + 1));

		// The int overload excludes the upper bound, giving 0 or 1.
		int rand = UnityEngine.Random.Range (0, mentCount);
		boyMent.setMent(hisMents[boyIdx, rand]);

		AudioController.PlayMusic (bgms [boyIdx]);
	}

	#region ItemBuy Equip UnEquip
	public void ItemBuy(int idx, string ID)
	{
		// The share popup is opened first and captured as pop. After a successful purchase it goes
		// to AddWaitLayer, and cancelling the buy popup destroys it.
		Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(ID, logic.BoyIdx+1, -1);
		BCLayer pop = Singleton<MasterPopUpManager>.Instance.nowpop;

		Singleton<MasterPopUpManager>.Instance.ItemBuyPopUpOpen(Items[idx], () =>
		{
			Singleton<ShopManager>.Instance.BuyItem(ID,() =>
			{
				// Equips without the particle, then restores the flag so later manual equips still
				// show it. The lock check follows because the new item may open a spin-off.
				isParticle = false;
				ItemEquip(idx,ID);
				isParticle = true;
				AddWaitLayer(pop);
				lockBtnCheck();
			});

		},() =>
		{
			GameObject.Destroy(pop.gameObject);
		});

	}

	public void ItemEquip(int idx, string ID)
	{
		// The slot turns Equip only in ShopManager's callback, while the particle plays at once
		// when isParticle is set.
		Singleton<ShopManager>.Instance.EquipItem(logic.BoyIdx + 1, ID, () =>
		{
			Items[idx].setItemState(EquipItemManager.ItemState.Equip);
		});

		if (isParticle)
		{
			LookChangeParticle();
		}
	}

	public void ItemUnEquip(int idx, string ID)
	{
		Singleton<ShopManager>.Instance.UnEquipItem(logic.BoyIdx + 1, ID, () =>
		{
			Items[idx].setItemState(EquipItemManager.ItemState.UnEquipped);
		});
	}
	#endregion

	public void hisMindBtnClick(int num)
	{
		// num picks column 0 or 1 of this character's mind-story row; the file name feeds both the
		// story path and the cover.
		string fileName = hisMindStorys[logic.BoyIdx, num];

		DataTable.StoryXmlPath = string.Format(TransLanguageManager.dataPath + "{0}SpinOff/{1}", "StoryScene/xml/", fileName);
		StoryCoverManager.StoryCoverData coverData = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.SpinOff, fileName, null);
		// The cover scene is pushed now; touching it replaces the scene with Story, passing the
		// title as read at touch time.
		coverData.OnCoverTouch = () => 
		{
			var parameters = new Dictionary<string, object>();

            parameters.Add("title", coverData.StoryTitle);
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), parameters);
        };
        var coverParams = new Dictionary<string, object>();
        coverParams.Add("CoverData", coverData);
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString(), coverParams);
		AudioController.Play("e_button");
	}

	public void storyLockClick(GameObject obj)
	{
		string messageStr = string.Empty;
		// The lock's position in locks serves as the slot index. An object not in the list gives
		// -1, which SpinOffTimingCheck rejects, so LOCK_2 is shown.
		if (logic.SpinOffTimingCheck(locks.IndexOf(obj)))
		{
			messageStr = TransLanguageManager.Instance.getTranslateText("BOY-ROOM_LOCK_1");
		}
		else
		{
			messageStr = TransLanguageManager.Instance.getTranslateText("BOY-ROOM_LOCK_2");
		}
		Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(messageStr);
	}

	public void LookChangeParticle()
	{
		// The prefab's local transform is read before instantiating and reapplied after parenting,
		// so the star keeps its prefab offset relative to ParticlePos.
		Transform particle = Resources.Load<Transform>("Particle/Star2");
		Vector3 position = particle.localPosition;
		Quaternion rotation = particle.localRotation;
		Vector3 scale = particle.localScale;
		Transform instance = GameObject.Instantiate(particle);

		instance.parent = ParticlePos;
		instance.localPosition = position;
		instance.localRotation = rotation;
		instance.localScale = scale;

		AudioController.Play("e_lookchange");
	}

	void lockBtnCheck()
	{
		// A slot already flagged unlocked is just hidden. Otherwise it unlocks when its item is
		// owned and its timing check passes. The flag is stored in DataTable, so the notice naming
		// slot i + 1 appears only once. For example, owning item 2 without the ending keeps lock 2
		// shown.
		for (int i = 0; i < locks.Count; i++)
		{
            if (Singleton<DataTable>.Instance.SpinOffUnLock[logic.BoyIdx, i])
			{
				locks[i].SetActive(false);
			}
			else if (logic.SpinOffItemCheck(i) && logic.SpinOffTimingCheck(i))
			{
                Singleton<DataTable>.Instance.SpinOffUnLock[logic.BoyIdx, i] = true;
				locks[i].SetActive(false);

				string messageStr = TransLanguageManager.Instance.getTranslateText ("BOY-ROOM_ALERT_1");

				string noticeStr = string.Format (messageStr, i + 1);


				Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(noticeStr);
			}
			else
			{
				locks[i].SetActive(true);
			}
		}

		if (!logic.SpinOffItemCheck(0) && !logic.SpinOffItemCheck(1))
		{
			string messageStr = TransLanguageManager.Instance.getTranslateText ("BOY-ROOM_ALERT_2");

			Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(messageStr);
		}
	}

	void Awake()
	{
		logic = new HisRoomLogic(DataTable.hisRoomBoyIdx);

		List<HisMindStory> mindStoryList = XmlParser.Read<HisMindStory>(HisMindStoryXmlPath);
		hisMindStorys = new string[mindStoryList.Count, 2];

		for (int i = 0; i < mindStoryList.Count; i++)
		{
			hisMindStorys[i, 0] = mindStoryList[i].story1;
			hisMindStorys[i, 1] = mindStoryList[i].story2;
		}

		List<HisMent> mentList = XmlParser.Read<HisMent>(HisMentXmlPath);
		hisMents = new string[mentList.Count, 2];
		for (int i = 0; i < mentList.Count; i++)
		{
			hisMents[i, 0] = TransLanguageManager.Instance.getTranslateText(mentList[i].ment1);
			hisMents[i, 1] = TransLanguageManager.Instance.getTranslateText(mentList[i].ment2);
		}
	}

	void Start()
	{
		if (_onStart != null)
		{
			_onStart();
			_onStart = null;
		}

		setHisRoom(logic.BoyIdx);
		lockBtnCheck();
        Singleton<MasterPopUpManager>.Instance.setTopUI(true, true, true, false);
    }

    #region NotSocial
    void OnEnable()
    {
        baseManager.Instance.social.SetActive(true);
    }

    #endregion
}
