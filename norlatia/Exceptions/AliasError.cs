using System;

namespace norlatia.Exceptions
{
    /// <summary>
    /// An alias has not been found in the EDS file(s).
    /// </summary>
    public class AliasError : NORLATIA_Exception
    {
        String m_Alias;

        /// <summary>
        /// Stores the alias that could not be resolved.
        /// </summary>
        public AliasError(String alias)
        {
            m_Alias = alias;
        }
    }
    
}
