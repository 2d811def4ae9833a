/*
 * Localizes an NGUI UILabel: from Awake it listens for global language changes, and each change
 * assigns the font for that language, then looks up TextKey in the table for the label's Language
 * and writes the text, optionally through StrFormat.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransLanguageNGUI : MonoBehaviour {
    public enum FontType
    {
        NGUI = 0, Unity
    }

    private const int languageCount = TransLanguageManager.languageCount;

    public FontType fontType = FontType.NGUI;

    [HideInInspector]
    [SerializeField]
    public TransLanguageManager.LanguageType Language;

    private UILabel textLabel;

    [HideInInspector]
    [SerializeField]
    public UIFont[] font = new UIFont[languageCount];
    [SerializeField]
    public string TextKey = string.Empty;
    [SerializeField]
    public string StrFormat = string.Empty;

    private bool isInit = false;

    public class TranslateData
    {
        public string key = string.Empty;
        public string text = string.Empty;
    }

    private void Init()
    {
        if(isInit == false)
        {
            textLabel = GetComponent<UILabel>();

            isInit = true;
        }
    }
    
    void Awake()
    {
        Init();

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

        // In NGUI mode the UIFont is assigned directly; otherwise the label takes the dynamic font
        // of the UIFont's replacement if it has one, else its own, and a null slot leaves the
        // current font in place.
        if ( fontType == FontType.NGUI )
            textLabel.font = font[(int)Language];
        else
        {
            if( font[(int)Language] != null )
            {
                if( font[(int)Language].replacement != null )
                    textLabel.trueTypeFont = font[(int)Language].replacement.dynamicFont;
                else
                    textLabel.trueTypeFont = font[(int)Language].dynamicFont;
            }
        }

        setText(TextKey);
    }

    public void setText(string textKey)
    {
        // An empty key leaves the label as it is and keeps the previous TextKey.
        if (textKey == string.Empty)
            return;

        Init();

        TextKey = textKey;
        // For a Language other than the global one, this table is loaded fresh from XML on each
        // call.
        Dictionary<string, TransLanguage.TranslateData> textDataTable = TransLanguageManager.Instance.getTextDataTable(Language);

        // A key missing from the table leaves the current text unchanged.
        if( textDataTable.ContainsKey( textKey ) )
        {
            string textData = textDataTable[TextKey].text;
            textLabel.text = string.Empty;
            if( StrFormat != string.Empty )
            {
                // StrFormat "[{0}]" with the text "OK" shows "[OK]".
                textLabel.text = string.Format(StrFormat, textData);
            }
            else
                textLabel.text = textData;
        }
    }
}
