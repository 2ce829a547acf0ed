/*
 * Chainable NGUI helpers that assign sprite names, fit a sprite inside a box while keeping its
 * atlas aspect ratio, format label text and set widget color or alpha. Each method writes to the
 * widget it was called on and returns it, so calls can be strung together.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NGUI Extension Methods
/// </summary>
public static class NGUIExtension
{
    #region UISprite

    public static UISprite SetSprite(this UISprite sprite, string spriteName, int width, int height)
    {
        // A null or empty name returns the sprite unchanged. A name that is missing from the atlas
        // is still assigned before the warning.
        if (string.IsNullOrEmpty(spriteName))
		{
			Debug.LogWarning("Null sprite name !");
			return sprite;
		}
		
        sprite.spriteName = spriteName;
		UISpriteData sd = sprite.GetAtlasSprite();
		
		if (sd == null)
		{
			Debug.LogWarning("Icon : " + spriteName + " doesn't exist !");
			return sprite;
		}
		
		// Compares the box's width to height ratio with the atlas sprite's ratio to keep the
		// sprite's shape. For a 100×100 box and a 200×100 sprite, iconRatio 2 is greater than
		// ratio 1, so width stays 100 and height becomes 100 / 2 = 50 before ToEven. A 50×100
		// sprite takes the else branch: height stays 100 and width becomes 100 × 0.5 = 50.
		float ratio = (float) width / height;
		float iconRatio = (float) sd.width / sd.height;
		
		if (iconRatio > ratio)
		{
			sprite.SetDimensions(width, (width / iconRatio).ToEven());
		}
		else
		{
			sprite.SetDimensions((height * iconRatio).ToEven(), height);
		}
		
		return sprite; 
    }

    public static UISprite SetSprite(this UISprite sprite, string spriteName, int len)
    {
        return SetSprite(sprite, spriteName, len, len);
    }

    public static UISprite SetSprite(this UISprite sprite, string spriteName)
    {
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static UISprite ChangeSprite(this UISprite sprite, string spriteName)
    {
        sprite.spriteName = spriteName;
        // Unlike SetSprite(name), this also calls MakePixelPerfect after the name change.
        sprite.MakePixelPerfect();
        return sprite;
    }

    public static UISprite Enable(this UISprite sprite, bool enabled, string spriteName = null)
    {
        // The collider is toggled only when one exists. Without a replacement name, the sprite is
        // tinted white when enabled and gray when disabled. With a name, the sprite is swapped and
        // its color is left alone.
        if (sprite.collider)
        {
            sprite.collider.enabled = enabled;
        }

        if (spriteName == null)
        {
            sprite.SetColor(enabled ? Color.white : Color.gray);
        }
        else
        {
            sprite.spriteName = spriteName;
        }

        return sprite;
    }

    #endregion


    #region UILabel

    public static UILabel SetText(this UILabel label, object text)
    {
        // Null becomes an empty string, and anything else uses its ToString, so numbers and other
        // objects can be passed directly.
        if (text == null)
        {
            label.text = string.Empty;
        }
        else
        {
            label.text = text.ToString();
        }

        return label;
    }

    public static UILabel SetHour(this UILabel label, int time)
    {
        label.text = time.ToHour();

        return label;
    }

    public static UILabel SetMinute(this UILabel label, int time)
    {
        label.text = time.ToMinute();

        return label;
    }

    public static UILabel SetFraction(this UILabel label, int numerator, int denominator)
    {
        // For example, 3 and 10 give "3/10"; both numbers are printed as given, zero included.
        label.text = string.Format("{0}/{1}", numerator, denominator);

        return label;
    }

    #endregion


    #region UIWidget

    public static UIWidget SetColor(this UIWidget widget, Color color)
    {
        widget.color = color;

        return widget;
    }

    public static UIWidget ToRed(this UIWidget widget)
    {
        widget.color = Color.red;

        return widget;
    }

    public static UIWidget ToGreen(this UIWidget widget)
    {
        widget.color = Color.green;

        return widget;
    }

    public static UIWidget ToGray(this UIWidget widget)
    {
        widget.color = Color.gray;

        return widget;
    }

    public static UIWidget ToWhite(this UIWidget widget)
    {
        widget.color = Color.white;

        return widget;
    }

    public static UIWidget SetAlpha(this UIWidget widget, float alpha)
    {
        widget.alpha = alpha;

        return widget;
    }

    public static UIWidget ToTransparent(this UIWidget widget)
    {
        // Half opacity, not fully invisible.
        widget.alpha = 0.5f;

        return widget;
    }

    #endregion

    #region List<UISprite>

    public static void SetSpritePart(this IList<UISprite> list, int start, string spriteName)
    {
        // Walks from the last index down to start. A start at or beyond Count changes nothing,
        // start 0 covers the whole list, and start must not be negative.
        for (int i = list.Count - 1; i >= start; i--)
        {
            list[i].SetSprite(spriteName);
        }
    }

    public static void SetSprite(this IList<UISprite> list, string spriteName)
    {
        SetSpritePart(list, 0, spriteName);
    }

    #endregion
}
