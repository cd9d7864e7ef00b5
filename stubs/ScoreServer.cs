// Stands in for the game's online score server. Each score id holds the latest score and name of each device. The
// rows are kept in the file that the environment variable SCORESERVER names, one "id<TAB>device<TAB>name<TAB>score"
// a line, so that runs on other prefs files post to one table; when it is unset, in memory for the run. The pages
// answer in the forms the main menu reads:
//   post_score.php?n=NAME&s=SCORE&d=DEVICE&sid=ID&u=0  keeps the row, answers _player_name_NAME (the name kept)
//   read_score.php?score_id=ID&from=F&count=C          _score_begin_name?score?name?score..._score_end_, best first
//   get_pos.php?score_id=ID&score=S                    the 0-based rank of S: how many rows score higher
//   get_count.php?score_id=ID                          how many rows the id holds
// Values come as the client sends them, not escaped. Any other page, or a missing value, fails the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class ScoreServer
{
	class Row { public string device, name; public int score; }

	readonly Dictionary<int, List<Row>> m_tables = new Dictionary<int, List<Row>>();
	readonly string m_path = Environment.GetEnvironmentVariable("SCORESERVER");

	public ScoreServer()
	{
		if (!string.IsNullOrEmpty(m_path) && File.Exists(m_path))
			foreach (string[] f in File.ReadAllLines(m_path).Select(line => line.Split('\t')))
				Table(f[0]).Add(new Row { device = f[1], name = f[2], score = int.Parse(f[3]) });
	}

	// The stand-in network's handler: gets the whole URL, returns the body.
	public string Answer(string url)
	{
		int q = url.IndexOf('?');
		string path = q < 0 ? url : url.Substring(0, q);
		Dictionary<string, string> p = new Dictionary<string, string>();
		if (q >= 0)
			foreach (string pair in url.Substring(q + 1).Split('&')) {
				int e = pair.IndexOf('=');
				if (e > 0) p[pair.Substring(0, e)] = pair.Substring(e + 1);
			}
		switch (path.Substring(path.LastIndexOf('/') + 1)) {
		case "post_score.php":
			List<Row> table = Table(Value(p, "sid"));
			string device = Value(p, "d");
			Row row = table.FirstOrDefault(r => r.device == device);
			if (row == null) table.Add(row = new Row { device = device });
			row.name = Value(p, "n");
			row.score = int.Parse(Value(p, "s"));
			if (!string.IsNullOrEmpty(m_path))
				File.WriteAllLines(m_path, m_tables.SelectMany(t => t.Value.Select(r => t.Key + "\t" + r.device + "\t" + r.name + "\t" + r.score)));
			return "_player_name_" + row.name;
		case "read_score.php":
			// Best first; equal scores in the order they were first posted.
			IEnumerable<Row> rows = Table(Value(p, "score_id")).OrderByDescending(r => r.score).Skip(int.Parse(Value(p, "from"))).Take(int.Parse(Value(p, "count")));
			return "_score_begin_" + string.Join("?", rows.Select(r => r.name + "?" + r.score)) + "_score_end_";
		case "get_pos.php":
			int score = int.Parse(Value(p, "score"));
			return Table(Value(p, "score_id")).Count(r => r.score > score).ToString();
		case "get_count.php":
			return Table(Value(p, "score_id")).Count.ToString();
		}
		throw new Exception("404 Not Found");
	}

	static string Value(Dictionary<string, string> p, string key)
	{
		string v;
		if (!p.TryGetValue(key, out v)) throw new Exception("400 Bad Request: no " + key);
		return v;
	}

	List<Row> Table(string id)
	{
		int key = int.Parse(id);
		List<Row> table;
		if (!m_tables.TryGetValue(key, out table))
			m_tables[key] = table = new List<Row>();
		return table;
	}
}
