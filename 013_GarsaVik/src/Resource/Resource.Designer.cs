using System.Globalization;
using System.Resources;

namespace GarsaVik.Resource
{
    /// <summary>
    /// The progress window's texts, from the resources GarsaVik.Resource.Resource (keys
    /// PrepareData, CompleteTransfer and each ErrorCodeEnum name).
    /// </summary>
    internal class Resource
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("GarsaVik.Resource.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string PrepareData
        {
            get { return ResourceManager.GetString("PrepareData", Culture); }
        }

        internal static string CompleteTransfer
        {
            get { return ResourceManager.GetString("CompleteTransfer", Culture); }
        }
    }
}
