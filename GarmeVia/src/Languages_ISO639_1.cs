/*
 * Fills a two-way string map with two-letter language codes and English language names, so a code
 * can be turned into a name and a name back into a code. Both sides are strings, so every lookup
 * takes the base indexer's same-type path. That path tries the key as a code first and then as a
 * name.
 */
using System.Collections.Generic;

namespace GarmeVia
{
    public class Languages_ISO639_1 : DoubleDictionary<string, string>
    {
        public Languages_ISO639_1()
        {
            LoadLanguages();
        }

        private void LoadLanguages()
        {
            // Clearing first makes the loader rebuild the table from scratch instead of depending
            // on Add to reject pairs that already exist.
            Clear();
            // "xx" maps to "Other", which serves as the entry for any language not listed below.
            Add("xx","Other");
            Add("af","Afrikaans");
            Add("ar","Arabic");
            Add("be","Belarusian");
            Add("bg","Bulgarian");
            Add("my","Burmese");
            Add("ca","Catalan");
            Add("cs","Czech");
            Add("cy","Welsh");
            Add("da","Danish");
            Add("de","German");
            Add("dv","Divehi");
            Add("el","Greek");
            Add("en","English");
            Add("es","Spanish");
            Add("et","Estonian");
            Add("fa","Persian");
            Add("fi","Finnish");
            Add("fr","French");
            Add("ga","Irish");
            Add("gu","Gujarati");
            Add("he","Hebrew");
            Add("hi","Hindi");
            Add("hr","Croatian");
            Add("hu","Hungarian");
            Add("hy","Armenian");
            Add("is","Icelandic");
            Add("iu","Inuktitut");
            Add("it","Italian");
            Add("ja","Japanese");
            Add("ka","Georgian");
            Add("kn","Kannada");
            Add("ko","Korean");
            Add("kj","Kuanyama");
            Add("ku","Kurdish");
            Add("lo","Laothian");
            Add("lt","Lithuanian");
            Add("lv","Latvian");
            Add("mk","Macedonian");
            Add("ml","Malayalam");
            Add("ms","Malay");
            Add("no","Norwegian");
            Add("nl","Dutch");
            Add("or","Oriya");
            Add("pa","Punjabi");
            Add("pl","Polish");
            Add("pt","Portuguese");
            Add("ro","Romanian");
            Add("ru","Russian");
            Add("si","Sinhalese");
            Add("sk","Slovak");
            Add("sl","Slovenian");
            Add("sr","Serbian");
            Add("sw","Swahili");
            Add("sv","Swedish");
            Add("ta","Tamil");
            Add("te","Telugu");
            Add("th","Thai");
            Add("tr","Turkish");
            Add("uk","Ukrainian");
            Add("vi","Vietnamese");
            Add("yi","Yiddish");
        }

        /// <summary>
        /// This indexer hides the base object indexer for string keys and casts the result. For
        /// example, this["de"] gives "German" and this["German"] gives "de", while an unknown
        /// string throws "Invalid Key".
        /// </summary>
        public string this[string Key]
        {
            get
            {
                return (string)this[Key, typeof(string)];
            }
        }

        public List<string> GetLanguages
        {
            get
            {
                List<string> arr = new List<string>();
                // Collects the names, which are the keys of the name-to-code map, in that
                // dictionary's enumeration order; this order is not guaranteed to be sorted.
                foreach (string s in base.GetType2) arr.Add(s);
                return arr;
            }
        }
    }
}
