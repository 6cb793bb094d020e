/*
 * Serializable stage rows and a wrapper for JsonUtility. TempData.InitLevel indexes stageInfos by
 * stage ID and reads TilemapID and InitPointX/Y from the row.
 */
using System;

[Serializable]
public class StageInfo
{
	public string Name;
	public int TilemapID;
	public float InitPointX;
	public float InitPointY;
	public string StageBGM;
	public int LoadingType;
	public int TimerType;
	public int Countdown;
	public int Player;
	public int ResultsType;
	public int ControlType;
	public int DestructivePower;
	public int Speed;
	public int Range;
	public int Persistence;
	public int Precision;
	/// <summary>
	/// Like every field here, this name must match its JSON key exactly for JsonUtility to fill it.
	/// </summary>
	public int DevelopmentalPotential;

	public StageInfo(string name, int tilemapID, float initPointX, float initPointY, string stageBgm, int loadingType,
		int timerType, int countdown, int player, int resultsType, int controlType, int destructivePower, int speed,
		int range, int persistence, int precision, int developmentalPotential)
	{
		Name = name;
		TilemapID = tilemapID;
		InitPointX = initPointX;
		InitPointY = initPointY;
		StageBGM = stageBgm;
		LoadingType = loadingType;
		TimerType = timerType;
		Countdown = countdown;
		Player = player;
		ResultsType = resultsType;
		ControlType = controlType;
		DestructivePower = destructivePower;
		Speed = speed;
		Range = range;
		Persistence = persistence;
		Precision = precision;
		DevelopmentalPotential = developmentalPotential;
	}
}

[Serializable]
public class AllStageInfo
{
	/// <summary>
	/// The code shown never compares this count with the array length.
	/// </summary>
	public int stageNum;
	public StageInfo[] stageInfos;
}
