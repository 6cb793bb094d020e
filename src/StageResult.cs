/*
 * Per-stage results saved as JSON, wrapped in a class because JsonUtility cannot serialize a bare
 * top-level array.
 */
using System;

[Serializable]
public class StageResult
{
	public int ClearTime;
	public bool NoDamage;

	public StageResult(int clearTime, bool noDamage)
	{
		ClearTime = clearTime;
		NoDamage = noDamage;
	}
        
}

[Serializable]
public class StageResults
{
	public StageResult[] stageResults;
}
