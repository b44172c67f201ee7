using UnityEngine;
using System.Xml.Linq;

[System.Serializable]
public class LangManager : MonoBehaviour
{
	public bool isLoaded = false;
	public LangType currentLanguage = LangType.en;
	
	private XElement texts;
	
	/**
	 * Reads the language file Resources/lang.xml
	 */
	public void LoadLanguageXml()
	{
		texts = XElement.Parse(((TextAsset)Resources.Load("lang")).text);
		isLoaded = true;
	}
	
	/**
	 * Text of the key in the current language
	 */
	public string Text(string section, string key)
	{
		return (string)texts.Element(section).Element(key).Attribute(currentLanguage.ToString());
	}
}
