/*
 * Reads INI-style text into an ordered list of named sections, each a hash table of key/value
 * strings, lets callers query, add and remove entries, and writes the whole structure back out.
 * Every loading constructor and ReloadStream goes through LoadStream, which classifies each line
 * as a section header, a comment or a key/value pair and attaches each pair to the section most
 * recently opened. The currentSection field is shared state: parsing, Add, Remove,
 * GetValue(section, key) and SetCurSection all move it, and the one-argument GetValue reads from
 * wherever it last pointed. Saving walks the sections in list order and lets each section print
 * itself.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;

namespace TraceManager
{
    /// <summary>
    /// 对Windows Ini格式的文件读写操作类
    /// </summary>
    public class INIFileAccessor : IEnumerable
    {
        /// <summary>
        /// 区块内部类
        /// </summary>
        public class Section :Hashtable
        {
            /// <summary>
            /// Section name; it is kept apart from the hash table entries, so it is only ever
            /// written as the bracketed header line.
            /// </summary>
            string name;

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="name"></param>
            public Section(string name)
            {
                this.name = name;
            }

            /// <summary>
            /// 区块的名称.
            /// </summary>
            public string Name
            {
                get { return this.GetName(); }
                set { this.SetName(value); }
            }

            public string GetName()
            {
                return this.name;
            }

            public void SetName(string name)
            {
                this.name = name;
            }

            /// <summary>
            /// 获得区段名称
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return this.name;
            }

            /// <summary>
            /// 将本段内容写到输出流
            /// </summary>
            /// <param name="writer"></param>
            public void SaveToStream(TextWriter writer)
            {
                // Writes [name] followed by one key=value line per entry; entries come out in
                // Hashtable enumeration order, which is not guaranteed to match the order they
                // were added or read.
                writer.WriteLine("[" + name + "]");

                IDictionaryEnumerator enumerator = this.GetEnumerator();
                while(enumerator.MoveNext())
                {
                    writer.WriteLine(enumerator.Key + "=" + enumerator.Value);
                }
            }
        }

        /// <summary>
        /// Sections in file order; GetSection, SaveToStream and the enumerator all walk this list,
        /// and repeated names can sit in it, in which case lookups find the first one.
        /// </summary>
        private ArrayList arrayList;
        /// <summary>
        /// Section that parsed pairs are attached to and that GetValue(key) reads; null before any
        /// header has been seen and after its section is removed.
        /// </summary>
        private Section currentSection;

        /// <summary>
        /// Controls whether lines, keys and values are stripped of surrounding whitespace while
        /// loading; changing it affects only streams loaded afterwards, since stored entries are
        /// left as they are.
        /// </summary>
        private bool trim = true;

        public bool Trim
        {
           get{return trim;}
           set{trim = value;}
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public INIFileAccessor()
        {
            Initial();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="filename"></param>
        public INIFileAccessor(string filename)
        {
            Initial();
            // The reader is closed by LoadStream at the end of the file, or here when parsing throws.
            using (TextReader reader = File.OpenText(filename))
            {
                LoadStream(reader);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="trim"></param>
        public INIFileAccessor(bool trim)
        {
            this.trim = trim;
            Initial();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="reader"></param>
        public INIFileAccessor(TextReader reader)
        {
            Initial();
            LoadStream(reader);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="trim"></param>
        public INIFileAccessor(TextReader reader, bool trim)
        {
            // Assigned before LoadStream so the chosen trim rule applies to this stream's lines.
            this.trim = trim;
            Initial();
            LoadStream(reader);
        }

        /// <summary>
        /// 从文本流中读取数据
        /// </summary>
        /// <param name="reader"></param>
        public void ReloadStream(TextReader reader)
        {
            // Clearing the list and the current section first makes the new stream replace the
            // existing contents instead of merging with them.
            arrayList.Clear();
            currentSection = null;
            LoadStream(reader);
        }

        /// <summary>
        /// 注释头
        /// </summary>
        public static readonly string[] COMMEMT_HEAD = { "#", ";" };

        /// <summary>
        /// 增加一项内容
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public void Add(String section, String key, String val)
        {
            // Reuses an existing section of that name or appends a new one at the end, and makes
            // it current; Hashtable.Add throws ArgumentException if the key already exists, so
            // this never overwrites a value.
            currentSection = GetSection(section);
            if (currentSection == null)
            {
                currentSection = new Section(section);
                arrayList.Add(currentSection);
            }
            currentSection.Add(key, val);
        }

        /// <summary>
        /// 增加1个区段
        /// </summary>
        /// <param name="section"></param>
        public void Add(Section section)
        {
            // Appends without checking for an existing section of the same name, so a duplicate is
            // kept but hidden from lookups behind the earlier one.
            currentSection = section;
            arrayList.Add(section);
        }

        /// <summary>
        /// 删除指定的项
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public String Remove(String section, String key)
        {
            string retVal = null;
            currentSection = GetSection(section);
            if (currentSection != null)
            {
                // Read before removal so the caller gets what was deleted, or null when the
                // section or key did not exist.
                retVal = (string)currentSection[key];
                currentSection.Remove(key);
                // A section left with no entries is dropped from the list, so it will not be saved
                // as an empty header.
                if (currentSection.Count == 0)
                {
                    arrayList.Remove(currentSection);
                    currentSection = null;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 删除指定的区段
        /// </summary>
        /// <param name="sectionName"></param>
        /// <returns></returns>
        public Section Remove(String sectionName)
        {
            Section section = GetSection(sectionName);
            if(section != null)
            {
                arrayList.Remove( section );
            }
            // Clearing the current section when it is the removed one keeps GetValue(key) from
            // reading a section no longer in the list.
            if(section == currentSection)
            {
                currentSection = null;
            }
            return section;
        }

        /// <summary>
        /// 获得指定的值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetValue(string section, string key, string defaultValue)
        {
            // Falls back only when the key is missing; a key stored with an empty value, such as
            // from a line without =, returns the empty string, not the default.
            string val = GetValue(section, key);
            if (val == null)
                val = defaultValue;
            return val;
        }

        /// <summary>
        /// 获得指定的值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string section, string key)
        {
            string retVal = null;
            // Moves the current section to the named one, or to null if it does not exist, so a
            // later GetValue(key) reads from this section.
            currentSection = GetSection(section);
            if (currentSection != null)
            {
                retVal = (string)currentSection[key];
            }
            return retVal;
        }

        /// <summary>
        /// 得到指定的区段
        /// </summary>
        /// <param name="sectionName"></param>
        /// <returns></returns>
        public Section GetSection(String sectionName)
        {
            Section section = null;
            if (currentSection != null && 
                currentSection.Name.Equals(section))
            {
                section = currentSection;
            }
            else
            {
                // Linear search by exact, case-sensitive name; the first match wins when names
                // repeat.
                for (int i = 0; i < arrayList.Count; i++)
                {
                    Section candidate = (Section)arrayList[i];
                    if (candidate.Name.Equals(sectionName))
                    {
                        section = candidate;
                        break;
                    }
                }
            }
            return section;
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="writer"></param>
        public void SaveToStream(TextWriter writer)
        {
            // Sections are written in list order, so section order survives a load and save round
            // trip.
            for (int i = 0; i < arrayList.Count; i++)
            {
                Section section = (Section)arrayList[i];
                section.SaveToStream(writer);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // StringWriter appends into sb, so the returned text matches what SaveToStream writes
            // to a file, line terminators included.
            StringWriter writer = new StringWriter(sb);
            SaveToStream(writer);
            return sb.ToString();
        }

        /// <summary>
        /// Selects the section that GetValue(key) reads; an unknown name leaves it null, after
        /// which GetValue(key) returns null.
        /// </summary>
        public void SetCurSection(string sec)
        {
            currentSection = GetSection(sec);
        }

        /// <summary>
        /// Returns null when no section is current or the key is absent.
        /// </summary>
        public string GetValue(string key)
        {
            string retVal = null;
            if (currentSection != null)
            {
                retVal = (string)currentSection[key];
            }
            return retVal;
        }

        #region local method

        /// <summary>
        /// 初始化函数
        /// </summary>
        private void Initial()
        {
            // Every constructor calls this before any loading, because LoadStream and Add expect
            // the list to exist.
            arrayList = new ArrayList();
        }

        /// <summary>
        /// 将数据流加载到ArrayList中
        /// </summary>
        /// <param name="reader"></param>
        private void LoadStream(TextReader reader)
        {
            while (true)
            {
                // ReadLine returns null only at end of stream; the reader is closed there, so
                // callers cannot keep reading from it afterwards.
                string line = reader.ReadLine();
                if (line == null)
                {
                    reader.Close();
                    break;
                }
                // Without trimming, an indented header or comment is not recognized and is parsed
                // as a key/value line instead.
                line = trim ? line.Trim() : line;
                if (IsSection(line))
                {
                    // Strips the brackets: [Main] gives Main and [] gives an empty name; each
                    // header opens a new section even if that name already exists.
                    string sectionName = line.Substring(1, line.Length - 2);
                    currentSection = new Section(sectionName);
                    arrayList.Add(currentSection);
                }
                else if (IsComment(line))
                {
                    // Comment lines are dropped rather than stored, so saving does not reproduce
                    // them.
                    continue;
                }
                else
                {
                    // Everything else, blank lines included, goes to ParseString.
                    ParseString(line);
                }
            }
        }

        /// <summary>
        /// 判断字符串是否以[开头,并且以]结尾，如果是，则是区段名，否则不是区段名
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private bool IsSection(string line)
        {
            bool isSection = false;
            // Both ends are checked, so [Main without a closing bracket is treated as a key/value
            // line.
            if (line.StartsWith("[") && line.EndsWith("]"))
                isSection = true;
            return isSection;
        }

        /// <summary>
        /// 判断是否是注释
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private bool IsComment(string line)
        {
            bool isComment = false;
            // A line counts as a comment when its first character starts any entry of
            // COMMEMT_HEAD, such as # or ;.
            for (int k = 0; k < COMMEMT_HEAD.Length; k++)
            {
                if (line.StartsWith(COMMEMT_HEAD[k]))
                {
                    isComment = true;
                    break;
                }
            }
            return isComment;
        }

        /// <summary>
        /// 分离=号两边的字符串，,并将=前边的字符串作为字典前，=后边的字符串作为字典值.  
        /// 如果是无等号的，则将字符串作为字典的键,值为空.
        /// key=val key= key 被分别处理.
        /// </summary>
        /// <param name="line"></param>
        private void ParseString(string line)
        {
            // Blank lines are skipped here.
            if (line.Length > 0)
            {
                string key = "";
                string val = "";

                // Only the first = splits the line: a = b=c gives key a and value b=c after
                // trimming, and a line with no = becomes a key with an empty value.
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

                // Pairs that appear before any section header are discarded because there is no
                // section to hold them.
                if (currentSection != null)
                {
                    if (trim)
                    {
                        // Hashtable.Add throws on a repeated key within one section, which ends
                        // the load with that exception.
                        currentSection.Add(key.Trim(), val.Trim());
                    }
                    else
                    {
                        currentSection.Add(key, val);
                    }
                }
            }
        }
        #endregion

        #region IEnumerable 成员

        public IEnumerator GetEnumerator()
        {
            // Yields the Section objects in list order, so callers can foreach over the accessor.
            return this.arrayList.GetEnumerator();
        }

        #endregion
    }
}
