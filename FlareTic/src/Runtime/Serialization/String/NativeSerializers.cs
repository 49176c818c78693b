/*
 * Builds StringSerializer pairs for strings, small integers, floats and booleans, and for SharpDX
 * vectors and Color4. Vector components are written in invariant culture and separated by ';'.
 * Colors go through a packed integer.
 */
using System;
using System.Globalization;
using SharpDX;
using FlareTic.Runtime.Reflection;
using FlareTic.API;

namespace FlareTic.Runtime.Serialization.String
{
    ///  Native serializers from type T to string
    public static class NativeSerializers
    {
        public static StringSerializer<string> StringToString(){
            return new StringSerializer<string>(s => s, s => s);
        }

        public static StringSerializer<byte> ByteToString()
        {
            // Byte, short and int parse and format with the current culture, unlike float. Parse
            // throws on text out of range, for example "300" as a byte, and on empty text.
            return new StringSerializer<byte>(b => b.ToString(), s => byte.Parse(s));
        }


        public static StringSerializer<short> ShortToString()
        {
            return new StringSerializer<short>(i => i.ToString(), s => short.Parse(s));
        }

        public static StringSerializer<int> IntToString()
        {
            return new StringSerializer<int>(i => i.ToString(), s => int.Parse(s));
        }

        public static StringSerializer<float> FloatToString()
        {
            // The invariant culture keeps '.' as the decimal mark, so 0.5f becomes "0.5" in any
            // locale.
            return new StringSerializer<float>(f => f.ToString(CultureInfo.InvariantCulture), s => float.Parse(s, CultureInfo.InvariantCulture));
        }

        public static StringSerializer<bool> BoolToString(){
            return new StringSerializer<bool>(
                b => b ? "1" : "0",
                s => {
                    // Any positive integer reads as true, so "2" gives true while "0" and "-1"
                    // give false. Text such as "true" makes int.Parse throw.
                    return int.Parse(s) > 0;
                }
            );
        }
    }


    public static class VectorSerializers
    {
        /// <summary>
        /// Every vector component goes through these two helpers, so text always uses '.' decimals
        /// and cannot clash with the ';' separator.
        /// </summary>
        static float ParseInvariant(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static string ToInvariant(float f)
        {
            return f.ToString(CultureInfo.InvariantCulture);
        }

        public static StringSerializer<Vector2> Vector2ToString()
        {
            Func<string, Vector2> toV2 = s => {
                var split = s.Split(";".ToCharArray());
                // The modulo wraps indices when components are missing: "3" splits into one
                // element, so Y also reads split[0] and the result is (3, 3). Extra components are
                // ignored, and empty text throws.
                return new Vector2(ParseInvariant(split[0]), ParseInvariant(split[1 % split.Length]));
            };
                
            return new StringSerializer<Vector2>(v => ToInvariant(v.X) + ";" + ToInvariant(v.Y), toV2);
        }

        public static StringSerializer<Vector3> Vector3ToString()
        {
            Func<string, Vector3> toV3 = s => {
                var split = s.Split(";".ToCharArray());
                // Same wrapping: "1;2" gives (1, 2, 1) because 2 % 2 selects split[0].
                return new Vector3(ParseInvariant(split[0]), ParseInvariant(split[1 % split.Length]), ParseInvariant(split[2 % split.Length]));
            };

            return new StringSerializer<Vector3>(v => ToInvariant(v.X) + ";" + ToInvariant(v.Y) + ";" + ToInvariant(v.Z), toV3);
        }

        public static StringSerializer<Vector4> Vector4ToString()
        {
            Func<string, Vector4> toV4 = s => {
                var split = s.Split(";".ToCharArray());
                // "1;2" gives (1, 2, 1, 2) because indices 2 and 3 wrap to 0 and 1.
                return new Vector4(ParseInvariant(split[0]), ParseInvariant(split[1 % split.Length]), ParseInvariant(split[2 % split.Length]), ParseInvariant(split[3 % split.Length]));
            };

            return new StringSerializer<Vector4>(v => ToInvariant(v.X) + ";" + ToInvariant(v.Y) + ";" + ToInvariant(v.Z) + ";" + ToInvariant(v.W), toV4);
        }

        public static StringSerializer<Color4> Color4ToString()
        {
            Func<string, Color4> toCol4 = value => {
                int val;
                // Text that is not an integer gives white instead of throwing.
                if(int.TryParse(value, out val)){
                    return new SharpDX.Color4(val);
                }else{
                    return (Color4)Color.White;
                }
            };

            // Written as the packed integer from ToRgba, which the integer constructor above
            // unpacks when reading back.
            return new StringSerializer<Color4>(col => col.ToRgba().ToString(), toCol4);
        }
    }
}
