/*
 * Calls the static Enable or Disable method of an Android Java class through Unity's JNI bridge,
 * disposing the class reference after each call.
 */
using UnityEngine;

public class ChildLock
{
	public static void Enable()
	{
		using(var setup = new AndroidJavaClass("com.QualeZa.UnityPlugin.ChildLock.Setup"))
			setup.CallStatic("Enable");
	}
	
	public static void Disable()
	{
		using(var setup = new AndroidJavaClass("com.QualeZa.UnityPlugin.ChildLock.Setup"))
			setup.CallStatic("Disable");
	}
}
