/*
 * Creates objects by reflection through Activator, from either a Type or a type name.
 */
using System;
using System.Reflection;

namespace Utils
{
	public static class ReflectionUtil
	{
		public static object CreateInstance(Type type)
		{
			return Activator.CreateInstance(type);
		}
		
		public static object CreateInstance(string typeName)
		{
			// Only the assembly containing this code is searched, and the name must be
			// namespace-qualified.
			Type reflectedType = Assembly.GetExecutingAssembly().GetType(typeName);
			return Activator.CreateInstance(reflectedType);
		}
		
		public static object CreateInstance(string typeName, params object[] args)
		{
			Type reflectedType = Assembly.GetExecutingAssembly().GetType(typeName);
			return Activator.CreateInstance(reflectedType, args);
		}
	}
}
