// Stand-in for UnityEngine.UI.Text (Unity UI): the string and font size held; nothing draws.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;

        // As Unity, null is stored as the empty string.
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }
}
