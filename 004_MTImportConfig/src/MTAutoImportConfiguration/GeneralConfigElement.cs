/*
 * A configuration element holding one string key/value pair, stored as the key and value
 * attributes. Both attributes are required, and the key is the element's identity inside its
 * collection, as used through ConfigManager<GeneralConfigElement>.
 */
using System.Configuration;

namespace MTAutoImportConfiguration
{
    public sealed class GeneralConfigElement : AbstractConfigElement
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public GeneralConfigElement()
        {
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public GeneralConfigElement( string key, string value )
        {
            // The values go through the properties into the base element's property bag, so they
            // are written out as attributes when the configuration is saved.
            this.Key = key;
            this.Value = value;
        }

        /// <summary>
        /// 配置的键。
        /// </summary>
        [ConfigurationProperty( "key", IsKey = true, IsRequired = true )]
        public string Key
        {
            get
            {
                return (string) this["key"];
            }
            set
            {
                this["key"] = value;
            }
        }

        /// <summary>
        /// 配置的值。
        /// </summary>
        [ConfigurationProperty( "value", IsRequired = true )]
        public string Value
        {
            get
            {
                return (string) this["value"];
            }
            set
            {
                this["value"] = value;
            }
        }
    }
}
