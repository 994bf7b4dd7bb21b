/*
 * Cuts a named section out of line-based text. The lines strictly between the first "[name]" line
 * and the first "[/name]" line become a new NLTextFile.
 */
namespace SELSATIX
{
    using System;

    [Serializable]
    public class NLSectTextFile : NLTextFile
    {
        public NLSectTextFile(string _path) : base(_path)
        {
        }

        public NLSectTextFile(string _text, char _linesplit) : base(_text, _linesplit)
        {
        }

        private NLTextFile _getSect(string _sect)
        {
            string str = string.Format("[{0}]", _sect);
            string str2 = string.Format("[/{0}]", _sect);
            int index = Lines.IndexOf(str);
            int num2 = Lines.IndexOf(str2);
            // Tag lines must match exactly. A missing closing tag, or one that comes before the
            // opening tag, makes the length negative and the array creation throws. With [ini] at
            // 0 and [/ini] at 2, only the line at 1 is copied.
            string[] lines = new string[(num2 - index) - 1];
            Lines.CopyTo(index + 1, lines, 0, (num2 - index) - 1);
            return new NLTextFile(lines);
        }

        public NLTextFile this[string _sect]
        {
            get
            {
                return this._getSect(_sect);
            }
        }
    }
}
