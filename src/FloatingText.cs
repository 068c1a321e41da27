/*
 * Animates a text that rises Speed units a second and loses 1/FadeTime of its alpha each second,
 * then destroys its object once the alpha reaches zero. Find locates the prototype by name, and
 * Clone copies it to a position.
 */
using UnityEngine;

/// <summary>
/// A text that, once a clone of it is enabled, rises, fades out and destroys itself.
/// </summary>
public class FloatingText : MonoBehaviour
{
	public float				Speed							= 100.0f;
	public float				FadeTime						= 1.0f;

	public static FloatingText	Find(string name)
	{
		return GameObject.Find(name).GetComponent<FloatingText>();
	}

	public FloatingText			Clone(Vector3 position)
	{
		GameObject		clone		= gameObject.Clone();

		clone.transform.position	= position;

		return clone.GetComponent<FloatingText>();
	}

	public void					SetText(string text)
	{
		exSpriteFont	font		= GetComponent<exSpriteFont>();

		font.text					= text;
		font.Commit();
	}

	public void					SetColor(Color color)
	{
		exSpriteFont	font		= GetComponent<exSpriteFont>();

		font.color					= color;
		font.Commit();
	}

	private void				Update()
	{
		exSpriteFont	font		= GetComponent<exSpriteFont>();
		Color			color		= font.color;

		transform.position			+= new Vector3(0, Speed * Time.deltaTime, 0);
		// With the defaults at 30 frames a second, the alpha drops by 1/30 each frame, so the text
		// vanishes after about 30 frames, having risen about 100 units.
		color.a						-= Time.deltaTime / FadeTime;
		font.color					= color;
		font.Commit();

		if (color.a <= 0)
			Destroy(gameObject);
	}
}
