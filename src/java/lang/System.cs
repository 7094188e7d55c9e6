/*
 * Gives Java-style milliseconds since the Unix epoch in UTC.
 */
using System;

namespace java.lang
{
		class System
		{


				public static long currentTimeMillis ()
				{

			  return (long)( DateTime.UtcNow - new DateTime( 1970, 1, 1 ) ).TotalMilliseconds;
				}
		}
}
