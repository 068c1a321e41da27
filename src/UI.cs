using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A receiver of every click on a UIComponent. Live instances are listed in all.
/// </summary>
public abstract class UI : MonoBehaviour
{
	public static List<UI>		all								= new List<UI>();

	protected virtual void		Awake()
	{
		all.Add(this);
	}

	protected virtual void		OnDestroy()
	{
		all.Remove(this);
	}

	public abstract void		OnClick(UIComponent component);
}
