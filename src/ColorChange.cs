/*
 * Tints this object with GameData.UIColor on start and again whenever ColorChanged fires. On start
 * it paints any Image and SpriteRenderer present, while later changes repaint only the component
 * kind chosen by Type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChange : MonoBehaviour 
{
	public enum EType
	{
		Images,
		Texts,
		Sprites,
	}

	public EType Type;

	void Start() 
	{
		Image image = gameObject.GetComponent<Image>();

		if (image != null)
		{
			image.color = GameData.UIColor;
		}

		SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();

		if (sprite != null)
		{
			sprite.color = GameData.UIColor;
		}

		EventDispatcher.AddEventListener(Game.Event.ColorChanged, OnColorChanged);
	}

	void OnDestroy()
	{
		EventDispatcher.RemoveEventListener(Game.Event.ColorChanged, OnColorChanged);
	}

	void OnColorChanged()
	{
		// A Text is recolored only here, through the Texts case, because Start sets no text color.
		switch(Type)
		{
		case EType.Images:
			Image image = gameObject.GetComponent<Image>();
			
			if (image != null)
			{
                image.color = GameData.UIColor;
            }

			break;
		case EType.Texts:
			Text text = gameObject.GetComponent<Text>();
			
			if (text != null)
			{
				text.color = GameData.UIColor;
			}

			break;
		case EType.Sprites:
			SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
			
			if (sprite != null)
			{
				sprite.color = GameData.UIColor;
			}
			
			break;
		}
	}
}
