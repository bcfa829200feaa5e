// Stand-in for NGUI's ByteReader: reads UTF-8 text (a leading byte-order mark skipped) line by line, or as CSV records:
// cells split on commas, quoted cells may hold commas, doubled quotes and line breaks. ReadCSV returns null at the end.
using System.Text;

public class ByteReader
{
	byte[] mBuffer;
	int mOffset = 0;

	// ReadCSV hands back this one list each time, refilled, as NGUI's does.
	static BetterList<string> mTemp = new BetterList<string>();

	public ByteReader(byte[] bytes)
	{
		mBuffer = bytes;
		if (mBuffer != null && mBuffer.Length >= 3 && mBuffer[0] == 0xEF && mBuffer[1] == 0xBB && mBuffer[2] == 0xBF) mOffset = 3;
	}

	/// <summary>Whether unread data is left.</summary>
	public bool canRead
	{
		get { return mBuffer != null && mOffset < mBuffer.Length; }
	}

	/// <summary>The next non-empty line without its line break; null at the end.</summary>
	public string ReadLine()
	{
		while (canRead)
		{
			string line = ReadRawLine();
			if (line.Length > 0) return line;
		}
		return null;
	}

	// The next line, empty ones included, without its "\n" or "\r\n".
	string ReadRawLine()
	{
		int start = mOffset;
		int end = start;
		while (end < mBuffer.Length && mBuffer[end] != (byte)'\n') ++end;
		mOffset = (end < mBuffer.Length) ? end + 1 : end;
		int length = end - start;
		if (length > 0 && mBuffer[start + length - 1] == (byte)'\r') --length;
		return Encoding.UTF8.GetString(mBuffer, start, length);
	}

	/// <summary>The cells of the next CSV record; null at the end of the data. The list is shared and refilled by the next call.</summary>
	public BetterList<string> ReadCSV()
	{
		mTemp.Clear();
		string line = ReadLine();
		if (line == null) return null;

		StringBuilder cell = new StringBuilder();
		bool inQuotes = false;
		for (;;)
		{
			for (int i = 0; i < line.Length; ++i)
			{
				char ch = line[i];
				if (inQuotes)
				{
					if (ch == '"')
					{
						if (i + 1 < line.Length && line[i + 1] == '"')
						{
							cell.Append('"');
							++i;
						}
						else inQuotes = false;
					}
					else cell.Append(ch);
				}
				else if (ch == '"') inQuotes = true;
				else if (ch == ',')
				{
					mTemp.Add(cell.ToString());
					cell.Length = 0;
				}
				else cell.Append(ch);
			}

			// A quoted cell that is still open goes on over the line break.
			if (!inQuotes || !canRead) break;
			cell.Append('\n');
			line = ReadRawLine();
		}
		mTemp.Add(cell.ToString());
		return mTemp;
	}
}
