// Stand-in for NGUI's ByteReader: UTF-8 text (a leading byte-order mark dropped) read line by line, or as CSV records:
// cells split on commas; a quoted cell may hold commas, line breaks and "" for a quote. ReadCSV returns null at the end.
using System.Text;

public class ByteReader
{
	string text;
	int pos = 0;

	public ByteReader(byte[] bytes)
	{
		text = (bytes == null) ? string.Empty : Encoding.UTF8.GetString(bytes);
		if (text.Length > 0 && text[0] == '\uFEFF') pos = 1;
	}

	/// <summary>The next line that is not empty, without its "\n" or "\r\n"; null when the text is used up.</summary>
	public string ReadLine()
	{
		while (pos < text.Length)
		{
			int stop = text.IndexOf('\n', pos);
			if (stop < 0) stop = text.Length;
			string line = text.Substring(pos, stop - pos);
			pos = stop + 1;
			if (line.EndsWith("\r")) line = line.Substring(0, line.Length - 1);
			if (line.Length > 0) return line;
		}
		return null;
	}

	/// <summary>The cells of the next record (empty lines between records are passed over); null when the text is used up.</summary>
	public BetterList<string> ReadCSV()
	{
		while (pos < text.Length && (text[pos] == '\n' || text[pos] == '\r')) pos++;
		if (pos >= text.Length) return null;

		BetterList<string> cells = new BetterList<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		while (pos < text.Length)
		{
			char c = text[pos++];
			bool lineEnd = c == '\n' || (c == '\r' && pos < text.Length && text[pos] == '\n');
			if (lineEnd)
			{
				if (c == '\r') pos++;
				if (!quoted) break;
				cell.Append('\n');
			}
			else if (c == '"')
			{
				// Inside quotes a doubled quote stands for one; any other quote opens or closes the quoted part.
				if (quoted && pos < text.Length && text[pos] == '"')
				{
					cell.Append('"');
					pos++;
				}
				else quoted = !quoted;
			}
			else if (c == ',' && !quoted)
			{
				cells.Add(cell.ToString());
				cell.Length = 0;
			}
			else cell.Append(c);
		}
		cells.Add(cell.ToString());
		return cells;
	}
}
