/*
 * Chooses the UI language and its fonts. Awake maps the device's system language to a Localization
 * name and passes it to Change(string), which sets Type, rebinds each UIFont to the matching
 * language font, and tells DB. Change(eType) only sets Type and notifies DB, without touching
 * fonts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Mosframe;
using AlsaVik;


public class Language : xMonoBehaviour
{
	public static Language Instance;

	/// <summary>
	/// Size is not a language; it marks the count of languages and ends the loop over them.
	/// </summary>
	public enum eType : byte
	{
		Korean = 0,					English,				Japanese,				Chinese,				Spanish,				German,
		French,						Portuguese,				Russian,				Turkish,				Arabic,					Size,
	}

	public eType            Type;
    /// <summary>
    /// Index i of UIFonts is paired with index i of each per-language font array.
    /// </summary>
    public UIFont[]         UIFonts;

    public Font[]           KoreanFonts;
    public Font[]           EnglishFonts;
    public Font[]           JapaneseFonts;
    public Font[]           ChineseFonts;
    public Font[]           SpanishFonts;
    public Font[]           GermanFonts;
    public Font[]           FrenchFonts;
    public Font[]           PortugueseFonts;
    public Font[]           RussianFonts;
    public Font[]           TurkishFonts;
    public Font[]           ArabicFonts;

    /// <summary>
    /// Unity calls Reset when the component is added in the editor; it renames the GameObject to
    /// the class name.
    /// </summary>
    void Reset() { this.gameObject.name = this.GetType().Name; }

    public void Awake()
    {
        Instance = this;

        Telrolin.LOOG("Application.systemLanguage", Application.systemLanguage);

        // Only six system languages are mapped; all others fall back to English.
        if(Application.systemLanguage == SystemLanguage.Korean)
            Localization.language = "한국어";
        else if(Application.systemLanguage == SystemLanguage.Japanese)
            Localization.language = "日本語";
        else if(Application.systemLanguage == SystemLanguage.French)
            Localization.language = "Français";
        else if(Application.systemLanguage == SystemLanguage.German)
            Localization.language = "Deutsch";
        else if(Application.systemLanguage == SystemLanguage.Portuguese)
            Localization.language = "Português";
        else if(Application.systemLanguage == SystemLanguage.Spanish)
            Localization.language = "Español";
        else
            Localization.language = "English";

        Instance.Change(Localization.language);
    }

    /// <summary>
    /// 언어 변경
    /// </summary>
    /// <param name="Type">eType</param>
    public void Change(eType Type)
	{
        Debug.Log("Language.Change = " + Type);
        Telrolin.LOOG("Change", Type);

        this.Type = Type;
        // Needs DB.Instance already set.
        DB.Instance.ChangeLanguage(Type);
    }

    private static Dictionary<string, int> wg;

    /// <summary>
    /// 언어 변경
    /// </summary>
    /// <param name="Language">언어명 string</param>
    public void Change(string Language)
    {
        Debug.Log("Language.Change = " + Language);

        Font[] fonts = this.EnglishFonts;

        // Type and fonts come from Localization.language, and the Language argument is only
        // logged. An unmatched name keeps the current Type and uses English fonts.
        switch (Localization.language)
        {
            case "한국어": Type = eType.Korean; fonts = KoreanFonts; break;
            case "English": Type = eType.English; fonts = EnglishFonts; break;
            case "日本語": Type = eType.Japanese; fonts = JapaneseFonts; break;
            case "中国": Type = eType.Chinese; fonts = ChineseFonts; break;
            case "Español": Type = eType.Spanish; fonts = SpanishFonts; break;
            case "Deutsch": Type = eType.German; fonts = GermanFonts; break;
            case "Français": Type = eType.French; fonts = FrenchFonts; break;
            case "Português": Type = eType.Portuguese; fonts = PortugueseFonts; break;
            case "Pусский": Type = eType.Russian; fonts = RussianFonts; break;
            case "Türk": Type = eType.Turkish; fonts = TurkishFonts; break;
            case "العربية": Type = eType.Arabic; fonts = ArabicFonts; break;
        }

        // Per slot, the language font is used if that array is long enough, then the English font;
        // otherwise the slot keeps its font. With 1 Korean font and 2 UIFonts, slot 0 gets Korean
        // and slot 1 English. MarkAsChanged makes the UI refresh.
        for(int i = 0; i < this.UIFonts.Length; ++i)
        {
            if(fonts.Length > i) this.UIFonts[i].dynamicFont = fonts[i];
            else
            if(this.EnglishFonts.Length > i) this.UIFonts[i].dynamicFont = this.EnglishFonts[i];

            this.UIFonts[i].MarkAsChanged();
        }

        DB.Instance.ChangeLanguage(Type);
    }
}
