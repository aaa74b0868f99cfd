/*
 * Lends and takes back List<T> instances through one static ObjectPool per element type. Clear is
 * passed as the pool's second action and null as its first.
 */
using System;
using System.Collections.Generic;

public static class ListPool<T>
{
	// Object pool to avoid allocations.
	private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, Clear);
	
	static void Clear(List<T> l)
	{		
		l.Clear();
	}

	public static List<T> Get()
	{
		return s_ListPool.Get();
	}

	public static void Release(List<T> toRelease)
	{
		s_ListPool.Release(toRelease);
	}
}
