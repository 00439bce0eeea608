/*
 * Swaps the fonts in a set of GUI skins for the current locale. SetSkinFont loads locale fonts
 * into m_pSelFont for every non-US locale, or reuses m_pFont for US, marks the fonts as loaded,
 * then calls SetFont. SetFont walks each skin's styles and lets ChangeFont replace any font whose
 * name matches a selected font. m_pSelFont runs parallel to m_pFont: entry i is the locale's
 * version of m_pFont[i], matched by name.
 */
using System;
using UnityEngine;

public class SkinFont : MonoBehaviour
{
    public static string OwnName = "FontLocalizationManager";

    public Font[] m_pSelFont;   //_Main/UI/Font/
    public Font[] m_pFont;      //_Main/Character_Creation/Font/
    //폰트에 따른 스킨 변경
    public GUISkin[] m_pFontSkin;   //CharacterCreationAssets/CharacterCreationAssets//Skins

    private void SetSkinFont()
    {
        // Only non-US locales load replacement fonts; for US the switch below reuses m_pFont, so
        // SetFont maps each font to itself by name and turns any Kor-prefixed font back into its
        // base font.
        if (localized.local != eLocal.US)
           LoadFont();

        localized.bIsFontLoad = true;

        switch (localized.local)
        {
            case eLocal.US:
                Logger.Log("English Skin");
                m_pSelFont = m_pFont;
                break;
            case eLocal.JPN:
                break;
            case eLocal.GERMAN:
                break;
            case eLocal.FRS:
                break;
            case eLocal.POR:
                break;
            case eLocal.SPN:
                break;
			case eLocal.KOREA:
				Logger.Log("Korean Skin");
				break;
        }

        // In the editor the locale number is also recorded through SetLocalState.
        if (Application.isEditor)
            localized.SetLocalState("Local:" + (int)localized.local);

        SetFont();
    }

    //로컬라이즈에 따른 폰트 변경
    public void LoadFont()
    {
        // m_pSelFont is reallocated on every call, one entry per base font, and each file path is
        // built from the locale's folder prefix plus the base font's name; the editor reads from
        // the Assets tree, while a build goes through AssetLoader.
        int iFontCount = m_pFont.Length;
        m_pSelFont = new Font[iFontCount];

        if (Application.isEditor)
        {
            if (m_pSelFont[0] == null)
                for (int i = 0; i < m_pFont.Length; i++)
                    m_pSelFont[i] = (Font)Resources.LoadAssetAtPath("Assets/CharacterCreationAssets/Font/" +
                                    localized.attachFolderNameStr[(int)localized.local] + "Font/" +
                                    m_pFont[i].name + ".ttf", typeof(Font));
        }
        else
            if (m_pSelFont[0] == null)
                for (int i = 0; i < m_pFont.Length; i++)
                    m_pSelFont[i] = (Font)AssetLoader.Load("CharacterCreationAssets/Font/" +
                                    localized.attachFolderNameStr[(int)localized.local] + "Font/" +
                                    m_pFont[i].name + ".ttf", typeof(Font));

    }

    //각 Skin 폰트 재설정
    public void SetFont()
    {
        // Skin 0 keeps its label font; every other style in every skin, custom styles included,
        // goes through ChangeFont.
        for (int j = 0; j < m_pFontSkin.Length; j++)
        {
            int customStyleCount = m_pFontSkin[j].customStyles.Length;

            m_pFontSkin[j].font = ChangeFont(m_pFontSkin[j].font);
            m_pFontSkin[j].box.font = ChangeFont(m_pFontSkin[j].box.font);
            m_pFontSkin[j].button.font = ChangeFont(m_pFontSkin[j].button.font);
            m_pFontSkin[j].toggle.font = ChangeFont(m_pFontSkin[j].toggle.font);

            if (j != 0)
                m_pFontSkin[j].label.font = ChangeFont(m_pFontSkin[j].label.font);

            m_pFontSkin[j].textField.font = ChangeFont(m_pFontSkin[j].textField.font);
            m_pFontSkin[j].textArea.font = ChangeFont(m_pFontSkin[j].textArea.font);
            m_pFontSkin[j].window.font = ChangeFont(m_pFontSkin[j].window.font);
            m_pFontSkin[j].horizontalSlider.font = ChangeFont(m_pFontSkin[j].horizontalSlider.font);
            m_pFontSkin[j].horizontalSliderThumb.font = ChangeFont(m_pFontSkin[j].horizontalSliderThumb.font);
            m_pFontSkin[j].verticalSlider.font = ChangeFont(m_pFontSkin[j].verticalSlider.font);
            m_pFontSkin[j].verticalSliderThumb.font = ChangeFont(m_pFontSkin[j].verticalSliderThumb.font);

            m_pFontSkin[j].horizontalSlider.font = ChangeFont(m_pFontSkin[j].horizontalSlider.font);
            m_pFontSkin[j].horizontalSliderThumb.font = ChangeFont(m_pFontSkin[j].horizontalSliderThumb.font);
            m_pFontSkin[j].horizontalScrollbarLeftButton.font = ChangeFont(m_pFontSkin[j].horizontalScrollbarLeftButton.font);
            m_pFontSkin[j].horizontalScrollbarRightButton.font = ChangeFont(m_pFontSkin[j].horizontalScrollbarRightButton.font);
            m_pFontSkin[j].verticalScrollbar.font = ChangeFont(m_pFontSkin[j].verticalScrollbar.font);
            m_pFontSkin[j].verticalScrollbarThumb.font = ChangeFont(m_pFontSkin[j].verticalScrollbarThumb.font);
            m_pFontSkin[j].verticalScrollbarUpButton.font = ChangeFont(m_pFontSkin[j].verticalScrollbarUpButton.font);
            m_pFontSkin[j].verticalScrollbarDownButton.font = ChangeFont(m_pFontSkin[j].verticalScrollbarDownButton.font);
            m_pFontSkin[j].scrollView.font = ChangeFont(m_pFontSkin[j].scrollView.font);
            for (int i = 0; i < customStyleCount; i++)
                m_pFontSkin[j].customStyles[i].font = ChangeFont(m_pFontSkin[j].customStyles[i].font);
            
        }
    }

   
    /// <summary>
    /// Returns the first selected font whose name equals the given font's name, or equals it once a
    /// "Kor" prefix is removed, so a skin font named KorTitle maps to the selected Title; null or
    /// unmatched fonts are returned unchanged.
    /// </summary>
    Font ChangeFont(Font font)
    {
        if (font != null)
            for (int i = 0; i < m_pSelFont.Length; i++)
                if (font.name.Equals(m_pSelFont[i].name) || font.name.Equals("Kor" + m_pSelFont[i].name))
                    return m_pSelFont[i];

        return font;
    }
}
