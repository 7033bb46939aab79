using System.Collections.Generic;
namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Provides a new <see cref="QueryBuilderExtension"/> for use in a QueryBuilder form.
    /// </summary>
    public abstract class QueryBuilderExtensionProvider
    {
        /// <summary>
        /// Static, so registrations are shared across the whole process.
        /// </summary>
        static List<QueryBuilderExtensionProvider> m_registeredProviders = new List<QueryBuilderExtensionProvider>();

        bool m_registered;

        /// <summary>
        /// Creates a new instance of a <see cref="QueryBuilderExtension"/>.
        /// </summary>
        public abstract QueryBuilderExtension GetNewExtension(IListener listener);

        /// <summary>
        /// Registers the provider to make it available for use in the QueryBuilder form.
        /// </summary>
        /// <remarks>
        /// It's up to the register to make sure that the <see cref="QueryBuilderExtensionProvider"/>
        /// is applicable to the current environment before calling this <see cref="Register"/> method.
        /// </remarks>
        public void Register()
        {
            // Guards against adding the same provider twice.
            if (m_registered) return;
            m_registeredProviders.Add(this);
            m_registered = true;
        }

        /// <summary>
        /// Retrieves all the registered <see cref="QueryBuilderExtensionProvider"/>.
        /// </summary>
        /// <returns></returns>
        public static List<QueryBuilderExtensionProvider> GetRegisteredProviders()
        {
            // A copy is returned so callers cannot change the registered list.
            return new List<QueryBuilderExtensionProvider>(m_registeredProviders);
        }
    }
}
