/*
 * Holds one parsed row of the AI pattern table: an owner id, an hp value and up to 15 pattern
 * slots kept as parallel arrays, where slot i of every array describes one pattern. SetData fills
 * a fresh instance from a table row, init clears one for reuse, and Add copies another instance
 * into this one.
 */
using System;
using ValtaNix;

public class NrTableAIPattern_List
{
	public Int16	siUnique;
	public float	hp;
	
	// 최대 15개 패턴 돌릴꺼임.
	public Int16[]	list_unique;
	public Int16[]	list_count;
	public Int16[]	list_onlyOnce;
	public Int16[]	list_probability;
	public Int64[]	list_delay;
	public Int16    patternCount;
	
	
	public NrTableAIPattern_List()
	{
		list_unique = new Int16[15];
		list_count = new Int16[15];
		list_onlyOnce = new Int16[15];
		list_probability = new Int16[15];
		list_delay = new Int64[15];
		
		for(int i=0; i<15; ++i)
		{
			list_unique[i] = 0;
			list_count[i] = 0;
			list_onlyOnce[i] = 0;
			list_probability[i] = 0;
			list_delay[i] = 0;
		}
		
		patternCount = 0;
	}
	
	public void init()
	{
		siUnique = 0;
		hp = 0;
		
		for(int i=0; i<15; ++i)
		{
			list_unique[i] = 0;
			list_count[i] = 0;
			list_onlyOnce[i] = 0;
			list_probability[i] = 0;
			list_delay[i] = 0;
		}
		
		patternCount = 0;
	}
	
	/// <summary>
	/// Copies element by element into the arrays allocated in the constructor, so the two instances
	/// never share arrays; _data's arrays need at least 15 elements.
	/// </summary>
	public void Add(NrTableAIPattern_List _data)
	{
        siUnique = _data.siUnique;
        hp = _data.hp;

        for (int i = 0; i < 15; ++i)
        {
			list_unique[i] = _data.list_unique[i];
			list_count[i] = _data.list_count[i];
			list_onlyOnce[i] = _data.list_onlyOnce[i];
			list_probability[i] = _data.list_probability[i];
			list_delay[i] = _data.list_delay[i];
        }

        patternCount = _data.patternCount;
	}
	
	/// <summary>
	/// Column 2 holds '&amp;'-separated entries of five comma fields; for example
	/// "3,1,0,50,1000&amp;7,2,1,30,500" gives patternCount 2, list_unique {3,7} and list_delay
	/// {1000,500}. Filling starts at the current patternCount, so use a new or init-ed instance.
	/// </summary>
	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref siUnique);
		row.GetColumn(1, ref hp);

        string patternlist = string.Empty;
        row.GetColumn(2, ref patternlist);

        var splitPattern = patternlist.Split('&');

        foreach(var e in splitPattern)
        {
            if(patternCount >= 15)
            {
                break;
            }
            // An entry with fewer than five fields throws IndexOutOfRangeException, and an empty
            // column splits into one empty piece that Int16.Parse rejects with FormatException.
            var splitData = e.Split(',');
            list_unique[patternCount] = Int16.Parse(splitData[0]);
            list_count[patternCount] = Int16.Parse(splitData[1]);
            list_onlyOnce[patternCount] = Int16.Parse(splitData[2]);
            list_probability[patternCount] = Int16.Parse(splitData[3]);
            list_delay[patternCount] = Int64.Parse(splitData[4]);
            ++patternCount;
        }
	}
}
