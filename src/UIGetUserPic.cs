/*
 * Fills the child photo, sex and nickname label from values stored in PlayerPrefs.
 */
using UnityEngine;

public class UIGetUserPic : UIChildPhoto
{
	public UILabel PlayerNick;

	protected override void Initial ()
	{
		// Sex and Url must be set before base.Initial runs; a missing key yields an empty string.
		Sex = PlayerPrefs.GetString("ChildSex", "");
		Url = PlayerPrefs.GetString("ChildPhotoUrl", "");
		base.Initial ();
		PlayerNick.text = PlayerPrefs.GetString("ChildNickname", "");
	}
}
