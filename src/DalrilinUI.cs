using UnityEngine;

internal class DalrilinUI : MonoBehaviour
{
	private GameObject		_lastPressed;

	private void			Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			GameObject	go			= PhysicsExt.Raycast();

			if (go != null)
			{
				UIComponent		ui	= go.GetComponent<UIComponent>();

				if (ui != null)
				{
					ui.OnPress();

					// Only objects with a UIComponent are tracked for release.
					_lastPressed	= go;
				}
			}
		}
		else if (_lastPressed != null)
		{
			if (Input.GetMouseButtonUp(0))
			{
				UIComponent ui = _lastPressed.GetComponent<UIComponent>();

				//
				// Did we release the press on top of the same object?
				//

				GameObject	releasedfrom	= PhysicsExt.Raycast();

				// A click needs the press and the release on the same object. OnRelease runs in
				// either case.
				if (releasedfrom == _lastPressed)
				{
					ui.OnClick();

					//
					// Also check all other click-receiver classes!
					//

					for (int i = 0; i < UI.all.Count; i++)
					{
						UI.all[i].OnClick(ui);
					}
				}

				ui.OnRelease();

				_lastPressed = null;
			}
		}
	}
}
