/*
 * Extension method that picks a random array element. A null or empty array gives the type's
 * default value instead of an error.
 */
using UnityEngine;


public static class ArrayUtils
{
	/// <summary>
	/// Выбирает случайный элемент массива.
	/// </summary>
	/// <returns>Случайный элемент массива</returns>
	/// <param name="items">Массив</param>
	/// <typeparam name="T">Тип элеметов массива</typeparam>
	public static T RandomItem<T>(this T[] items)
	{
		if (items != null && items.Length > 0)
		{
			// Random.Range with int bounds leaves out the upper bound, so every index from 0 to
			// Length-1 can be picked.
			return items[Random.Range(0, items.Length)];
		}
		return default(T);
	}
}
