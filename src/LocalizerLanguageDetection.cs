/*
 * Singleton MonoBehaviour with an empty Start method.
 */
using elbeRo.Localization;
using UnityEngine;

using elbeRo.Singleton;

public class LocalizerLanguageDetection : MonoBehaviourSingleton<LocalizerLanguageDetection> {


	void Start () {
	}



}
