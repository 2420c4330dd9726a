// Stand-in for the Ink runtime (Ink.Runtime.Story). It is not Ink: it reads a plain line format.
//   - Every other non-empty line is a story line.
//   - A line "# name: value" is a tag of the story line before it.
//   - Lines "* text" after a story line are the choices offered once that line is shown. After
//     ChooseChoiceIndex, as in Ink, the next line is the chosen choice's text, then the story goes on
//     with the line after the choice lines.
//   - Lines starting with "//" are comments.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ink.Runtime
{
    public class Choice
    {
        public string text { get; internal set; }
    }

    public class Story
    {
        private readonly List<(string text, List<string> tags, List<Choice> choices)> m_Lines =
            new List<(string, List<string>, List<Choice>)>();
        private int m_Next;
        private string m_Chosen;

        public Story(string text)
        {
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("//")) continue;
                if ((line.StartsWith("#") || line.StartsWith("*")) && m_Lines.Count == 0)
                {
                    throw new ArgumentException("A tag or choice needs a story line before it: " + line);
                }
                if (line.StartsWith("#"))
                {
                    m_Lines[m_Lines.Count - 1].tags.Add(line.Substring(1).Trim());
                }
                else if (line.StartsWith("*"))
                {
                    List<Choice> choices = m_Lines[m_Lines.Count - 1].choices;
                    choices.Add(new Choice { text = line.Substring(1).Trim() });
                }
                else
                {
                    m_Lines.Add((line, new List<string>(), new List<Choice>()));
                }
            }
        }

        public List<string> currentTags { get; private set; } = new List<string>();

        public List<Choice> currentChoices { get; private set; } = new List<Choice>();

        /// <summary>
        /// False at the end and while choices wait to be picked.
        /// </summary>
        public bool canContinue => (m_Chosen != null || m_Next < m_Lines.Count) && currentChoices.Count == 0;

        /// <summary>
        /// The next line with its newline.
        /// </summary>
        public string Continue()
        {
            if (!canContinue) throw new InvalidOperationException("Can't continue: the story has ended or waits for a choice");
            if (m_Chosen != null)
            {
                string chosen = m_Chosen;
                m_Chosen = null;
                currentTags = new List<string>();
                return chosen + "\n";
            }
            var line = m_Lines[m_Next++];
            currentTags = line.tags.ToList();
            currentChoices = line.choices.ToList();
            return line.text + "\n";
        }

        public void ChooseChoiceIndex(int choiceIdx)
        {
            if (choiceIdx < 0 || choiceIdx >= currentChoices.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(choiceIdx), "choice out of range");
            }
            m_Chosen = currentChoices[choiceIdx].text;
            currentChoices = new List<Choice>();
        }
    }
}
