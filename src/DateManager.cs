/*
 * Runs the couple-date screen. Each page pairs a date place, a boy character and a couple costume
 * item, and shows whether that item is unsold, bought or equipped. Awake loads the normal and
 * special date tables, and Start switches on the toggle of the stored page. onToggleChange then
 * calls setPage to rebuild the labels, characters, tint and button state. The buy, equip and
 * unequip handlers go through ShopManager and DataTable and refresh the same veil, tint and button
 * in their callbacks. The date handlers store a story path, push a story cover and, on touch, hook
 * rewards onto the end of the dialogue before opening the story scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class DateManager : BCScene
{
	#region memberField
	public ItemButtonManager button;
	public UILabel cost;
	public Transform ParticlePos;
	public Animator Door;
	public HeroineCharacter Heroine;
	public GameObject veil;
	Character boy;
	public Transform left, right;
	public UIToggle[] toggles;
	public UILabel[] places;
	public GameObject tip;
	static readonly Color origin = new Color(1f, 1f, 1f);
	static readonly Color dark = new Color(0.5f, 0.5f,0.5f);
	public GameObject HeroineChar;
	public Character[] Boy;
	/// <summary>
	/// Static, so the chosen page outlives this scene object and Start reopens it on the next
	/// visit. It indexes toggles, Boy, both date lists and the shop's couple set info, so each of
	/// them needs an entry for every page.
	/// </summary>
	public static int page = 0;
	#endregion
	#region NormalDate member
	/// <summary>
	/// One row of a date table: xmlFile is the story file name under StoryScene/xml/Date/,
	/// datePlace is a translation key for the place label, and likePoint is the amount added to the
	/// page's like score the first time that date's dialogue ends.
	/// </summary>
	public class DateInfo
	{
		public string xmlFile = string.Empty;
		public string datePlace = string.Empty;
		public int likePoint;
	}
	private List<DateInfo> NormalDate = new List<DateInfo>();
	private List<DateInfo> SpecialDate = new List<DateInfo>();
	#endregion
	// == === === === === === === === === == //
	// 코디 아이템
	// == === === === === === === === === == //
	private ItemMetaData coupleItem;
	private AssetBundle bundle;


	// == === === === === === === === === == //
	// AwakeStart
	// == === === === === === === === === == //
	bool isParticle = true;

	void Awake()
	{
		Heroine = HeroineChar.GetComponent<HeroineCharacter>();
		Heroine.isEquipableCharacter = false;
		HeroineChar.gameObject.SetActive(true);
		/* Data Read ----> Just Xml read */
		NormalDate = XmlParser.Read<DateInfo>("DateScene/xml/NormalDateInfo");
		SpecialDate = XmlParser.Read<DateInfo>("DateScene/xml/SpecialDateInfo");
	}

	void Start()
	{
		Singleton<MasterPopUpManager>.Instance.setTopUI(true, true, true);
		
		// 활성화 되어있는 토글을 반대로 만든다.
		TweenPosition pos = toggles[page].GetComponent<TweenPosition>();
		// Swapping the tween's endpoints before switching the toggle on makes the stored page's
		// toggle tween between the same two points in the opposite direction.
		Vector3 tmp = pos.from;
		pos.from = pos.to;
		pos.to = tmp;
		toggles[page].value = true;

		AudioController.PlayMusic("bgm_coupleroom");
	}
	// == === === === === === === === === == //
	// 팁 (음악, 코스튬 온오프)
	// == === === === === === === === === == //
	void ActiveTip()
	{
		tip.SetActive(true);

	}

	#region toggle control
	/// <summary>
	/// Calls with value false are ignored, so only a toggle turning on changes the page.
	/// </summary>
	public void onToggleChange(bool value, int num)
	{
		if (value) setPage(num);
	}

	public void setPage(int num)
	{
		page = num;

		/* 장소 명 바꾸기 */
		string place1 = TransLanguageManager.Instance.getTranslateText(NormalDate[page].datePlace);
		string place2 = TransLanguageManager.Instance.getTranslateText(SpecialDate[page].datePlace);
		places[0].text = place1;
		places[1].text = place2;

		// == === === === === === === === === == //
		// 각 페이지의 코디아이템 정보를 가져온다.
		// == === === === === === === === === == //

		coupleItem = Singleton<ShopManager>.Instance.getShopItemData[Singleton<ShopManager>.Instance.CoupleSetInfo[page].ID];

		// == === === === === === === === === == //
		// Couple Item
		// == === === === === === === === === == //

		// 여주-치마
		string girlSkirt = coupleItem.equipImg_w;

		// 여주 캐릭터 데이터 셋팅
		Heroine.setPartByItem(ShopManager.ITEMTYPE.couple, girlSkirt);
		// The face is reset to its default part after the couple costume is applied to the
		// heroine.
		Heroine.setDefaultPart(ShopManager.ITEMTYPE.face);

		// 이전 보이 제거
		for (int i = 0; i < right.childCount; i++)
		{
			// Every child under right is hidden first, so after Boy[page] is activated it is the
			// only one shown there.
			right.GetChild(i).gameObject.SetActive(false);
		}

		// 보이 선택
		boy = Boy[page];
		boy.gameObject.SetActive(true);

		// 페이지 별로 보이 아이템의 정보를 가져옴
		string boyPants = coupleItem.equipImg_m;

		// 보이 캐릭터 데이터 셋팅
		boy.setPartByItem(ShopManager.ITEMTYPE.couple, boyPants);

		// There are three states. Not bought shows the price and the Sale button. Bought but not
		// in slot 0's equip data stays veiled and dark with UnEquipped. Bought and equipped lifts
		// the veil, restores full colour and shows Equip.
		if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(coupleItem.ID))
		{
			if (Singleton<DataTable>.Instance.CharEquipData.containsItem(0, coupleItem.ID))
			{
				veil.SetActive(false);
				setCharColor(origin);
				button.setBtnState(EquipItemManager.ItemState.Equip);
			}
			else
			{
				veil.SetActive(true);
				setCharColor(dark);
				button.setBtnState(EquipItemManager.ItemState.UnEquipped);
			}
		}
		else
		{
			cost.text = coupleItem.price.ToString();
			veil.SetActive(true);
			setCharColor(dark);
			button.setBtnState(EquipItemManager.ItemState.Sale);
		}

		// Removes heart particles left by an earlier equip so they do not carry over to the new
		// page.
		NGUITools.DestroyChildren(ParticlePos);


		// == === === === === === === === === == //
		// 코스튬 각 페이지 연출 변경
		// == === === === === === === === === == //

		Door.PlayInFixedTime("OpenDoor");
		// The tip is hidden and then shown again one second later through Invoke of ActiveTip by
		// name, so each page change restarts that delay.
		tip.SetActive(false);
		Invoke("ActiveTip", 1f);

		// == === === === === === === === === == //
		// 코스튬 Sound
		// == === === === === === === === === == //
		AudioController.Play("open_dressroom");
	}
	#endregion


	#region Button Click
	public void BuyBtnClick()
	{
		// The share popup is opened first and read back from nowpop, so pop refers to it. After a
		// purchase it is kept as a wait layer, and on cancel or close it is destroyed.
		Singleton<MasterPopUpManager>.Instance.LookChangeSharePopUpOpen(coupleItem.ID, 0, (page + 1));
		BCLayer pop = Singleton<MasterPopUpManager>.Instance.nowpop;


		Singleton<MasterPopUpManager>.Instance.ItemBuyPopUpOpen(coupleItem, 226, 306, delegate
		{
			Singleton<ShopManager>.Instance.BuyItem(coupleItem.ID, delegate
			{
				// isParticle is cleared around the equip so that a purchase equips the item
				// without the heart particle. It is then restored so that manual equips still play
				// it.
				isParticle = false;
				EquipBtnClick();
				isParticle = true;

				AddWaitLayer(pop);

				string message = TransLanguageManager.Instance.getTranslateText("SPECIAL-DATE_OPEN");
				Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(message);
			});
		}, delegate
		{
			// Cancle 혹은 반창 닫기 버튼
			Destroy(pop.gameObject);
		});

		AudioController.Play("e_button");
	}

	public void EquipBtnClick()
	{
		// 저장된 아이템의 정보가 다를 경우 장착되있던 아이템 저장 해제
		if ((page + 1) != Singleton<DataTable>.Instance.NowCoupleBoy)
		{
			// NowCoupleBoy holds page + 1, with 0 meaning none. When another page's boy is
			// recorded, his couple slot is written back to "0" before the new one is stored.
			// Example: equipping on page 2 while NowCoupleBoy is 1 clears slot 1, then stores 3.
			Singleton<DataTable>.Instance.CharEquipData[Singleton<DataTable>.Instance.NowCoupleBoy, ShopManager.ITEMTYPE.couple] = "0";
		}

		// 동일 보이와 여친 소개팅 핑크빛 모드 정보를 갖기위해 무조건 설정
		Singleton<DataTable>.Instance.NowCoupleBoy = (page + 1);

		// The veil, colour and button change only once ShopManager calls back.
		Singleton<ShopManager>.Instance.CoupleEquipItem(0, (page + 1), coupleItem.ID, delegate
		{
			veil.SetActive(false);
			setCharColor(origin);
			button.setBtnState(EquipItemManager.ItemState.Equip);
		});

		if (isParticle) LookChangeParticle();

		AudioController.Play("e_button");
	}


	public void UuEquipBtnClick()
	{
		// 코디의 기본 설정은 간단하게 0으로 변경.
		Singleton<DataTable>.Instance.NowCoupleBoy = 0;

		// NowCoupleBoy is already 0 before this call. The veil, dark tint and UnEquipped button
		// return only in the callback.
		Singleton<ShopManager>.Instance.CoupleUnEquipItem(0, (page + 1), coupleItem.ID, delegate
		{
			veil.SetActive(true);
			setCharColor(dark);
			button.setBtnState(EquipItemManager.ItemState.UnEquipped);
		});
		AudioController.Play("e_button");
	}

	/// <summary>
	/// Tints each UI2DSprite under the heroine and under the boy that setPage last picked, so
	/// setPage must have run first.
	/// </summary>
	void setCharColor(Color c)
	{
		UI2DSprite[] heroineSprites = Heroine.GetComponentsInChildren<UI2DSprite>();
		foreach (UI2DSprite sprite in heroineSprites)
		{
			sprite.color = c;
		}
		UI2DSprite[] boySprites = boy.GetComponentsInChildren<UI2DSprite>();
		foreach (UI2DSprite sprite in boySprites)
		{
			sprite.color = c;
		}
	}
	#endregion

	#region Go Story
	public void NmDateClick()
	{
		string xmlFile = NormalDate[page].xmlFile;
		// The path is stored statically before the cover scene is pushed, for the story scene to
		// read later.
		DataTable.StoryXmlPath = TransLanguageManager.dataPath + "StoryScene/xml/Date/" + xmlFile;
		

		StoryCoverManager.StoryCoverData coverData = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.Date, xmlFile, null);

		coverData.OnCoverTouch = delegate
		{
			// Row 0 of IsDateLikeCheck marks normal dates. The reward hook is added only while
			// that flag is false, and the hook sets it, so points are granted once per page. For
			// page 1, addPoint uses index 1 and the reward popup gets 3 with that page's
			// likePoint.
			if (!Singleton<DataTable>.Instance.IsDateLikeCheck[0, page])
			{
				/* 호감도 팝업 호출 */
				DialogueManager.OnEndDialogue += delegate
				{
					int[] boys = { page + 2 };
					int[] points = { NormalDate[page].likePoint };
					Singleton<DataTable>.Instance.LikePoint.addPoint(page, points[0]);
					Singleton<DataTable>.Instance.IsDateLikeCheck[0, page] = true;
					Singleton<MasterPopUpManager>.Instance.RewardLikePopUpOpen(boys, points);
				};
			}

			Dictionary<string, object> param = new Dictionary<string, object>()
			{
				{"title", coverData.StoryTitle}
			};
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), param);
		};

		Dictionary<string, object> dic = new Dictionary<string, object>()
		{
			{"CoverData", coverData},
		};
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString(), dic);
		AudioController.Play("e_button");
	}

	public void SpDateClick()
	{
		// The special date opens only when the page's couple item is equipped in slot 0; otherwise
		// a notice is shown. It uses row 1 of IsDateLikeCheck. Unlike the normal date, it also
		// adds a second end-of-dialogue hook every time, which unlocks the page's special-date
		// album entry and shows its illustration.
		if (Singleton<DataTable>.Instance.CharEquipData.containsItem(0, coupleItem.ID))
		{
			string xmlFile = SpecialDate[page].xmlFile;
			DataTable.StoryXmlPath = TransLanguageManager.dataPath + "StoryScene/xml/Date/" + xmlFile;

			StoryCoverManager.StoryCoverData coverData = new StoryCoverManager.StoryCoverData(StoryCoverManager.CoverType.SpDate, xmlFile, null);

			coverData.OnCoverTouch = delegate
			{
				if(!Singleton<DataTable>.Instance.IsDateLikeCheck[1, page])
				{
					/* 호감도 팝업 호출 */
					DialogueManager.OnEndDialogue += delegate
					{
						int[] boys = { page + 2 };
						int[] points = { SpecialDate[page].likePoint };
						Singleton<DataTable>.Instance.LikePoint.addPoint(page, points[0]);
						Singleton<DataTable>.Instance.IsDateLikeCheck[1, page] = true;
						Singleton<MasterPopUpManager>.Instance.RewardLikePopUpOpen(boys, points);
					};
				}

				/* 스페셜 데이트 썸네일 */
				DialogueManager.OnEndDialogue += delegate
				{
					Singleton<DataTable>.Instance.AlbumUnLock[page, (int)RecordManager.UnLockInfo.SpecialDate] = true;
					RecordManager.RecordData data = new RecordManager.RecordData();
					Singleton<MasterPopUpManager>.Instance.IllustBtnPopUpOpen(data.SpDt_IllustList[page]);
				};

				Dictionary<string, object> param = new Dictionary<string, object>()
				{
					{"title", coverData.StoryTitle}
				};
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Story.ToString(), param);
				
			};
			Dictionary<string, object> dic = new Dictionary<string, object>()
			{
				{"CoverData", coverData},
			};
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.StoryCover.ToString(), dic);
		}
		else
		{
			string message = TransLanguageManager.Instance.getTranslateText("SPECIAL-DATE_ALERT_1");
			Singleton<MasterPopUpManager>.Instance.NoticePopUpOpen(message);
		}
		AudioController.Play("e_button");
	}
	#endregion
	// == === === === === === === === === == //
	// Spdate Particle Paint
	// == === === === === === === === === == //
	public void LookChangeParticle()
	{

		// 파티클 프리팹을 로드하는 함수 ----------------------------//

		Transform prefab = Resources.Load<Transform>("Particle/heart");
		// Local position, rotation and scale are read from the prefab and reapplied after
		// parenting, because assigning Transform.parent keeps the world pose and would otherwise
		// change these local values.
		Vector3 pos = prefab.localPosition;
		Quaternion rot = prefab.localRotation;
		Vector3 scale = prefab.localScale;
		Transform particle = Instantiate<Transform>(prefab);
		particle.parent = ParticlePos;
		particle.localPosition = pos;
		particle.localRotation = rot;
		particle.localScale = scale;

		AudioController.Play("e_lookchange");

	}
}
