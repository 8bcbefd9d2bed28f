/*
 * Reads, writes and removes named sections of a .NET configuration file, each section holding a
 * ConfigCollection of T elements. Every call opens the file afresh through an
 * ExeConfigurationFileMap, so any absolute path can be used, and the overloads without a file name
 * use MTAutoImportManager.dll.config under Utility.BaseDir. Reads turn configuration parse errors
 * into ConfigFileErrorException and every other failure into SectionNotExistException. Writes and
 * removals wrap every failure in ConfigFileErrorException. No state is kept between calls, and
 * writes and removals save the file before returning.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using MTAutoImportConfiguration.Exceptions;
using BrasaLor;

namespace MTAutoImportConfiguration
{
    public class ConfigManager<T> where T : AbstractConfigElement, new()
    {
        /// <summary>
        /// 移除节点。
        /// </summary>
        /// <param name="section">节点名称。</param>
        /// <returns></returns>
        public static void RemoveSection( string section )
        {
            // The default path joins Utility.BaseDir and the file name with a literal backslash;
            // every overload without a file name builds the same path.
            string strFile = Utility.BaseDir + "\\MTAutoImportManager.dll.config";
            ConfigManager<T>.RemoveSection( strFile, section );
        }

        /// <summary>
        /// 移除节点。
        /// </summary>
        /// <param name="fileName">文件名，绝对路径。</param>
        /// <param name="section">节点名称。</param>
        public static void RemoveSection( string fileName, string section )
        {
            try
            {
                // 读取XML文件           
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                // With ConfigurationUserLevel.None no per-user configuration files are involved,
                // only this mapped file.
                fileMap.ExeConfigFilename = fileName;
                // 打开配置文件
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration( fileMap, ConfigurationUserLevel.None );
                // 移除指定节点。
                config.Sections.Remove( section );
                // An unreadable or unwritable file is reported as a ConfigFileErrorException.
                config.Save( ConfigurationSaveMode.Full );
                // Under Mono, Remove drops the section's content but keeps its declaration, and a
                // declared section still reads as present; the declaration goes as well.
                XmlDocument doc = new XmlDocument();
                // Whitespace is preserved so that the rewritten file keeps its layout apart from
                // the removed element.
                doc.PreserveWhitespace = true;
                doc.LoadXml( File.ReadAllText( fileName ) );
                // The section name goes into the XPath literal unchanged. Only a declaration
                // directly under configSections matches, not one nested in a sectionGroup.
                XmlNode declaration = doc.SelectSingleNode( "/configuration/configSections/section[@name='" + section + "']" );
                if ( declaration != null )
                {
                    declaration.ParentNode.RemoveChild( declaration );
                    // The file is rewritten only when a declaration was found; otherwise it stays
                    // as Save left it.
                    File.WriteAllText( fileName, doc.OuterXml );
                }
            }
            catch ( Exception e )
            {
                // The original message is kept and the exception becomes the inner exception,
                // including failures in the XML rewrite step.
                throw new ConfigFileErrorException( e.Message, e );
            }
        }

        /// <summary>
        /// 读取节点。
        /// </summary>
        /// <param name="section">节点名称。</param>
        /// <returns></returns>
        public static ConfigCollection<T> ReadSection( string section )
        {
            string strFile = Utility.BaseDir + "\\MTAutoImportManager.dll.config";
            return ConfigManager<T>.ReadSection( strFile, section );
        }

        /// <summary>
        /// 读取节点。
        /// </summary>
        /// <param name="fileName">文件名，绝对路径。</param>
        /// <param name="section">节点名称。</param>
        public static ConfigCollection<T> ReadSection( string fileName, string section )
        {
            try
            {
                // 读取XML文件           
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = fileName;
                // 打开配置文件
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration( fileMap, ConfigurationUserLevel.None );
                // 获取指定节点
                // A missing section gives null here, and a section of another type fails the cast.
                // Both end up as SectionNotExistException below.
                ConfigSection<T> configSection = (ConfigSection<T>) config.GetSection( section );
                return configSection.Configs;
            }
            catch ( ConfigurationErrorsException e )
            {
                // Only ConfigurationErrorsException, raised for a malformed file or an invalid
                // section, maps to ConfigFileErrorException. This clause has to stay before the
                // general one.
                throw new ConfigFileErrorException( e.Message, e );
            }
            catch ( Exception e )
            {
                throw new SectionNotExistException( e.Message, e );
            }

        }

        /// <summary>
        /// 获取配置。
        /// </summary>
        /// <param name="section">节点名称。</param>
        /// <param name="key">配置文件中这个节点下的键。</param>
        /// <returns></returns>
        public static T ReadConfig( string section, string key )
        {
            string strFile = Utility.BaseDir + "\\MTAutoImportManager.dll.config";
            return ConfigManager<T>.ReadConfig( strFile, section, key );
        }

        /// <summary>
        /// 获取配置。
        /// </summary>
        /// <param name="fileName">文件名，绝对路径。</param>
        /// <param name="section">节点名称。</param>
        /// <param name="key">配置文件中这个节点下的键。</param>
        public static T ReadConfig( string fileName, string section, string key )
        {
            try
            {
                // 读取XML文件           
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = fileName;
                // 打开配置文件
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration( fileMap, ConfigurationUserLevel.None );
                // 获取指定节点
                ConfigSection<T> configSection = (ConfigSection<T>) config.GetSection( section );
                ConfigCollection<T> configCollection = configSection.Configs;
                // ConfigCollection's indexer decides what an absent key yields. Any exception it
                // throws that is not a ConfigurationErrorsException is reported as
                // SectionNotExistException.
                return configCollection[key];
            }
            catch ( ConfigurationErrorsException e )
            {
                throw new ConfigFileErrorException( e.Message, e );
            }
            catch ( Exception e )
            {
                throw new SectionNotExistException( e.Message, e );
            }
        }

        /// <summary>
        /// 添加或者修改配置节点，并设置为非加密。
        /// </summary>
        /// <param name="section">配置节点名称。</param>
        /// <param name="configElement">配置内容。</param>
        public static void WriteConfig( string section, T configElement )
        {
            string strFile = Utility.BaseDir + "\\MTAutoImportManager.dll.config";
            ConfigManager<T>.WriteConfig( strFile, section, configElement, false );
        }

        /// <summary>
        /// 添加或者修改配置节点。
        /// </summary>
        /// <param name="section">配置节点名称。</param>
        /// <param name="configElement">配置内容。</param>
        /// <param name="isProtected">是否加密。</param>
        public static void WriteConfig( string section, T configElement, bool isProtected )
        {
            string strFile = Utility.BaseDir + "\\MTAutoImportManager.dll.config";
            ConfigManager<T>.WriteConfig( strFile, section, configElement, isProtected );
        }

        /// <summary>
        /// 添加或者修改配置节点，并设置为非加密。
        /// </summary>
        /// <param name="fileName">文件名，绝对路径。</param>
        /// <param name="section">配置节点名称。</param>
        /// <param name="configElement">配置内容。</param>
        public static void WriteConfig( string fileName, string section, T configElement )
        {
            ConfigManager<T>.WriteConfig( fileName, section, configElement, false );
        }

        /// <summary>
        /// 添加或者修改配置节点。
        /// </summary>
        /// <param name="fileName">文件名，绝对路径。</param>
        /// <param name="section">配置节点名称。</param>
        /// <param name="configElement">配置内容。</param>
        /// <param name="isProtected">是否加密。</param>
        public static void WriteConfig( string fileName, string section, T configElement, bool isProtected )
        {
            try
            {
                // 读取XML文件           
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = fileName;
                // 打开配置文件
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration( fileMap, ConfigurationUserLevel.None );

                // Sections[section] yields null for an undeclared section. A section declared with
                // another type makes the cast throw, and that surfaces as
                // ConfigFileErrorException.
                ConfigSection<T> configSection = (ConfigSection<T>) config.Sections[section];
                if ( configSection == null )//增加节点
                {
                    // A new section starts with only this element and is added to the file under
                    // the given name when Save runs.
                    configSection = new ConfigSection<T>();
                    configSection.Configs.Add( configElement );
                    config.Sections.Add( section, configSection );
                }
                else//修改节点
                {
                    // ConfigCollection's Contains and IndexOf decide which stored element counts
                    // as a match. A match is overwritten at its index; otherwise the element is
                    // appended.
                    if ( configSection.Configs.Contains( configElement ) )
                    {
                        configSection.Configs[configSection.Configs.IndexOf( configElement )] = configElement;
                    }
                    else
                    {
                        configSection.Configs.Add( configElement );
                    }
                }

                //设置加密
                if ( isProtected )
                {
                    // The section is encrypted with the RSA protected-configuration provider on
                    // save. Passing false never unprotects a section that is already protected.
                    configSection.SectionInformation.ProtectSection( "RsaProtectedConfigurationProvider" );
                }

                // With ForceSave false the section is saved only because it changed above, not
                // unconditionally.
                configSection.SectionInformation.ForceSave = false;

                // ConfigurationSaveMode.Full writes every property of the section, including those
                // still at their default values.
                config.Save( ConfigurationSaveMode.Full );
            }
            catch ( Exception e )
            {
                throw new ConfigFileErrorException( e.Message, e );
            }
        }
    }
}
