/*
 * Gives each lock button a UISprite that ChildLockControl.OnBtnPress switches between the pressed
 * and normal sprite names.
 */
using UnityEngine;
public class UIChildLockbtnSet : MonoBehaviour 
{
	public UISprite sprite;

}
