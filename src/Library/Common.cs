/*
 * Static helpers for lists and dictionaries: log each entry to the Unity console, copy an array
 * into a new list, move one element to another index in a new list, or swap two elements in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Library
{
	public static class Common 
	{
		//Debug
		public static void PrintList(IList list)
		{
			for (int i = 0; i < list.Count; i++) 
			{
				Debug.Log(i+" : "+list[i]);
			}
		}
		
		//Array to List
		public static List<T> ToList<T>(T[] t_array)
		{
			List<T> tList = new List<T>();
			foreach(T t in t_array){
				tList.Add(t);
			}
			return tList;
		}
		
		//Move or Swap List Index
		public static List<T> MoveTo<T>(List<T> list, int indexA, int indexB)
		{
			// Equal indexes return the same list object, not a copy.
			if(indexA == indexB)
			{
				return list;
			}
			List<T> newList = new List<T>();

			T objA = list[indexA];
		
			// Moving forward adds objA right after the element at indexB, e.g. [a,b,c,d] moving 1
			// to 3 gives [a,c,d,b].
			if(indexA < indexB)
			{
				for(int i=0;i<list.Count;i++)
				{
					if(i == indexA)
					{
						continue;
					}
					newList.Add(list[i]);
					if(i == indexB)
					{
						newList.Add(objA);

					}
				}
			}
			else
			{
				// Moving backward adds objA just before the element at indexB, e.g. [a,b,c,d]
				// moving 3 to 1 gives [a,d,b,c].
				for(int i=0;i<list.Count;i++)
				{
					if(i == indexB)
					{
						newList.Add(objA);
					}		
					if(i == indexA)
					{
						continue;
					}
					newList.Add(list[i]);

				}
			}
			return newList;
		}
		/// <summary>
		/// Changes the list in place and returns that same list.
		/// </summary>
		public static List<T> Swap<T>(this List<T> list, int indexA, int indexB)
		{
			T tmp = list[indexA];
			list[indexA] = list[indexB];
			list[indexB] = tmp;
			return list;
		}
		
		public static void PrintDict<T1,T2>(Dictionary<T1,T2> dict)
		{
			foreach(KeyValuePair<T1,T2> kv in dict){
				Debug.Log(kv.Key + " : "+ kv.Value);
			}
		}
	}
}
