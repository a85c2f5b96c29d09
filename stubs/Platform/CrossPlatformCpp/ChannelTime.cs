// Stand-in for the platform's channel clock: the time of the channel being played, which is the
// system clock here.
using System;

namespace CrossPlatformCpp
{
	public static class ChannelTime
	{
		public static DateTime UtcNow()
		{
			return DateTime.UtcNow;
		}
	}
}
