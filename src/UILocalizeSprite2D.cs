/*
 * Sets a widget's content from the fixed key "sprite" when it starts and on each later enable,
 * also while editing. The value setter checks what kind of widget sits on the object. A label gets
 * the string as its text, or as the default text of a parent input that owns it. An atlas sprite
 * gets it as its sprite name. A UI2DSprite ignores the string and takes the normal Japanese or
 * English sprite by system language. Any UIButton on the same object also gets the matching normal
 * and pressed 2D sprites.
 */
using UnityEngine;

/// <summary>
/// Localize sprite widget.
/// </summary>
 
[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class UILocalizeSprite2D : MonoBehaviour
{
    public Sprite spriteNormalJa;
    public Sprite spritePressedJa;
    public Sprite spriteNormalEn;
    public Sprite spritePressedEn;

	/// <summary>
	/// Localization key.
	/// </summary>

	string key = "sprite";

    /// <summary>
    /// Set in Start, so OnEnable does nothing on the first enable, which Unity runs before Start.
    /// </summary>
    bool mStarted = false;

    /// <summary>
    /// Localize the widget on enable, but only if it has been started already.
    /// </summary>

    void OnEnable() { if (mStarted) OnLocalize(); }

    /// <summary>
    /// Localize the widget on start.
    /// </summary>

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    public string value
    {
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                UIWidget widget = GetComponent<UIWidget>();
                UILabel lbl = widget as UILabel;
                UISprite sp = widget as UISprite;
                UI2DSprite ui2DSprite = widget as UI2DSprite;
                UIButton Btn = GetComponent<UIButton>();

                if (lbl != null)
                {
                    UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);

                    if (input != null && input.label == lbl)
                    {
                        input.defaultText = value;
                    }
                    else
                    {
                        lbl.text = value;
                    }
                }
                else if (sp != null)
                {
                    UIButton but = NGUITools.FindInParents<UIButton>(sp.gameObject);
                    
                    // The parent button's normal sprite changes only when this sprite is its tween
                    // target. The button then shows the new name again when it returns to its
                    // normal state.
                    if (but != null && but.tweenTarget == sp.gameObject)
                    {
                        but.normalSprite = value;
                    }

                    sp.spriteName = value;
                    sp.MakePixelPerfect();
                }
                else if (ui2DSprite != null)
                {
                    if (Application.systemLanguage == SystemLanguage.Japanese)
                    {
                        ui2DSprite.sprite2D = spriteNormalJa;
                    }
                    else
                    {
                        ui2DSprite.sprite2D = spriteNormalEn;
                    }
                }

                // This runs for every widget kind, apart from the branch above. Any language other
                // than Japanese uses the English sprites, and a null sprite field is assigned as
                // is.
                if (Btn != null)
                {
                    if (Application.systemLanguage == SystemLanguage.Japanese)
                    {
                        Btn.normalSprite2D = spriteNormalJa;
                        Btn.pressedSprite2D = spritePressedJa;
                    }
                    else
                    {
                        Btn.normalSprite2D = spriteNormalEn;
                        Btn.pressedSprite2D = spritePressedEn;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Perform the localization.
    /// </summary>

    void OnLocalize () { if (!string.IsNullOrEmpty(key)) value = key; }
}
