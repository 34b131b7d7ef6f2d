// For Optimized.

#pragma warning disable 660
#pragma warning disable 661

namespace UniRx
{
    /// <summary>Represents the absence of a value. This class cannot be inherited.</summary>
    [System.Serializable]
    public class Unit : System.IEquatable<Unit>
    {
        /// <summary>
        /// Single shared instance handed out by Default.
        /// </summary>
        static readonly Unit @default = new Unit();

        /// <summary>Default unit value.</summary>
        public static Unit Default { get { return @default; } }

        /// <summary>
        /// All Unit values count as equal, so this and both operators ignore their operands, even
        /// null ones.
        /// </summary>
        public bool Equals(Unit other)
        {
            return true;
        }

        /// <summary>
        /// Only this overload checks the type, so null or any non-Unit object is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Unit;
        }

        /// <summary>
        /// A constant hash stays consistent with every Unit being equal.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            return "()";
        }

        public static bool operator ==(Unit first, Unit second)
        {
            return true;
        }

        public static bool operator !=(Unit first, Unit second)
        {
            return false;
        }
    }
}
