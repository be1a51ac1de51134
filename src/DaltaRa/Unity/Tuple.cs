/*
 * Immutable pair and triple holders whose values are fixed by the constructor into readonly fields
 * and exposed only through getters. Equals and GetHashCode are not overridden, so two tuples with
 * the same items are still different objects and different dictionary keys.
 */
namespace DaltaRa.Unity
{
    public class Tuple<T1, T2>
    {
        private readonly T1 m_Item1;

        private readonly T2 m_Item2;

        public Tuple(T1 item1, T2 item2)
        {
            m_Item1 = item1;
            m_Item2 = item2;
        }

        public T1 Item1
        {
            get { return m_Item1; }
        }

        public T2 Item2
        {
            get { return m_Item2; }
        }
    }

    public class Tuple<T1, T2, T3>
    {
        private readonly T1 m_Item1;

        private readonly T2 m_Item2;

        private readonly T3 m_Item3;

        public Tuple(T1 item1, T2 item2, T3 item3)
        {
            m_Item1 = item1;
            m_Item2 = item2;
            m_Item3 = item3;
        }

        public T1 Item1
        {
            get { return m_Item1; }
        }

        public T2 Item2
        {
            get { return m_Item2; }
        }

        public T3 Item3
        {
            get { return m_Item3; }
        }
    }
}
