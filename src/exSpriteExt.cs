/*
 * Changes only a sprite's alpha by reading its color and writing it back.
 */
using UnityEngine;

public static class exSpriteExt
{
	public static void			SetAlpha(this exSprite sprite, float alpha)
	{
		Color			color		= sprite.color;

		color.a						= alpha;
		sprite.color				= color;
	}
}
