using System.Collections.Generic;
using CYVATRA.LevelEditor.UI.Dialogues;
using CYVATRA.UI.Dialogues;
using UnityEngine;

namespace Host.Scenes.MainMenu
{
    /// <summary>
    /// The dialogs the main menu's paths open: copyright, money warning, parental gate, error
    /// message, rotate screen.
    /// </summary>
    public static class DialogsPart
    {
        public static void Build(Transform ui)
        {
            CopyrightDialogue copyright = Widgets.Dialog<CopyrightDialogue>("CopyrightDialogue", ui);
            // t is reused for the parental gate below and has to be reassigned before that
            // dialog's children are made.
            Transform t = copyright.transform;
            copyright.Set("versionLabel", Widgets.Text("Version", t))
                .Set("termsOfUseButton", Widgets.Button("Terms", t, "Copyright.Terms"))
                .Set("privacyPolicyButton", Widgets.Button("PrivacyPolicy", t, "Copyright.Privacy"))
                .Set("parentsButton", Widgets.Button("ForParents", t, "Copyright.Parents"))
                .Set("softwareVersionLocaID", "Copyright.Version")
                .Set("unityCopyrightLocaID", "Copyright.Unity")
                .Set("termsOfUseURL", "https://www.example.com/cyvatra/terms")
                .Set("privacyPolicyURL", "https://www.example.com/cyvatra/privacy")
                .Set("parentsURL", "https://www.example.com/cyvatra/parents");
            Widgets.CloseButton(copyright);

            MoneyWarningDialogue warning = Widgets.Dialog<MoneyWarningDialogue>("MoneyWarningDialogue", ui);
            Widgets.Label("Text", warning.transform, "MoneyWarning.Text");
            Widgets.CloseButton(warning);

            UIParentalGate gate = Widgets.Dialog<UIParentalGate>("UIParentalGate", ui);
            t = gate.transform;
            gate.Set("headlineLabel", Widgets.Text("Question", t))
                .Set("resultLabel", Widgets.Text("Answer", t))
                .Set("checkmark", Widgets.Label("Right", t, "ParentalGate.Right").gameObject)
                .Set("crossmark", Widgets.Label("Wrong", t, "ParentalGate.Wrong").gameObject)
                .Set("questions", new[]
                {
                    new Question { question = "3 x 4 = ?", result = "12" },
                    new Question { question = "9 + 8 = ?", result = "17" },
                    new Question { question = "7 x 6 = ?", result = "42" }
                });
            var digits = new List<GameObject>();
            // The buttons are added in order from 0 to 9, so digits[i] is the button for digit i,
            // and the next line relies on that index to reach the button just added.
            for (int i = 0; i <= 9; i++)
            {
                digits.Add(Widgets.Button(i.ToString(), t));
                Widgets.Text("Label", digits[i].transform).text = i.ToString();
            }
            gate.Set("numberButtons", digits);
            // The gate's close button is named Cancel.
            Widgets.CloseButton(gate, "Cancel");

            ErrorMessageDialogue error = Widgets.Dialog<ErrorMessageDialogue>("ErrorMessageDialogue", ui);
            error.Set("headlineLabel", Widgets.Text("Headline", error.transform));
            GameObject ok = Widgets.Button("OK", error.transform);
            // The OK button's label is made as its child and stored separately from the button.
            error.Set("okButton", ok)
                .Set("okButtonLabel", Widgets.Text("Label", ok.transform));

            RotateScreenDialogue rotate = Widgets.Dialog<RotateScreenDialogue>("RotateScreenDialogue", ui);
            Widgets.Label("Text", rotate.transform, "RotateScreen.Text");
        }
    }
}
