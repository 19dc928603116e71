// Stand-in for the uGUI components the scripts read: a Text showing a string and an InputField
// holding the text it edits and the Text it shows it in. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class InputField : MonoBehaviour
    {
        [SerializeField] private Text m_TextComponent;
        [SerializeField] private string m_Text = "";

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (m_TextComponent != null) m_TextComponent.text = m_Text;
            }
        }
    }
}
