// Stands in for UnityEngine.Color: an RGBA colour of floats with Unity's named colours and operators.
namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        // Unity's yellow is a little warm: RGBA(1, 0.92, 0.016, 1), that is 235 and 4 of 255 for green and blue.
        public static Color yellow { get { return new Color(1f, 235f / 255f, 4f / 255f, 1f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
        public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
        /// <summary>
        /// Unity also has grey, the same colour, and clear, with all four channels zero; neither
        /// exists here.
        /// </summary>
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        public float grayscale { get { return 0.299f * r + 0.587f * g + 0.114f * b; } }

        // Each channel blended on its own, the fraction kept in [0, 1].
        public static Color Lerp(Color a, Color b, float t)
        {
            float f = Mathf.Clamp01(t);
            return new Color(Mathf.Lerp(a.r, b.r, f), Mathf.Lerp(a.g, b.g, f), Mathf.Lerp(a.b, b.b, f), Mathf.Lerp(a.a, b.a, f));
        }

        // Colours closer than 1e-5 apart, taken as points in RGBA space, count as equal.
        private const float SameColourDistance = 1E-05f;

        public static bool operator ==(Color lhs, Color rhs)
        {
            float red = lhs.r - rhs.r;
            float green = lhs.g - rhs.g;
            float blue = lhs.b - rhs.b;
            float alpha = lhs.a - rhs.a;
            float squared = red * red + green * green + blue * blue + alpha * alpha;
            return squared < SameColourDistance * SameColourDistance;
        }

        /// <summary>
        /// Only == and != are defined here; Unity's Color also adds, subtracts and multiplies
        /// colours, and multiplies and divides them by a float.
        /// </summary>
        public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Color)) return false;
            Color c = (Color)other;
            return r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = r.GetHashCode();
                hash = hash * 397 + g.GetHashCode();
                hash = hash * 397 + b.GetHashCode();
                return hash * 397 + a.GetHashCode();
            }
        }

        public override string ToString()
        {
            return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
