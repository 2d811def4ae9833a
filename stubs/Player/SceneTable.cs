// Stand-in for the game's Unity scenes, prefabs and animation clips: one table of what each holds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class SceneTable
    {
        sealed class Def
        {
            public Type[] Comps;
            public Obj[] Kids;
            public Action<GameObject> Set;
        }

        static Type[] T(params Type[] t)
        {
            return t;
        }

        static Def D(Type[] comps, Action<GameObject> set = null, params Obj[] kids)
        {
            return new Def { Comps = comps, Kids = kids, Set = set };
        }

        // Page tabs of one group: a change calls change(value, index), as the scene wires them.
        static void Tabs(UIToggle[] tabs, int group, Action<bool, int> change)
        {
            for (int i = 0; i < tabs.Length; i++)
            {
                int n = i;
                tabs[i].group = group;
                tabs[i].onChange.Add(new EventDelegate(() => change(tabs[n].value, n)));
            }
        }

        static readonly int AlbumPages = new RecordManager.RecordData().Dt_MinicutList.Length;

        // Scene name -> its root's components (and listed children).
        static readonly Dictionary<string, Def> Scenes = new Dictionary<string, Def>
        {
            { "Base", D(T(typeof(TransLanguageManager), typeof(BCSceneManager), typeof(MasterPopUpManager), typeof(GoldManager), typeof(baseManager))) },
            { "Permission_Intro", D(T(typeof(PermissionIntroManager))) },
            { "permission", D(T(typeof(PremissionScript)), go =>
                {
                    PremissionScript p = go.GetComponent<PremissionScript>();
                    p.sp_Check.spriteName = "Access_popup_check_off";
                    p.sp_Start.spriteName = "Access_popup_btn_off";
                    p.btn_Start.onClick.Add(new EventDelegate(p.OnClick_Start));
                }) },
            { "Intro", D(T(typeof(IntroManager))) },
            { "Main", D(T(typeof(MainManager))) },
            { "Prologue", D(T(typeof(PrologueManager))) },
            { "Story", D(T(typeof(StoryManager), typeof(StoryObject), typeof(DialogueManager)), go =>
                {
                    StoryObject o = go.GetComponent<StoryObject>();
                    o.nameTagLabel.transform.SetParent(o.nameTag.transform, false);
                    o.nameTag.transform.SetParent(o.DialoguePanel.transform, false);
                    o.mentBoxLabel.transform.SetParent(o.DialoguePanel.transform, false);
                }) },
            { "StoryCover", D(T(typeof(StoryCoverManager)), go =>
                {
                    go.GetComponent<StoryCoverManager>().coverColor = Enumerable.Repeat(new Color(1f, 1f, 1f), 6).ToArray();
                }) },
            { "MyRoom", D(T(typeof(MyRoomManager)), null, new Obj("HeroineShop", true, typeof(HeroineShop), typeof(Animator))) },
            { "Date", D(T(typeof(DateManager)), go =>
                {
                    DateManager d = go.GetComponent<DateManager>();
                    Tabs(d.toggles, 8, d.onToggleChange);
                    for (int i = 0; i < d.Boy.Length; i++)
                    {
                        d.Boy[i].transform.SetParent(d.right, false);
                    }
                    d.cost.transform.SetParent(d.button.buyBtn.transform, false);
                }, new Obj("HeroineChar", false, typeof(HeroineCharacter))) },
            { "HisRoom", D(T(typeof(HisRoomManager))) },
            { "Competition", D(T(typeof(CompetitionManager))) },
            { "Ending", D(T(typeof(EndingManager))) },
            { "Record", D(T(typeof(RecordManager)), go =>
                {
                    // One page tab a page; the first starts on.
                    UIToggle[] tabs = go.GetComponentsInChildren<UIToggle>(true);
                    Tabs(tabs, 9, go.GetComponent<RecordManager>().onToggleChange);
                    tabs[0].startsActive = true;
                }, Enumerable.Range(0, AlbumPages).Select(i => new Obj("toggles[" + i + "]", false, typeof(UIToggle))).ToArray()) },
        };

        // Clip name -> seconds, and the message its end sends (the animation event).
        static readonly Dictionary<string, float> Lengths = new Dictionary<string, float>
        {
            { "Close", 0.1f }, { "Notice", 0.1f }, { "Choice", 0.1f }, { "Disappear", 0.1f }, { "HeroineShopClose", 0.1f }, { "Open", 0.3f },
        };

        static readonly Dictionary<string, string> EndEvents = new Dictionary<string, string>
        {
            { "Close", "OnCloseAniEnd" }, { "Notice", "onAnimationEnd" }, { "Open", "AnimationEnd" }, { "HeroineShopClose", "Close" },
            { "Choice", "HideSelf" }, { "Disappear", "HideSelf" },
        };

        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

        public static void Install()
        {
            Fields();
            templates.Clear();
            HostTable.BuildScene = BuildScene;
            HostTable.BuildPrefab = BuildPrefab;
            HostTable.ClipLength = (go, clip) => clip.StartsWith("state_") ? 5f : Lengths.TryGetValue(clip, out float s) ? s : 0.5f;
            HostTable.ClipEndEvent = (go, clip) => clip.StartsWith("state_") ? "StateEnd" : EndEvents.TryGetValue(clip, out string m) ? m : null;
        }

        public static GameObject BuildScene(string name)
        {
            Def def;
            if (!Scenes.TryGetValue(name, out def)) return null;
            GameObject root = Wiring.Build(name, def.Comps, def.Kids, def.Set);
            root.SetActive(true);
            return root;
        }

        public static GameObject BuildPrefab(string path)
        {
            GameObject go;
            if (templates.TryGetValue(path, out go) && go != null) return go;
            Def def = Prefab(path);
            if (def == null) return null;
            go = Wiring.Build(path.Substring(path.LastIndexOf('/') + 1), def.Comps, def.Kids, def.Set);
            HostTable.MarkAsset(go);
            // Popups are saved inactive (their setters show them); other prefabs are saved active.
            go.SetActive(!path.StartsWith("PopUp/") || path.StartsWith("PopUp/RivalCheck/"));
            templates[path] = go;
            return go;
        }

        // Prefab path -> its components: popups, characters, prologue states, and the art-only ones.
        static Def Prefab(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (path.StartsWith("PopUp/") && !path.StartsWith("PopUp/RivalCheck/")) return Popup(name);
            if (path.StartsWith("Particle/") || path.StartsWith("PopUp/RivalCheck/") || path.StartsWith("illust") || name.StartsWith("date_") || name == "competition")
            {
                return D(T());
            }
            if (name == "insertImage") return D(T(typeof(UIAtlas)));
            if (name.StartsWith("state_"))
            {
                return D(T(typeof(PrologueState), typeof(Animator), typeof(ClipStates)), go =>
                {
                    PrologueState s = go.GetComponent<PrologueState>();
                    s.xmlFile = s.stateName = go.GetComponent<ClipStates>().entry = name;
                });
            }
            int idx = Array.IndexOf(DataTable.chPrefabName, name);
            if (name == "HeroineCharacter" || idx == 0) return D(T(typeof(HeroineCharacter)));
            if (idx > 0) return D(T(typeof(Character)), go => go.GetComponent<Character>().chIdx = idx);
            return null;
        }

        static Def Popup(string name)
        {
            switch (name)
            {
                case "DateMinicutPopUp":
                case "InsertImagePopUp":
                    BundleManager.BundleName bundle = name == "InsertImagePopUp" ? BundleManager.BundleName.insertimg : BundleManager.BundleName.minicut;
                    return D(T(typeof(MinicutPopUp), typeof(Animator), typeof(ClipStates)), go =>
                    {
                        go.GetComponent<MinicutPopUp>().bundleType = bundle;
                        go.GetComponent<ClipStates>().entry = "Open";
                    });
            }
            Type type = typeof(BCLayer).Assembly.GetType(name);
            if (type == null || !typeof(BCLayer).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (typeof(MinicutPopUp).IsAssignableFrom(type) || typeof(IllustBtnPopUp).IsAssignableFrom(type))
            {
                return D(T(type, typeof(Animator), typeof(ClipStates)), go => go.GetComponent<ClipStates>().entry = "Open");
            }
            return D(T(type, typeof(Animator)));
        }

        // Inspector fields whose scene value differs from a plain new child: lengths, extra parts, inactive, values.
        static void Fields()
        {
            Dictionary<string, F> f = Wiring.Fields;
            f.Clear();
            f["baseManager.Fade"] = new F { Add = T(typeof(UISprite), typeof(TweenAlpha)), Off = true };
            f["baseManager.social"] = new F { Add = T(typeof(SocialIconManager)) };
            f["baseManager.SNSpopup"] = new F();
            SocialType.SOCIAL_TYPE[] icons =
            {
                SocialType.SOCIAL_TYPE.FACEBOOK_LIKE, SocialType.SOCIAL_TYPE.YOUTUBE, SocialType.SOCIAL_TYPE.INSTAGRAM,
                SocialType.SOCIAL_TYPE.TUMBLR, SocialType.SOCIAL_TYPE.TWITTER_SHARE
            };
            f["SocialIconManager.socialIcon"] = new F
            {
                Len = 5, Add = T(typeof(SocialType)), Init = (go, i) =>
                {
                    go.GetComponent<SocialType>().socialType = icons[i];
                    new GameObject("new").transform.SetParent(go.transform, false);
                }
            };
            f["MainManager.soundBtn"] = new F { Add = T(typeof(UIButton)) };
            f["MainManager.DeActives"] = new F { Len = 0 };
            f["MyRoomManager.myRoomBtns"] = new F
            {
                Len = 6, Init = (go, i) =>
                {
                    GameObject txt = new GameObject("txt");
                    txt.transform.SetParent(go.transform, false);
                    txt.AddComponent<UI2DSprite>();
                }
            };
            f["HeroineShop.partItems"] = new F { Len = 5 };
            f["HeroineShop.otherShops"] = new F { Len = 0 };
            f["StoryObject.DialoguePanel"] = new F { Add = T(typeof(Animator)) };
            f["Choice.ChoiceBtn"] = new F { Len = 3, Add = T(typeof(UISprite), typeof(UIButton)) };
            f["Choice.marks"] = new F { Len = 3, Off = true };
            f["PrologueState.targetObjects"] = new F { Len = 0 };
            f["GoldEventPopUp.Btns"] = new F { Len = 6 };
            f["GoldEventPopUp.Golds"] = new F { Len = 6 };
            f["GoldEventPopUp.Completes"] = new F { Len = 6, Off = true };
            f["GoldEventPopUp.TLImage"] = new F
            {
                Init = (go, i) => go.GetComponent<TransImageNGUI>().image =
                    Enumerable.Range(0, 5).Select(n => Resources.Load<Sprite>("share_gold")).ToArray()
            };
            f["GoldChargePopUp.toggles"] = new F
            {
                Len = 2, Init = (go, i) =>
                {
                    UIToggle t = go.GetComponent<UIToggle>();
                    t.group = 7;
                    t.onChange.Add(new EventDelegate(() => UIToggle.current.GetComponentInParent<GoldChargePopUp>().ToggleChange(UIToggle.current.value)));
                }
            };
            f["GoldChargePopUp.DeActives"] = new F { Len = 0 };
            f["DateManager.toggles"] = new F { Len = 5 };
            f["DateManager.places"] = new F { Len = 2 };
            f["DateManager.Boy"] = new F { Len = 5, Init = (go, i) => go.GetComponent<Character>().chIdx = i + 1 };
            f["HisRoomManager.Items"] = new F { Len = 2 };
            f["HisRoomManager.locks"] = new F { Len = 2 };
            f["LikeCheckPopUp.tags"] = new F { Len = 5 };
            f["LikeCheckPopUp.progress"] = new F { Len = 5 };
            f["LikeCheckPopUp.Percents"] = new F { Len = 5 };
            f["HisRoomPopUp.itemName"] = new F { Len = 5 };
            f["SpecialEventPopUp.marks"] = new F { Len = 3 };
            f["PackagePopUp.checkBox"] = new F
            {
                Init = (go, i) => go.GetComponent<UIToggle>().onChange.Add(new EventDelegate(() =>
                    UIToggle.current.GetComponentInParent<PackagePopUp>().setCheckbox(UIToggle.current.value)))
            };
            f["AnswerBuyPopUp.character"] = new F { Len = 1 };
            f["SpinOffPopUp.character"] = new F { Len = 1 };
            f["RewardLikePopUp.iconItem"] = new F { Off = true };
            f["RewardLikePopUp.touchObj"] = new F { Off = true };
            f["ImageNumber.number"] = new F { Off = true };
            f["SNSImageShare.rewardLabel"] = new F { Len = 1 };
            f["SNSImageShare.btns"] = new F { Add = T(typeof(Animator), typeof(ClipStates)) };
            F inBtns = new F { Init = (go, i) => go.transform.SetParent(go.transform.parent.GetComponent<SNSImageShare>().btns.transform, false) };
            foreach (string b in new[] { "twitBtn", "faceBookBtn", "tip" }) f["SNSImageShare." + b] = inBtns;
            f["RecordManager.pictures"] = new F { Len = 3 };
            f["RecordManager.openBtns"] = new F { Len = 3 };
            f["EndingManager.endingBtns"] = new F { Len = 6 };

            Wiring.Extras.Clear();
            Wiring.Extras[typeof(EquipItemManager)] = T(typeof(UISprite));
            Wiring.Extras[typeof(Choice)] = T(typeof(Animator), typeof(ClipStates));
            Wiring.Extras[typeof(TransImageNGUI)] = T(typeof(UI2DSprite));
            Wiring.Extras[typeof(UIToggle)] = T(typeof(TweenPosition));
        }
    }
}
