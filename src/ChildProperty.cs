/*
 * Holds four public string fields, Id, PhotoUrl, Sex and Nickname, as data on a GameObject.
 */
using UnityEngine;

public class ChildProperty : MonoBehaviour
{
	public string Id;
	public string PhotoUrl;
	public string Sex;
	public string Nickname;
}
