/*
 * Holds a pair of integers with value equality, so two instances match when both w and h match and
 * equal pairs hash alike for use as dictionary or set keys.
 */
using System;

namespace GrowLogicalCore
{
    public class Coordinates
    {
        public Int32 w;
        public Int32 h;
        
        public Coordinates()
        {
            w = 0;
            h = 0;
        }
        
        public Coordinates(Int32 newW, Int32 newH)
        {
            w = newW;
            h = newH;
        }
        
        public override bool Equals(Object obj)
        {
            Coordinates coordinates = obj as Coordinates;
            // Casting to Object makes this a reference null check instead of a call to the
            // overloaded == operator, which would recurse back into Equals.
            if ((Object) coordinates == null)
                return false;
            return ((w == coordinates.w) && (h == coordinates.h));
        }
        
        public override int GetHashCode()
        {
            // For example, (1, 2) gives 397 ^ 2 = 399; in the default unchecked context, a large w
            // wraps around rather than throwing.
            return (w * 397) ^ h;
        }
        
        public static bool operator ==(Coordinates coordinates1, Coordinates coordinates2)
        {
            // A null left side equals only a null right side; a null right side with a non-null
            // left fails inside Equals through the as cast.
            if ((Object) coordinates1 == null)
                return (Object) coordinates2 == null;
            return coordinates1.Equals(coordinates2);
        }
        
        public static bool operator !=(Coordinates coordinates1, Coordinates coordinates2)
        {
            if ((Object) coordinates1 == null)
                return (Object) coordinates2 != null;
            return !coordinates1.Equals(coordinates2);
        }
    }
}
