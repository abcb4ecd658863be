/*
 * Loads level n's XML text as a TextAsset from Resources/Levels and parses it into a new
 * XmlDocument.
 */
using UnityEngine;
using System.Xml;

public static class XMLManager {

	/// <summary>
	/// The level file Resources/Levels/level&lt;n&gt;.xml.
	/// </summary>
	public static XmlDocument getLevelXML(int n) {
		TextAsset asset = Resources.Load<TextAsset>("Levels/level" + n);
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(asset.text);
		return xml;
	}
}
