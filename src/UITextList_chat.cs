using UnityEngine;
using System.Text;

/// <summary>
/// The chat window's text list (the game's copy of NGUI's UITextList): the paragraphs are shared by
/// every chat window, and Rebuild lays the newest of them, one a line, into the label.
/// </summary>
public class UITextList_chat : MonoBehaviour
{
    public class Paragraph
    {
        public string text;
    }

    public static BetterList<Paragraph> mParagraphs = new BetterList<Paragraph>();

    public UILabel textLabel;
    public int paragraphHistory = 50;

    public void Rebuild()
    {
        if (textLabel == null) textLabel = GetComponent<UILabel>();
        if (textLabel == null) return;

        StringBuilder sb = new StringBuilder();
        int start = Mathf.Max(0, mParagraphs.size - paragraphHistory);
        for (int i = start; i < mParagraphs.size; ++i)
        {
            if (sb.Length > 0) sb.Append('\n');
            sb.Append(mParagraphs[i].text);
        }
        textLabel.text = sb.ToString();
    }
}
