using System.Configuration;

namespace MTAutoImportConfiguration
{
    /// <summary>
    /// Base of the elements that ConfigCollection holds. ElementKey is the value of the element's
    /// property marked IsKey (GeneralConfigElement: "key"), so an element with the same key is the
    /// same entry of the collection.
    /// </summary>
    public abstract class AbstractConfigElement : ConfigurationElement
    {
        public virtual object ElementKey
        {
            get
            {
                foreach ( PropertyInformation property in this.ElementInformation.Properties )
                {
                    if ( property.IsKey )
                    {
                        return property.Value;
                    }
                }
                return null;
            }
        }
    }
}
