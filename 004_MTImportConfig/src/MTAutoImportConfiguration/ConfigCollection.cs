/*
 * Binds a named configuration section to a typed list of elements. The configuration system builds
 * each child through CreateNewElement and keys it through GetElementKey. The typed members (int
 * and string indexers, Add, Remove, RemoveAt, Clear, IndexOf, Contains) each forward to one
 * protected Base* call, so all lookups and removals by name go through the key that ElementKey
 * returns.
 */
using System;
using System.Configuration;

namespace MTAutoImportConfiguration
{
    /// <summary>
    /// T needs a public parameterless constructor because CreateNewElement builds every child with
    /// new T() while the section is read.
    /// </summary>
    public sealed class ConfigCollection<T> : ConfigurationElementCollection
        where T : AbstractConfigElement, new()
    {
        #region ConfigurationElementCollection override

        public ConfigCollection()
            : base()
        {
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new T();
        }



        /// <summary>
        /// This key drives the string indexer and Remove(string). Section["X"] finds the element
        /// whose ElementKey is "X".
        /// </summary>
        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((T)element).ElementKey;
        }


        /// <summary>
        /// With BasicMap, child entries are read as plain tags named by ElementName, not through
        /// add/remove/clear directives.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        /// <summary>
        /// Each child tag in the section must be named Element for the collection to pick it up.
        /// </summary>
        protected override string ElementName
        {
            get { return "Element"; }
        }

        #endregion

        public int Count
        {
            get { return base.Count; }
        }

        new public T this[int index]
        {
            get
            {
                return (T)BaseGet(index);
            }
            // Removing first and then adding at the same index keeps the element's position, so
            // the replacement does not move to the end.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        new public T this[string Name]
        {
            get
            {
                return (T)BaseGet(Name);
            }
        }


        /// <summary>
        /// 根据config元素获取元素索引
        /// </summary>
        /// <param name="config"></param>
        /// <returns>-1 :没有......else: 索引值</returns>
        public int IndexOf(T config)
        {
            return BaseIndexOf(config);
        }

        /// <summary>
        /// 增加元素
        /// </summary>
        /// <param name="config"></param>
        public void Add(T config)
        {
            BaseAdd(config);
        }
        /// <summary>
        /// 删除元素
        /// </summary>
        /// <param name="config"></param>
        public void Remove(T config)
        {
            // The element is found by IndexOf but removed by its key. Nothing happens when the
            // element is absent.
            if (BaseIndexOf(config) >= 0)
                BaseRemove(config.ElementKey);
        }
        /// <summary>
        /// 根据索引删除元素
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }
        /// <summary>
        /// 根据元素名删除配置元素
        /// </summary>
        /// <param name="name">元素名</param>
        public void Remove(string name)
        {
            BaseRemove(name);
        }
        /// <summary>
        /// 清除该section的所有配置
        /// </summary>
        public void Clear()
        {
            BaseClear();
        }
        /// <summary>
        /// 是否存在某一个应用程序配置元素
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public bool Contains(T config)
        {
            // Reports true for any index of 0 or more. -1 from BaseIndexOf is the only false case.
            if (IndexOf(config) < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
