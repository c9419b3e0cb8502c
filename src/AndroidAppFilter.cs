/*
 * Stores a kid id, a password and a personal flag, each set by its own method, then passes all
 * three to the static Open method of the Android Java class com.plugin.AppFilter.
 */
using UnityEngine;

/// <summary>
/// 设备的应用过滤（Android插件）
/// </summary>
public class AndroidAppFilter
{
    string mKid;
    string mPassword;
    bool mPersonal;

    public void SetKid(string kid)
    {
        mKid = kid;
    }

    public void SetPassword(string password)
    {
        mPassword = password;
    }

    public void SetPersonal(bool personal)
    {
        mPersonal = personal;
    }

    /// <summary>
    /// 打开应用过滤
    /// </summary>
    public void Open()
    {
        // Call the setters before Open: a string never set goes to Java as null, and an unset flag
        // goes as false.
        new AndroidJavaClass("com.plugin.AppFilter").CallStatic("Open", mKid, mPassword, mPersonal);
    }
}
