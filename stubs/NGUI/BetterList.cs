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

	/// <summary>
	/// Removes the last item equal to the given one. Searching from the end means that
	/// Remove(list[list.size - 1]) always takes off the last entry, even when an equal
	/// value sits earlier (Gradient_UI_Texture relies on it).
	/// </summary>
	public bool Remove(T item)
	{
		var eq = System.Collections.Generic.EqualityComparer<T>.Default;
		for (int i = size - 1; i >= 0; i--)
		{
			if (eq.Equals(buffer[i], item))
			{
				size--;
				System.Array.Copy(buffer, i + 1, buffer, i, size - i);
				buffer[size] = default(T);
				return true;
			}
		}
		return false;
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
