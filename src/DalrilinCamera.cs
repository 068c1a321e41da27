/*
 * Keeps one orthographic camera across scenes and sizes it from the design Width and Height. A
 * later copy destroys its own GameObject and points every exSprite, exSpriteFont and exClipping in
 * the scene at Camera.main.
 */
using UnityEngine;

public class DalrilinCamera : MonoBehaviour
{
	public enum Align
	{
		Top,
		Middle,
		Bottom,
	}

	public static DalrilinCamera		instance;

	public float					Width			= 1024;
	public float					Height			= 640;
	public Align					Alignment		= Align.Middle;

	private void				Awake()
	{
		if (instance == null)
		{
			instance = this;

			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);

			object[]		allObjects		= FindObjectsOfType(typeof(GameObject));

			foreach (object obj in allObjects)
			{
				GameObject			go	= (GameObject)obj;

				exSprite			sprite = go.GetComponent<exSprite>();

				if (sprite != null)
				{
					sprite.renderCamera = Camera.main;
				}

				exSpriteFont		spriteFont = go.GetComponent<exSpriteFont>();

				if (spriteFont != null)
				{
					spriteFont.renderCamera = Camera.main;
				}

				exClipping			clipping = go.GetComponent<exClipping>();

				if (clipping != null)
				{
					clipping.renderCamera = Camera.main;
				}
			}
		}
	}

	private void				Start()
	{
		// The default ortho size shows exactly Height world units vertically.
		float		newSize		= Height / 2;

		if (Screen.width < Screen.height)
		{
			float		oldSize		= newSize;

			//
			// Available width is higher than height?
			// If so scale height.
			//

			float		widthRatio	= Screen.width / Width;
			float		heightRatio	= Screen.height / Height;

			// Reached only in portrait, when the screen is relatively wider than the design: with
			// Width 480, Height 800 and a 768x1024 screen, the ratios are 1.6 and 1.28, so the
			// size becomes 400 / 1.25 = 320.
			if (widthRatio > heightRatio)
			{
				newSize /= (float)Screen.width / Screen.height / (Width / Height);
			}

			// In that example the shift is (0, -80, 0); Top moves the camera up by 80 and Bottom
			// moves it down, so that edge stays in place, and Middle does not move it.
			Vector3		pos			= new Vector3(0, newSize - oldSize, 0);

			if (Alignment == Align.Top)
			{
				transform.position	-= pos;
			}
			else if (Alignment == Align.Bottom)
			{
				transform.position	+= pos;
			}
		}

		camera.orthographicSize	= newSize;
	}
}
