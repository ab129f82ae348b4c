/*
 * Two tree node types index line definitions, each a list of ints, by their leading values. With
 * CTreeClass2 a caller adds children by key through AddChild, and each child keeps the prefix of
 * values it stands for. BuildLineDefIndexList then collects which lines start with that prefix,
 * and FindChild walks back down by key. CTreeClass instead records the lines whose value at its
 * offset is already a child key.
 */
using System.Collections.Generic;
public class CTreeClass
{
	private CTreeClass()
	{
		
	}
	
	public CTreeClass( int index )
	{
		intTCDict = new Dictionary<int, CTreeClass>();
		lineDefIndexList = new List<int>();
		offset = 0;
	}
	
	public Dictionary<int, CTreeClass>	IntTCDict { get {return intTCDict;}}
	
	public void	AddLines( List<List<int>> lineDefList )
	{
		for (int i=0; i<lineDefList.Count; i++)
		{
			// Every line needs at least offset+1 entries; offset is 0 after the public
			// constructor.
			int n = lineDefList[i][ offset ];
			if (intTCDict.ContainsKey( n ))
			{
				lineDefIndexList.Add( i );
			}
		}
	}
	
	
	private int							offset;
	private Dictionary<int, CTreeClass>	intTCDict;
	private List<int>					lineDefIndexList;
}


public class CTreeClass2
{
	public CTreeClass2()
	{
		Init();
		offset = -1;
	}
	
	public CTreeClass2( int index )
	{
		Init();
		offset = 0;
	}
		
	private void Init()
	{
		intTCDict = new Dictionary<int, CTreeClass2>();
		lineDefIndexList = new List<int>();
		lineTreeList = new List<int>();
	}
	
	/// <summary>
	/// Returns null when key already has a child, leaving that child untouched. The prefix is
	/// copied, so the caller may reuse its list.
	/// </summary>
	public CTreeClass2 AddChild( int key, List<int> _lineTreeList )
	{
		if (!intTCDict.ContainsKey(key))
		{
			CTreeClass2 newNode = new CTreeClass2();
			intTCDict[key] = newNode;
			newNode.lineTreeList = new List<int>( _lineTreeList );

			return newNode;
		}
		
		return null;
	}		

	/// <summary>
	/// Appends the indices of lines whose first values equal lineTreeList. For prefix {2, 0} and
	/// lines {2,0,1}, {2,1,1}, {2,0,2}, indices 0 and 2 are added; an empty prefix matches every
	/// line.
	/// </summary>
	public void	BuildLineDefIndexList( List<List<int>> lineDefList )
	{	
		for (int i=0; i<lineDefList.Count; i++)
        {
            bool addLine = true;
            for (int j=0; j<lineTreeList.Count; j++)
            {
                if (lineDefList[i][j] != lineTreeList[j])
                {
                    addLine = false;
                    break;
                }
            }
            if (addLine)
            {
                lineDefIndexList.Add(i);
            }
        }
	}
	
	public CTreeClass2 FindChild( int key )
	{
		if (intTCDict.ContainsKey( key ))
		{
			return intTCDict[key];
		}
		return null;
	}
	
	public void DumpNode()
	{
		var s = string.Empty;
        for (int i=0; i<lineTreeList.Count; i++)
        {
            s += lineTreeList[i];
            if (i+1 < lineTreeList.Count)
            {
                s += ", ";
            }
        }
        s += " lineCount = " + lineDefIndexList.Count;
	}
	
	public Dictionary<int, CTreeClass2> IntTCDict { get {return intTCDict;}}
	public List<int> LineDefIndexList { get {return lineDefIndexList;}}
	
	public void AddLines( List<int> _lineDefIndexList )
	{
		lineDefIndexList = new List<int>(_lineDefIndexList);
	}
	
	private int								offset;
	private Dictionary<int, CTreeClass2>	intTCDict;
	private List<int>						lineTreeList;	
	private List<int>						lineDefIndexList;
}
