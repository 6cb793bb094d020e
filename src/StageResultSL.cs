/*
 * Saves and loads stage results at persistentDataPath/SaveData/StageResults.json. Each save writes
 * the whole array, then pushes it into the ReadAllText singleton's cached copy. A missing file is
 * first replaced by defaults, so the ReadAllText instance must exist before the first read.
 */
using System.IO;
using UnityEngine;

public static class StageResultSL
{
	static void SaveStageResults(StageResult[] sr)
	{
		StageResults stageResults = new StageResults();
		stageResults.stageResults = sr;
		CreateText.PlayerDataCreateText(stageResults, "/SaveData/StageResults.json"); // 將stageResult存json data
		PersistentSingleton<ReadAllText>.Instance.ReStageResults(stageResults);
	}

	public static void SaveNewStageResults()
	{
		// A fresh save has 40 slots, so stage IDs must be between 0 and 39.
		var stageResult = new StageResult[40];
		for (var i = 0; i < 40; i++)
		{
			// -1 marks a stage that has never been cleared.
			var clearTime = -1;
			var noDamage = false;
			stageResult[i] = new StageResult(clearTime, noDamage);
		}
		SaveStageResults(stageResult);
	}

	public static void StageCleard(int stageId, StageResult stageResult)
	{
		var stageResults = PersistentSingleton<ReadAllText>.Instance.StageResults();
		// The new result replaces the old one whether or not it is better. The change starts in
		// the cached copy and is then written to disk.
		stageResults.stageResults[stageId] = stageResult;
		SaveStageResults(stageResults.stageResults);
	}

	public static StageResults ReadStageResults()
	{
		string filepath = Application.persistentDataPath + "/SaveData/StageResults.json";
		FileInfo fileInfo = new FileInfo(filepath);
		if (!fileInfo.Exists)
		{
			SaveNewStageResults();
		}
		// At this point the file exists, either found or just written by SaveNewStageResults.
		string dataAsjson = File.ReadAllText(filepath);
		StageResults stageResults = JsonUtility.FromJson<StageResults>(dataAsjson);
		return stageResults;
	}
}
