using UnityEngine;

public class CALRERARandom
{
	/// <summary>
	/// Three 32-bit state words; GetRand advances all three on every call, so callers share one
	/// sequence.
	/// </summary>
	private uint[] seeds;
	
	public CALRERARandom()
	{
		seeds = new uint[3];
		seeds[0] = 0;
		seeds[1] = 0;
		seeds[2] = 0;
		
		// Set the default seeds
		seeds[0] = 0xDEAD0892;
		seeds[1] = 0x00A4BC7D;
		seeds[2] = 0x010623A4;
		
		// Runs after the defaults are set, so a device identifier that is neither all digits nor
		// all hex leaves those defaults in place.
		InitSeedsFromString( SystemInfo.deviceUniqueIdentifier );
	}
	
	
	/// <summary>
	/// Seed this thing based on a string.  If the string is all numbers, take them as a number.
	/// Else if it is only hexidecimal digits, take all two consecutive chracters as a number.
	/// Else keep the current seeds.
	/// </summary>
	/// <param name="seedString"></param>
	public void InitSeedsFromString( string seedString )
	{
		// Don't do this in the editor
		if ( !Application.isEditor )
		{
			// Despite the names, these flags start true and are cleared when a character
			// disqualifies the string, so true means "all digits" or "all hex".
			bool foundNonNumber = true;
			bool foundNonHexidecimal = true;
			
			foreach ( char theChar in seedString )
			{
				char upperCharized = char.ToUpper( theChar );
				
				if ( !char.IsDigit( upperCharized ) )
					foundNonNumber = false;
				
				if ( !char.IsLetterOrDigit( upperCharized ) )
				{
					foundNonNumber = false;
					foundNonHexidecimal = false;
				}
				
				if ( char.IsLetter( upperCharized ) && ( upperCharized > 'F' ) )
					foundNonHexidecimal = false;
			}
			
			// All digits or all hexidecimal digits
			if ( foundNonNumber || foundNonHexidecimal )
			{
				ulong newSeedLong = 0;
				
				// Digit strings take four bits per character and hex strings eight bits per pair;
				// the shift runs after each OR, so the last value also moves up and early
				// characters drop off the top of the 64-bit value.
				for ( int i=0; i<seedString.Length;  )
				{
					string currentCharStr = string.Empty + seedString[i];
					
					if ( foundNonNumber )
					{
						newSeedLong |= (ulong)System.Convert.ToInt32( currentCharStr, 10 );
						newSeedLong <<= 4;
						++i;
					}
					else
					{
						if ( ( i + 1 ) < seedString.Length )
							currentCharStr += seedString[i+1];
						
						newSeedLong |= (ulong)System.Convert.ToInt32( currentCharStr, 16 );
						newSeedLong <<= 8;
						i += 2;
					}
				}
				
				// Each seed is a different 32-bit window of the packed value; the mask keeps only
				// the low 32 bits before the cast.
				seeds[0] = (uint)((newSeedLong >> 23) & ~0xffffffff00000000);
				seeds[1] = (uint)((newSeedLong >> 1) & ~0xffffffff00000000);
				seeds[2] = (uint)((newSeedLong >> 34) & ~0xffffffff00000000);
			}
		}
	}
	
	public void InitSeeds( uint seed1, uint seed2, uint seed3 )
	{
		// Zero means "keep the current seed", so a seed can never be set to zero through this
		// method.
		if ( seed1 > 0 )
			seeds[0] = seed1;
		
		if ( seed2 > 0 )
			seeds[1] = seed2;
		
		if ( seed3 > 0 )
			seeds[2] = seed3;
	}
	
	public uint[] Seeds
	{
		get
		{
			// Returns the live array, so writes through it change the generator state.
			return seeds;
		}
	}	
	
	public uint GetRand()
	{
		uint u;
		uint v;
		uint w;
	
		u = seeds[0];
		v = seeds[1];
		w = seeds[2];

		v ^= (v << 17) & 0xFFFE0000;
		v ^= (v >> 15) & 0x0001FFFF;
		w ^= (w << 18) & 0xFFFC0000;
		w &= 0x7FFFFFFF;
		w ^= (w >> 13) & 0x0007FFFF;

		// Linear congruential step on the first word; uint arithmetic wraps modulo 2^32.
		u = 69069 * u + 23606797;

		seeds[0] = u;
		seeds[1] = v;
		seeds[2] = w;

		return (u + v + w);

	}
	
	public int Range( int low, int high )
	{
		// The range is half-open: high itself is never returned, and when high is not above low
		// the result is always low.
		long dist = high - low;
		
		if ( dist > 0 )
		{
			// The result is reduced with a plain modulo, so values are not spread exactly evenly
			// unless the span divides 2^32.
			int val = (int)((long)GetRand() % dist);
			return val + low;
		}
		else
			return low;
	}
}
