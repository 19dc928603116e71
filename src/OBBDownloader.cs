using elbeRo.Singleton;
using elbeRo.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This singleton loads the main menu scene as soon as it is instantiated.
/// </summary>
public class OBBDownloader : MonoBehaviourSingleton<OBBDownloader>
{
	
	[SerializeField]
	private string googleLicenseKey;
	private string expansionFilePath;
	private bool downloadStarted;

	/*
	 * Called every time this singleton is instantiated
	 * here we dont use start or awake because that requires that the scene is active
	 * but we want to load directly the new scene.
	 */
	protected override void OnAwake()
	{
		base.OnAwake();
		// Additive mode keeps the scene holding this singleton loaded alongside the main menu.
		SceneUtility.LoadScene("MainMenu", null, LoadSceneMode.Additive, false);
	}
}
