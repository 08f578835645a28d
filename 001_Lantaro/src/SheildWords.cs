/*
 * Masks listed words in text with asterisks. The instance is found or created on first access, and
 * Start loads the word list from the shieldWords XML resource. Cleaned only masks words loaded by
 * then.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Text;
public class SheildWords : MonoBehaviour {
	private static SheildWords _instance;
	
	private List<string> _words = new List<string>();
	
	public static SheildWords Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<SheildWords>();
				
				if (_instance == null) {
					GameObject sheild = new GameObject("SheildWords");
					_instance = sheild.AddComponent<SheildWords>();
				}
			}
			return _instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		string xmlText = Resources.Load ("shieldWords").ToString();
		
		XmlDocument xdoc = new XmlDocument ();
		// With no resolver, the XML parser doesn't fetch external entities or DTDs.
		xdoc.XmlResolver = null;
		xdoc.LoadXml (xmlText);
		
		XmlNode xn = xdoc.SelectSingleNode ("root");
		XmlNodeList xnl = xn.SelectNodes ("Item");
		
		foreach (XmlNode node in xnl) {
			XmlElement xel = (XmlElement)node;
			
			string words = xel.GetAttribute ("words");
			
			_words.Add (words);
		}
	}
	
	public string Cleaned(string input)
	{
		// Separators are stripped before matching, so "a b-c" with the word "bc" becomes "abc" and
		// then "a**". With no match the input comes back unchanged, separators kept.
		string filtered = input.Replace(" ", string.Empty).Replace(".", string.Empty).Replace("-",string.Empty).Replace("·",string.Empty);
		string results = filtered;
		
		for (int i=0; i<_words.Count; i++)
		{
			if (results.Contains(_words[i]))
			{
				results = results.Replace(_words[i],getNumberSpecial(_words[i].Length));
			}
		}
		
		if (filtered.Equals(results))
			return input;
		else
			return results;
	}

	
	private string getNumberSpecial(int number)
	{
		StringBuilder _special = new StringBuilder();
		
		for (int i=0; i<number; i++)
		{
			_special.Append("*");
		}
		
		return _special.ToString();
	}
}
