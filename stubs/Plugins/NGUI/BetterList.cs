// Stand-in for NGUI's BetterList<T>: a growable list with the members the scripts use.
using System.Collections.Generic;

public partial class BetterList<T>
{
	public delegate int CompareFunc(T left, T right);

	public T[] buffer = new T[0];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		buffer[size++] = item;
	}

	public bool Remove(T item)
	{
		int index = IndexOf(item);
		if (index < 0) return false;
		RemoveAt(index);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		--size;
		for (int i = index; i < size; ++i) buffer[i] = buffer[i + 1];
		buffer[size] = default(T);
	}

	public int IndexOf(T item)
	{
		for (int i = 0; i < size; ++i) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Contains(T item) { return IndexOf(item) >= 0; }

	/// <summary>
	/// Clear drops the array here, while NGUI's BetterList.Clear only sets size to zero and keeps
	/// the buffer for reuse.
	/// </summary>
	public void Clear() { buffer = new T[0]; size = 0; }

	public T[] ToArray()
	{
		T[] result = new T[size];
		System.Array.Copy(buffer, result, size);
		return result;
	}

	public void Sort(CompareFunc comparer)
	{
		// stable insertion sort, as NGUI keeps equal items in their order
		for (int i = 1; i < size; ++i)
		{
			T item = buffer[i];
			int j = i - 1;
			while (j >= 0 && comparer(buffer[j], item) > 0) { buffer[j + 1] = buffer[j]; --j; }
			buffer[j + 1] = item;
		}
	}
}
