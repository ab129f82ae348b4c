/// <summary>
/// Holds pay-table and win records as plain data with getters. Pays pairs a pay amount and bonus
/// name with a symbol match and an index into the line definitions; that index is the only value
/// settable after construction and stays 0 unless given. ScatterPay describes a scatter win by
/// symbol, minimum and maximum counts, required last-reel symbol, pay and bonus name. ScatterPayWin
/// records one hit with its count, last-symbol result, line bet and reel positions, and LinePayWin
/// ties a line index and bet to a Pays. Arrays are stored as passed.
/// </summary>
public class Pays
{
	public Pays(int amt, string bonus, ESymbols[] vals, int lineDefIndex)
	{
		pay = amt;
		this.bonus = bonus;
		match = vals;
		this.lineDefIndex = lineDefIndex;
	}
	
	public Pays(int amt, string bonus, ESymbols[] vals)
	{
		pay = amt;
		this.bonus = bonus;
		match = vals;
	}
	
	public Pays(int amt, ESymbols[] vals)
	{
		pay = amt;
		match = vals;
		bonus = string.Empty;
	}
	
	public int	 		Pay { get {return pay;}}
	public string 		Bonus { get {return bonus;}}
	public ESymbols[] 	Match { get {return match;}}
	public int	 		LineDefIndex { get {return lineDefIndex;} set {lineDefIndex=value;}}
	
	private int	 		pay;
	private string 		bonus;
	private ESymbols[] 	match;
	private int	 		lineDefIndex;
}


public class ScatterPay
{
	public ScatterPay(ESymbols scatterSymbol, ESymbols requiredLastSymbol, int minToMatch, int maxToMatch, int pay, string bonusName)
	{
		matchedSymbol = scatterSymbol;
		minMatchLen = minToMatch;
		maxMatchLen = maxToMatch;
		this.pay = pay;
		this.bonusName = bonusName;
		requiredLastReelSymbol = requiredLastSymbol;
	}	
	
	public ESymbols MatchedSymbol { get {return matchedSymbol;}}
	public ESymbols RequiredLastSymbol { get {return requiredLastReelSymbol;}}
	public int 	MinMatchLen { get {return minMatchLen;}}
	public int 	MaxMatchLen { get {return maxMatchLen;}}
	public int Pay { get {return pay;}}
	public string BonusName { get {return bonusName;}}
	
	private ESymbols				matchedSymbol;
	private ESymbols				requiredLastReelSymbol;
	private int 					minMatchLen;
	private int						maxMatchLen;
	private int 					pay;
	private string					bonusName;
}


public class ScatterPayWin
{
	public ScatterPayWin(ScatterPay sp, int numMatched, bool lastSymbolMatched, long lineBet, int[] stripIndices, int[] stripOffsets)
	{
		scatterPay = sp;
		numSymbolsMatched = numMatched;
		requiredLastSymbolMatched = lastSymbolMatched;
		this.stripIndices = stripIndices;
		this.stripOffsets = stripOffsets;
		this.lineBet = lineBet;
	}
	
	public ScatterPay ScatterPay { get {return scatterPay;}}
	public bool RequiredLastSymbolMatched {get {return requiredLastSymbolMatched;}}
	public int NumSymbolsMatched { get {return numSymbolsMatched;}}
	public int[] StripIndices { get {return stripIndices;}}
	public int[] StripOffsets { get {return stripOffsets;}}
	public long LineBet { get {return lineBet;}}
	
	private ScatterPay		scatterPay;
	private int 			numSymbolsMatched;
	private bool 			requiredLastSymbolMatched;
	private long 			lineBet;
	private int[]			stripIndices;
	private int[]			stripOffsets;
}



public class LinePayWin
{

	public LinePayWin(int lineIndex, long lineBet, Pays pay)
	{
		this.lineIndex = lineIndex;
		this.lineBet = lineBet;
		this.pay = pay;
	}
	
	public Pays Pay { get {return pay;} }
	public int LineIndex { get {return lineIndex;} }
	public long LineBet { get {return lineBet;} }
	
	private int lineIndex;
	private long lineBet;
	private Pays pay;
}
