/*
 * Generic configuration section that reads its child elements of type T straight into one default
 * collection, exposed as Configs. Reading and writing the section go to the ConfigurationSection
 * base unchanged.
 */
using System.Configuration;
using System.Xml;

namespace MTAutoImportConfiguration
{
    /// <summary>
    /// 从配置文件文件中获取所有的node节点
    /// 用于系统配置类
    /// </summary>
    public sealed class ConfigSection<T> : ConfigurationSection where T : AbstractConfigElement,new()
    {
        public ConfigSection() { }

        /// <summary>
        /// With IsDefaultCollection set, the items sit directly under the section element, with no
        /// wrapping tag.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public ConfigCollection<T> Configs
        {
            get { return (ConfigCollection<T>)base[""]; }
        }

        protected override void DeserializeSection(XmlReader reader)
        {
            base.DeserializeSection(reader);
        }

        protected override string SerializeSection(ConfigurationElement parentElement, string name, ConfigurationSaveMode saveMode)
        {
            return base.SerializeSection(parentElement, name, saveMode);
        }
    }
}
