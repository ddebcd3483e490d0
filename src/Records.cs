using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Record
{
	public string userName;
	public float score;

	public Record(string _userName, float _score)
	{
		userName = _userName;
		score = _score;
	}
}

/// <summary>
/// The best scores, highest first, kept in a file under Application.persistentDataPath: one row a
/// line, the score, a tab and the name.
/// </summary>
public static class Records
{
	public const int maxCount = 10;
	public static List<Record> items = new List<Record>(maxCount);
	static string[] fields;

	static string path
	{
		get { return Path.Combine(Application.persistentDataPath, "records.txt"); }
	}

	public static void LoadRecords()
	{
		items.Clear();
		if (!File.Exists(path)) return;
		foreach (string line in File.ReadAllLines(path))
		{
			fields = line.Split(new char[] { '\t' }, 2);
			if (fields.Length == 2 && items.Count < maxCount)
				items.Add(new Record(fields[1], float.Parse(fields[0], CultureInfo.InvariantCulture)));
		}
	}

	public static void SaveRecords()
	{
		List<string> lines = new List<string>(items.Count);
		for (int i = 0; i < items.Count; i++)
			lines.Add(items[i].score.ToString(CultureInfo.InvariantCulture) + "\t" + items[i].userName);
		File.WriteAllLines(path, lines);
	}

	/// <summary>
	/// The row the score would take, below equal scores, or -1 when the table is full and the score
	/// beats none of it.
	/// </summary>
	public static int IsNewRecord(float score)
	{
		for (int i = 0; i < items.Count; i++)
			if (score > items[i].score) return i;
		return items.Count < maxCount ? items.Count : -1;
	}

	public static void SetRecord(int row, string name, float score)
	{
		items.Insert(row, new Record(name, score));
		if (items.Count > maxCount) items.RemoveAt(maxCount);
	}
}
