/*
 * Pushes the public SpriteName into the UISprite on the same object whenever the field changes, so
 * assigning it swaps the displayed sprite.
 */
using UnityEngine;
using NGUI.Scripts.UI;



namespace math.Scripts.Localizer
{
public class UISpriteLocalizationAdapter : MonoBehaviour
{
	
	public string SpriteName;
	
	private UISprite _sprite;
	private string _prevSpriteName;
	
	void Start ()
	{
        _sprite = GetComponent<UISprite>();
	}
	
	private void Update ()
	{
	    // Only reassigns when the name differs from the last one applied; a null name at startup
	    // matches and applies nothing.
	    if (_prevSpriteName != SpriteName)
	    {
	        _prevSpriteName = SpriteName;
	        
			_sprite.spriteName = SpriteName;
	    }  
	}
}
}
