/*
 * Asks a trial-account user to register: Show builds a message box with one button, and that
 * button creates a UIRegister page whose completion raises OnRegisterSuccess.
 */
using System;
using UnityEngine;

/// <summary>
/// 体验账号提示：先注册，注册成功执行OnRegisterSuccess
/// </summary>
public class UIInTrialMessageBox : MonoBehaviour
{
    public event Action OnRegisterSuccess;

    public void Show()
    {
        var box = UIAlert.AddUIMessageBox("WWW/UIMessageBox");
        box.AddContent<UIMessageBoxTextContent>().Text = "您正在使用体验账号，请先注册。";
        var button = box.AddButton<UIMessageBoxButton>();
        button.Text = "立即注册";
        button.OnClick += Register;
        box.Show();
    }

    void Register()
    {
        var register = new GameObject("UIRegister").AddComponent<UIRegister>();
        register.OnAfterRegister += () =>
        {
            if (OnRegisterSuccess != null)
            {
                OnRegisterSuccess();
            }

            // Removes this prompt only after registration finishes; the message box itself is
            // already destroyed when its button is clicked.
            Destroy(gameObject);
        };
        register.Begin();
    }
}
