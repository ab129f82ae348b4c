using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The evaluated window of one spin: the symbol each reel shows at its indices -1, 0 and 1 around
/// the centre (stored at index + 1), and the line and scatter wins found in it.
/// </summary>
public class ReelEvaluator
{
	private ESymbols[][] window;

	public ReelEvaluator(ESymbols[][] window)
	{
		this.window = window;
	}

	public ESymbols GetSymbol(int reel, int idx)
	{
		return window[reel][idx + 1];
	}

	/// <summary>
	/// Where sym shows: Key = reel, Value = the negated reel index (1 above the centre, -1 below).
	/// </summary>
	public List<KeyValuePair<int, int>> GetSymbols(ESymbols sym)
	{
		List<KeyValuePair<int, int>> found = new List<KeyValuePair<int, int>>();
		for (int reel = 0; reel < window.Length; reel++)
		{
			for (int row = 0; row < window[reel].Length; row++)
			{
				if (window[reel][row] == sym)
				{
					found.Add(new KeyValuePair<int, int>(reel, 1 - row));
				}
			}
		}
		return found;
	}

	/// <summary>
	/// The best pay matched on each of the first numLines lines (a line lists one reel index per
	/// reel). A pattern matches when every entry is eMatchAny, the symbol itself or a wild.
	/// </summary>
	public LinePayWin[] EvaluateLines(int[][] lines, int numLines, List<Pays> pays, long lineBet)
	{
		List<LinePayWin> wins = new List<LinePayWin>();
		for (int l = 0; l < numLines; l++)
		{
			Pays best = null;
			foreach (Pays p in pays)
			{
				if (Matches(lines[l], p.Match) && (best == null || p.Pay > best.Pay))
				{
					best = p;
				}
			}
			if (best != null)
			{
				wins.Add(new LinePayWin(l, lineBet, best));
			}
		}
		return wins.ToArray();
	}

	private bool Matches(int[] line, ESymbols[] match)
	{
		for (int reel = 0; reel < match.Length; reel++)
		{
			ESymbols sym = GetSymbol(reel, line[reel]);
			if (match[reel] != ESymbols.eMatchAny && sym != match[reel] && sym != ESymbols.eSymWild)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A scatter pays when at least MinMatchLen of its symbol show anywhere in the window (and, unless
	/// RequiredLastSymbol is eInvalid, that symbol shows on the last reel). The win lists the reels
	/// and reel indices of the symbols found.
	/// </summary>
	public ScatterPayWin[] EvaluateScatters(List<ScatterPay> scatters, long bet)
	{
		List<ScatterPayWin> wins = new List<ScatterPayWin>();
		foreach (ScatterPay sp in scatters)
		{
			List<KeyValuePair<int, int>> found = GetSymbols(sp.MatchedSymbol);
			bool lastMatched = GetSymbols(sp.RequiredLastSymbol).Exists(kv => kv.Key == window.Length - 1);
			if (found.Count >= sp.MinMatchLen && (lastMatched || sp.RequiredLastSymbol == ESymbols.eInvalid))
			{
				int[] reels = new int[found.Count];
				int[] indices = new int[found.Count];
				for (int i = 0; i < found.Count; i++)
				{
					reels[i] = found[i].Key;
					indices[i] = -found[i].Value;
				}
				wins.Add(new ScatterPayWin(sp, Mathf.Min(found.Count, sp.MaxMatchLen), lastMatched, bet, reels, indices));
			}
		}
		return wins.ToArray();
	}
}
