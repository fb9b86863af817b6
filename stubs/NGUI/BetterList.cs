// Replacement for the NGUI UI kit's BetterList, written from its callers in src/; not NGUI's code.
// A growable list whose size and items the widgets' fill code reads directly.

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length)
			System.Array.Resize(ref buffer, buffer.Length * 2);
		buffer[size++] = item;
	}

	/// <summary>Removes the item at the index; the ones after it move down.</summary>
	public void RemoveAt(int index)
	{
		size--;
		System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public void Clear()
	{
		System.Array.Clear(buffer, 0, size);
		size = 0;
	}

	public T[] ToArray()
	{
		T[] result = new T[size];
		System.Array.Copy(buffer, result, size);
		return result;
	}
}
