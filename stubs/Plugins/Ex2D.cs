// ex2D sprite plugin stand-in (not the plugin): sprites, sprite fonts and clipping as plain
// components that hold what the scripts set. Nothing is drawn; the host prints the texts.
using UnityEngine;

public class exSprite : Renderer
{
	public Camera renderCamera;
	public Color color = Color.white;
	public string spriteName;

	public void Commit() { }
}

public class exSpriteFont : Renderer
{
	public Camera renderCamera;
	public Color color = Color.white;
	public string text = string.Empty;

	public void Commit() { }
}

public class exClipping : MonoBehaviour
{
	public Camera renderCamera;
}
