/*
 * Caches the OS major version, parsed from the first run of digits in SystemInfo.operatingSystem.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace Utils
{
	public static class SystemUtil
	{
		private static int osMajorVersion = -1;
		public static int OsMajorVersion
		{
			get
			{
				if (osMajorVersion == -1)
				{
					var regex = new Regex(@"\d+");
					var match = regex.Match(SystemInfo.operatingSystem);
					// With no digits the value stays -1 and is parsed again on every access.
					if (match.Success)
					{
						osMajorVersion = int.Parse(match.Value);
					}
				}
				return osMajorVersion;
			}
		}
	}
}
