// Stand-in for the plain Unity asset types Sprite, Font, TextAsset and AudioClip (Unity core), headless: blank, named.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    public class Font : Object
    {
        public Font()
        {
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text
        {
            get { return m_Text; }
        }

        public override string ToString()
        {
            return m_Text;
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Length in seconds; 0 means unknown (a playing source then plays until stopped).</summary>
        public float length { get; set; }
    }
}
