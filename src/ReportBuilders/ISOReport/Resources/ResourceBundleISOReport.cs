namespace ISOReport
{
    using AlraLio.Localization;
    
    public class ResourceBundleISOReport : ResourceBundle,IResourceBundle
    {
        
        #region Class Members 
        /// <summary>
        /// Lazily created on the first GetResourceBundle call and kept for the process lifetime.
        /// </summary>
        static private ResourceBundleISOReport m_resourceBundle = null;
        
        /// <summary>
        /// Base name of the embedded string resources; it must match the resource's
        /// namespace-qualified name.
        /// </summary>
        private const string RESX_LOCATION = "ISOReport.ISOReportStrings";
        
        /// <summary>
        /// Obtains the shared ResourceBundleISOReport
        /// </summary>
        /// <returns> the resource bundle used by the report </returns>
        /// 
        internal static ResourceBundle GetResourceBundle()
        {
            if (m_resourceBundle == null)
            {
                m_resourceBundle = new ResourceBundleISOReport();
            }
            return m_resourceBundle;
        }        
        #endregion
        #region Implement Virtual
        /// <summary>
        /// Returns the location of the string resources.
        /// </summary>
        /// <returns>the resource base name.</returns>
        /// 
        protected override string GetResXStringLocation()
        {
            return RESX_LOCATION;
        }        
        #endregion
        #region IResourceBundle Members
        
        /// <summary>
        /// Returns translated message.
        /// </summary>
        /// <param name="key">key of resource file which has translated message.</param>
        /// <returns>translated message.</returns>
        /// 
        public string GetTranslatedString(string key)
        {
            // Goes through the shared bundle, not this instance, so every instance returns the
            // same translations.
            return ResourceBundleISOReport.GetResourceBundle().GetString(key);
        }

        /// <summary>
        /// Explicit implementation: reachable only through IResourceBundle, and forwards to the
        /// base lookup.
        /// </summary>
        bool IResourceBundle.KeyExists(string key)
        {
            return base.KeyExists(key);
        }
        #endregion
    }
}
