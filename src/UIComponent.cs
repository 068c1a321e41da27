using UnityEngine;

/// <summary>
/// A control that DalrilinUI tells of presses, clicks and releases on it.
/// </summary>
public class UIComponent : MonoBehaviour
{
	public virtual void			OnPress()
	{
	}

	public virtual void			OnClick()
	{
	}

	public virtual void			OnRelease()
	{
	}
}
