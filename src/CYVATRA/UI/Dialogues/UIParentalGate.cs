/*
 * Asks a randomly picked question whose answer is a two-digit number typed with on-screen buttons,
 * then calls onSuccess or onFailure depending on the answer. If the context was already approved
 * for the current app version, Show skips the dialog and calls onSuccess at once. Otherwise it
 * stores the callbacks and opens the dialog, and UpdateData picks a question different from the
 * last one. The second digit triggers CheckInput and WaitAndHide, which show the result, record
 * approval when enabled and hide with the matching callback. ShowIOS calls onSuccess immediately
 * and ignores its other arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using elbeRo.Attributes;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.UI;
using CYVATRA.GameLogic;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	[Serializable]
	public class Question
	{
		public string question;
		public string result;
	}

	public sealed class UIParentalGate : AbstractDialog<UIParentalGate>
	{
		#region Inspector Variables

		[Header("Dynamic Data")]

		[SerializeField]
		private UILabel headlineLabel;
		[SerializeField]
		private UILabel resultLabel;
		[SerializeField]
		private GameObject checkmark;
		[SerializeField]
		private GameObject crossmark;
		[SerializeField]
		[ReorderableList(true, true, true, true)]
		List<GameObject> numberButtons;

		[SerializeField, Header("Questions")]
		private Question[] questions;

		#endregion

		#region Private Variables

		int questionIndex;
		System.Action onSuccess;
		System.Action onFailure;

		string context;
		#endregion

		#region AbstractDialog Implementation

		/// <summary>
		/// Set by Show from its hideMenu argument before ShowInternal, for the base dialog to read.
		/// </summary>
		bool hideMenu = true;
		public override bool HideCurrentMenu
		{
			get { return hideMenu; }
			set { hideMenu = value; }
		}

		#endregion

		#region Unity Methods

		protected override void OnAwake()
		{
			base.OnAwake();

			numberButtons.ForEach(o => UIEventListener.Get(o).onClick = HandleButtonClick);
		}

		#endregion

		#region Public Methods

		public void ShowIOS(string context = null, bool hideMenu = true, System.Action onHide = null, System.Action onCompleted = null, System.Action onSuccess = null, System.Action onFailure = null)
		{
			// No dialog is shown, no context is stored and the other callbacks are never called.
			if(onSuccess != null)
				onSuccess();
		}

		public void Show(string context = null, bool hideMenu = true, System.Action onHide = null, System.Action onCompleted = null, System.Action onSuccess = null, System.Action onFailure = null)
		{
			this.context = context;
			// Contexts already approved skip the question entirely.
			if(WasContextApproved(context))
			{
				if (onSuccess != null)
					onSuccess();
			}
			else
			{
				HideCurrentMenu = hideMenu;
				this.onSuccess = onSuccess;
				this.onFailure = onFailure;

				ShowInternal(onHide, onCompleted);
			}
		}

		#endregion

		#region AbstractDialog Implementation

		public override void UpdateData()
		{
			NGUITools.SetActive(resultLabel.gameObject, true);
			NGUITools.SetActive(checkmark, false);
			NGUITools.SetActive(crossmark, false);

			// Avoid repeating question
			int previousQuestion = PlayerPrefs.GetInt("lastQuestion", 0);
			// Draws again while it hits the index stored last time; with a single question the
			// loop runs once. questions must hold at least one entry.
			do
			{
				questionIndex = UnityEngine.Random.Range(0, questions.Length);
			}
			while (questionIndex == previousQuestion && questions.Length > 1);

			PlayerPrefs.SetInt("lastQuestion", questionIndex);

			headlineLabel.text = questions[questionIndex].question;
			resultLabel.text = string.Empty;
		}

		public void HandleButtonClick(GameObject number)
		{
			// Only two digits are accepted; later clicks are ignored until UpdateData clears the
			// label.
			if (resultLabel.text.Length < 2)
			{
				int buttonIndex = numberButtons.FindIndex(o => o == number);
				resultLabel.text += buttonIndex.ToString();
				if (resultLabel.text.Length == 2)
				{
					bool success = CheckInput();
					StartCoroutine(WaitAndHide(success));
				}
			}
		}

		protected override void HandleCloseButtonClickedEvent(GameObject go)
		{
			// Closing the dialog counts as failure.
			Hide(onFailure);
		}

		#endregion

		#region Private Methods

		bool WasContextApproved(string context)
		{
			string approvedVersion = PlayerPrefsManager.GetString("viewed_" + context, null, null);
			// Approval holds only for the app version that stored it, and only while
			// SaveParentalGateSuccess is on.
			return Application.version.Equals(approvedVersion) && GameSettings.SaveParentalGateSuccess;
		}

		void ApproveContext(string context)
		{
			// Nothing is stored for a null or empty context.
			if(!string.IsNullOrEmpty(context))
			{
				PlayerPrefsManager.SetString("viewed_" + context, Application.version);
			}
		}

		IEnumerator WaitAndHide(bool success)
		{
			// One second showing the typed digits, then one second showing the check or cross,
			// then the hide.
			yield return new WaitForSeconds(1f);
			NGUITools.SetActive(resultLabel.gameObject, false);
			NGUITools.SetActive(checkmark, success);
			NGUITools.SetActive(crossmark, !success);

			yield return new WaitForSeconds(1f);
			if (success) {
				if(GameSettings.SaveParentalGateSuccess)
				{
					ApproveContext(context);
				}
				Hide(onSuccess);
			} else {
				Hide(onFailure);
			}
		}

		bool CheckInput()
		{
			// Exact match: typing 0 then 7 gives "07", which does not equal an expected "7".
			bool result = resultLabel.text.Equals(questions[questionIndex].result);
			return result;
		}

		#endregion
	}
}
