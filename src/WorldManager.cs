/*
 * Routes stage and star queries to per-mode data chosen by the static worldMode, so callers set
 * the mode once and then use the same methods for every stage set. Star lists live in
 * SaveData.instance, with Normal in data.stageStars and the others in stageStarsData, while world
 * numbers, stage numbers, stage tables and totals come from per-mode stage-data classes.
 * LoadStageData seeds empty star lists from the stage table, SaveStarData replaces a mode's list
 * and passes it to StageSave, and the getters read it back. Unlisted modes mostly yield -1, null
 * or a fallback string, and Bonus has stage data but no star list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WorldManager : MonoBehaviour
{

	/// <summary>
	/// The integer values of these members are passed as the mode id to StageSave and GetStageList,
	/// so reordering them changes what those calls receive.
	/// </summary>
	public enum Mode
	{
		Normal,
		Difficult,
		Event1,
		Saturday_Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Bonus
	}

	/// <summary>
	/// Shared by every static method here; changing it redirects all later reads and writes to
	/// another mode's data.
	/// </summary>
	public static WorldManager.Mode worldMode = WorldManager.Mode.Normal;


	// debug
	const string debugDeviceId1 = "99000208605302";//黒
	const string debugDeviceId2 = "358715041155673";//白
	const string debugDeviceId3 = "99000208605302";
	const string debugDeviceId4 = "99000208605302";
	const string debugDeviceId5 = "99000208605302";
    

    void Start()
    {
    }

    void Update()
    {
    }

	/// <summary>
	/// Sums the current mode's saved star list; an empty list gives 0, and Bonus, which has no star
	/// list here, falls to the default and returns -1.
	/// </summary>
	public static int getStageStarsNum()
	{
		int starCount = 0;
		switch(worldMode){
			// Normal reads data.stageStars while every other mode reads stageStarsData, the same
			// split used by the other star methods.
			case WorldManager.Mode.Normal:
				for(int i =0; i < SaveData.instance.data.stageStars.Count;i++)
				{
					starCount += SaveData.instance.data.stageStars[i];
				}
				break;
			case WorldManager.Mode.Difficult:
				for(int i =0; i < SaveData.instance.stageStarsData.difficult.Count;i++)
				{
					starCount += SaveData.instance.stageStarsData.difficult[i];
				}
				break;
			case WorldManager.Mode.Saturday_Sunday:
				for(int i =0; i < SaveData.instance.stageStarsData.saturday_sunday.Count;i++)
				{
					starCount += SaveData.instance.stageStarsData.saturday_sunday[i];
				}
				break;
			case WorldManager.Mode.Monday:
				for(int i =0; i < SaveData.instance.stageStarsData.monday.Count;i++)
				{
					starCount += SaveData.instance.stageStarsData.monday[i];
				}
				break;
			case WorldManager.Mode.Tuesday:
				for(int i =0; i < SaveData.instance.stageStarsData.tuesday.Count;i++)
				{
					starCount += SaveData.instance.stageStarsData.tuesday[i];
				}
				break;
			case WorldManager.Mode.Wednesday:
				for(int i =0; i < SaveData.instance.stageStarsData.wednesday.Count;i++)
				{
					starCount += SaveData.instance.stageStarsData.wednesday[i];
				}
				break;
			case WorldManager.Mode.Thursday:
				for(int i =0; i < SaveData.instance.stageStarsData.thursday.Count;i++)
				{
					starCount += SaveData.instance.stageStarsData.thursday[i];
				}
				break;
			case WorldManager.Mode.Friday:
				for(int i =0; i < SaveData.instance.stageStarsData.friday.Count;i++)
				{
					starCount += SaveData.instance.stageStarsData.friday[i];
				}
				break;
			case WorldManager.Mode.Event1:
				for(int i =0; i < SaveData.instance.stageStarsData.eventStage1.Count;i++)
				{
					starCount += SaveData.instance.stageStarsData.eventStage1[i];
				}
				break;
			default:
				starCount = -1;
				break;
		}
		return starCount;
	}

	/// <summary>
	/// Sums stars across all nine star lists regardless of worldMode, with Bonus not included. With
	/// Normal stars [3,2], Difficult [1] and the rest empty, the result is 6.
	/// </summary>
	public static int getStageStarsNumAll()
	{
		int starCount = 0;
		for(int i =0; i < SaveData.instance.data.stageStars.Count;i++)
		{
			starCount += SaveData.instance.data.stageStars[i];
		}
		
		for(int i =0; i < SaveData.instance.stageStarsData.difficult.Count;i++)
		{
			starCount += SaveData.instance.stageStarsData.difficult[i];
		}
		
		for(int i =0; i < SaveData.instance.stageStarsData.saturday_sunday.Count;i++)
		{
			starCount += SaveData.instance.stageStarsData.saturday_sunday[i];
		}
		
		for(int i =0; i < SaveData.instance.stageStarsData.monday.Count;i++)
		{
			starCount += SaveData.instance.stageStarsData.monday[i];
		}
		
		for(int i =0; i < SaveData.instance.stageStarsData.tuesday.Count;i++)
		{
			starCount += SaveData.instance.stageStarsData.tuesday[i];
		}
		
		for(int i =0; i < SaveData.instance.stageStarsData.wednesday.Count;i++)
		{
			starCount += SaveData.instance.stageStarsData.wednesday[i];
		}
		
		for(int i =0; i < SaveData.instance.stageStarsData.thursday.Count;i++)
		{
			starCount += SaveData.instance.stageStarsData.thursday[i];
		}
		
		for(int i =0; i < SaveData.instance.stageStarsData.friday.Count;i++)
		{
			starCount += SaveData.instance.stageStarsData.friday[i];
		}
		
		for(int i =0; i < SaveData.instance.stageStarsData.eventStage1.Count;i++)
		{
			starCount += SaveData.instance.stageStarsData.eventStage1[i];
		}
		
		return starCount;
	}
	
	/// <summary>
	/// Makes starDataTemp the stored list for the current mode, then calls StageSave with the
	/// mode's enum value, the stage number and the star total. The old list object is cleared
	/// before the swap, so any other reference to it sees it empty afterwards, and the caller's
	/// list itself becomes the save data rather than a copy. Returns false only for Bonus, where
	/// nothing is changed.
	/// </summary>
	public static bool SaveStarData(List<int> starDataTemp,int stageNumber,int starTotal)
	{
		switch(worldMode){
			case Mode.Normal:
				SaveData.instance.data.stageStars.Clear();
				SaveData.instance.data.stageStars = starDataTemp;
				SaveData.instance.StageSave((int)Mode.Normal, stageNumber, starTotal);
				break;
			case Mode.Difficult:
				SaveData.instance.stageStarsData.difficult.Clear();
				SaveData.instance.stageStarsData.difficult = starDataTemp;
				SaveData.instance.StageSave((int)Mode.Difficult, stageNumber, starTotal);
				break;
			case Mode.Event1:
				SaveData.instance.stageStarsData.eventStage1.Clear();
				SaveData.instance.stageStarsData.eventStage1 = starDataTemp;
				SaveData.instance.StageSave((int)Mode.Event1, stageNumber, starTotal);
				// Runs after the swap, so getStageStarsNum sums the Event1 list that already
				// includes the new stars.
				EventWindow.SaveUserEventData(getStageStarsNum());
				break;
			case Mode.Saturday_Sunday:
				SaveData.instance.stageStarsData.saturday_sunday.Clear();
				SaveData.instance.stageStarsData.saturday_sunday = starDataTemp;
				SaveData.instance.StageSave((int)Mode.Saturday_Sunday, stageNumber, starTotal);
				break;
			case Mode.Monday:
				SaveData.instance.stageStarsData.monday.Clear();
				SaveData.instance.stageStarsData.monday = starDataTemp;
				SaveData.instance.StageSave((int)Mode.Monday, stageNumber, starTotal);
				break;
			case Mode.Tuesday:
				SaveData.instance.stageStarsData.tuesday.Clear();
				SaveData.instance.stageStarsData.tuesday = starDataTemp;
				SaveData.instance.StageSave((int)Mode.Tuesday, stageNumber, starTotal);
				break;
			case Mode.Wednesday:
				SaveData.instance.stageStarsData.wednesday.Clear();
				SaveData.instance.stageStarsData.wednesday = starDataTemp;
				SaveData.instance.StageSave((int)Mode.Wednesday, stageNumber, starTotal);
				break;
			case Mode.Thursday:
				SaveData.instance.stageStarsData.thursday.Clear();
				SaveData.instance.stageStarsData.thursday = starDataTemp;
				SaveData.instance.StageSave((int)Mode.Thursday, stageNumber, starTotal);
				break;
			case Mode.Friday:
				SaveData.instance.stageStarsData.friday.Clear();
				SaveData.instance.stageStarsData.friday = starDataTemp;
				SaveData.instance.StageSave((int)Mode.Friday, stageNumber, starTotal);
				break;
			default:
				return false;
		}
		return true;
	}


    /// <summary>
    /// For each mode except Bonus, fills the saved star list from the Stage_Data of every row
    /// GetStageList returns for that mode id, but only when that list is empty. A list that already
    /// has entries is left as it is, even if the table now has more rows. Each mode's table is
    /// still queried whether or not its list gets filled.
    /// </summary>
    public static void LoadStageData()
    {

  		List<Tbl_Stage> cStgList = SaveData.instance.oRMAccess.GetStageList ((int)Mode.Normal);
		//新しくデーター登録されたら
		if(SaveData.instance.data.stageStars.Count < 1){
			for(int i=0; i < cStgList.Count;i++)
			{
				SaveData.instance.data.stageStars.Add(cStgList[i].Stage_Data);
			}
		}	

		cStgList = SaveData.instance.oRMAccess.GetStageList ((int)Mode.Difficult);
		//新しくデーター登録されたら
		if(SaveData.instance.stageStarsData.difficult.Count < 1){
			for(int i=0; i < cStgList.Count;i++)
			{
				SaveData.instance.stageStarsData.difficult.Add(cStgList[i].Stage_Data);
			}
		}	

		cStgList = SaveData.instance.oRMAccess.GetStageList ((int)Mode.Event1);
		//新しくデーター登録されたら
		if(SaveData.instance.stageStarsData.eventStage1.Count < 1){
			for(int i=0; i < cStgList.Count;i++)
			{
				SaveData.instance.stageStarsData.eventStage1.Add(cStgList[i].Stage_Data);
			}
		}

		cStgList = SaveData.instance.oRMAccess.GetStageList ((int)Mode.Saturday_Sunday);
		//新しくデーター登録されたら
		if(SaveData.instance.stageStarsData.saturday_sunday.Count < 1){
			for(int i=0; i < cStgList.Count;i++)
			{
				SaveData.instance.stageStarsData.saturday_sunday.Add(cStgList[i].Stage_Data);
			}
		}

		cStgList = SaveData.instance.oRMAccess.GetStageList ((int)Mode.Monday);
		//新しくデーター登録されたら
		if(SaveData.instance.stageStarsData.monday.Count < 1){
			for(int i=0; i < cStgList.Count;i++)
			{
				SaveData.instance.stageStarsData.monday.Add(cStgList[i].Stage_Data);
			}
		}

		cStgList = SaveData.instance.oRMAccess.GetStageList ((int)Mode.Tuesday);
		//新しくデーター登録されたら
		if(SaveData.instance.stageStarsData.tuesday.Count < 1){
			for(int i=0; i < cStgList.Count;i++)
			{
				SaveData.instance.stageStarsData.tuesday.Add(cStgList[i].Stage_Data);
			}
		}

		cStgList = SaveData.instance.oRMAccess.GetStageList ((int)Mode.Wednesday);
		//新しくデーター登録されたら
		if(SaveData.instance.stageStarsData.wednesday.Count < 1){
			for(int i=0; i < cStgList.Count;i++)
			{
				SaveData.instance.stageStarsData.wednesday.Add(cStgList[i].Stage_Data);
			}
		}

		cStgList = SaveData.instance.oRMAccess.GetStageList ((int)Mode.Thursday);
		//新しくデーター登録されたら
		if(SaveData.instance.stageStarsData.thursday.Count < 1){
			for(int i=0; i < cStgList.Count;i++)
			{
				SaveData.instance.stageStarsData.thursday.Add(cStgList[i].Stage_Data);
			}
		}

		cStgList = SaveData.instance.oRMAccess.GetStageList ((int)Mode.Friday);
		//新しくデーター登録されたら
		if(SaveData.instance.stageStarsData.friday.Count < 1){
			for(int i=0; i < cStgList.Count;i++)
			{
				SaveData.instance.stageStarsData.friday.Add(cStgList[i].Stage_Data);
			}
		}
	}


	/// <summary>
	/// Reads the current world number from the mode's stage-data class; -1 for a mode not listed.
	/// </summary>
	public static int GetWorldNumber()
	{
		switch(worldMode){
			case Mode.Normal:     
				return StageData.worldNumber;
			case Mode.Difficult:      
				return DifficultStageData.worldNumber;
			case Mode.Saturday_Sunday:      
				return SundayEventStageData.worldNumber;
			case Mode.Monday:      
				return MondayEventStageData.worldNumber;
			case Mode.Tuesday:      
				return TuesdayEventStageData.worldNumber;
			case Mode.Wednesday:      
				return WednesdayEventStageData.worldNumber;
			case Mode.Thursday:      
				return ThursdayEventStageData.worldNumber;
			case Mode.Friday:      
				return FridayEventStageData.worldNumber;
			case Mode.Event1:      
				return Event1StageData.worldNumber;
			case Mode.Bonus:      
				return BonusStageData.worldNumber;
			default:    
				return -1;
		}
	}
	
	
	/// <summary>
	/// Writes into the same class that GetWorldNumber reads for each mode; an unlisted mode changes
	/// nothing.
	/// </summary>
	public static void SetWorldNumber(int worldNumber)
	{
		switch(worldMode){
			
		case Mode.Normal:
			StageData.worldNumber = worldNumber;
			break;
		case Mode.Difficult:
			DifficultStageData.worldNumber = worldNumber;
			break;
		case Mode.Saturday_Sunday:
			SundayEventStageData.worldNumber = worldNumber;
			break;
		case Mode.Monday:
			MondayEventStageData.worldNumber = worldNumber;
			break;
		case Mode.Tuesday:
			TuesdayEventStageData.worldNumber = worldNumber;
			break;
		case Mode.Wednesday:
			WednesdayEventStageData.worldNumber = worldNumber;
			break;
		case Mode.Thursday:
			ThursdayEventStageData.worldNumber = worldNumber;
			break;
		case Mode.Friday:
			FridayEventStageData.worldNumber = worldNumber;
			break;
		case Mode.Event1:
			Event1StageData.worldNumber = worldNumber;
			break;
		case Mode.Bonus:
			BonusStageData.worldNumber = worldNumber;
			break;
		}
	}

	/// <summary>
	/// Reads from the same per-mode class that SetStageNumber writes; -1 for an unlisted mode.
	/// </summary>
	public static int GetStageNumber(){
		switch(worldMode){
			
		case Mode.Normal:
			return StageData.stageNumber;
		case Mode.Difficult: 
			return DifficultStageData.stageNumber;
		case Mode.Saturday_Sunday: 
			return SundayEventStageData.stageNumber;
		case Mode.Monday: 
			return MondayEventStageData.stageNumber;
		case Mode.Tuesday: 
			return TuesdayEventStageData.stageNumber;
		case Mode.Wednesday: 
			return WednesdayEventStageData.stageNumber;
		case Mode.Thursday: 
			return ThursdayEventStageData.stageNumber;
		case Mode.Friday: 
			return FridayEventStageData.stageNumber;
		case Mode.Event1: 
			return Event1StageData.stageNumber;
		case Mode.Bonus: 
			return BonusStageData.stageNumber;
		default:    
			return -1;
		}
	}
	
	
	/// <summary>
	/// Maps the mode's current stage number into one shared number space by adding a per-mode base:
	/// none for Normal, 2000 for Difficult, 3000 to 7000 for Monday to Friday, 8000 for
	/// Saturday_Sunday, 10000 for Event1 and 50000 for Bonus. For Tuesday stage 12 this gives 4012.
	/// Numbers from different modes stay distinct only while a stage number is below the gap to the
	/// next base, for example under 1000 for the weekdays.
	/// </summary>
	public static int GetStageNumberAsServer(){
		switch(worldMode){
			
		case Mode.Normal:
			return StageData.stageNumber;
		case Mode.Difficult: 
			return DifficultStageData.stageNumber + 2000;
		case Mode.Saturday_Sunday: 
			return SundayEventStageData.stageNumber + 8000;
		case Mode.Monday: 
			return MondayEventStageData.stageNumber + 3000;
		case Mode.Tuesday: 
			return TuesdayEventStageData.stageNumber + 4000;
		case Mode.Wednesday: 
			return WednesdayEventStageData.stageNumber + 5000;
		case Mode.Thursday: 
			return ThursdayEventStageData.stageNumber + 6000;
		case Mode.Friday: 
			return FridayEventStageData.stageNumber + 7000;
		case Mode.Event1: 
			return Event1StageData.stageNumber + 10000;
		case Mode.Bonus: 
			return BonusStageData.stageNumber + 50000;
		default:    
			return -1;
		}
	}
	
	/// <summary>
	/// Uses the same bases as the overload above, applied to the given number instead of the stored
	/// one; Friday with 5 gives 7005.
	/// </summary>
	public static int GetStageNumberAsServer(int num){
		switch(worldMode){
			
		case Mode.Normal:
			return num;
		case Mode.Difficult: 
			return num + 2000;
		case Mode.Saturday_Sunday: 
			return num + 8000;
		case Mode.Monday: 
			return num + 3000;
		case Mode.Tuesday: 
			return num + 4000;
		case Mode.Wednesday: 
			return num + 5000;
		case Mode.Thursday: 
			return num + 6000;
		case Mode.Friday: 
			return num + 7000;
		case Mode.Event1: 
			return num + 10000;
		case Mode.Bonus: 
			return num + 50000;
		default:    
			return -1;
		}
	}

	/// <summary>
	/// Returns the current mode's flat string table; null for an unlisted mode.
	/// </summary>
	public static string[] GetStageData(){
		switch(worldMode){
			
		case Mode.Normal:     
			return StageData.data;
		case Mode.Difficult:      
			return DifficultStageData.data;
		case Mode.Saturday_Sunday:      
			return SundayEventStageData.data;
		case Mode.Monday:      
			return MondayEventStageData.data;
		case Mode.Tuesday:      
			return TuesdayEventStageData.data;
		case Mode.Wednesday:      
			return WednesdayEventStageData.data;
		case Mode.Thursday:      
			return ThursdayEventStageData.data;
		case Mode.Friday:      
			return FridayEventStageData.data;
		case Mode.Event1:      
			return Event1StageData.data;
		case Mode.Bonus:      
			return BonusStageData.data;
		default:     
			return null;
		}
	}
	
	/// <summary>
	/// Each stage occupies 13 consecutive strings, so the field sits at stageNumber * 13 + offset;
	/// stage 2 with offset value 3 reads index 29. Here stageNumber counts from 0, and for an
	/// unlisted mode GetStageData returns null, so the indexing throws.
	/// </summary>
	public static string GetStageData(int stageNumber, StageData.DataOffset offset)
	{
		return GetStageData()[stageNumber * 13 + (int)offset];
	}
	
	/// <summary>
	/// Mirrors GetStageNumber; an unlisted mode changes nothing.
	/// </summary>
	public static void SetStageNumber(int stageNumber){
		switch(worldMode){
			
		case Mode.Normal:
			StageData.stageNumber = stageNumber;
			break;
		case Mode.Difficult:
			DifficultStageData.stageNumber = stageNumber;
			break;
		case Mode.Saturday_Sunday:
			SundayEventStageData.stageNumber = stageNumber;
			break;
		case Mode.Monday:
			MondayEventStageData.stageNumber = stageNumber;
			break;
		case Mode.Tuesday:
			TuesdayEventStageData.stageNumber = stageNumber;
			break;
		case Mode.Wednesday:
			WednesdayEventStageData.stageNumber = stageNumber;
			break;
		case Mode.Thursday:
			ThursdayEventStageData.stageNumber = stageNumber;
			break;
		case Mode.Friday:
			FridayEventStageData.stageNumber = stageNumber;
			break;
		case Mode.Event1:
			Event1StageData.stageNumber = stageNumber;
			break;
		case Mode.Bonus:
			BonusStageData.stageNumber = stageNumber;
			break;
		}
	}

	/// <summary>
	/// Returns the stored list itself, so changes made through it alter the save data; Bonus and
	/// other unlisted modes give null.
	/// </summary>
	public static List<int> GetStageStars()
	{
		switch(worldMode){
			
		case Mode.Normal:     
			return SaveData.instance.data.stageStars;
		case Mode.Difficult:      
			return SaveData.instance.stageStarsData.difficult;
		case Mode.Saturday_Sunday:      
			return SaveData.instance.stageStarsData.saturday_sunday;
		case Mode.Monday:      
			return SaveData.instance.stageStarsData.monday;
		case Mode.Tuesday:      
			return SaveData.instance.stageStarsData.tuesday;
		case Mode.Wednesday:      
			return SaveData.instance.stageStarsData.wednesday;
		case Mode.Thursday:      
			return SaveData.instance.stageStarsData.thursday;
		case Mode.Friday:      
			return SaveData.instance.stageStarsData.friday;
		case Mode.Event1:      
			return SaveData.instance.stageStarsData.eventStage1;
		default:     
			return null;
		}
	}
	
	/// <summary>
	/// Matches GetStageStars case by case but returns -1 instead of null, so Bonus gives -1.
	/// </summary>
	public static int GetStageStarsCount()
	{
		switch(worldMode){
			
		case Mode.Normal:     
			return SaveData.instance.data.stageStars.Count;
		case Mode.Difficult:      
			return SaveData.instance.stageStarsData.difficult.Count;
		case Mode.Saturday_Sunday:      
			return SaveData.instance.stageStarsData.saturday_sunday.Count;
		case Mode.Monday:      
			return SaveData.instance.stageStarsData.monday.Count;
		case Mode.Tuesday:      
			return SaveData.instance.stageStarsData.tuesday.Count;
		case Mode.Wednesday:      
			return SaveData.instance.stageStarsData.wednesday.Count;
		case Mode.Thursday:      
			return SaveData.instance.stageStarsData.thursday.Count;
		case Mode.Friday:      
			return SaveData.instance.stageStarsData.friday.Count;
		case Mode.Event1:      
			return SaveData.instance.stageStarsData.eventStage1.Count;
		default:     
			return -1;
		}
	}
	
	/// <summary>
	/// Gives the name prefix for each mode; Saturday_Sunday uses the Sunday prefix, and an unlisted
	/// mode yields the literal text error.
	/// </summary>
	public static string GetStageName()
	{
		switch(worldMode){
			
		case Mode.Normal:
			return "Stage_";
		case Mode.Difficult:    
			return "DifficultStage_";
		case Mode.Saturday_Sunday:    
			return "SundayEventStage_";
		case Mode.Monday:    
			return "MondayEventStage_";
		case Mode.Tuesday:    
			return "TuesdayEventStage_";
		case Mode.Wednesday:    
			return "WednesdayEventStage_";
		case Mode.Thursday:    
			return "ThursdayEventStage_";
		case Mode.Friday:    
			return "FridayEventStage_";
		case Mode.Event1:    
			return "Event1Stage_";
		case Mode.Bonus:    
			return "BonusStage_";
		default:   
			return "error";
		}
	}

	/// <summary>
	/// Bonus falls to the default -1 here; GetStageTotalBonus reads its total directly.
	/// </summary>
	public static int GetStageTotal()
	{
		switch(worldMode){
			
		case Mode.Normal:   
			return StageData.stageTotal;
		case Mode.Difficult:   
			return DifficultStageData.stageTotal;
		case Mode.Saturday_Sunday:   
			return SundayEventStageData.stageTotal;
		case Mode.Monday:   
			return MondayEventStageData.stageTotal;
		case Mode.Tuesday:   
			return TuesdayEventStageData.stageTotal;
		case Mode.Wednesday:   
			return WednesdayEventStageData.stageTotal;
		case Mode.Thursday:
			return ThursdayEventStageData.stageTotal;
		case Mode.Friday:   
			return FridayEventStageData.stageTotal;
		case Mode.Event1:
			return Event1StageData.stageTotal;
		default:   
			return -1;
		}
	}

	public static int GetStageTotalBonus()
	{
		return BonusStageData.stageTotal;
	}

	/// <summary>
	/// Takes a one-based stageNumber and passes stageNumber - 1 to the mode's Get, so stage 1 reads
	/// the first record's TouchTotal field. Every mode uses StageData.DataOffset for the field
	/// position, and int.Parse throws if the stored text is not an integer.
	/// </summary>
	public static int GetRestTouchTotal(int stageNumber)
	{
		switch(worldMode){
			case Mode.Normal: 
				return int.Parse(StageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			case Mode.Difficult: 
				return int.Parse(DifficultStageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			case Mode.Saturday_Sunday: 
				return int.Parse(SundayEventStageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			case Mode.Monday: 
				return int.Parse(MondayEventStageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			case Mode.Tuesday: 
				return int.Parse(TuesdayEventStageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			case Mode.Wednesday: 
				return int.Parse(WednesdayEventStageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			case Mode.Thursday: 
				return int.Parse(ThursdayEventStageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			case Mode.Friday: 
				return int.Parse(FridayEventStageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			case Mode.Event1: 
				return int.Parse(Event1StageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			case Mode.Bonus: 
				return int.Parse(BonusStageData.Get(stageNumber - 1, StageData.DataOffset.TouchTotal));
			default:   
				return -1;
		}
	}

	/// <summary>
	/// Every listed mode returns bg_3; only an unlisted mode gets an empty string.
	/// </summary>
	public static string GetBackgroundSpriteName(){
		switch(worldMode){
			
		case Mode.Normal:
			return "bg_3";
		case Mode.Difficult:    
			return "bg_3";
		case Mode.Saturday_Sunday:    
			return "bg_3";
		case Mode.Monday:    
			return "bg_3";
		case Mode.Tuesday:    
			return "bg_3";
		case Mode.Wednesday:    
			return "bg_3";
		case Mode.Thursday:    
			return "bg_3";
		case Mode.Friday:    
			return "bg_3";
		case Mode.Event1:    
			return "bg_3";
		case Mode.Bonus:    
			return "bg_3";
		default:   
			return string.Empty;
		}
	}

	/// <summary>
	/// Points the stage number of Normal, Difficult and Event1 at the last index of their star
	/// lists, so 10 saved entries select index 9 and an empty list gives -1. Other modes keep their
	/// current stage number.
	/// </summary>
	public static void SetStageSelect()
	{		
		StageData.stageNumber = SaveData.instance.data.stageStars.Count-1;
		DifficultStageData.stageNumber = SaveData.instance.stageStarsData.difficult.Count-1;
		Event1StageData.stageNumber = SaveData.instance.stageStarsData.eventStage1.Count-1;
	}


	/// <summary>
	/// When Global.deviceId equals any of the debug ids, replaces the Normal, Difficult and Event1
	/// star lists with one star per stage; other devices and other modes are untouched. StageSave
	/// is not called here, so the change is only in memory.
	/// </summary>
	public static void InitDebugDevice()
	{
		// 全ステージ星１つ
		if (Global.deviceId == debugDeviceId1 || Global.deviceId == debugDeviceId2 || Global.deviceId == debugDeviceId3 || Global.deviceId == debugDeviceId4 || Global.deviceId == debugDeviceId5) {
			
			// Clear empties the old list object before a fresh list replaces it, so earlier
			// references to that object see no stars.
			SaveData.instance.data.stageStars.Clear();
			SaveData.instance.data.stageStars = new List<int>();
			
			// Runs from 1 to stageTotal inclusive, so the list gets exactly stageTotal entries; a
			// total of 0 leaves it empty.
			for (int i = 1; i <= StageData.stageTotal; i++) {
				SaveData.instance.data.stageStars.Add(1);
			}
			
			SaveData.instance.stageStarsData.difficult.Clear();
			SaveData.instance.stageStarsData.difficult = new List<int>();
			
			for (int i = 1; i <= DifficultStageData.stageTotal; i++) {
				SaveData.instance.stageStarsData.difficult.Add(1);
			}
			
			SaveData.instance.stageStarsData.eventStage1.Clear();
			SaveData.instance.stageStarsData.eventStage1 = new List<int>();
			
			for (int i = 1; i <= Event1StageData.stageTotal; i++) {
				SaveData.instance.stageStarsData.eventStage1.Add(1);
			}
		}
	}
}
