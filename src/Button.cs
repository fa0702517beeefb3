/*
 * Clickable object that raises OnPressDown on mouse down; Awake subscribes a handler that plays
 * the press sound when one is assigned.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	public delegate void ButtonEventDelegate(Button trigger);
	public event ButtonEventDelegate OnPressDown;

	public AudioClip mouseDownSound;

	protected virtual void Awake()
	{
		OnPressDown += (Button trigger) => {
			if (mouseDownSound)
				SoundManager.PlayClip(mouseDownSound);
		};
	}

	protected virtual void OnMouseDown()
	{
		if (OnPressDown != null)
			OnPressDown(this);
	}
}
