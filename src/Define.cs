/*
 * Holds shared game settings as constants and mutable statics, and nothing needs to be created to
 * use them. The per-type tables are parallel arrays, where position i in each array describes
 * train type i. trainTypeMax bounds that index, so all the tables must be kept in the same order.
 */
using UnityEngine;
using System;

public class Define
{
	/// <summary>
	/// Because this is a const, any code that tests the flag is fixed at compile time rather than
	/// switched at run time.
	/// </summary>
	public const bool PAYMENT_VERSION = false;
	public const string prefKeySelectTrain = "prefKeySelectTrain";
	public const string prefKeySound = "prefKeySound";
	public const string prefKeyScene = "prefKeyScene";
	public const string prefKeyTrainAddTime = "prefKeyTAD";
	public const string prefKeyTrainTypeCurrentMax = "prefKeyTTCM";	// 車両number列の上限
	public const string prefKeyFirstPlay = "prefKeyFirstPlay";
	public const string prefKeyInstalledDateTimeForAds = "prefKeyIDTFA";
	/// <summary>
	/// Starts at 12 of the 29 types and, unlike trainTypeMax, can be changed at run time.
	/// </summary>
	static public int trainTypeCurrentMax = 12;	// 車両number列の上限
	/// <summary>
	/// The starting value of -1 lies outside the valid type indexes 0 to 28.
	/// </summary>
	static public int nextTrainType = -1;

	public const int trainTypeMax = 29;
	static public DateTime lastAddedDateTime;
	public const int howManyTrains = 8;
	public const float append_distance = 1f;					// 車両間の距離
	static public float touchWaitTimeDelta = 0.1f;

	/// <summary>
	/// All 29 entries currently hold the same width.
	/// </summary>
	static public int[] trains_width       = { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10,10,10,10,10}; // 車両width.
	static public int[] trains_speed       = { 20, 20, 40, 40, 40, 40, 70, 40, 70, 70, 70, 70, 70, 40, 40, 60, 60, 20, 40, 40, 40, 40, 70, 70, 60, 60, 60, 60, 70}; // 車両speed.
	/// <summary>
	/// Paired with maxTrainCount by index, so type 6 allows 5 to 10 cars; every minimum here is at
	/// most its maximum.
	/// </summary>
	static public int[] minTrainCount      = {  1,  2,  3,  3,  3,  3,  5,  3,  3,  3,  3,  3,  5,  5,  5,  5,  3,  3,  3,  3,  3,  3,  5, 5,  5,  3,  5,  5,  5};
	static public int[] maxTrainCount      = {  1,  2,  5,  5,  5,  5, 10,  5,  6,  6,  6,  8, 10,  7,  7,  7, 10,  5,  5, 10, 10,  3,10, 10,  8,  5, 8,  8, 10};

	static public float[] trains_accel = new float[]
    { 
        20f, 20f, 50f, 50f, 50f, 50f, 50f, 50f, 50f, 50f, 
        50f, 50f, 50f, 50f, 50f, 50f, 50f, 50f, 50f, 50f, 
        50f, 30f, 50f, 50f, 50f, 50f, 50f, 50f, 50f
    };
	
	static public float[] trains_uniformMoveTime = new float[]
	{   5f,  5f, 10f, 10f, 10f, 10f, 20f, 10f, 10f, 10f, 
		10f, 10f, 20f, 20f, 20f, 20f, 10f, 10f, 10f, 10f, 
		10f, 10f, 20f, 20f, 10f, 10f, 10f, 10f, 20f
	};
	
	static public float[] trains_uniformStopTime = new float[]
	{   2f,  2f,  2f,  2f,  2f,  2f,  2f,  2f,  2f,  2f, 
		2f,  2f,  6f,  6f,  6f,  6f,  6f,  2f,  2f,  4f, 
		4f,  2f,  6f,  6f,  4f,  2f,  4f,  4f,  6f
	};
	
	static public float[] trains_addTimeInterval = new float[]
	{   5f,  5f,  5f,  5f,  5f,  5f,  5f,  5f,  5f,  5f, 
		5f,  5f, 60f, 1800f, 3600f, 86400f, 86400f, 86400f, 86400f, 86400f,
		86400f, 86400f, 86400f, 86400f, 86400f, 86400f, 86400f, 86400f, 86400f, 86400f
	};

	/// <summary>
	/// The fields run from year down to second, giving 14-digit strings whose text order matches
	/// time order.
	/// </summary>
	static public string dateTimeFormat = "yyyyMMddHHmmss";
	static public string webURL = "http://trainapp.example/";
	static public bool useAds;
}
