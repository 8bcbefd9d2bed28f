/*
 * Parses INI-style text into an ordered list of named sections, each a hashtable of string keys to
 * string values, and can write that list back out. LoadStream reads line by line, starts a section
 * at each bracketed header, skips lines beginning with # or ;, and passes the rest to ParseString
 * for key=value splitting. A shared currentSection field links the calls. Loading appends keys to
 * it, while Add, GetValue, Remove and SetCurSection reassign it. The one-argument GetValue reads
 * whatever it last pointed at.
 */
namespace PRIRONOR.RTPO.Contract
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Text;

    public class INIFileAccessor : IEnumerable
    {
        private ArrayList arrayList;
        /// <summary>
        /// Prefixes that mark a whole line as a comment; they are checked only at the line's start,
        /// after optional trimming.
        /// </summary>
        public static readonly string[] COMMEMT_HEAD = new string[] { "#", ";" };
        private Section currentSection;
        /// <summary>
        /// When true, lines, keys and values are trimmed during loading. It must be set before
        /// LoadStream runs to take effect, which is why the bool constructors assign it first.
        /// </summary>
        private bool trim = true;

        public INIFileAccessor()
        {
            this.Initial();
        }

        public INIFileAccessor(string filename)
        {
            this.Initial();
            // The reader opened here is closed by LoadStream once it reaches end of input.
            TextReader reader = File.OpenText(filename);
            this.LoadStream(reader);
        }

        public INIFileAccessor(TextReader reader)
        {
            this.Initial();
            this.LoadStream(reader);
        }

        public INIFileAccessor(bool trim)
        {
            this.trim = trim;
            this.Initial();
        }

        public INIFileAccessor(TextReader reader, bool trim)
        {
            this.trim = trim;
            this.Initial();
            this.LoadStream(reader);
        }

        /// <summary>
        /// Reuses the first section with that name or appends a new one. Because Section is a
        /// Hashtable, adding a key already present throws ArgumentException.
        /// </summary>
        public void Add(string section, string key, string val)
        {
            this.currentSection = this.GetSection(section);
            if (this.currentSection == null)
            {
                this.currentSection = new Section(section);
                this.arrayList.Add(this.currentSection);
            }
            this.currentSection.Add(key, val);
        }

        public void Add(Section section)
        {
            this.currentSection = section;
            this.arrayList.Add(section);
        }

        /// <summary>
        /// Returns null when the section or key is missing, and leaves currentSection on the found
        /// section (or null), which the one-argument GetValue later relies on.
        /// </summary>
        public string GetValue(string section, string key)
        {
            string value = null;
            this.currentSection = this.GetSection(section);
            if (this.currentSection != null)
            {
                value = (string) this.currentSection[key];
            }
            return value;
        }

        public string GetValue(string section, string key, string defaultValue)
        {
            string value = this.GetValue(section, key);
            if (value == null)
            {
                value = defaultValue;
            }
            return value;
        }

        public Section GetSection(string sectionName)
        {
            Section section = null;
            if ((this.currentSection != null) && this.currentSection.Name.Equals(section))
            {
                section = this.currentSection;
            }
            else
            {
                // Sections are scanned in insertion order and the first exact, case-sensitive name
                // match wins, so a duplicated header in the file hides the later copy.
                for (int i = 0; i < this.arrayList.Count; i++)
                {
                    Section candidate = (Section) this.arrayList[i];
                    if (candidate.Name.Equals(sectionName))
                    {
                        section = candidate;
                        break;
                    }
                }
            }
            return section;
        }

        public IEnumerator GetEnumerator()
        {
            return this.arrayList.GetEnumerator();
        }

        private void Initial()
        {
            this.arrayList = new ArrayList();
        }

        private bool IsComment(string line)
        {
            bool isComment = false;
            for (int i = 0; i < COMMEMT_HEAD.Length; i++)
            {
                if (line.StartsWith(COMMEMT_HEAD[i]))
                {
                    isComment = true;
                    break;
                }
            }
            return isComment;
        }

        private bool IsSection(string line)
        {
            bool isSection = false;
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                isSection = true;
            }
            return isSection;
        }

        /// <summary>
        /// Reads until ReadLine returns null, then closes the reader. A header starts a new section
        /// even if one with that name exists, and [] gives an empty name. Without trimming,
        /// indented headers and comments are not recognised.
        /// </summary>
        private void LoadStream(TextReader reader)
        {
            while (true)
            {
                string line = reader.ReadLine();
                if (line == null)
                {
                    reader.Close();
                    return;
                }
                line = this.trim ? line.Trim() : line;
                if (this.IsSection(line))
                {
                    // Drops the first and last characters, so [TraceNo] yields TraceNo.
                    string sectionName = line.Substring(1, line.Length - 2);
                    this.currentSection = new Section(sectionName);
                    this.arrayList.Add(this.currentSection);
                }
                else if (!this.IsComment(line))
                {
                    this.ParseString(line);
                }
            }
        }

        /// <summary>
        /// Empty lines are ignored. Only the first = splits, so a=b=c gives key a and value b=c,
        /// and a line without = becomes a key with an empty value. Pairs before any header are
        /// discarded because no section is current. A key repeated within a section throws from
        /// Hashtable.Add.
        /// </summary>
        private void ParseString(string line)
        {
            if (line.Length > 0)
            {
                string key;
                string val;
                int index = line.IndexOf("=");
                if (index == -1)
                {
                    key = line;
                    val = "";
                }
                else
                {
                    key = line.Substring(0, index);
                    val = line.Substring(index + 1);
                }
                if (this.currentSection != null)
                {
                    if (this.trim)
                    {
                        this.currentSection.Add(key.Trim(), val.Trim());
                    }
                    else
                    {
                        this.currentSection.Add(key, val);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first matching section and clears currentSection if it was that one; returns
        /// the removed section or null.
        /// </summary>
        public Section Remove(string sectionName)
        {
            Section section = this.GetSection(sectionName);
            if (section != null)
            {
                this.arrayList.Remove(section);
            }
            if (section == this.currentSection)
            {
                this.currentSection = null;
            }
            return section;
        }

        /// <summary>
        /// Returns the removed value (null if absent) and drops the whole section once its last key
        /// is gone.
        /// </summary>
        public string Remove(string section, string key)
        {
            string value = null;
            this.currentSection = this.GetSection(section);
            if (this.currentSection != null)
            {
                value = (string) this.currentSection[key];
                this.currentSection.Remove(key);
                if (this.currentSection.Count == 0)
                {
                    this.arrayList.Remove(this.currentSection);
                    this.currentSection = null;
                }
            }
            return value;
        }

        /// <summary>
        /// Clears all sections and the current one before loading, so the result reflects only the
        /// new stream.
        /// </summary>
        public void ReloadStream(TextReader reader)
        {
            this.arrayList.Clear();
            this.currentSection = null;
            this.LoadStream(reader);
        }

        /// <summary>
        /// Comments are not kept, and key order within a section follows Hashtable enumeration
        /// rather than the original file.
        /// </summary>
        public void SaveToStream(TextWriter writer)
        {
            for (int i = 0; i < this.arrayList.Count; i++)
            {
                Section section = (Section) this.arrayList[i];
                section.SaveToStream(writer);
            }
        }

        public void SetCurSection(string sec)
        {
            this.currentSection = this.GetSection(sec);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter writer = new StringWriter(sb);
            this.SaveToStream(writer);
            return sb.ToString();
        }

        /// <summary>
        /// Reads from currentSection only, so call SetCurSection or a section-taking method first;
        /// returns null if none is set.
        /// </summary>
        public String GetValue(string key)
        {
            String value = null;
            if (this.currentSection != null)
            {
                value = (string)this.currentSection[key];
            }
            return value;
        }
        /// <summary>
        /// Changing this affects only later loads; sections already loaded keep their keys as
        /// parsed.
        /// </summary>
        public bool Trim
        {
            get
            {
                return this.trim;
            }
            set
            {
                this.trim = value;
            }
        }

        /// <summary>
        /// A named hashtable; its indexer returns null for a missing key, which GetValue passes on
        /// as no value.
        /// </summary>
        public class Section : Hashtable
        {
            private string name;

            public Section(string name)
            {
                this.name = name;
            }

            public string GetName()
            {
                return this.name;
            }

            /// <summary>
            /// Writes the header, then each pair as key=value; a null value concatenates as
            /// nothing.
            /// </summary>
            public void SaveToStream(TextWriter writer)
            {
                writer.WriteLine("[" + this.name + "]");
                IDictionaryEnumerator enumerator = this.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    writer.WriteLine(enumerator.Key + "=" + enumerator.Value);
                }
            }

            public void SetName(string name)
            {
                this.name = name;
            }

            public override string ToString()
            {
                return this.name;
            }

            public string Name
            {
                get
                {
                    return this.GetName();
                }
                set
                {
                    this.SetName(value);
                }
            }
        }
    }
}
