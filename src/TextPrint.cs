/*
 * Types a localized message into a UI Text one character at a time. Awake picks the string for the
 * system language, falling back to English, and OnEnable restarts the typing each time the object
 * is enabled. With fromText set, the label's own text becomes the message instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 
using UnityEngine.UI;

public class TextPrint : MonoBehaviour {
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
	public string message;
	Text allText;
	public float waitSec = 0.1f;
	//Время ожидания между моментом, когда напечатается одна часть текста и когда начнется новый
	public bool fromText;
	void Awake () {
		if (Application.systemLanguage == SystemLanguage.Russian) { message = rus; }
		else if (Application.systemLanguage == SystemLanguage.Italian) {message = ita;}
		else if (Application.systemLanguage == SystemLanguage.Spanish) {message = esp;}
		else if (Application.systemLanguage == SystemLanguage.German) {message = ger;}
		else if (Application.systemLanguage == SystemLanguage.French) {message = fr;}
		else if (Application.systemLanguage == SystemLanguage.Japanese) {message = jap;}
		else if (Application.systemLanguage == SystemLanguage.Korean) {message = kor;}
		else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {message = chn_trad;}
		else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {message = chn_simple;}
		else if (Application.systemLanguage == SystemLanguage.Portuguese) {message = port;}
		else { message = eng; }

		allText = GetComponent<Text>();
		// With fromText the label keeps its text, for OnEnable to take as the message.
		if (!fromText) {
			allText.text = string.Empty;
			StartCoroutine("TextCoroutine", message);
		}
	}

	void OnEnable() {
		if (fromText) {
			message = allText.text;
		}
		// Awake runs before the first OnEnable, so a run started there is stopped here and
		// restarted from empty. Stopping by name works because that run was started by name.
		StopCoroutine("TextCoroutine");
		allText.text = string.Empty;
		StartCoroutine("TextCoroutine", message);
	}

	IEnumerator TextCoroutine(string text) {
		// Adds one character every waitSec: a 5-character message finishes after about 0.5 s at
		// the default 0.1.
		foreach (char let in text) {
			allText.text += let;
			yield return new WaitForSeconds(waitSec);
		}
	}
}
