/*
 * On Awake, treats the object's TextMeshPro text as a key and replaces it with its translation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;

public class LocalizeUIText : MonoBehaviour
{
	void Awake()
	{
		Localize();
	}

	void Localize()
	{
		var text = GetComponent<TextMeshProUGUI>();
		if (text)
		{
			text.text = Singleton<LocalizationManager>.GetInstance().Localize(text.text);
		}
	}
}
