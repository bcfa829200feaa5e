// Stand-in for NGUI's BetterList<T>: a growable list whose public `buffer` array the indexer reads and writes directly,
// so a slot past `size` (still inside the buffer) can be set and read, as the game's callers do. Clear only resets size.

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	/// <summary>Puts item after the last one; a full buffer is replaced by one twice as long plus eight slots.</summary>
	public void Add(T item)
	{
		int room = (buffer == null) ? 0 : buffer.Length;
		if (size == room) System.Array.Resize(ref buffer, room * 2 + 8);
		buffer[size] = item;
		size += 1;
	}

	public void Clear()
	{
		size = 0;
	}

	/// <summary>The first size items, in a new array.</summary>
	public T[] ToArray()
	{
		T[] items = new T[size];
		for (int n = 0; n < size; n++) items[n] = buffer[n];
		return items;
	}
}
