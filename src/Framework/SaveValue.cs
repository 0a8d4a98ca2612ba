using System;

namespace Framework
{
    public abstract class SaveValue
    {
        public static implicit operator SaveValue(int value)
        {
            throw new NotImplementedException();
        }

        public static implicit operator SaveValue(bool value)
        {
            throw new NotImplementedException();
        }

        public static implicit operator SaveValue(string value)
        {
            throw new NotImplementedException();
        }

        public static explicit operator int(SaveValue value)
        {
            throw new NotImplementedException();
        }

        public static explicit operator bool(SaveValue value)
        {
            throw new NotImplementedException();
        }

        public static explicit operator string(SaveValue value)
        {
            throw new NotImplementedException();
        }
    }
}
