/*
 * Sets a UI Text once, in Awake, to the string for the system language, with the English field as
 * the fallback for every language not listed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Translater : MonoBehaviour {
	public string rus;
	public string eng;
	public string ita;
	public string esp;
	public string ger;
	public string fr;
	public string jap;
	public string kor;
	public string chn_trad;
	public string chn_simple;
	public string port;
	Text text;

	void Awake () {
		text = transform.GetComponent<Text>();
		// Only these ten languages are checked. The choice is not revisited if the label is
		// enabled again or the system language changes later.
		if (Application.systemLanguage == SystemLanguage.Russian) { text.text = rus; }
		else if (Application.systemLanguage == SystemLanguage.Italian) {text.text = ita;}
		else if (Application.systemLanguage == SystemLanguage.Spanish) {text.text = esp;}
		else if (Application.systemLanguage == SystemLanguage.German) {text.text = ger;}
		else if (Application.systemLanguage == SystemLanguage.French) {text.text = fr;}
		else if (Application.systemLanguage == SystemLanguage.Japanese) {text.text = jap;}
		else if (Application.systemLanguage == SystemLanguage.Korean) {text.text = kor;}
		else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {text.text = chn_trad;}
		else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {text.text = chn_simple;}
		else if (Application.systemLanguage == SystemLanguage.Portuguese) {text.text = port;}
		else { text.text = eng; }
		
	}
}
