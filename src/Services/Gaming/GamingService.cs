/*
 * Lazily creates one GooglePlayGame on first access and returns it as the gaming service.
 */
using Services.Gaming.Impl;

namespace Services.Gaming
{
	public static class GamingService
	{
		private static IGamingService instance = null;
		public static IGamingService Instance
		{
			get
			{
				if (instance == null) instance = new GooglePlayGame();
				return instance;
			}
		}
	}
}
