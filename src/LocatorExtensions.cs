/*
 * Wraps Splat service lookup so a null result throws instead of being returned.
 */
using System;
using Splat;

internal static class LocatorExtensions
{
	public static T GetRequiredService<T>(this IReadonlyDependencyResolver resolver)
	{
		return resolver.GetService<T>() ?? throw new Exception("Failed to resolve service " + typeof(T).FullName + ".");
	}
}
