/*
 * Hands out items in shuffled rounds: Next walks the shuffled list and reshuffles it each time the
 * cursor wraps back to the start.
 */
using System;
using System.Collections.Generic;

namespace Utils
{
	public class RandomSequence<T>
	{
		public RandomSequence(IEnumerable<T> source)
		{
			// The source is copied, so later changes to it do not affect the sequence; a null
			// source gives an empty one.
			list = source == null ? new List<T>() : new List<T>(source);
			CollectionUtil.Shuffle(list);
		}
		
		public RandomSequence()
		{
			list = new List<T>();
		}
		
		public void Add(T item)
		{
			list.Add(item);
			CollectionUtil.Shuffle(list);
		}
		
		public T Next
		{
			get
			{
				if (list.Count == 0)
				{
					throw new IndexOutOfRangeException("No items in sequence.");
				}
				if (list.Count == 1)
				{
					return list[0];
				}
				var item = list[cursor];
				if (++cursor == list.Count)
				{
					cursor = 0;
					CollectionUtil.Shuffle(list);
				}
				
				return item;
			}
		}
		
		private int cursor;
		private IList<T> list;
	}
}
