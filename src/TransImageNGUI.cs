/*
 * Swaps a UI2DSprite's image whenever the global language changes, taking the sprite either from
 * the per-language image array or from a per-language asset bundle by name. It subscribes to the
 * language manager's change event in Start, applies the current language at once, and unsubscribes
 * in OnDestroy. When the same object carries a UIButton, the button's normal sprite is set instead
 * of the widget's own sprite.
 */
using UnityEngine;
using BundleManager;

public class TransImageNGUI : MonoBehaviour {
    public enum ResType {
        Local = 0, Bundle = 1
    }

    [HideInInspector]
    public TransLanguageManager.LanguageType Language;
    [HideInInspector]
    public ResType ResourceType;

    /// <summary>
    /// Each per-language array is indexed by (int)LanguageType, so JPN reads element 1 and ENG
    /// element 4.
    /// </summary>
    [HideInInspector]
    public Sprite[] image = new Sprite[TransLanguageManager.languageCount];
    [HideInInspector]
    public string[] bundleName = new string[TransLanguageManager.languageCount];
    [HideInInspector]
    public string[] ResName = new string[TransLanguageManager.languageCount];

    private bool isButton = false;
    private UI2DSprite targetSprite;
    private bool isInit = false;

    public bool nativeSize;

	/// <summary>
	/// Runs lazily because setLanguage can be reached through getSprite before Awake has run on
	/// this object.
	/// </summary>
	private void Init()
    {
        if (isInit == false)
        {
            targetSprite = GetComponent<UI2DSprite>();
            isButton = GetComponent<UIButton>() != null;
            isInit = true;
        }

    }
    
    void Awake()
    {
        Init();
    }

	void Start () {
        TransLanguageManager.Instance.OnGlobalLanguageChange += setLanguage;
        setLanguage(TransLanguageManager.Instance.GlobalLanguage);
    }

    void OnDestroy()
    {
        if (TransLanguageManager.Instance != null)
        {
            TransLanguageManager.Instance.OnGlobalLanguageChange -= setLanguage;
        }
    }

    public void setLanguage(TransLanguageManager.LanguageType langType)
    {
        Init();

        Language = langType;
        switch (ResourceType)
        {
            case ResType.Local:
                if (isButton)
                    targetSprite.GetComponent<UIButton>().normalSprite2D = image[(int)Language];
                else
                    targetSprite.sprite2D = image[(int)Language];
                // MakePixelPerfect resizes the widget to the new sprite's native size.
                if(nativeSize)
                    targetSprite.MakePixelPerfect();
                break;
            case ResType.Bundle:
                // Looks up the bundle named for the current language, then loads the sprite named
                // by ResName at the same index.
                AssetBundle ab = BundleLogic.getAssetBundle(bundleName[(int)Language]);
                if(isButton)
                    targetSprite.GetComponent<UIButton>().normalSprite2D = ab.LoadAsset<Sprite>(ResName[(int)Language]);
                else
                    targetSprite.sprite2D = ab.LoadAsset<Sprite>(ResName[(int)Language]);
                if (nativeSize)
                    targetSprite.MakePixelPerfect();
                break;
        }
    }

    public Sprite getSprite()
    {
        // Reapplies the current global language first, so the result reflects it even if no change
        // event reached this object.
        setLanguage(TransLanguageManager.Instance.GlobalLanguage);
        return targetSprite.sprite2D;
    }
}
