/*
 * Static helpers: the current UTC Unix time in milliseconds, a byte as an int from 0 to 255, and a
 * delegate shown as its type and method name, or "null".
 */
using System;

namespace GarvaFen
{
    public static class ALCommon
    {
        public static long getNowTimeMill( )
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds( );
        }

        public static int byte2int( byte _b )
        {
            return _b & 0xFF;
        }

        public static string ToReadableString( Delegate _delegate )
        {
            if( null == _delegate )
            {
                return "null";
            }
            return _delegate.Method.ReflectedType.FullName + "." + _delegate.Method.Name;
        }
    }
}
