/*
 * Button holding a boolean that flips on each press, swaps its sprite to match and then raises
 * OnToggle.
 */
using UnityEngine;

public class ToggleButton : Button
{
	public event ButtonEventDelegate OnToggle;

	private SpriteRenderer sprite;
	private bool _value;
	public bool Value
	{
		get 
		{
			return _value;
		}
		set
		{ 
			_value = value; 

			// sprite is null until Awake, so earlier assignments store the value without updating
			// the image.
			if (sprite)
				sprite.sprite = _value ? trueSprite : falseSprite;
		}
	}

	public Sprite trueSprite;
	public Sprite falseSprite;

	protected override void Awake()
	{
		base.Awake();
		// Subscribed after the base sound handler, so the sound plays before the toggle.
		OnPressDown += HandleOnPressDown;
		sprite = GetComponent<SpriteRenderer>();
	}

	void HandleOnPressDown (Button trigger)
	{
		Value = !Value;
		if (OnToggle != null)
			OnToggle(this);
	}
}
