/*
 * Empty marker component that the corner-button code finds by type.
 */
using UnityEngine;

public class UIAddChildButton : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
	}
}
