/*
 * Writes LanguageData1.GetText(key, m_vals) into a UI Text, taken from its own GameObject if
 * unassigned, and rewrites it on every OnGUI call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SetLanguage1 : MonoBehaviour
{
    public string key;
    public Text m_text;
    public string[] m_vals;

    void OnGUI()
    {
        SetText();
    }
    
	public void SetText()
	{
        if(m_text == null) m_text = transform.GetComponent<Text>();
        m_text.text = LanguageData1.GetText(key, m_vals);
    }

	public void SetText(string key)
	{
        if(key.Trim()!=string.Empty)this.key = key;
        SetText();
	}
}
