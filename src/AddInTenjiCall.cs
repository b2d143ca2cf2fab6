using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace AddInTenji
{
    /// <summary>The braille engine: MeCab reads and splits the text; a table gives the braille.</summary>
    public class AddInTenjiCall
    {
        [DllImport("libmecab.so.2")]
        private static extern IntPtr mecab_new2(string arg);
        [DllImport("libmecab.so.2")]
        private static extern IntPtr mecab_sparse_tostr(IntPtr mecab, string str);

        private static readonly Dictionary<string, string> toTenji = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> toKana = new Dictionary<string, string>();
        private IntPtr mecab;

        static AddInTenjiCall()
        {
            // A cell is U+2800 plus its dots: dot 1 = 1, 2 = 2, 3 = 4, 4 = 8, 5 = 16, 6 = 32.
            int[] vowels = { 1, 3, 9, 11, 10 }, rows = { 0, 32, 48, 20, 4, 36, 52, 16 };
            const string kana = "アイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモラリルレロ";
            for (int r = 0; r < rows.Length; r++)
                for (int v = 0; v < 5; v++)
                    for (int d = 0; d < 3; d++)
                    {
                        // d: plain; voiced (カ, サ, タ, ハ rows), next in Unicode; semi-voiced (ハ row) after that.
                        if (d == 1 && (r == 0 || r == 4 || r > 5) || d == 2 && r != 5) continue;
                        int cell = rows[r] | vowels[v];
                        Add((char)(kana[r * 5 + v] + d) + "", d * 16, cell);
                        // Contracted: the row's イ kana and small ャ, ュ, ョ is the row's ア, ウ, オ after cell 4.
                        if (r > 0 && v % 2 == 0) Add((char)(kana[r * 5 + 1] + d) + "ャ ュ ョ"[v].ToString(), 8 | d * 16, cell);
                    }
            int[] cells = { 12, 44, 28, 4, 20, 52, 2, 18, 50, 48, 34, 22, 0 };
            for (int n = 0; n < cells.Length; n++) Add("ヤユヨワヲンッー。、？！ "[n] + "", 0, cells[n]);
        }

        // A mark of 0 (plain kana) gives no cell before the kana's own.
        private static void Add(string kana, int mark, int cell)
        {
            var tenji = (mark == 0 ? "" : (char)(0x2800 + mark) + "") + (char)(0x2800 + cell);
            toTenji[kana] = tenji;
            toKana[tenji] = kana;
        }

        /// <summary>0 when MeCab and its dictionary start.</summary>
        public int Init()
        {
            try { mecab = mecab_new2(""); }
            catch (DllNotFoundException) { return -1; }
            return mecab == IntPtr.Zero ? -1 : 0;
        }

        /// <summary>The text in katakana as pronounced, one space between words.</summary>
        public string Wakachi(string text)
        {
            var result = new StringBuilder();
            foreach (var line in Marshal.PtrToStringAnsi(mecab_sparse_tostr(mecab, text)).Split('\n'))
            {
                // surface, tab, then the features: part of speech, subclass, ..., pronunciation (8)
                var columns = line.Split('\t');
                if (columns.Length < 2) continue;
                var f = columns[1].Split(',');
                if (result.Length > 0 && !(f[0] == "助詞" || f[0] == "助動詞" || f[0] == "記号" || f[1] == "接尾"))
                { result.Append(' '); }
                result.Append(f.Length > 8 ? f[8] : columns[0]);
            }
            return result.ToString();
        }

        /// <summary>Katakana or hiragana to braille.</summary>
        public string Tenji(string kana) =>
            Convert(new string(kana.Select(c => c >= 'ぁ' && c <= 'ゖ' ? (char)(c + 0x60) : c).ToArray()), toTenji);

        /// <summary>Braille to katakana.</summary>
        public string Kana(string tenji) => Convert(tenji, toKana);

        // A pair (contracted, voiced) goes before a single character.
        private static string Convert(string text, Dictionary<string, string> table)
        {
            var result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                string one = text.Substring(i, 1);
                if (i + 1 < text.Length && table.TryGetValue(text.Substring(i, 2), out var found)) i++;
                else if (!table.TryGetValue(one, out found)) found = one;
                result.Append(found);
            }
            return result.ToString();
        }
    }
}
