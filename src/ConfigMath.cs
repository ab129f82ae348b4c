/*
 * Holds the reel game's math data and hands it out when the scene loads. The data is reel symbol
 * tables with five weights per row, plus many weighted value lists for the wheel, pick, path,
 * golden mask, tornado, swing wild, wizard and glass features. Awake first registers many of these
 * lists under string keys in weightedListDict. It then gives that dictionary to every scene
 * component implementing IMathClient, and gives the base and bonus reel controllers their reel
 * tables along with the same dictionary. Last, it searches the scene for an IWheel and an IPick
 * and calls SetMath on each. All tables are static and shared; only the dictionary belongs to an
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity calls Awake on this component when its object loads, and Awake is the single entry point,
/// since the other methods are private and are reached from it. If a scene held two instances, each
/// would build its own dictionary from the same static tables. Each would then call
/// SetWeightedListDict on every client and SetMath on the wheel and pick it finds, so those objects
/// would be set up twice.
/// </summary>
public class ConfigMath : MonoBehaviour
{
    /// <summary>
    /// Reel controller for the main game; Awake skips it while it is null. When it is set, Awake
    /// overwrites its reelDefsArr with baseSNWDefs and its weightedListDict with this object's
    /// dictionary. Anything placed in those two fields before Awake runs is therefore replaced.
    /// </summary>
    public ReelControlFSM baseGame = null;
    /// <summary>
    /// Reel controller for the bonus game, handled like baseGame but given bonusSNWDefs. Awake
    /// assigns it after baseGame, so if both fields point at the same controller, that controller
    /// ends up holding the bonus tables.
    /// </summary>
    public ReelControlFSM bonusGame = null;
    /// <summary>
    /// A value assigned here beforehand does not last. Awake stores the first IWheel the scene
    /// search finds, or null when there is none, and calls SetMath only when the result is not
    /// null.
    /// </summary>
    public IWheel wheelBonusGame = null;
    /// <summary>
    /// Replaced in Awake the same way as wheelBonusGame: it gets the first IPick component the
    /// scene search finds, or null when there is none.
    /// </summary>
    public IPick pickBonusGame = null;

    /// <summary>
    /// Per-instance map from string key to weighted list. CreateWeightedListDict fills it, and it
    /// is then handed to the IMathClient components, both reel controllers and the IPick. Consumers
    /// see only the keys. Renaming a key here breaks any lookup that still uses the old string,
    /// while renaming the static field behind a key changes nothing for them.
    /// </summary>
    private Dictionary<string, RandomMgr.SWeightedList> weightedListDict = new Dictionary<string, RandomMgr.SWeightedList>();

    #region Math Configuration

    /// <summary>
    /// One row of a reel table: a symbol name with exactly five integer weights. The constructor is
    /// the only code here that fills weights. A row made with default(SSymbolNameWeights) therefore
    /// has a null weights array, and reading weights at an index outside 0 to 4 throws.
    /// </summary>
    public struct SSymbolNameWeights
    {
        /// <summary>
        /// Names repeat freely inside one table, with many KING, QUEEN and GIRL rows each. A row is
        /// therefore identified by its position in the array, not by its name.
        /// </summary>
        public string symName;
        /// <summary>
        /// Weights are stored in argument order, i1 to i5. In every table in this class the fifth
        /// weight is at least 1. The zeros, which occur only in base-game rows, sit in the first
        /// four columns; for example, KING,0,1,0,1,1 has weight in columns two, four and five and
        /// none in one and three.
        /// </summary>
        public int[] weights;
        /// <summary>
        /// The five separate parameters fix the column count for every row. Adding a sixth column
        /// would mean changing this signature and every row literal in all ten reel tables.
        /// </summary>
        public SSymbolNameWeights(string name, int i1, int i2, int i3, int i4, int i5)
        {
            symName = name;
            // A fresh array is built per row, so no two rows share a weights array, and changing
            // one row's weights at run time leaves every other row untouched.
            weights = new int[] { i1, i2, i3, i4, i5 };
        }
    }

    //Beer glass bonus
    public static long[] beerLevelValues = new long[] { 2, 5, 10, 50, 100 };
    /// <summary>
    /// Static, so it is read as ConfigMath.beerGlassMultipliers without an instance. This array and
    /// beerLevelValues above each hold five long values, so any code pairing them by index has to
    /// stay within 0 to 4.
    /// </summary>
    public static long[] beerGlassMultipliers = new long[] { 1, 2, 5, 10, 20 };

    /// <summary>
    /// First base-game reel, reached through baseSNWDefs index 0. The trailing numbers on the rows
    /// are labels that no code reads; here they start at 0 and match the array index. Every BONUS
    /// row in this reel has 0 in the first weight column. Most GIRL rows weigh only in the fifth
    /// column, as in GIRL,0,0,0,0,1, while most card-symbol rows weigh 1 in every column.
    /// </summary>
    private static SSymbolNameWeights[] reel1_def =
    {
        // REEL1 BASE GAME
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//0
        new SSymbolNameWeights("KEG",1,1,1,1,1	),	//1
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//2
	    new SSymbolNameWeights("10",1,1,1,1,1	),	//3
	    new SSymbolNameWeights("QUEEN",0,1,0,0,1	),	//4
	    new SSymbolNameWeights("PRETZEL",0,0,0,0,1	),	//5
	    new SSymbolNameWeights("BONUS",0,0,0,0,1),	//6
	    new SSymbolNameWeights("KING",0,1,0,1,1	),	//7
	    new SSymbolNameWeights("JACK",0,1,0,1,1	),	//8
        
	    new SSymbolNameWeights("10",1,1,1,1,1	),	//9
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	),	//10
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//11
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//12
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//13
	    new SSymbolNameWeights("KEG",1,1,1,1,1	),	//14
	    new SSymbolNameWeights("ACE",1,1,1,1,1	),	//15
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//16
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//17
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	),	//18
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//19
	    new SSymbolNameWeights("9",1,1,1,1,1	),	//20
	    new SSymbolNameWeights("QUEEN",0,0,0,0,1	),	//21
	    new SSymbolNameWeights("BONUS",0,0,0,0,1),	//22
	    new SSymbolNameWeights("PRETZEL",0,1,0,1,1	),	//23
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//24
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//25
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//26
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//27
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//28
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//29
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//30
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//31
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//32
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//33
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//34
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//35
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//36
	    new SSymbolNameWeights("KING",0,1,0,0,1	),	//37
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//38
	    new SSymbolNameWeights("BONUS",0,0,0,0,1),	//39
	    new SSymbolNameWeights("GIRL",0,1,0,0,1	),	//40
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//41
	    new SSymbolNameWeights("QUEEN",0,0,0,0,1	),	//42
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//43
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//44
	    new SSymbolNameWeights("10",0,0,0,0,1	),	//45
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//46
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//47
	    new SSymbolNameWeights("KEG",1,1,1,1,1	),	//48
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//49
	    new SSymbolNameWeights("10",1,1,1,1,1	),	//50
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//51
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	),	//52
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//53
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//54
	    new SSymbolNameWeights("10",1,1,1,1,1	),	//55
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	),	//56
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//57
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//58
	    new SSymbolNameWeights("JACK",0,0,0,0,1	),	//59
	    new SSymbolNameWeights("BONUS",0,1,0,0,1),	//60
	    new SSymbolNameWeights("ACE",0,1,0,0,1	),	//61
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//62
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//63
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	),	//64
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//65
	    new SSymbolNameWeights("9",1,1,1,1,1	),	//66
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//67
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	),	//68
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//69
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//70
	    new SSymbolNameWeights("QUEEN",0,0,0,0,1	),	//71
	    new SSymbolNameWeights("BONUS",0,0,0,0,1	),	//72
	    new SSymbolNameWeights("KING",0,0,0,0,1),	//73
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//74
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//75
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//76
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//77
	    new SSymbolNameWeights("KING",1,1,1,1,1	),	//78
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	),	//79
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//80
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//81
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//82
	    new SSymbolNameWeights("KING",0,0,0,0,1	),	//83
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//84
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//85
	    new SSymbolNameWeights("JACK",1,1,1,1,1	),	//86
        new SSymbolNameWeights("QUEEN",0,1,0,0,1	),	//87
	    new SSymbolNameWeights("BONUS",0,1,0,0,1),	//88
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//89
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	),	//90
	    new SSymbolNameWeights("10",1,1,1,1,1	),	//91


	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	//92
    };

    /// <summary>
    /// Second base reel, baseSNWDefs index 1. It contains WILD rows but no BONUS rows, and each
    /// WILD row weighs only in the fifth column. Its labels start at 1, so label n sits at array
    /// index n-1.
    /// </summary>
    private static SSymbolNameWeights[] reel2_def =
    {
		//Reel 2 Base Game
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//1
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//2
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//3
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//4
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//5
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//6

	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//7
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//8
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//9
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//10
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//11
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//12
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//13
	    new SSymbolNameWeights("10",0,1,0,1,1	)	,//14
	    new SSymbolNameWeights("GIRL",0,1,0,1,1	)	,//15
	    new SSymbolNameWeights("GIRL",0,1,0,1,1	)	,//16
	    new SSymbolNameWeights("GIRL",0,1,0,1,1	)	,//17
	    new SSymbolNameWeights("ACE",0,1,0,1,1	)	,//18
	    new SSymbolNameWeights("10",0,1,1,1,1	)	,//19
	    new SSymbolNameWeights("GIRL",0,1,0,1,1	)	,//20
	    new SSymbolNameWeights("GIRL",0,1,0,1,1	)	,//21
	    new SSymbolNameWeights("KING",0,1,0,1,1	)	,//22
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//23
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//24
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//25
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//26
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//27
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//28
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//29
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//30
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//31
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//32
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//33
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//34
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//35
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//36
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//37
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//38
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//39
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//40
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//41
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//42
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//43
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//44
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//45
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//46
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//47
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//48
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//49
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//50
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//51
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//52
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//53
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//54
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//55
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//56
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//57
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//58
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//59
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//60
	    new SSymbolNameWeights("10",0,0,0,0,1	)	,//61
	    new SSymbolNameWeights("WILD",0,0,0,0,1)	,//62
	    new SSymbolNameWeights("QUEEN",0,0,0,0,1	)	,//63
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//64
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//65
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//66
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//67
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//68
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//69
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//70
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//71
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//72
	    new SSymbolNameWeights("QUEEN",0,0,0,0,1	)	,//73
	    new SSymbolNameWeights("WILD",0,0,0,0,1	)	,//74
	    new SSymbolNameWeights("10",0,0,0,0,1	)	,//75
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//76
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//77
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//78
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//79
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//80
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//81
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//82
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//83
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//84
    };

    /// <summary>
    /// Third base reel, baseSNWDefs index 2, with no row labels. It has both BONUS and WILD rows,
    /// and each of these carries 0,0,0,0,1, so those symbols weigh only in the fifth column. Many
    /// surrounding rows weigh 1 in all five columns.
    /// </summary>
    private static SSymbolNameWeights[] reel3_def =
    {
		// Reel 3 Base
        new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("10",1,1,1,1,1	)	,

    new SSymbolNameWeights("9",0,0,0,0,1	)	,
    new SSymbolNameWeights("BONUS",0,0,0,0,1)	,
    new SSymbolNameWeights("ACE",0,0,0,0,1	)	,
    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,

    new SSymbolNameWeights("KING",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,0,1,1	)	,
    new SSymbolNameWeights("ACE",0,0,0,0,1	)	,
    new SSymbolNameWeights("WILD",0,0,0,0,1)	,
    new SSymbolNameWeights("QUEEN",0,0,0,0,1	)	,

    new SSymbolNameWeights("9",1,1,0,1,1	)	,
    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
    new SSymbolNameWeights("KING",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,
    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,

    new SSymbolNameWeights("9",0,0,0,0,1	)	,
    new SSymbolNameWeights("BONUS",0,0,0,0,1)	,
    new SSymbolNameWeights("JACK",0,0,0,0,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
    new SSymbolNameWeights("10",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,
    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,
    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,
    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,

    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,
    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,
    new SSymbolNameWeights("10",0,0,0,0,1	)	,
    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,
    new SSymbolNameWeights("9",0,0,0,0,1	)	,
    new SSymbolNameWeights("KEG",0,0,0,0,1	)	,
    new SSymbolNameWeights("BONUS",0,0,0,0,1)	,
    new SSymbolNameWeights("JACK",0,0,0,0,1	)	,

    new SSymbolNameWeights("BRAT",1,1,0,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
    new SSymbolNameWeights("10",1,1,1,1,1	)	,
    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,

    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
    new SSymbolNameWeights("10",0,0,0,0,1	)	,
    new SSymbolNameWeights("BONUS",0,0,0,0,1)	,
    new SSymbolNameWeights("9",0,0,0,0,1	)	,
    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("PRETZEL",1,1,0,1,1	)	,
    new SSymbolNameWeights("ACE",0,0,0,0,1	)	,
    new SSymbolNameWeights("WILD",0,0,0,0,1)	,
    new SSymbolNameWeights("10",0,0,0,0,1	)	,
    new SSymbolNameWeights("KEG",1,1,0,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
    new SSymbolNameWeights("PRETZEL",1,1,0,1,1	)	,
    new SSymbolNameWeights("9",0,0,0,0,1	)	,
    new SSymbolNameWeights("WILD",0,0,0,0,1	)	,
    new SSymbolNameWeights("ACE",0,0,0,0,1	)	,
    new SSymbolNameWeights("KEG",1,1,0,1,1	)	,
    new SSymbolNameWeights("10",1,1,1,1,1	)	,
    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
    new SSymbolNameWeights("QUEEN",0,0,0,0,1	)	,
    new SSymbolNameWeights("BONUS",0,0,0,0,1)	,
    new SSymbolNameWeights("9",0,0,0,0,1	)	,
    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
    new SSymbolNameWeights("KING",1,1,1,1,1	)	,
    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,
    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
    new SSymbolNameWeights("KING",1,1,1,1,1	)	,
    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)	,
    new SSymbolNameWeights("KEG",0,0,0,0,1	)	,
    new SSymbolNameWeights("BONUS",0,0,0,0,1)	,
    new SSymbolNameWeights("10",0,0,0,0,1	)	,
    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
    new SSymbolNameWeights("9",1,1,1,1,1	)
        
    };

    /// <summary>
    /// Fourth base reel, baseSNWDefs index 3. Its labels continue from 88, so label 88 is array
    /// index 0 and label n is index n-88. There are no BONUS rows, and every WILD row weighs only
    /// in the fifth column.
    /// </summary>
    private static SSymbolNameWeights[] reel4_def =
    {
	    //Reel 4 BG
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//88
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//89
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//90
	    new SSymbolNameWeights("PRETZEL",1,1,0,1,1	)	,//91
	    new SSymbolNameWeights("10",0,0,0,0,1	)	,//92

	    new SSymbolNameWeights("WILD",0,0,0,0,1	)	,//93
	    new SSymbolNameWeights("KING",0,0,0,0,1	)	,//94
	    new SSymbolNameWeights("BRAT",1,1,0,1,1	)	,//95
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//96
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//97
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//98
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//99
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//100
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//101
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//102
	    new SSymbolNameWeights("KING",1,1,0,1,1	)	,//103

	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//104
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//105
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//106
	    new SSymbolNameWeights("QUEEN",0,0,0,0,1	)	,//107
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//108
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//109
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//110
	    new SSymbolNameWeights("KING",1,1,0,1,1	)	,//111
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//112
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//113
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//114
	    new SSymbolNameWeights("JACK",1,1,0,1,1	)	,//115
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//116
	    new SSymbolNameWeights("GIRL",0,0,0,0,1	)	,//117
	    new SSymbolNameWeights("KING",0,0,0,0,1	)	,//118

	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//119
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//120
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//121
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//122
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//123
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//124
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//125
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//126
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//127
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//128
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//129
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//130
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//131
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//132
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//133
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//134
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//135
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//136
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//137
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//138
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//139
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//140
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//141
	    new SSymbolNameWeights("BRAT",1,1,0,1,1	)	,//142
	    new SSymbolNameWeights("QUEEN",0,0,0,0,1	)	,//143
	    new SSymbolNameWeights("WILD",0,0,0,0,1	)	,//144
	    new SSymbolNameWeights("ACE",0,0,0,0,1	)	,//145
	    new SSymbolNameWeights("BRAT",1,1,0,1,1	)	,//146
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//147
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//148
	    new SSymbolNameWeights("KING",1,1,0,1,1	)	,//149


	    new SSymbolNameWeights("PRETZEL",0,0,0,0,1	)	,//150
	    new SSymbolNameWeights("WILD",0,0,0,0,1	)	,//151
	    new SSymbolNameWeights("QUEEN",0,0,0,0,1	)	,//152
	    new SSymbolNameWeights("BRAT",1,1,0,1,1	)	,//153
	    new SSymbolNameWeights("10",0,0,0,0,1	)	,//154
	    new SSymbolNameWeights("WILD",0,0,0,0,1	)	,//155
	    new SSymbolNameWeights("JACK",0,0,0,0,1	)	,//156
	    new SSymbolNameWeights("BRAT",1,1,0,1,1	)	,//157
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//158
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//159
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//160
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//161
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//162
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//163
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//164
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//165
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//166
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//167
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//168
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//169
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//170
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//171
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//172
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//173
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//174
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//175
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//176
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//177
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	//178
    };

    /// <summary>
    /// Fifth base reel, baseSNWDefs index 4, with labels continuing from 179. Most rows weigh 1 in
    /// all five columns, including every GIRL row and most BONUS rows. There are two exceptions:
    /// the BONUS row labelled 192 has 0,0,0,0,1, and the 9 row labelled 187 carries 4 in its third
    /// column, the largest weight in the base tables.
    /// </summary>
    private static SSymbolNameWeights[] reel5_def =
    {
	    //Reel 5 BG
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//179
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//180
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//181
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//182
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//183
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//184
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//185
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//186
	    new SSymbolNameWeights("9",1,1,4,1,1	)	,//187
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//188
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//189
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//190
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//191
	    new SSymbolNameWeights("BONUS",0,0,0,0,1	)	,//192
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//193
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//194
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//195
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//196
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//197
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//198
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//199
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//200
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//201
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//202
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//203
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//204
	    new SSymbolNameWeights("BONUS",1,1,1,1,1	)	,//205
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//206
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//207
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//208
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//209
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//210
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//211
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//212
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//213
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//214
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//215
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//216
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//217
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//218
	    new SSymbolNameWeights("BONUS",1,1,1,1,1	)	,//219
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//220
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//221
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//222
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//223
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//224
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//225
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//226
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//227
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//228
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//229
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//230
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//231
	    new SSymbolNameWeights("BONUS",1,1,1,1,1	)	,//232
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//233
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//234
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//235
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//236
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//237
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//238
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//239
	    new SSymbolNameWeights("BONUS",1,1,1,1,1	)	,//240
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//241
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//242
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//243
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//244
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//245
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//246
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//247
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//248
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//249
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//250
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//251
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//252
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//253
	    new SSymbolNameWeights("BONUS",1,1,1,1,1	)	,//254
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//255
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//256
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//257
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//258
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//259
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//260
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//261
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//262
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//263
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//264
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//265
	    new SSymbolNameWeights("BONUS",1,1,1,1,1	)	,//266
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//267
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//268
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//269
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//270
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//271
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//272
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//273
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//274
	    new SSymbolNameWeights("BONUS",1,1,1,1,1	)	,//275
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//276
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//277
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//278
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//279
	    new SSymbolNameWeights("9",1,1,1,1,1	)	
    };

    /// <summary>
    /// Outer index 0 to 4 follows reel1_def to reel5_def, and Awake gives this array to the base
    /// controller as reelDefsArr. Static field initializers run in the order they appear in the
    /// class. This line works because the five reel arrays are declared above it; moved above them,
    /// it would capture five null references.
    /// </summary>
    private static SSymbolNameWeights[][] baseSNWDefs = { reel1_def, reel2_def, reel3_def, reel4_def, reel5_def };
		
    /// <summary>
    /// First bonus-game reel, bonusSNWDefs index 0. No row has a zero weight, so every row weighs
    /// at least 1 in every column. The BONUS row labelled 61 is the only one whose fifth weight is
    /// raised to 2.
    /// </summary>
    private static SSymbolNameWeights[] bonus_reel1_def =
    {
	    //Reel 1
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//1
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//2
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//3
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//4
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//5
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//6
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),	//7
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//8
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//9

	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//10
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//11
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//12
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//13
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//14
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//15
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//16
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//17
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//18
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//19
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//20
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//21
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//22
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),	//23
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//24
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//25
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//26
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//27
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//28
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//29
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//30
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//31
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//32
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//33
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//34
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//35
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//36
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//37
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//38
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//39
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),	//40

	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//41
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//42
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//43
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//44
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//45
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//46
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//47
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//48
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//49
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//50
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//51
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//52
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//53
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//54
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//55
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//56
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//57
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//58
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//59
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//60
	    new SSymbolNameWeights("BONUS",1,1,1,1,2),	//61
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//62
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//63
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//64
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//65
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//66
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//67
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//68
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//69
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//70
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//71
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//72
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),	//73
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//74
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//75
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//76
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//77
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//78
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//79
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//80
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//81
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//82
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//83
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//84
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//85
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//86
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//87
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//88
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),	//89
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//90
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//91
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//92


	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	//93
    };

    /// <summary>
    /// Second bonus reel, bonusSNWDefs index 1. Every row weighs 1 in every column except the two
    /// WILD rows, labelled 62 and 74, whose fifth weight is 2.
    /// </summary>
    private static SSymbolNameWeights[] bonus_reel2_def =
    {
	    //REEL 2
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//1
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//2
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//3
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//4
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//5
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//6

	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//7
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//8
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//9
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//10
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//11
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//12
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//13
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//14
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//15
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//16
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//17
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//18
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//19
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//20
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//21
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//22
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//23
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//24
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//25
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//26
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//27
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//28
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//29
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//30
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//31
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//32
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//33
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//34
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//35
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//36
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//37
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//38
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//39
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//40
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//41
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//42
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//43
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//44
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//45
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//46
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//47
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//48
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//49
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//50
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//51
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//52
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//53
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//54
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//55
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//56
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//57
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//58
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//59
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//60
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//61
	    new SSymbolNameWeights("WILD",1,1,1,1,2),	//62
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//63
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//64
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//65
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//66
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//67
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//68
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//69
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//70
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//71
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//72
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//73
	    new SSymbolNameWeights("WILD",1,1,1,1,2),	//74
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//75
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//76
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//77
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//78
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//79
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//80
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//81
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//82
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//83
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//84
    };

    /// <summary>
    /// Third bonus reel, bonusSNWDefs index 2, without labels. All three WILD rows and one BONUS
    /// row carry 2 in the fifth column. One GIRL row carries 5 there, the largest single weight in
    /// any reel table in this class.
    /// </summary>
    private static SSymbolNameWeights[] bonus_reel3_def =
    {
	    //Reel 3
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,

	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("WILD",1,1,1,1,2),
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("GIRL",1,1,1,1,5	)	,
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("WILD",1,1,1,1,2),
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("WILD",1,1,1,1,2),
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BONUS",1,1,1,1,2),
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BONUS",1,1,1,1,1),
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,
	    new SSymbolNameWeights("9",1,1,1,1,1	)
    };

    /// <summary>
    /// Fourth bonus reel, bonusSNWDefs index 3, with labels continuing from 88 as in reel4_def.
    /// Only the first WILD row, labelled 93, has a fifth weight of 2. The WILD rows labelled 144,
    /// 151 and 155, like all other rows, weigh 1 throughout.
    /// </summary>
    private static SSymbolNameWeights[] bonus_reel4_def =
    {
	    //reel 4 	
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//88
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//89
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//90
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//91
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//92

	    new SSymbolNameWeights("WILD",1,1,1,1,2)	,//93
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//94
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//95
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//96
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//97
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//98
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//99
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//100
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//101
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//102
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//103

	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//104
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//105
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//106
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//107
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//108
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//109
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//110
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//111
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//112
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//113
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//114
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//115
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//116
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//117
	    new SSymbolNameWeights("KING",1,1,1,1,1)	,//118

	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//119
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//120
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//121
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//122
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//123
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//124
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//125
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//126
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//127
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//128
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//129
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//130
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//131
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//132
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//133
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//134
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//135
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//136
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//137
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//138
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//139
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//140
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//141
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//142
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//143
	    new SSymbolNameWeights("WILD",1,1,1,1,1	)	,//144
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//145
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//146
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//147
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//148
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//149


	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//150
	    new SSymbolNameWeights("WILD",1,1,1,1,1	)	,//151
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//152
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//153
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//154
	    new SSymbolNameWeights("WILD",1,1,1,1,1	)	,//155
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//156
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//157
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//158
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//159
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//160
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//161
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//162
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//163
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//164
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//165
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//166
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//167
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//168
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//169
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//170
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//171
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//172
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//173
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//174
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//175
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//176
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//177
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	//178

    };

    /// <summary>
    /// Fifth bonus reel, bonusSNWDefs index 4. The BONUS row labelled 192 is the only row with a
    /// fifth weight of 2. Every other row, including the remaining BONUS rows, weighs 1 in all five
    /// columns.
    /// </summary>
    private static SSymbolNameWeights[] bonus_reel5_def =
    {
	    //Reel 5 BG
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//179
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//180
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//181
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//182
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//183
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//184
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//185
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//186
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//187
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//188
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//189
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//190
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//191
	    new SSymbolNameWeights("BONUS",1,1,1,1,2)	,//192
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//193
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//194
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//195
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//196
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//197
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//198
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//199
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//200
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//201
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//202
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//203
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//204
	    new SSymbolNameWeights("BONUS",1,1,1,1,1)	,//205
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//206
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//207
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//208
	    new SSymbolNameWeights("9",1,1,1,1,1	)	,//209
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//210
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//211
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//212
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//213
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//214
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//215
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//216
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//217
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//218
	    new SSymbolNameWeights("BONUS",1,1,1,1,1	)	,//219
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//220
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//221
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//222
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//223
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//224
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//225
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//226
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//227
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//228
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//229
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//230
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//231
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//232
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//233
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//234
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//235
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//236
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//237
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//238
	    new SSymbolNameWeights("BONUS",1,1,1,1,1)	,//239
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//240
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//241
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//242
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//243
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//244
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//245
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//246
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//247
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//248
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//249
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//250
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//251
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//252
	    new SSymbolNameWeights("BONUS",1,1,1,1,1)	,//253
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//254
	    new SSymbolNameWeights("GIRL",1,1,1,1,1	)	,//255
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//256
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//257
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//258
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//259
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//260
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//261
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//262
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//263
	    new SSymbolNameWeights("JACK",1,1,1,1,1	)	,//264
	    new SSymbolNameWeights("BONUS",1,1,1,1,1)	,//265
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//266
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//267
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//268
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//269
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//270
	    new SSymbolNameWeights("10",1,1,1,1,1	)	,//271
	    new SSymbolNameWeights("KEG",1,1,1,1,1	)	,//272
	    new SSymbolNameWeights("ACE",1,1,1,1,1	)	,//273
	    new SSymbolNameWeights("BONUS",1,1,1,1,1)	,//274
	    new SSymbolNameWeights("QUEEN",1,1,1,1,1	)	,//275
	    new SSymbolNameWeights("PRETZEL",1,1,1,1,1	)	,//276
	    new SSymbolNameWeights("KING",1,1,1,1,1	)	,//277
	    new SSymbolNameWeights("BRAT",1,1,1,1,1	)	,//278
	    new SSymbolNameWeights("9",1,1,1,1,1	)	
    };

    /// <summary>
    /// Same layout as baseSNWDefs, and Awake gives it to the bonus controller. It also depends on
    /// static initializer order: the five bonus arrays must stay declared above it, or it would
    /// hold nulls.
    /// </summary>
    private static SSymbolNameWeights[][] bonusSNWDefs = { bonus_reel1_def, bonus_reel2_def, bonus_reel3_def, bonus_reel4_def, bonus_reel5_def };

    //WHEEL 1
    private static int[] wheelCreditAmounts = { 10, 25, 10, 500, 10, 50, 5, 100, 10, 250 };
    /// <summary>
    /// wheelCreditAmounts above holds ten values and this array holds eight, with repeats in both.
    /// Every credit value in the three credit weight tables below (5, 10, 25, 50, 100, 250, 500)
    /// occurs in wheelCreditAmounts. Every value in the three multiplier weight tables (2, 5, 10,
    /// 15, 25) occurs here.
    /// </summary>
    private static int[] wheelMultiplierAmounts = { 2, 25, 2, 10, 5, 15, 5, 10};

    /// <summary>
    /// Row 0 is the credit list and row 1 the multiplier list. As a jagged array it lets the two
    /// rows differ in length, here 10 and 8. It is the first argument Awake passes to the IWheel's
    /// SetMath.
    /// </summary>
    private static int[][] wheelValues = { wheelCreditAmounts, wheelMultiplierAmounts };

    /// <summary>
    /// Each SWeightValue pairs a one-element int array with a weight. The weights total
    /// 35+65+70+70+25+10+8 = 283, so 25 and 50 share the top weight of 70 each, while 500 holds 8
    /// of the 283 units.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelValWTable = {
        new RandomMgr.SWeightValue(new int[] {   5 }, 35),
        new RandomMgr.SWeightValue(new int[] {  10 }, 65),
        new RandomMgr.SWeightValue(new int[] {  25 }, 70),
        new RandomMgr.SWeightValue(new int[] {  50 }, 70),
        new RandomMgr.SWeightValue(new int[] { 100 }, 25),
        new RandomMgr.SWeightValue(new int[] { 250 }, 10),
        new RandomMgr.SWeightValue(new int[] { 500 },  8)
    };

    /// <summary>
    /// Created during static initialization from the array above, which therefore has to be
    /// declared first. It becomes element 0 of wheelValWTableLists.
    /// </summary>
    private static RandomMgr.SWeightedList wheelValWTableList = new RandomMgr.SWeightedList(wheelValWTable);

    /// <summary>
    /// The same seven credit values with a different spread. The weights total 207, and 100 now
    /// carries 75 of them, against 25 of 283 in wheelValWTable, while 5 drops from 35 to 12.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelValWTable3 = {
        new RandomMgr.SWeightValue(new int[] {   5 }, 12),
        new RandomMgr.SWeightValue(new int[] {  10 }, 20),
        new RandomMgr.SWeightValue(new int[] {  25 }, 23),
        new RandomMgr.SWeightValue(new int[] {  50 }, 23),
        new RandomMgr.SWeightValue(new int[] { 100 }, 75),
        new RandomMgr.SWeightValue(new int[] { 250 }, 30),
        new RandomMgr.SWeightValue(new int[] { 500 },  24)
    };

    /// <summary>
    /// Element 1 of wheelValWTableLists; it is built after its array for the same initializer-order
    /// reason as wheelValWTableList.
    /// </summary>
    private static RandomMgr.SWeightedList wheelValWTable3List = new RandomMgr.SWeightedList(wheelValWTable3);

    /// <summary>
    /// The weights total 220, and 100 carries 100 of them, close to half. The weight for 5 falls to
    /// 7, the lowest weight for any value across the three credit tables.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelValWTable4 = {
        new RandomMgr.SWeightValue(new int[] {   5 }, 7),
        new RandomMgr.SWeightValue(new int[] {  10 }, 13),
        new RandomMgr.SWeightValue(new int[] {  25 }, 14),
        new RandomMgr.SWeightValue(new int[] {  50 }, 14),
        new RandomMgr.SWeightValue(new int[] { 100 }, 100),
        new RandomMgr.SWeightValue(new int[] { 250 }, 40),
        new RandomMgr.SWeightValue(new int[] { 500 },  32)
    };

    /// <summary>
    /// Element 2 of wheelValWTableLists.
    /// </summary>
    private static RandomMgr.SWeightedList wheelValWTable4List = new RandomMgr.SWeightedList(wheelValWTable4);

    /// <summary>
    /// Passed as the second SetMath argument. The IWheel sees only positions 0, 1 and 2, holding
    /// wheelValWTableList, wheelValWTable3List and wheelValWTable4List in that order. The 3 and 4
    /// in the names are not positions.
    /// </summary>
    private static RandomMgr.SWeightedList[] wheelValWTableLists = { wheelValWTableList, wheelValWTable3List, wheelValWTable4List };

    /// <summary>
    /// First multiplier table: the weights total 7+15+25+12+3 = 62. The value 10 has the most
    /// weight at 25, and 25 has the least at 3.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelMultWTable = {
        new RandomMgr.SWeightValue(new int[] {   2 }, 7),
        new RandomMgr.SWeightValue(new int[] {   5 }, 15),
        new RandomMgr.SWeightValue(new int[] {  10 }, 25),
        new RandomMgr.SWeightValue(new int[] {  15 }, 12),
        new RandomMgr.SWeightValue(new int[] {  25 }, 3)
    };

    /// <summary>
    /// Element 0 of wheelMultWTableLists, built from the array above during static initialization.
    /// </summary>
    private static RandomMgr.SWeightedList wheelMultWTableList = new RandomMgr.SWeightedList(wheelMultWTable);

    /// <summary>
    /// Same total of 62 as wheelMultWTable, but 15 rises from 12 to 24 while 2 and 5 fall to 3 and
    /// 7.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelMultWTable3 = {
        new RandomMgr.SWeightValue(new int[] {   2 }, 3),
        new RandomMgr.SWeightValue(new int[] {   5 }, 7),
        new RandomMgr.SWeightValue(new int[] {  10 }, 25),
        new RandomMgr.SWeightValue(new int[] {  15 }, 24),
        new RandomMgr.SWeightValue(new int[] {  25 }, 3)
    };

    private static RandomMgr.SWeightedList wheelMultWTable3List = new RandomMgr.SWeightedList(wheelMultWTable3);

    /// <summary>
    /// The weights total 72. Here 15 has the most weight at 36, 25 rises to 5, and 2 drops to 2 of
    /// the 72 units.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelMultWTable4 = {
        new RandomMgr.SWeightValue(new int[] {   2 }, 2),
        new RandomMgr.SWeightValue(new int[] {   5 }, 4),
        new RandomMgr.SWeightValue(new int[] {  10 }, 25),
        new RandomMgr.SWeightValue(new int[] {  15 }, 36),
        new RandomMgr.SWeightValue(new int[] {  25 }, 5)
    };

    private static RandomMgr.SWeightedList wheelMultWTable4List = new RandomMgr.SWeightedList(wheelMultWTable4);

    /// <summary>
    /// Third SetMath argument for the IWheel, with the three multiplier lists at positions 0 to 2
    /// in the order shown. This is the same layout as wheelValWTableLists, so position n in one
    /// goes with position n in the other.
    /// </summary>
    private static RandomMgr.SWeightedList[] wheelMultWTableLists = { wheelMultWTableList, wheelMultWTable3List, wheelMultWTable4List };

    /// <summary>
    /// Two outcomes, 0 and 1, each with weight 10, so neither outweighs the other. new int[1] {0}
    /// builds the same one-element array as new int[] {0}. The list built from it is registered as
    /// TORNADO_EVENT_SHUFFLE_OR_HOUSE.
    /// </summary>
    private static RandomMgr.SWeightValue[] tornadoEventVals =
	    {
		    new RandomMgr.SWeightValue(new int[1] {0	}	,10	),//SHUFFLE
		    new RandomMgr.SWeightValue(new int[] {1	}	,10	), //HOUSES
	    };

    private static RandomMgr.SWeightedList tornadoEventList = new RandomMgr.SWeightedList(tornadoEventVals);

    /// <summary>
    /// Values 1 to 6 with weights totalling 80+120+200+85+45+5 = 535. The value 3 has the most
    /// weight at 200, and 6 has the least at 5 of 535.
    /// </summary>
    private static RandomMgr.SWeightValue[] swingWildWildCountVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {1}	,80	),
		    new RandomMgr.SWeightValue(new int[] {2}	,120),
		    new RandomMgr.SWeightValue(new int[] {3}	,200),
		    new RandomMgr.SWeightValue(new int[] {4}	,85	),
		    new RandomMgr.SWeightValue(new int[] {5}	,45	),
		    new RandomMgr.SWeightValue(new int[] {6}	,5	),
	    };
    private static RandomMgr.SWeightedList swingWildWildCountList = new RandomMgr.SWeightedList(swingWildWildCountVals);

    /// <summary>
    /// Values 1 to 4, never 0, with weights 50, 150, 20 and 150, totalling 370. The values 2 and 4
    /// tie at 150, and 3 holds 20.
    /// </summary>
    private static RandomMgr.SWeightValue[] swingWildReelIndexVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {1}	,50		),
		    new RandomMgr.SWeightValue(new int[] {2}	,150	),
		    new RandomMgr.SWeightValue(new int[] {3}	,20		),
		    new RandomMgr.SWeightValue(new int[] {4}	,150	),
	    };
    private static RandomMgr.SWeightedList swingWildReelIndexList = new RandomMgr.SWeightedList(swingWildReelIndexVals);

    /// <summary>
    /// Each value is a three-element array, and every row starts with 0,0. The weights total
    /// 150+20+20+20+75 = 285, with {0,0,0} at 150, just over half. new int[3] builds the same array
    /// here as new int[] would. The list is registered as PICK_BONUS_RESULT_EVENT_1.
    /// </summary>
    private static RandomMgr.SWeightValue[] pickBonusResultVals_1 =
	    {
		    new RandomMgr.SWeightValue(new int[3]{0,0,0}	,150	),
		    new RandomMgr.SWeightValue(new int[] {0,0,1}	,20		),
		    new RandomMgr.SWeightValue(new int[] {0,0,2}	,20		),
		    new RandomMgr.SWeightValue(new int[] {0,0,3}	,20		),
		    new RandomMgr.SWeightValue(new int[] {0,0,4}	,75		),
	    };
    private static RandomMgr.SWeightedList pickBonusResultList_1 = new RandomMgr.SWeightedList(pickBonusResultVals_1);

    /// <summary>
    /// Values 1 to 4 with weights 25, 25, 5 and 25, totalling 80, so 3 holds 5 of the 80 units. The
    /// list is registered under the key TORNADO_WILD_POSITIONS.
    /// </summary>
    private static RandomMgr.SWeightValue[] tornadoColumnVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {1}	,25		),
		    new RandomMgr.SWeightValue(new int[] {2}	,25		),
		    new RandomMgr.SWeightValue(new int[] {3}	,5		),
		    new RandomMgr.SWeightValue(new int[] {4}	,25		),
	    };
    private static RandomMgr.SWeightedList tornadoColumnValsList = new RandomMgr.SWeightedList(tornadoColumnVals);

    /// <summary>
    /// The weights total 10+25+25+25+25+5 = 115. The values 3, 5, 7 and 8 share 25 each, 2 has 10
    /// and 10 has 5. The list is registered as WIZARD_MULTIPLIERS.
    /// </summary>
    private static RandomMgr.SWeightValue[] wizardMultipliers =
	    {
		    new RandomMgr.SWeightValue(new int[] {2	}	,10	),
		    new RandomMgr.SWeightValue(new int[] {3	}	,25	),
		    new RandomMgr.SWeightValue(new int[] {5	}	,25	),
		    new RandomMgr.SWeightValue(new int[] {7	}	,25	),
		    new RandomMgr.SWeightValue(new int[] {8	}	,25	),
		    new RandomMgr.SWeightValue(new int[] {10}	,5	),
	    };
    private static RandomMgr.SWeightedList wizardMultipliersList = new RandomMgr.SWeightedList(wizardMultipliers);

    /// <summary>
    /// Values 2 to 5 with weights 5, 10, 10 and 10, totalling 35, so 2 holds 5 of 35. The list is
    /// registered as NUM_BIER_GLASSES.
    /// </summary>
    private static RandomMgr.SWeightValue[] numBierGlasses =
	    {
		    new RandomMgr.SWeightValue(new int[] {2}	,5	),
		    new RandomMgr.SWeightValue(new int[] {3}	,10	),
		    new RandomMgr.SWeightValue(new int[] {4}	,10	),
		    new RandomMgr.SWeightValue(new int[] {5}	,10	),
	    };
    private static RandomMgr.SWeightedList numBierGlassesList = new RandomMgr.SWeightedList(numBierGlasses);

    /// <summary>
    /// Values 1 to 4, each weighted 25 out of a total of 100. The list is registered as BIER_LEVEL.
    /// </summary>
    private static RandomMgr.SWeightValue[] glassLevel =
	    {
		    new RandomMgr.SWeightValue(new int[] {1}	,25	),
		    new RandomMgr.SWeightValue(new int[] {2}	,25	),
		    new RandomMgr.SWeightValue(new int[] {3}	,25	),
		    new RandomMgr.SWeightValue(new int[] {4}	,25	),
	    };
    private static RandomMgr.SWeightedList glassLevelList = new RandomMgr.SWeightedList(glassLevel);

    /// <summary>
    /// Values 50 to 500 with weights 20, 20, 20, 20 and 5, totalling 85, so 500 holds 5 of 85. The
    /// four level tables share this weight pattern and differ only in their values. They are
    /// registered as PICK_BONUS_AWARDS_LVL_1 to LVL_4.
    /// </summary>
    private static RandomMgr.SWeightValue[] pickBonusVals_1 =
	    {
		    new RandomMgr.SWeightValue(new int[] {50	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {100	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {150	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {250	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {500	}	,5	),
	    };
    private static RandomMgr.SWeightedList pickBonusValsList_1 = new RandomMgr.SWeightedList(pickBonusVals_1);


    /// <summary>
    /// Level 2 uses 100, 200, 250, 500 and 750 under the same 85-unit weight pattern, so 750 holds
    /// 5 of 85.
    /// </summary>
    private static RandomMgr.SWeightValue[] pickBonusVals_2 =
	    {
		    new RandomMgr.SWeightValue(new int[] {100	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {200	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {250	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {500	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {750	}	,5	),
	    };
    private static RandomMgr.SWeightedList pickBonusValsList_2 = new RandomMgr.SWeightedList(pickBonusVals_2);

    /// <summary>
    /// Level 3 uses 150, 250, 500, 750 and 1000 with the same weights, so 1000 holds 5 of 85.
    /// </summary>
    private static RandomMgr.SWeightValue[] pickBonusVals_3 =
	    {
		    new RandomMgr.SWeightValue(new int[] {150	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {250	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {500	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {750	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {1000	}	,5	),
	    };
    private static RandomMgr.SWeightedList pickBonusValsList_3 = new RandomMgr.SWeightedList(pickBonusVals_3);

    /// <summary>
    /// Level 4 uses 200, 300, 600, 850 and 1500, again with weights 20, 20, 20, 20 and 5.
    /// </summary>
    private static RandomMgr.SWeightValue[] pickBonusVals_4 =
	    {
		    new RandomMgr.SWeightValue(new int[] {200	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {300	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {600	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {850	}	,20	),
		    new RandomMgr.SWeightValue(new int[] {1500	}	,5	),
	    };
    private static RandomMgr.SWeightedList pickBonusValsList_4 = new RandomMgr.SWeightedList(pickBonusVals_4);

    /// <summary>
    /// Values 5, 10 and 25 with weights 25, 5 and 1, totalling 31, so 5 holds 25 of the 31 units.
    /// Levels 2 and 3 reuse these weights with larger values. The list is registered as
    /// PATH_CREDITS_LVL_1.
    /// </summary>
    private static RandomMgr.SWeightValue[] pathBonusVals_1 =
	    {
		    new RandomMgr.SWeightValue(new int[] {5	}	,25	),
		    new RandomMgr.SWeightValue(new int[] {10}	,5	),
		    new RandomMgr.SWeightValue(new int[] {25}	,1	),
	    };
    private static RandomMgr.SWeightedList pathBonusValsList_1 = new RandomMgr.SWeightedList(pathBonusVals_1);

    /// <summary>
    /// Level 2: values 10, 20 and 35 under the same 25, 5 and 1 weights, total 31.
    /// </summary>
    private static RandomMgr.SWeightValue[] pathBonusVals_2 =
	    {
		    new RandomMgr.SWeightValue(new int[] {10}	,25	),
		    new RandomMgr.SWeightValue(new int[] {20}	,5	),
		    new RandomMgr.SWeightValue(new int[] {35}	,1	),
	    };
    private static RandomMgr.SWeightedList pathBonusValsList_2 = new RandomMgr.SWeightedList(pathBonusVals_2);

    /// <summary>
    /// Level 3: values 20, 40 and 50, still weighted 25, 5 and 1.
    /// </summary>
    private static RandomMgr.SWeightValue[] pathBonusVals_3 =
	    {
		    new RandomMgr.SWeightValue(new int[] {20}	,25	),
		    new RandomMgr.SWeightValue(new int[] {40}	,5	),
		    new RandomMgr.SWeightValue(new int[] {50}	,1	),
	    };
    private static RandomMgr.SWeightedList pathBonusValsList_3 = new RandomMgr.SWeightedList(pathBonusVals_3);

    /// <summary>
    /// Level 4 changes the weights to 25, 10 and 2, totalling 37, so its top value of 100 holds 2
    /// of 37 units instead of 1 of 31.
    /// </summary>
    private static RandomMgr.SWeightValue[] pathBonusVals_4 =
	    {
		    new RandomMgr.SWeightValue(new int[] { 25}	,25	),
		    new RandomMgr.SWeightValue(new int[] { 50}	,10	),
		    new RandomMgr.SWeightValue(new int[] {100}	,2	),
	    };
    private static RandomMgr.SWeightedList pathBonusValsList_4 = new RandomMgr.SWeightedList(pathBonusVals_4);

    /// <summary>
    /// Three-element rows, with every element between 0 and 4. No row is {0,0,0}, which sets this
    /// table apart from pickBonusResultVals_1. The weights total 579, and {0,0,4} is the heaviest
    /// row at 85. The list is registered as PICK_BONUS_RESULT_EVENT_1PLUS.
    /// </summary>
    private static RandomMgr.SWeightValue[] pickBonusResultVals_1plus =
    {
        new RandomMgr.SWeightValue(new int[] {0,0,1}	,32	),
        new RandomMgr.SWeightValue(new int[] {0,0,2}	,45	),
        new RandomMgr.SWeightValue(new int[] {0,0,3}	,5	),
        new RandomMgr.SWeightValue(new int[] {0,0,4}	,85	),
        new RandomMgr.SWeightValue(new int[] {0,1,2}	,30	),
        new RandomMgr.SWeightValue(new int[] {0,1,3}	,30	),
        new RandomMgr.SWeightValue(new int[] {0,1,4}	,55	),
        new RandomMgr.SWeightValue(new int[] {0,2,3}	,5	),
        new RandomMgr.SWeightValue(new int[] {0,2,4}	,60	),
        new RandomMgr.SWeightValue(new int[] {1,1,0}	,12	),
        new RandomMgr.SWeightValue(new int[] {1,1,2}	,12	),
        new RandomMgr.SWeightValue(new int[] {1,1,3}	,8	),
        new RandomMgr.SWeightValue(new int[] {1,1,4}	,48	),
        new RandomMgr.SWeightValue(new int[] {2,2,0}	,10	),
        new RandomMgr.SWeightValue(new int[] {2,2,1}	,10	),
        new RandomMgr.SWeightValue(new int[] {2,2,3}	,7	),
        new RandomMgr.SWeightValue(new int[] {2,2,4}	,55	),
        new RandomMgr.SWeightValue(new int[] {3,3,0}	,4	),
        new RandomMgr.SWeightValue(new int[] {3,3,1}	,4	),
        new RandomMgr.SWeightValue(new int[] {3,3,2}	,4	),
        new RandomMgr.SWeightValue(new int[] {3,3,4}	,9	),
        new RandomMgr.SWeightValue(new int[] {4,4,0}	,13	),
        new RandomMgr.SWeightValue(new int[] {4,4,1}	,12	),
        new RandomMgr.SWeightValue(new int[] {4,4,2}	,13	),
	    new RandomMgr.SWeightValue(new int[] {4,4,3}	,11	),
    };
    private static RandomMgr.SWeightedList pickBonusResultList_1plus = new RandomMgr.SWeightedList(pickBonusResultVals_1plus);

    /// <summary>
    /// The weights total 25+50+100+20+5+5 = 205. The value 20 holds 100 of them, nearly half, while
    /// 100 and 150 have 5 each. The list is registered as PICK_BONUS_AWARD_RESULT.
    /// </summary>
    private static RandomMgr.SWeightValue[] pickBonusAwardVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {	5	},25),
		    new RandomMgr.SWeightValue(new int[] {	15	},50),
		    new RandomMgr.SWeightValue(new int[] {	20	},100),
		    new RandomMgr.SWeightValue(new int[] {	50	},20),
		    new RandomMgr.SWeightValue(new int[] {	100	},5),
		    new RandomMgr.SWeightValue(new int[] {	150	},5),
	    };
    private static RandomMgr.SWeightedList pickBonusAwardList = new RandomMgr.SWeightedList(pickBonusAwardVals);

    /// <summary>
    /// Three outcomes, 0, 1 and 2, each with weight 5, for a total of 15. The list is registered as
    /// PICK_BONUS_RESULT_GOLDEN_MASK.
    /// </summary>
    private static RandomMgr.SWeightValue[] goldenMaskBonusResultVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {	0	},	5),
		    new RandomMgr.SWeightValue(new int[] {	1	},	5),
		    new RandomMgr.SWeightValue(new int[] {	2	},	5),
	    };
    private static RandomMgr.SWeightedList goldenMaskBonusResultList = new RandomMgr.SWeightedList(goldenMaskBonusResultVals);

    /// <summary>
    /// The weights total 155: 2, 3 and 5 have 50 each, and 10 has 5.
    /// </summary>
    private static RandomMgr.SWeightValue[] goldenMaskBonusMultVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {	2	},	50),
		    new RandomMgr.SWeightValue(new int[] {	3	},	50),
		    new RandomMgr.SWeightValue(new int[] {	5	},	50),
		    new RandomMgr.SWeightValue(new int[] {	10	},	5),
	    };
    private static RandomMgr.SWeightedList goldenMaskBonusMultList = new RandomMgr.SWeightedList(goldenMaskBonusMultVals);

    /// <summary>
    /// Values 200, 500, 1000 and 2000 with weights 50, 50, 25 and 5, totalling 130. The list is
    /// registered as PICK_BONUS_GOLDEN_MASK_MODIFIER_AWARD.
    /// </summary>
    private static RandomMgr.SWeightValue[] goldenMaskAwardBonusModVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {	200		},	50),
		    new RandomMgr.SWeightValue(new int[] {	500		},	50),
		    new RandomMgr.SWeightValue(new int[] {	1000	},	25),
		    new RandomMgr.SWeightValue(new int[] {	2000	},	5),
	    };
    private static RandomMgr.SWeightedList goldenMaskAwardBonusModList = new RandomMgr.SWeightedList(goldenMaskAwardBonusModVals);

    /// <summary>
    /// Values 8, 9 and 10, each weighted 50. The list is registered as
    /// PICK_BONUS_GOLDEN_MASK_MODIFIER_WHEEL.
    /// </summary>
    private static RandomMgr.SWeightValue[] goldenMaskWheelBonusModVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {	8	},	50),
		    new RandomMgr.SWeightValue(new int[] {	9	},	50),
		    new RandomMgr.SWeightValue(new int[] {	10	},	50),
	    };
    private static RandomMgr.SWeightedList goldenMaskWheelBonusModList = new RandomMgr.SWeightedList(goldenMaskWheelBonusModVals);

    /// <summary>
    /// Values 5, 6 and 7, each weighted 50. The list is registered as
    /// PICK_BONUS_GOLDEN_MASK_MODIFIER_FS.
    /// </summary>
    private static RandomMgr.SWeightValue[] goldenMaskFSBonusModVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {	5	},	50),
		    new RandomMgr.SWeightValue(new int[] {	6	},	50),
		    new RandomMgr.SWeightValue(new int[] {	7	},	50),
	    };
    private static RandomMgr.SWeightedList goldenMaskFSBonusModList = new RandomMgr.SWeightedList(goldenMaskFSBonusModVals);

    /// <summary>
    /// Sixteen values, 0 to 15, each weighted 50, for a total of 800. wheelBonusNormalVals_1,
    /// wheelBonusNormalVals_1plus and wheelBonusHighVals hold the same contents in separate arrays,
    /// so reweighting one leaves the others unchanged. The list is registered as
    /// WHEEL_BONUS_ALL_KEG_VALS.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelBonusAllJaneVals =
	    {
		    new RandomMgr.SWeightValue(new int[] { 0},	50),
		    new RandomMgr.SWeightValue(new int[] { 1},	50),
		    new RandomMgr.SWeightValue(new int[] { 2},	50),
		    new RandomMgr.SWeightValue(new int[] { 3},	50),
		    new RandomMgr.SWeightValue(new int[] { 4},	50),
		    new RandomMgr.SWeightValue(new int[] { 5},	50),
		    new RandomMgr.SWeightValue(new int[] { 6},	50),
		    new RandomMgr.SWeightValue(new int[] { 7},	50),
		    new RandomMgr.SWeightValue(new int[] { 8},	50),
		    new RandomMgr.SWeightValue(new int[] { 9},	50),
		    new RandomMgr.SWeightValue(new int[] {10},	50),
		    new RandomMgr.SWeightValue(new int[] {11},	50),
		    new RandomMgr.SWeightValue(new int[] {12},	50),
		    new RandomMgr.SWeightValue(new int[] {13},	50),
		    new RandomMgr.SWeightValue(new int[] {14},	50),
		    new RandomMgr.SWeightValue(new int[] {15},	50),
	    };
    /// <summary>
    /// This list is registered under a key whose words differ from the field name. Clients find it
    /// by the key string alone, so the key is the part that has to match.
    /// </summary>
    private static RandomMgr.SWeightedList wheelBonusAllJaneList = new RandomMgr.SWeightedList(wheelBonusAllJaneVals);

    /// <summary>
    /// Same flat layout of 0 to 15 at weight 50 each. The list is registered as
    /// WHEEL_BONUS_NORMAL_VALS_1.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelBonusNormalVals_1 =
	    {
		    new RandomMgr.SWeightValue(new int[] { 0},	50),
		    new RandomMgr.SWeightValue(new int[] { 1},	50),
		    new RandomMgr.SWeightValue(new int[] { 2},	50),
		    new RandomMgr.SWeightValue(new int[] { 3},	50),
		    new RandomMgr.SWeightValue(new int[] { 4},	50),
		    new RandomMgr.SWeightValue(new int[] { 5},	50),
		    new RandomMgr.SWeightValue(new int[] { 6},	50),
		    new RandomMgr.SWeightValue(new int[] { 7},	50),
		    new RandomMgr.SWeightValue(new int[] { 8},	50),
		    new RandomMgr.SWeightValue(new int[] { 9},	50),
		    new RandomMgr.SWeightValue(new int[] {10},	50),
		    new RandomMgr.SWeightValue(new int[] {11},	50),
		    new RandomMgr.SWeightValue(new int[] {12},	50),
		    new RandomMgr.SWeightValue(new int[] {13},	50),
		    new RandomMgr.SWeightValue(new int[] {14},	50),
		    new RandomMgr.SWeightValue(new int[] {15},	50),
	    };
    private static RandomMgr.SWeightedList wheelBonusNormalList_1 = new RandomMgr.SWeightedList(wheelBonusNormalVals_1);

    /// <summary>
    /// Same flat layout again, registered as WHEEL_BONUS_NORMAL_VALS_1PLUS.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelBonusNormalVals_1plus =
	    {
		    new RandomMgr.SWeightValue(new int[] { 0},	50),
		    new RandomMgr.SWeightValue(new int[] { 1},	50),
		    new RandomMgr.SWeightValue(new int[] { 2},	50),
		    new RandomMgr.SWeightValue(new int[] { 3},	50),
		    new RandomMgr.SWeightValue(new int[] { 4},	50),
		    new RandomMgr.SWeightValue(new int[] { 5},	50),
		    new RandomMgr.SWeightValue(new int[] { 6},	50),
		    new RandomMgr.SWeightValue(new int[] { 7},	50),
		    new RandomMgr.SWeightValue(new int[] { 8},	50),
		    new RandomMgr.SWeightValue(new int[] { 9},	50),
		    new RandomMgr.SWeightValue(new int[] {10},	50),
		    new RandomMgr.SWeightValue(new int[] {11},	50),
		    new RandomMgr.SWeightValue(new int[] {12},	50),
		    new RandomMgr.SWeightValue(new int[] {13},	50),
		    new RandomMgr.SWeightValue(new int[] {14},	50),
		    new RandomMgr.SWeightValue(new int[] {15},	50),
	    };
    private static RandomMgr.SWeightedList wheelBonusNormalList_1plus = new RandomMgr.SWeightedList(wheelBonusNormalVals_1plus);

    /// <summary>
    /// Values 4, 8 and 12 with weights 100, 100 and 50, totalling 250, so 12 holds 50 of 250. All
    /// three values lie in the 0 to 15 range of the other wheel bonus tables. The list is
    /// registered as WHEEL_BONUS_ALL_PROGS_VALS.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelBonusAllProgsVals =
	    {
		    new RandomMgr.SWeightValue(new int[] { 4},	100),
		    new RandomMgr.SWeightValue(new int[] { 8},	100),
		    new RandomMgr.SWeightValue(new int[] {12},	50),
	    };
    private static RandomMgr.SWeightedList wheelBonusAllProgsList = new RandomMgr.SWeightedList(wheelBonusAllProgsVals);

    /// <summary>
    /// Flat 0 to 15 layout at weight 50 each, registered as WHEEL_BONUS_ALL_HIGH_VALS.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelBonusHighVals =
	    {
		    new RandomMgr.SWeightValue(new int[] { 0},	50),
		    new RandomMgr.SWeightValue(new int[] { 1},	50),
		    new RandomMgr.SWeightValue(new int[] { 2},	50),
		    new RandomMgr.SWeightValue(new int[] { 3},	50),
		    new RandomMgr.SWeightValue(new int[] { 4},	50),
		    new RandomMgr.SWeightValue(new int[] { 5},	50),
		    new RandomMgr.SWeightValue(new int[] { 6},	50),
		    new RandomMgr.SWeightValue(new int[] { 7},	50),
		    new RandomMgr.SWeightValue(new int[] { 8},	50),
		    new RandomMgr.SWeightValue(new int[] { 9},	50),
		    new RandomMgr.SWeightValue(new int[] {10},	50),
		    new RandomMgr.SWeightValue(new int[] {11},	50),
		    new RandomMgr.SWeightValue(new int[] {12},	50),
		    new RandomMgr.SWeightValue(new int[] {13},	50),
		    new RandomMgr.SWeightValue(new int[] {14},	50),
		    new RandomMgr.SWeightValue(new int[] {15},	50),
	    };
    private static RandomMgr.SWeightedList wheelBonusHighValsList = new RandomMgr.SWeightedList(wheelBonusHighVals);

    /// <summary>
    /// Values 2, 3, 5 and 10 with weights 25, 20, 5 and 2, totalling 52, so 10 holds 2 of 52 units.
    /// The list is registered as WHEEL_BONUS_GIRL_SAVE_KEG_MULT_VALS.
    /// </summary>
    private static RandomMgr.SWeightValue[] wheelBonusTarzanSaveJaneVals =
	    {
		    new RandomMgr.SWeightValue(new int[] {2	}	,25),
		    new RandomMgr.SWeightValue(new int[] {3	}	,20),
		    new RandomMgr.SWeightValue(new int[] {5	}	,5	),
		    new RandomMgr.SWeightValue(new int[] {10}	,2	),
	    };
    private static RandomMgr.SWeightedList wheelBonusTarzanSaveJaneValsList = new RandomMgr.SWeightedList(wheelBonusTarzanSaveJaneVals);
    #endregion

    /// <summary>
    ///  Look through all the objects in the scene and return the first component that implements the given type
    /// </summary>
    private object FindInterface(System.Type interType)
    {
        object i = null;
        // Every call walks each GameObject the scene lookup returns. Awake calls this once for
        // IWheel and once for IPick, so the scene is scanned twice.
        GameObject[] objs = FindSceneObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject obj in objs)
        {
            // GetComponents<MonoBehaviour> returns script components only. Built-in components are
            // never tested, so only an interface implemented by a MonoBehaviour can be found.
            MonoBehaviour[] mbArr = obj.GetComponents<MonoBehaviour>();

            foreach (MonoBehaviour mb in mbArr)
            {
                // IsAssignableFrom compares the component's runtime type with the requested
                // interface or base type, so a subclass of an implementing class also matches. The
                // mb != null test skips empty slots in the component array.
                if (mb != null && interType.IsAssignableFrom(mb.GetType()))
                {
                    i = mb;
                    Debug.LogWarning("Found IWheel Object!");
                    // Returns at the first match. With several implementing components, the one
                    // kept depends on the order in which the scene lookup and GetComponents return
                    // them, and this code does not set that order.
                    return i;
                }
            }
        }
        // Still null here when nothing matched. Awake's as-cast then yields null, and its null
        // check skips SetMath.
        return i;
    }

    /// <summary>
    ///  Look through all the objects in the scene and collect every component that implements the given type
    /// </summary>
    private List<object> FindInterfaces(System.Type interType)
    {
        // Starts empty, so when nothing matches the caller gets an empty list rather than null,
        // and its loop runs zero times.
        List<object> l = new List<object>();
        GameObject[] objs = FindSceneObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject obj in objs)
        {
            MonoBehaviour[] mbArr = obj.GetComponents<MonoBehaviour>();

            foreach (MonoBehaviour mb in mbArr)
            {
                if (mb != null && interType.IsAssignableFrom(mb.GetType()))
                {
                    // Unlike FindInterface, this keeps going after a match. A GameObject with two
                    // implementing components contributes both, in the order GetComponents returns
                    // them.
                    l.Add(mb);
                }
            }
        }
        return l;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException when a key is already present, so this must run once
    /// per instance. A second call, or a key written twice below, throws at that entry and leaves
    /// the rest of Awake unrun.
    /// </summary>
    private void CreateWeightedListDict() {
	    weightedListDict.Add( "TORNADO_EVENT_SHUFFLE_OR_HOUSE", tornadoEventList );
	    weightedListDict.Add( "PICK_BONUS_RESULT_EVENT_1", pickBonusResultList_1 );
	    weightedListDict.Add( "PICK_BONUS_RESULT_EVENT_1PLUS", pickBonusResultList_1plus );
	    weightedListDict.Add( "PICK_BONUS_RESULT_GOLDEN_MASK", goldenMaskBonusResultList );
	    weightedListDict.Add( "PICK_BONUS_GOLDEN_MASK_MODIFIER_AWARD", goldenMaskAwardBonusModList );
	    weightedListDict.Add( "PICK_BONUS_GOLDEN_MASK_MODIFIER_WHEEL", goldenMaskWheelBonusModList );
	    weightedListDict.Add( "PICK_BONUS_GOLDEN_MASK_MODIFIER_FS", goldenMaskFSBonusModList );
	    weightedListDict.Add( "PICK_BONUS_AWARD_RESULT", pickBonusAwardList );
	    // The key and the field name use different words. Lookups use only the string, so changing
	    // the key affects every client, while changing the field name affects none.
	    weightedListDict.Add( "WHEEL_BONUS_ALL_KEG_VALS", wheelBonusAllJaneList );
	    weightedListDict.Add( "WHEEL_BONUS_NORMAL_VALS_1", wheelBonusNormalList_1 );
	    weightedListDict.Add( "WHEEL_BONUS_NORMAL_VALS_1PLUS", wheelBonusNormalList_1plus );
	    weightedListDict.Add( "WHEEL_BONUS_ALL_PROGS_VALS", wheelBonusAllProgsList );
	    weightedListDict.Add( "WHEEL_BONUS_ALL_HIGH_VALS", wheelBonusHighValsList );
	    weightedListDict.Add( "WHEEL_BONUS_GIRL_SAVE_KEG_MULT_VALS", wheelBonusTarzanSaveJaneValsList );
	    weightedListDict.Add( "PICK_BONUS_AWARDS_LVL_1", pickBonusValsList_1 );
	    weightedListDict.Add( "PICK_BONUS_AWARDS_LVL_2", pickBonusValsList_2 );
	    weightedListDict.Add( "PICK_BONUS_AWARDS_LVL_3", pickBonusValsList_3 );
	    weightedListDict.Add( "PICK_BONUS_AWARDS_LVL_4", pickBonusValsList_4 );
	    weightedListDict.Add( "PATH_CREDITS_LVL_1", pathBonusValsList_1 );
	    weightedListDict.Add( "PATH_CREDITS_LVL_2", pathBonusValsList_2 );
	    weightedListDict.Add( "PATH_CREDITS_LVL_3", pathBonusValsList_3 );
	    weightedListDict.Add( "PATH_CREDITS_LVL_4", pathBonusValsList_4 );
	    weightedListDict.Add( "WIZARD_MULTIPLIERS", wizardMultipliersList );
	    weightedListDict.Add( "TORNADO_WILD_POSITIONS", tornadoColumnValsList );
	    weightedListDict.Add( "NUM_BIER_GLASSES", numBierGlassesList );
	    weightedListDict.Add( "BIER_LEVEL", glassLevelList );
    }

    /// <summary>
    /// Relies on weightedListDict already being filled, since each client receives it during this
    /// call; Awake calls CreateWeightedListDict first. Each client is given the reference held in
    /// the field, so any later change to this dictionary is visible to a client that keeps that
    /// reference.
    /// </summary>
    private void HandleIMathObjects() {
	    //Find any game client objects that might need these relay settings, and set it to them
	    List<object> l = FindInterfaces(typeof(IMathClient));

	    // Runs once per component FindInterfaces returned, so a client implemented by two
	    // components on one object receives the dictionary twice, once through each.
	    foreach (object o in l) {
		    // FindInterfaces kept only components whose type is assignable to IMathClient, so this
		    // cast succeeds for every element. The null check only matters if that filtering
		    // changes.
		    IMathClient client = o as IMathClient;
		    if (client != null) {
			    client.SetWeightedListDict(weightedListDict);
		    }
	    }
    }
    // Use this for initialization
    public void Awake()
    {
	    // Order matters: the dictionary must be filled before HandleIMathObjects and the
	    // controller assignments below hand it out. Awake is public, so calling it again by hand
	    // re-enters CreateWeightedListDict, whose Add calls throw on the keys already present.
	    CreateWeightedListDict();
	    HandleIMathObjects();
		
	    // A controller left unset is skipped, so a scene without a base game still reaches the
	    // bonus, wheel and pick setup below.
	    if(baseGame!=null) {
		    baseGame.reelDefsArr = baseSNWDefs;
		    baseGame.weightedListDict = weightedListDict;
	    }

	    if(bonusGame!=null) {
		    // The bonus controller gets the bonus tables but the same dictionary as the base
		    // controller, so both read every weighted list under the same keys.
		    bonusGame.reelDefsArr = bonusSNWDefs;
		    bonusGame.weightedListDict = weightedListDict;
	    }

	    // The as-cast turns a null or non-matching search result into null. wheelBonusGame is then
	    // null when no IWheel exists, and SetMath is skipped.
	    wheelBonusGame = FindInterface(typeof(IWheel)) as IWheel;
        if (wheelBonusGame != null)
        {
            // Passes the credit and multiplier value rows and the two groups of three weighted
            // lists. The IWheel receives neither the dictionary nor any reel table.
            wheelBonusGame.SetMath(wheelValues, wheelValWTableLists, wheelMultWTableLists);
        }

	    pickBonusGame = FindInterface(typeof(IPick)) as IPick;
	    if (pickBonusGame != null)
	    {
		    // The pick gets null for its first two arguments and the dictionary as its third. This
		    // is the same dictionary the IMathClient components and both reel controllers receive,
		    // so it is the pick's only source of weighted lists here.
		    pickBonusGame.SetMath(null, null, weightedListDict);
	    }
    }
}
