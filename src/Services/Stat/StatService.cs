/*
 * Lazily creates one Flurry Android statistics backend on first access to Instance and returns
 * that same object afterward.
 */
using Services.Stat.Impl;

namespace Services.Stat {
    public static class StatService {
        private static IStatService instance = null;
        public static IStatService Instance {
        	get {
        		if (instance == null)
        		{
                    instance = new Impl.FlurryAndroid();
        		}
        		
        		return instance;
        	}
        }
    }
}
