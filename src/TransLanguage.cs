/*
 * Localizes a uGUI Text: while enabled it listens for global language changes, and each change
 * picks the font at the language's index and sets the text stored under TextKey in the manager's
 * text table.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransLanguage : MonoBehaviour {
    [HideInInspector]
    public TransLanguageManager.LanguageType Language;
    private Text textLabel;

    /// <summary>
    /// Five slots, one per LanguageType in enum order, indexed by (int)Language.
    /// </summary>
    [HideInInspector]
    public Font[] font = new Font[5];
    public string TextKey = string.Empty;
    private bool isSet = false;

    public class TranslateData
    {
        public string key = string.Empty;
        public string text = string.Empty;
    }

    void Awake()
    {
        textLabel = GetComponent<Text>();
    }

    /// <summary>
    /// Subscribes while enabled; applies on the first enable and reapplies only if the language
    /// changed while the object was disabled.
    /// </summary>
    void OnEnable () {
        TransLanguageManager.Instance.OnGlobalLanguageChange += setLanguage;
        if (!isSet || Language != TransLanguageManager.Instance.GlobalLanguage)
        {
            setLanguage(TransLanguageManager.Instance.GlobalLanguage);
        }
        
    }

    void OnDisable()
    {
        if (TransLanguageManager.Instance != null)
        {
            TransLanguageManager.Instance.OnGlobalLanguageChange -= setLanguage;
        }
    }
    public void setLanguage(TransLanguageManager.LanguageType langType)
    {
        Language = langType;
        // Marks the label as applied, so OnEnable can skip redundant reloads.
        isSet = true;

        textLabel.font = font[(int)Language];

        setText(TextKey);
    }

    public void setText(string textKey)
    {
        TextKey = textKey;

        // Uses the table's indexer directly, so a key missing from the loaded language throws
        // KeyNotFoundException instead of yielding an empty string as getTranslateText does.
        string textData = TransLanguageManager.Instance.textDataTable[TextKey].text;

        textLabel.text = textData;
    }
}
