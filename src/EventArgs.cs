/*
 * Generic event argument that carries one value of type T, set once at construction.
 */
using System;

namespace BTXMLKonverter.WIN
{
    public class EventArgs<T> : System.EventArgs
    {
        private T m_value;

        public EventArgs(T value)
        {
            m_value = value;
        }

        public T Value
        {
            get { return m_value; }
        }
    }
}
