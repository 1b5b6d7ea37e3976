/*
 * Exception that keeps whatever objects the thrower passes, as the params array given.
 */
using System;

namespace norlatia.Exceptions
{
    public class LogicError : NORLATIA_Exception
    {
        Object[] m_Objects;

        public LogicError(params Object[] pObjects)
        {
            m_Objects = pObjects;
        }
    }
}
