// Stand-in for the phone's share sheet (GeneralShare) and toast (ToastMessage): each prints what
// it is given on standard output ("share TITLE: TEXT", "toast TEXT").
using System;
using UnityEngine;

public class GeneralShare
{
    /// <summary>Title of the app chooser the share sheet opens with.</summary>
    public string m_chooserName;

    public void shareText(string title, string text)
    {
        Console.WriteLine("share " + title + ": " + text);
    }
}

public class ToastMessage : MonoBehaviour
{
    public static ToastMessage instance;

    void Awake()
    {
        instance = this;
    }

    public void showToastOnUiThread(string text, int length)
    {
        Console.WriteLine("toast " + text);
    }
}
